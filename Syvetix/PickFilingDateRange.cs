/*
 * The page lets the user choose a filing type and a reporting period, shows how many new hires
 * fall in that period, and passes the chosen dates on through the shared wizard state. On first
 * setup it reads the company's last pay period and builds one new-hire filing. That filing holds
 * four ranges: the last pay period, the first half of this month, the last half of the prior month
 * and a custom range. A count query is run for each of the three preset ranges. Each radio button
 * and both date pickers set reportingBegin and reportingEnd, and they enable Next only when the
 * chosen range has at least one new hire. The custom range is counted with a fresh query on every
 * picker change, and moving forward copies the filing flag and dates into AXWizardState.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.WizardControl;
using System.Data;
using System.Data.SqlClient;
using Syvetix.Utilities;

namespace Syvetix
{
    public partial class PickFilingDateRange : WizardPage
    {
        /// <summary>
        /// Stays true until the first LoadFilingControls run ends. WizSetupPage checks it so the
        /// filing is appended to cbReturnType only once, and LoadFilingControls uses it to check
        /// rbLastPayPeriod on that first run.
        /// </summary>
        private bool loading = true;
        /// <summary>
        /// Rebuilt by LoadValidFilings, which clears it and then adds a single NewHire entry.
        /// </summary>
        private List<ValidDateRangeFilingInfo> validFilings = new List<ValidDateRangeFilingInfo>();
        /// <summary>
        /// Holds the range chosen by the handler that ran last, and WizLeavingPage copies both ends
        /// into the wizard state. Preset ranges take the page's midnight dates, while custom ranges
        /// take the date parts of the pickers.
        /// </summary>
        private DateTime reportingBegin;
        private DateTime reportingEnd;
        /// <summary>
        /// Cast from State in WizSetupPage. It supplies the connection string, company and
        /// partition for every query and receives the result, so it must be set before any handler
        /// or loader touches the database.
        /// </summary>
        private AXWizardState axs;

        /// <summary>
        /// Format templates in which {0} and {1} take the range's start and end as short date
        /// strings. LoadFilingControls writes the results over the radio texts set in
        /// InitializeComponent.
        /// </summary>
        private string lastPayPeriodText = "Last Pay Period: {0} - {1}";
        /// <summary>
        /// Copied from the filing's LastPeriod after the pay period query; both keep
        /// DateTime.MinValue when that query returns no row.
        /// </summary>
        private DateTime LastPayPeriodStart;
        private DateTime LastPayPeriodEnd;

        private string firstHalfText = "First Half Of This Month: {0} - {1}";
        /// <summary>
        /// Recomputed from DateTime.Now on every WizSetupPage, the same way FillDateRangeInfo
        /// builds the filing's ranges. These page copies feed the radio labels and the reporting
        /// dates, while the filing's copies feed the counts.
        /// </summary>
        private DateTime FirstHalfMonthFrom;
        private DateTime FirstHalfMonthTo;

        private string lastHalfText = "Last Half Of Prior Month: {0} - {1}";
        private DateTime LastHalfPriorMonthFrom;
        private DateTime LastHalfPriorMonthTo;

        /// <summary>
        /// Null until a combo item is selected. While it is null every radio and picker handler
        /// does nothing, and WizLeavingPage refuses to go forward.
        /// </summary>
        private ValidDateRangeFilingInfo currentlySelectFilingInfo;

        public PickFilingDateRange()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Back is always allowed. Forward is refused with a message until a filing is selected;
        /// after that, the filing type and the last chosen range are written to the wizard state.
        /// </summary>
        public override bool WizLeavingPage(NavigationDirection nd)
        {
            if (nd == NavigationDirection.Back)
                return true;
            if (currentlySelectFilingInfo == null)
            {
                MessageBox.Show("Please select the type of file that you wish to report", "Selection Required",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // ReportNewHire is true only when FilingType is exactly "NewHire", the type
            // LoadValidFilings creates.
            axs.ReportNewHire = currentlySelectFilingInfo.FilingType == "NewHire" ? true : false;
            // If no period handler has run while a filing was selected, these fields still hold
            // the default DateTime value.
            axs.BeginningDate = reportingBegin;
            axs.EndingDate = reportingEnd;
            return true;
        }
        /// <summary>
        /// State is cast first because LoadFilingControls and every query read connection and
        /// company details from axs.
        /// </summary>
        public override void WizSetupPage(NavigationDirection nd)
        {
            // steal the wizard state object for easy usage
            axs = (AXWizardState)this.State;

            // get the dates for all paypriods to compare
            this.FirstHalfMonthFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // The first half is fixed as the 1st through the 15th of the current month, both at
            // midnight.
            this.FirstHalfMonthTo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 15);
            // AddMonths(-1) also supplies the prior month's year, so in January the range falls in
            // December of the year before.
            this.LastHalfPriorMonthFrom = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 15);
            // One day before the 1st of this month is the last day of the prior month, which gives
            // that month's length. For example, in March 2024 the 1st minus one day is 29
            // February, so the range is 15 to 29 February 2024; in January 2024 it is 15 to 31
            // December 2023.
            this.LastHalfPriorMonthTo = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, FirstHalfMonthFrom.AddDays(-1).Day);

            // Runs only on first entry. Later entries refresh the date fields above but leave the
            // labels, combo items and counts as first loaded.
            if (loading == true)
            {
                this.LoadFilingControls();
            }
        }
        /// <summary>
        /// Builds the NewHire filing and fills its ranges and counts over one connection that is
        /// opened and disposed here; axs must already be set.
        /// </summary>
        private void LoadValidFilings()
        {
            validFilings.Clear();

            ValidDateRangeFilingInfo vdrfi = new ValidDateRangeFilingInfo("New Hire Report", "NewHire", "New Hire Reports are electronic files that contain basic information about each employee hired within a reporting period.");
            // we need to come up with the date ranges that are valid for this type of filing
            // new hire files will have a list of valid date ranges that they can choose from.
            using (SqlConnection openCon = new SqlConnection(axs.ConnectionString))
            {
                // Opened once for both the pay period command and the count queries that reuse
                // this connection.
                openCon.Open();
                bool hasPayPeriod = false;
                // we need to get the last pay period of the company
                using (SqlCommand lastPayPeriod = new SqlCommand("GSGetLastPayPeriod", openCon))
                {
                    lastPayPeriod.CommandType = CommandType.StoredProcedure;
                    lastPayPeriod.Parameters.AddWithValue("@companyId", axs.CompanyID);
                    lastPayPeriod.Parameters.AddWithValue("@partition", axs.Partition);
                    // Only the first row is read, and any further rows are ignored.
                    using (GSSqlDataReader reader = (GSSqlDataReader)lastPayPeriod.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // FillDateRangeInfo also computes the filing's two half-month ranges,
                            // which the count query below reads.
                            vdrfi.FillDateRangeInfo(reader.GetDate("PERIODSTARTDATE"), reader.GetDate("PERIODENDDATE"));
                            hasPayPeriod = true;
                            // we should get the last pay period end date
                            this.LastPayPeriodEnd = vdrfi.LastPeriod.To;
                            // now get the last pay perriod start date
                            this.LastPayPeriodStart = vdrfi.LastPeriod.From;
                            /*
                             * now that we have valid date range details all we need to do is get a count of the new hires within those periods
                             */
                        }
                    }
                }
                // The counts read the From and To values set by FillDateRangeInfo. If the pay
                // period query returns no row, LastPeriod and both half-month ranges keep their
                // default dates, and no counts are run, so every count stays at zero.
                if (hasPayPeriod)
                    vdrfi.FillDataRangeEmployeeCounts(openCon, axs.Partition, axs.CompanyID);
            }
            // Added even when no pay period row was found, so the combo box still gets the filing,
            // though with zero counts.
            validFilings.Add(vdrfi);
        }
        /// <summary>
        /// LoadValidFilings must run first, because it sets LastPayPeriodStart and LastPayPeriodEnd
        /// for the first label and fills validFilings for the combo box.
        /// </summary>
        private void LoadFilingControls()
        {
            this.LoadValidFilings();
            this.rbLastPayPeriod.Text = String.Format(this.lastPayPeriodText, this.LastPayPeriodStart.ToShortDateString(), this.LastPayPeriodEnd.ToShortDateString());
            this.rbFirstHalfMonth.Text = String.Format(this.firstHalfText, this.FirstHalfMonthFrom.ToShortDateString(), this.FirstHalfMonthTo.ToShortDateString());
            this.rbLastHalfPriorMonth.Text = String.Format(this.lastHalfText, this.LastHalfPriorMonthFrom.ToShortDateString(), this.LastHalfPriorMonthTo.ToShortDateString());

            // The combo box displays each item through its ToString, which returns FilingName.
            cbReturnType.Items.AddRange(validFilings.ToArray());
            if (cbReturnType.Items.Count == 0)
            {
                this.WizButtonsDisableNext();
            }
            else if (cbReturnType.Items.Count == 1)
            {
                cbReturnType.SelectedIndex = 0;
                // Calling the handler directly ensures currentlySelectFilingInfo and the
                // description are set before rbLastPayPeriod is checked below. Without that, its
                // handler would find no filing and would show no count.
                cbReturnType_SelectedIndexChanged(null, null);
            }
            // Because loading is true on this call, this checks rbLastPayPeriod. When it was
            // unchecked, that raises its CheckedChanged, which shows the last pay period count and
            // sets Next.
            rbLastPayPeriod.Checked = loading | rbLastPayPeriod.Checked;
            loading = false;
        }

        #region Event Handlers

        /// <summary>
        /// The selection is cleared first, so an index of -1 leaves no filing for WizLeavingPage or
        /// the period handlers.
        /// </summary>
        private void cbReturnType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.currentlySelectFilingInfo = null;
            if (cbReturnType.SelectedIndex > -1)
            {
                currentlySelectFilingInfo = (ValidDateRangeFilingInfo)cbReturnType.SelectedItem;
                labReturnDescription.Text = currentlySelectFilingInfo.FilingDescription;
                // DoEvents handles pending window messages, such as the repaint of the new
                // description, before the handler returns.
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Runs on both check and uncheck, and the pickers are usable only while the custom option
        /// is checked. The direct call to dtpTo_ValueChanged counts the pickers' current range at
        /// once, without waiting for the user to change a date.
        /// </summary>
        private void rbCustomRange_CheckedChanged(object sender, EventArgs e)
        {
            this.dtpFrom.Enabled = this.rbCustomRange.Checked;
            this.dtpTo.Enabled = this.rbCustomRange.Checked;
            this.dtpTo_ValueChanged(null, null);
        }
        /// <summary>
        /// CheckedChanged also fires on the button being unchecked, and the Checked test limits the
        /// work to the newly chosen button. A zero count turns the message red and disables Next;
        /// any other count turns it green and enables Next.
        /// </summary>
        private void rbLastPayPeriod_CheckedChanged(object sender, EventArgs e)
        {
            if (this.currentlySelectFilingInfo != null && this.rbLastPayPeriod.Checked)
            {
                this.lbNewHireDetails.Text = this.currentlySelectFilingInfo.GetEmployeeCountDescription("LastPeriod");
                this.lbNewHireDetails.ForeColor = this.currentlySelectFilingInfo.LastPeriod.NumberOfEmployees == 0 ? Color.Red : Color.Green;
                if (this.currentlySelectFilingInfo.LastPeriod.NumberOfEmployees == 0)
                {
                    this.WizButtonsDisableNext();
                }
                else
                {
                    this.WizButtonsEnableNext();
                }
                // The range comes from the page fields, which hold the same values as the filing's
                // LastPeriod after loading.
                reportingBegin = LastPayPeriodStart;
                reportingEnd = LastPayPeriodEnd;
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Same pattern as rbLastPayPeriod_CheckedChanged, applied to the 1st through the 15th of
        /// this month.
        /// </summary>
        private void rbFirstHalfMonth_CheckedChanged(object sender, EventArgs e)
        {
            if (this.currentlySelectFilingInfo != null && this.rbFirstHalfMonth.Checked)
            {
                this.lbNewHireDetails.Text = this.currentlySelectFilingInfo.GetEmployeeCountDescription("FirstHalfMonth");
                this.lbNewHireDetails.ForeColor = this.currentlySelectFilingInfo.FirstHalfMonth.NumberOfEmployees == 0 ? Color.Red : Color.Green;
                if (this.currentlySelectFilingInfo.FirstHalfMonth.NumberOfEmployees == 0)
                {
                    this.WizButtonsDisableNext();
                }
                else
                {
                    this.WizButtonsEnableNext();
                }
                // These dates come from the latest WizSetupPage calculation, while the count shown
                // was computed for the filing's ranges on first load.
                reportingBegin = FirstHalfMonthFrom;
                reportingEnd = FirstHalfMonthTo;
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Same pattern again, for the 15th through the last day of the prior month.
        /// </summary>
        private void rbLastHalfPriorMonth_CheckedChanged(object sender, EventArgs e)
        {
            if (this.currentlySelectFilingInfo != null && this.rbLastHalfPriorMonth.Checked)
            {
                this.lbNewHireDetails.Text = this.currentlySelectFilingInfo.GetEmployeeCountDescription("LastHalfPriorMonth");
                this.lbNewHireDetails.ForeColor = this.currentlySelectFilingInfo.LastHalfPriorMonth.NumberOfEmployees == 0 ? Color.Red : Color.Green;
                if (this.currentlySelectFilingInfo.LastHalfPriorMonth.NumberOfEmployees == 0)
                {
                    this.WizButtonsDisableNext();
                }
                else
                {
                    this.WizButtonsEnableNext();
                }
                reportingBegin = LastHalfPriorMonthFrom;
                reportingEnd = LastHalfPriorMonthTo;
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Works only when a filing is selected and To is not before From. Otherwise the message,
        /// the Next state and the reporting range all keep their previous values. Each accepted
        /// change opens a new connection and reruns the count.
        /// </summary>
        private void dtpTo_ValueChanged(object sender, EventArgs e)
        {
            if (this.currentlySelectFilingInfo != null && this.dtpTo.Value >= this.dtpFrom.Value)
            {
                using (SqlConnection openCon = new SqlConnection(axs.ConnectionString))
                {
                    openCon.Open();
                    // FillCustomDateRangeInfo widens the picked dates to whole days before
                    // counting.
                    this.currentlySelectFilingInfo.FillCustomDateRangeInfo(openCon, this.dtpFrom.Value, this.dtpTo.Value, axs.Partition, axs.CompanyID);
                }
                this.lbNewHireDetails.Text = this.currentlySelectFilingInfo.GetEmployeeCountDescription("CustomPeriod");
                this.lbNewHireDetails.ForeColor = this.currentlySelectFilingInfo.CustomPeriod.NumberOfEmployees == 0 ? Color.Red : Color.Green;
                if (this.currentlySelectFilingInfo.CustomPeriod.NumberOfEmployees == 0)
                {
                    this.WizButtonsDisableNext();
                }
                else
                {
                    this.WizButtonsEnableNext();
                }
                // Only the date parts are stored, so a picker time of 14:30 becomes midnight of
                // that day.
                reportingBegin = this.dtpFrom.Value.Date;
                reportingEnd = this.dtpTo.Value.Date;
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Identical to dtpTo_ValueChanged, so a change to either picker recounts in the same way;
        /// the two handlers have to be changed together.
        /// </summary>
        private void dtpFrom_ValueChanged(object sender, EventArgs e)
        {
            if (this.currentlySelectFilingInfo != null && this.dtpTo.Value >= this.dtpFrom.Value)
            {
                using (SqlConnection openCon = new SqlConnection(axs.ConnectionString))
                {
                    openCon.Open();
                    this.currentlySelectFilingInfo.FillCustomDateRangeInfo(openCon, this.dtpFrom.Value, this.dtpTo.Value, axs.Partition, axs.CompanyID);
                }
                this.lbNewHireDetails.Text = this.currentlySelectFilingInfo.GetEmployeeCountDescription("CustomPeriod");
                this.lbNewHireDetails.ForeColor = this.currentlySelectFilingInfo.CustomPeriod.NumberOfEmployees == 0 ? Color.Red : Color.Green;
                if (this.currentlySelectFilingInfo.CustomPeriod.NumberOfEmployees == 0)
                {
                    this.WizButtonsDisableNext();
                }
                else
                {
                    this.WizButtonsEnableNext();
                }
                reportingBegin = this.dtpFrom.Value.Date;
                reportingEnd = this.dtpTo.Value.Date;
                Application.DoEvents();
            }
        }
        #endregion

        #region ValidDateRangeFilingInfo
        /// <summary>
        /// Holds one filing type and four date ranges, each with its new-hire count. The page lists
        /// it in cbReturnType and reads its counts to choose the message text, its colour and
        /// whether Next is enabled.
        /// </summary>
        private class ValidDateRangeFilingInfo
        {
            /// <summary>
            /// A mutable struct stored in public fields, so an assignment such as
            /// this.LastPeriod.From = x writes into the filing's own copy. If these members became
            /// properties, such assignments would no longer compile.
            /// </summary>
            public struct DateRangeInfo
            {
                public DateTime From;
                public DateTime To;
                public int NumberOfEmployees;
            }
            public DateRangeInfo LastPeriod;
            public DateRangeInfo FirstHalfMonth;
            public DateRangeInfo LastHalfPriorMonth;
            public DateRangeInfo CustomPeriod;

            public string FilingName;
            public string FilingType;
            public string FilingDescription;

            /// <summary>
            /// All four ranges start as default DateRangeInfo values, with DateTime.MinValue dates
            /// and zero counts.
            /// </summary>
            public ValidDateRangeFilingInfo(string name, string type, string description)
            {
                this.FilingName = name;
                this.FilingType = type;
                this.FilingDescription = description;
                this.LastPeriod = new DateRangeInfo();
                this.FirstHalfMonth = new DateRangeInfo();
                this.LastHalfPriorMonth = new DateRangeInfo();
                this.CustomPeriod = new DateRangeInfo();
            }
            /// <summary>
            /// Queries run only for NewHire; other types keep their counts at zero. One command is
            /// run three times with only the dates changed, and it reads the first row's
            /// NewHireCount. The ranges must already be set by FillDateRangeInfo, and a query that
            /// returns no row leaves that count unchanged.
            /// </summary>
            public void FillDataRangeEmployeeCounts(SqlConnection openCon, long partition, string companyId)
            {
                /*
                * We need to figure out our new hire employee totals for each period to load up.
                */
                if (this.FilingType == "NewHire")
                {
                    // we need to do this once, let's do it in optimization to not re-new the sql objects.
                    SqlCommand newHireCount = new SqlCommand("GSGetNewHireCountForDateRange", openCon);
                    newHireCount.CommandType = CommandType.StoredProcedure;
                    newHireCount.Parameters.AddWithValue("@beginDate", this.FirstHalfMonth.From);
                    newHireCount.Parameters.AddWithValue("@endDate", this.FirstHalfMonth.To);
                    newHireCount.Parameters.AddWithValue("@companyId", companyId);
                    newHireCount.Parameters.AddWithValue("@partition", partition);
                    using (GSSqlDataReader reader = (GSSqlDataReader)newHireCount.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            this.FirstHalfMonth.NumberOfEmployees = reader.GetInt("NewHireCount");
                        }
                    }

                    // Only the date values are replaced; the company and partition parameters stay
                    // as added above.
                    newHireCount.Parameters["@beginDate"].Value = this.LastHalfPriorMonth.From;
                    newHireCount.Parameters["@endDate"].Value = this.LastHalfPriorMonth.To;
                    using (GSSqlDataReader reader = (GSSqlDataReader)newHireCount.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            this.LastHalfPriorMonth.NumberOfEmployees = reader.GetInt("NewHireCount");
                        }
                    }

                    newHireCount.Parameters["@beginDate"].Value = this.LastPeriod.From;
                    newHireCount.Parameters["@endDate"].Value = this.LastPeriod.To;
                    using (GSSqlDataReader reader = (GSSqlDataReader)newHireCount.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            this.LastPeriod.NumberOfEmployees = reader.GetInt("NewHireCount");
                        }
                    }
                }

            }
            /// <summary>
            /// The range is widened to whole days before counting: 3 March 09:10 to 20 March 14:30
            /// becomes 3 March 00:00 to 20 March 23:59. The count is then run the same way as in
            /// FillDataRangeEmployeeCounts.
            /// </summary>
            public void FillCustomDateRangeInfo(SqlConnection openCon, DateTime startDate, DateTime endDate, long partition, string companyId)
            {
                this.CustomPeriod.From = new DateTime(startDate.Year, startDate.Month, startDate.Day);
                // Midnight of the day after endDate, less one minute, gives 23:59 on endDate.
                this.CustomPeriod.To = new DateTime(endDate.Year, endDate.Month, endDate.Day).AddDays(1).AddMinutes(-1);

                /*
                * We need to figure out our new hire employee totals for each period to load up.
                */
                if (this.FilingType == "NewHire")
                {
                    SqlCommand newHireCount = new SqlCommand("GSGetNewHireCountForDateRange", openCon);
                    newHireCount.CommandType = CommandType.StoredProcedure;
                    newHireCount.Parameters.AddWithValue("@beginDate", this.CustomPeriod.From);
                    newHireCount.Parameters.AddWithValue("@endDate", this.CustomPeriod.To);
                    newHireCount.Parameters.AddWithValue("@companyId", companyId);
                    newHireCount.Parameters.AddWithValue("@partition", partition);
                    using (GSSqlDataReader reader = (GSSqlDataReader)newHireCount.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            this.CustomPeriod.NumberOfEmployees = reader.GetInt("NewHireCount");
                        }
                    }

                }

            }
            /// <summary>
            /// LastPeriod takes the given dates unchanged. The half-month ranges are built from the
            /// current time, in the same way as in WizSetupPage.
            /// </summary>
            public void FillDateRangeInfo(DateTime lastPayPeriodStart, DateTime lastPayPeriodEnd)
            {
                this.LastPeriod.From = lastPayPeriodStart;
                this.LastPeriod.To = lastPayPeriodEnd;

                this.FirstHalfMonth.From = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                this.FirstHalfMonth.To = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 15);

                this.LastHalfPriorMonth.From = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 15);
                this.LastHalfPriorMonth.To = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, this.FirstHalfMonth.From.AddDays(-1).Day);
            }

            /// <summary>
            /// Gets a user friendly description detailing the number of employees based upon the date range selected.
            /// </summary>
            public String GetEmployeeCountDescription(string periodSelected)
            {
                string yesResponse = "";
                string noResponse = "";

                // Only NewHire fills the templates. In the yes template, {0} takes the count, so a
                // count of 3 gives "3 newly hired employees found within your selected reporting
                // period.  Click Next to Continue."
                if (this.FilingType == "NewHire")
                {
                    yesResponse = "{0} newly hired employees found within your selected reporting period.  Click Next to Continue.";
                    noResponse = "No newly hired employees found within your selected reporting period. Please choose a different period in order to continue.";
                }

                // The keys must match exactly the strings the page passes. A count of zero or less
                // returns the no message, and a key that is not recognised reaches the final
                // return.
                switch (periodSelected)
                {
                    case "LastPeriod":
                        if (this.LastPeriod.NumberOfEmployees > 0)
                        {
                            return String.Format(yesResponse, this.LastPeriod.NumberOfEmployees);
                        }
                        else
                        {
                            return noResponse;
                        }
                    case "FirstHalfMonth":
                        if (this.FirstHalfMonth.NumberOfEmployees > 0)
                        {
                            return String.Format(yesResponse, this.FirstHalfMonth.NumberOfEmployees);
                        }
                        else
                        {
                            return noResponse;
                        }
                    case "LastHalfPriorMonth":
                        if (this.LastHalfPriorMonth.NumberOfEmployees > 0)
                        {
                            return String.Format(yesResponse, this.LastHalfPriorMonth.NumberOfEmployees);
                        }
                        else
                        {
                            return noResponse;
                        }
                    case "CustomPeriod":
                        if (this.CustomPeriod.NumberOfEmployees > 0)
                        {
                            return String.Format(yesResponse, this.CustomPeriod.NumberOfEmployees);
                        }
                        else
                        {
                            return noResponse;
                        }

                }
                return "";
            }

            /// <summary>
            /// The combo box uses this as the item's display text.
            /// </summary>
            public override string ToString()
            {
                return this.FilingName;
            }
        }
        #endregion
    }
}
