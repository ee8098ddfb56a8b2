/*
 * Pulls company and payroll tax data from a SQL Server database and loads it into a MagDataSet for
 * filing. Init must run first. It stores the server, credentials, database, company and partition,
 * which ConnectionString and every fill query read. Extract then loads the GSHASH filer options
 * and reporting dates, and fills the company rows, the optional 941 and Schedule B rows, the
 * company SUTA and state W2 ids and the optional new-hire range. After that it fills the employee
 * rows and, when chkSuta is set, the employee SUTA and state W2 rows. The fill methods share class
 * fields such as mds, companyId, partition, the dates and filerOptions instead of passing values.
 * Each one opens its own connection and logs its own failures, so a failed step leaves its tables
 * partly or wholly empty instead of stopping the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syvetix.GSUtils;
using System.Resources;
using Syvetix;

namespace Syvetix
{
    /// <summary>
    /// Init sets the fields that Extract and every private fill method read, so Init must be called
    /// before Extract. GetArgDescriptions describes, in order, the arguments Init expects.
    /// </summary>
    public class AXIntegration: IIntegration.IIntegration
    {
        /// <summary>
        /// Extract replaces this dataset on every call. The fill methods add rows to its tables,
        /// and Extract returns it.
        /// </summary>
        MagDataSet mds;
        /// <summary>
        /// The argument descriptions built in the constructor. Init uses their count of six as the
        /// minimum number of arguments it accepts.
        /// </summary>
        ArrayList arglist;
        string[] initargs;

        /// <summary>
        /// These stay empty until Init assigns them from its arguments. The ConnectionString getter
        /// formats them into the connection string.
        /// </summary>
        string server = "";
        string userId = "";
        string password = "";
        string database = "";
        /// <summary>
        /// Init sets this, and Extract reassigns it inside its loop. Every query filters on it, and
        /// every row written gets it as its CompanyID.
        /// </summary>
        string companyId = "";
        /// <summary>
        /// This stays long.MinValue until Init parses argument 5. Every query passes it as its
        /// partition parameter.
        /// </summary>
        long partition = long.MinValue;

        /// <summary>
        /// Extract sets this to the initial companyId before its loop. FillCompanyInfo compares the
        /// current company with it to set IsSubmitter.
        /// </summary>
        string submitter = "";

        /// <summary>
        /// An empty value means the connection string has not been built yet. The getter fills it
        /// on first use.
        /// </summary>
        string connectionString = "";

        /// <summary>
        /// This is parsed from the ReportingDate filer option. If that parse fails, it keeps its
        /// earlier value, which is DateTime.MinValue on the first run. It is the end date for the
        /// quarterly queries and the as-of date for the validity-range checks on company, address
        /// and tax-code rows.
        /// </summary>
        DateTime reportingDate;
        DateTime beginningOfReportingYear;
        DateTime monthlyReportingBeginDate;
        DateTime quarterlyReportingBeginDate;
        /// <summary>
        /// These come from the BeginDate and EndDate filer options. In the shown code only
        /// FillCompanyNewHireInfo reads them.
        /// </summary>
        DateTime dateRangeBegin;
        DateTime dateRangeEnd;

        /// <summary>
        /// These are the key and value pairs read from GSHASH for the current partition and
        /// company. BoolInfo and FillCompanyInfo read them, and FillFilerOptions clears and reloads
        /// them on each Extract.
        /// </summary>
        Dictionary<string, string> filerOptions = new Dictionary<string, string>();

        /// <summary>
        /// The descriptions are added in the order in which Init reads args by position: 0 server,
        /// 1 user, 2 password, 3 database, 4 company and 5 partition. If the order changed, Init
        /// would assign values to the wrong fields and would mask the wrong entry in the log.
        /// </summary>
        public AXIntegration()
        {
            arglist = new ArrayList();
            arglist.Add(new ArgDescription("SQLServer", "".GetType(), "The physicial server name of the machine where " +
                "the Sql Server resides."));
            arglist.Add(new ArgDescription("UserName", "".GetType(), "The user name of a valid Dynamics AX user."));
            arglist.Add(new ArgDescription("Password", "".GetType(), "The password for the Dynamics AX user logging in."));
            arglist.Add(new ArgDescription("Database", "".GetType(), "The Database name on the Sql Server."));
            arglist.Add(new ArgDescription("CompanyID", "".GetType(), "ID of the Legal Entity that the user has selected"));
            // The type is long because Init converts this argument with long.Parse.
            arglist.Add(new ArgDescription("Partition", long.MinValue.GetType(), "The PARTITION number that the legal entity resides " +
                "in that the user selected"));
        }

        /// <summary>
        /// If a progress bar or the label is null, a new control that is not shown is made in its
        /// place. The steps below can then set Maximum, Value and Text without null checks. Because
        /// the fill methods catch and log their own errors, the dataset is returned even when some
        /// steps fail.
        /// </summary>
        public MagDataSet Extract(ProgressBar curbar, ProgressBar totbar, Label curlab)
        {
            // The file version of the running assembly is written to the log at the start of each
            // extract.
            string thisIntegrationPath = Assembly.GetExecutingAssembly().Location;
            string tipVersion = FileVersionInfo.GetVersionInfo(thisIntegrationPath).ToString();
            string versionLogMessage = string.Format("About to start extracting from AXIntegration, file is {0}", tipVersion);
            Logger.WriteToLog(versionLogMessage);
            if (curbar == null)
            {
                curbar = new ProgressBar();
            }

            if (totbar == null)
            {
                totbar = new ProgressBar();
            }

            if (curlab == null)
            {
                curlab = new Label();
            }

            // The overall bar's maximum is 4, and its value is reset to 0 on each call.
            totbar.Maximum = 4;
            totbar.Value = 0;

            // Each call starts a new dataset, so rows from an earlier Extract are not carried into
            // this one.
            mds = new MagDataSet();

            // Both flags are set true and never changed in this method, so the employee fill
            // always runs. Only chkSuta decides whether the SUTA and state W2 steps run.
            bool fillEmployee = true;
            bool fillEmployeeW2 = true;

            Logger.WriteToLog("Filling filer options");
            // The filer options and reporting dates must be loaded before any other fill, because
            // every query uses reportingDate or the derived dates.
            FillFilerOptions();

            List<string> listCompanyIds = new List<string>();
            listCompanyIds.Add(companyId);
            // The submitter is captured before companyId is reassigned, so FillCompanyInfo can
            // flag the initial company.
            submitter = companyId;

            // The list holds only the initialised company. companyId is reassigned from it on each
            // pass, and the fill methods read that field.
            foreach (string icompany in listCompanyIds)
            {
                companyId = icompany;
                curlab.Text = "Filling Company Infomation";

                // The fill methods catch and log their own exceptions, so this catch only sees
                // errors raised outside them. The employee steps below run whether or not it
                // fires.
                try
                {
                    Logger.WriteToLog("Filling CompanyInfo");
                    // This must run before FillEmployeeInfo. Employees are added only when a
                    // CompanyInfoTable row with the same CompanyID already exists.
                    FillCompanyInfo(curbar);

                    // Options that are missing or not parsable as a boolean count as false, so the
                    // step is skipped.
                    if (BoolInfo("chk941"))
                    {
                        curlab.Text = "Filling Company 941 Information";
                        FillCompany941Info();

                    }
                    // totbar has a maximum of 4, but at most three increments happen here, so the
                    // bar never reaches full.
                    totbar.Increment(1);

                    // This runs whatever the options are. It fills CompanySutaTable and
                    // CompanyStateW2 for the company.
                    FillCompanyStateInfo(curbar);

                    if (BoolInfo("chkNewHire"))
                    {
                        curlab.Text = "Filling Company New Hire Information";
                        FillCompanyNewHireInfo();

                    }
                } catch (Exception exc)
                {
                    Logger.WriteToLog("Error filling company related information in the AXIntegration", exc);
                }

                Logger.WriteToLog("Time to fill the Employee information");
                if (fillEmployee)
                {
                    curlab.Text = "Filling Employee Information";
                    // DoEvents lets the labels repaint, because the queries run on the UI thread.
                    Application.DoEvents();
                    // Employee rows use reportingDate as the date on which an employee must be
                    // valid.
                    FillEmployeeInfo(curbar);
                    totbar.Increment(1);
        
                    if (BoolInfo("chkSuta"))
                    {
                        curlab.Text = "Filling Employee Suta Information";
                        Application.DoEvents();
                        // SUTA rows cover the quarter from quarterlyReportingBeginDate to
                        // reportingDate.
                        FillEmployeeSutaInfo(curbar);
                        totbar.Increment(1);
                        if (fillEmployeeW2)
                        {
                            // State W2 rows are filled only inside the SUTA branch, so they depend
                            // on chkSuta being set.
                            FillEmployeeQuarterlyStateW2Info();
                        }
                    }
                }
            }
            return mds;
        }

        /// <summary>
        /// This returns the same list object each time. A caller that changes the list also changes
        /// the argument count that Init checks.
        /// </summary>
        public ArrayList GetArgDescriptions()
        {
            return arglist;
        }

        public string PackNum
        {
            // This is a fixed value that does not depend on any state.
            get { return "1"; }
        }

        public string name
        {
            // This is the fixed display name of the integration.
            get { return "Dynamics AX"; }
        }

        /// <summary>
        /// bool.Parse ignores case and surrounding white space, so "True", "TRUE" and " true " all
        /// give true. A null value makes Parse throw, and the catch below then returns false.
        /// </summary>
        private bool BoolInfo(string otherinfokey)
        {
            try
            {
                // A key that is missing, or a value that is not "true" or "false", gives false.
                if (filerOptions.ContainsKey(otherinfokey))
                    return bool.Parse(filerOptions[otherinfokey]);
                else
                    return false;
            }
            catch (Exception exc)
            {
                exc.ToString();
                return false;
            }
        }

        /// <summary>
        /// The connection uses SQL Server authentication with the user id and password, not Windows
        /// authentication. Connect Timeout of 360 seconds applies only to opening the connection,
        /// not to how long a command may run.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // The connection string is built once and cached. If Init is called again later
                // with different values, the first values are still used.
                if (connectionString == null || connectionString == "")
                    connectionString = string.Format("Data Source={0};Integrated Security=no;Initial Catalog={1};" +
                        "User Id={2};Password={3};Connect Timeout=360;", server, database, userId, password);
                return connectionString;
            }
        }

        /// <summary>
        /// Logging starts first, with AXIntegration.log in the same directory as the executing
        /// assembly, so later writes in Init go to that file. A null args array throws a
        /// NullReferenceException at the length check.
        /// </summary>
        public void Init(string[] args)
        {
            initargs = args;
            string assemblyPath = Assembly.GetExecutingAssembly().Location;
            string directoryPath = Path.GetDirectoryName(assemblyPath);
            string logFile = Path.Combine(directoryPath, "AXIntegration.log");
            Logger.StartLoggingIfNot(logFile);

            // Extra arguments are allowed. Only fewer arguments than the six that are described is
            // rejected.
            if (arglist.Count > args.Length)
                throw
                     new Exception("An incorrect number of arguments was passed to initialize the " +
                                    "GreatPlainsIntegration. (Passed " + args.Length + ", Expected " + arglist.Count + ")");

            string arr = "";

            // The array is cloned so that masking index 2 does not change the password that is
            // assigned below. The length check above makes sure index 2 exists.
            string[] logArgs = (string[])args.Clone();
            // The password, which is argument index 2, is masked before the arguments are written
            // to the log.
            logArgs[2] = "********";
            string src = string.Join(",", logArgs);
            for (int i = 0; i < src.Length; i++)
            {
                char c = src[i];
                arr += (char)(c ^ i);
            }

            Logger.WriteToLog(arr);

            try
            {
                // The fields are assigned one at a time, in order. If long.Parse fails, the five
                // string fields already hold the new values while partition keeps its earlier
                // value. Because ConnectionString caches its first result, new values here take
                // effect only if no connection string has been built yet.
                server = args[0];
                userId= args[1];
                password = args[2];
                database = args[3];
                companyId = args[4];
                // A non-numeric partition makes long.Parse throw. The exception is rewrapped with
                // only its message.
                partition = long.Parse(args[5]);
            }
            catch (Exception e)
            {
                throw new Exception("The paramaters passed into the integration did not allow the integration " +
                    "to connect to the database. (Inner Exception: " + e.Message + ")");
            }
        }

        /// <summary>
        /// Clearing first means options from an earlier Extract do not remain. A failure to connect
        /// or query is caught by the outer catch, which also skips both date parses, so every date
        /// keeps whatever value it had before.
        /// </summary>
        private void FillFilerOptions()
        {
            filerOptions.Clear();
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand getfilergshash = new SqlCommand("SELECT [KEY], [VALUE] FROM GSHASH where" +
                        " [Partition] = @partition and CompanyId = @companyId", conn))
                    {
                        // AddWithValue takes the SQL type from the .NET value, so partition is
                        // sent as a bigint and companyId as an nvarchar.
                        getfilergshash.Parameters.AddWithValue("@partition", partition);
                        getfilergshash.Parameters.AddWithValue("@companyId", companyId);
                        using (GSSqlDataReader dr =
                            (GSSqlDataReader)getfilergshash.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // The call to Add throws on a duplicate KEY. The outer catch then
                                // stops reading, so the options read before it are kept.
                                filerOptions.Add(dr.GetString("KEY"), dr.GetString("VALUE"));
                            }
                        }
                    }
                }

                // The date parses are separate try blocks. A bad ReportingDate leaves the four
                // reporting dates at DateTime.MinValue, but BeginDate and EndDate are still tried.
                try
                {
                    // DateTime.Parse uses the current culture, so the stored text must match it. A
                    // missing ReportingDate key throws KeyNotFoundException, which the inner catch
                    // below logs.
                    reportingDate = DateTime.Parse(filerOptions["ReportingDate"]);
                    beginningOfReportingYear = new DateTime(reportingDate.Year, 1, 1);
                    monthlyReportingBeginDate = new DateTime(reportingDate.Year, reportingDate.Month, 1);
                    // This is the start of the quarter that ends on the reporting date. The code
                    // adds a day before going back three months so that month-end dates line up.
                    // For example, March 31 becomes April 1 and then January 1, and June 30
                    // becomes July 1 and then April 1. A reporting date that is not a month end
                    // gives a start date that is not a month start.
                    quarterlyReportingBeginDate = reportingDate.AddDays(1).AddMonths(-3);
                }
                catch (Exception exc)
                {
                    Logger.WriteToLog("Error trying to parse the reporting dates. Processing will most likely " +
                        "have issues until this problem is resolved. " , exc);
                }

                try
                {
                    // If BeginDate parses but EndDate fails, dateRangeBegin takes the new value
                    // while dateRangeEnd keeps its earlier one.
                    dateRangeBegin = DateTime.Parse(filerOptions["BeginDate"]);
                    dateRangeEnd = DateTime.Parse(filerOptions["EndDate"]);
                }
                catch (Exception exc)
                {
                    Logger.WriteToLog("Error trying to parse the date range reporting dates. Processing will " +
                        "most likely have issues until this problem is resolved. ", exc);
                }
            }
            catch (Exception exc)
            {
                Logger.WriteToLog("Error reading from GSHASH. Processing will most likely have issues until this problem " +
                    "is resolved.", exc);
            }
        }

        /// <summary>
        /// This calls the GSGETEMPLOYEEINFO procedure once and builds one EmployeeInfoTable row
        /// from each result row. A connection or procedure failure is logged and leaves the table
        /// without employees for this company.
        /// </summary>
        private void FillEmployeeInfo(ProgressBar curbar)
        {


            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand getemployeeinfo = new SqlCommand("GSGETEMPLOYEEINFO", conn))
                    {
                        getemployeeinfo.CommandType = CommandType.StoredProcedure;
                        // reportingDate is passed as @ValidDate, so employee data is taken as of
                        // the reporting date.
                        getemployeeinfo.Parameters.AddWithValue("@ValidDate", reportingDate);
                        getemployeeinfo.Parameters.AddWithValue("@CompanyId", companyId);
                        getemployeeinfo.Parameters.AddWithValue("@Partition", partition);
                        using (GSSqlDataReader dr =
                            (GSSqlDataReader)getemployeeinfo.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // NewRow gives a row with the table's columns, but the row is not
                                // part of the table until AddRow is called below.
                                DataRow row = mds.EmployeeInfoTable.NewRow();

                                // The CompanyID comes from the field, not from the result. It is
                                // the key used for the CompanyInfoTable check further down.
                                row["CompanyID"] = companyId;
                                row["EmployeeID"] = dr.GetString("EMPLOYEEID");
                                row["LastName"] = dr.GetString("LASTNAME");
                                row["FirstName"] = dr.GetString("FIRSTNAME");
                                row["SSN"] = dr.GetString("SSN");
                                // BirthDate is stored as the reader returns it, with no
                                // SqlUtils.DateMinValue check like the one used for the hire
                                // dates.
                                row["BirthDate"] = dr.GetDate("BIRTHDATE");
                                // The street number and a separating space are put in front only
                                // when the trimmed number is not empty. This avoids a leading
                                // space.
                                row["eAddress1"] = (dr.GetString("STREETNUMBER").Trim().Length > 0
                                    ? dr.GetString("STREETNUMBER").Trim() + " "
                                    : "") + dr.GetString("STREET");
                                row["eCity"] = dr.GetString("CITY");
                                row["eState"] = dr.GetString("STATE");
                                row["eZip"] = dr.GetString("ZIPCODE");
                                // The county value is copied as it is, into the employee's county
                                // code column.
                                row["eCountyCode"] = dr.GetString("COUNTY");
                                // GENDER is read as an integer code, and only 1 and 2 are mapped
                                // to a letter.
                                int gender = dr.GetInt("GENDER");
                                // Gender codes other than 1 and 2 leave the Gender column unset.
                                if (gender == 1)
                                {
                                    row["Gender"] = "M";
                                }
                                else if (gender == 2)
                                {
                                    row["Gender"] = "F";
                                }
                                DateTime hireDate = dr.GetDate("HIREDATE");
                                // The SqlUtils.DateMinValue check is how the reader reports a
                                // missing date. Those dates stay unset instead of being stored as
                                // a real date.
                                if (hireDate != SqlUtils.DateMinValue)
                                    row["HireDate"] = hireDate;
                                // The hireDate variable is reused for the rehire date, and the
                                // same missing-date check applies to it.
                                hireDate = dr.GetDate("REHIREDATE");
                                if (hireDate != SqlUtils.DateMinValue)
                                    row["RehireDate"] = hireDate;
                                // The employee's address state is used as the state employed.
                                row["StateEmployed"] = dr.GetString("STATE");

                                try
                                {
                                    // rowQuery is built only to carry the CompanyID for the lookup
                                    // and is never added to any table.
                                    DataRow rowQuery = mds.CompanyInfoTable.NewRow();
                                    rowQuery["CompanyID"] = row["CompanyID"].ToString();
                                    // An employee is added only when a CompanyInfoTable row with
                                    // the same CompanyID exists. If FillCompanyInfo found no
                                    // address row, no employees are added.
                                    if (mds.CompanyInfoTable.GetUpdateRows(rowQuery).Length > 0)
                                    {
                                        try
                                        {
                                            // A failing add, such as a duplicate key, is logged
                                            // and that employee is skipped. The other employees
                                            // are still added.
                                            mds.EmployeeInfoTable.AddRow(row);
                                        }
                                        catch (Exception exc)
                                        {
                                            Logger.WriteToLog(exc, "Employee duplicate [" + row["EmployeeID"] + ", " + row["CompanyID"] + "]");
                                        }
                                    }
                                }
                                catch (Exception exc)
                                {
                                    Logger.WriteToLog("Error adding Employee to mds", exc);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.WriteToLog("Error filling Employee Information. Not looking good. Not likely to succeed with the filing", exc);
            }

        }

        /// <summary>
        /// This builds one CompanyInfoTable row for the current company and adds it only when
        /// GSCOMPANYINFO returns an address valid on reportingDate. It removes &lt; &gt; + - / *
        /// and ^ from the name in that order. For example, "A-1 Parts/Supply" becomes "A1
        /// Parts/Supply" and then "A1 PartsSupply".
        /// </summary>
        private void FillCompanyInfo(ProgressBar curbar)
        {
            DataRow compRow = mds.CompanyInfoTable.NewRow();

            compRow["CompanyID"] = companyId;
            // When the filer options have no CompanyName, the name starts empty, so the database
            // name is used below.
            compRow["CompanyName"] = (filerOptions.ContainsKey("CompanyName") ? filerOptions["CompanyName"] : "").Replace("<", "").Replace(">", "").Replace("+", "")
                .Replace("-", "").Replace("/", "").Replace("*", "").Replace("^", ""); ;

            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand getCompanyInfo = new SqlCommand("", conn))
                    {
                        getCompanyInfo.CommandType = CommandType.Text;
                        // The filter keeps only an address whose validity range includes
                        // reportingDate. If reportingDate failed to parse, it stays at its earlier
                        // value, which is DateTime.MinValue on the first run, and then the query
                        // most likely matches nothing.
                        getCompanyInfo.CommandText = "SELECT CompanyName, CompanyID, [PARTITION], DESCRIPTION, EIN, TAX1099REGNUM," +
                            " Address1, CITY, STATE, ZIPCODE, COUNTY, COUNTRYREGIONID, AddressValidFrom, AddressValidTo " +
                            "FROM GSCOMPANYINFO WHERE PARTITION = @partition and CompanyID = @companyId and @reportingDate " +
                            "between AddressValidFrom and AddressValidTo";
                        getCompanyInfo.Parameters.AddWithValue("@partition", partition);
                        getCompanyInfo.Parameters.AddWithValue("@companyId", companyId);
                        getCompanyInfo.Parameters.AddWithValue("@reportingDate", reportingDate);
                        using (GSSqlDataReader dr =
                            (GSSqlDataReader)getCompanyInfo.ExecuteReader())
                        {
                            // Only the first returned row is used. If several address rows cover
                            // the reporting date, the rest are ignored, and the query sets no
                            // order among them.
                            if (dr.Read())
                            {
                                // Only one company is processed, and submitter was set to it, so
                                // this company is always flagged as the submitter.
                                if (companyId == submitter)
                                {
                                    compRow["IsSubmitter"] = "1";
                                }
                                // The CompanyName option from the filer settings takes precedence.
                                // The database name is used only when that option is blank after
                                // trimming. The same characters are stripped from both names.
                                if (string.IsNullOrEmpty(compRow["CompanyName"].ToString().Trim()))
                                    compRow["CompanyName"] = dr.GetString("CompanyName").Replace("<", "").Replace(">", "")
                                        .Replace("+", "").Replace("-", "").Replace("/", "").Replace("*", "").Replace("^", "");

                                // Both dates are stored as short date strings in the current
                                // culture. CreationDate is the time of this run.
                                compRow["ReportingDate"] = reportingDate.ToShortDateString();
                                compRow["CreationDate"] = DateTime.Now.ToShortDateString();
        
                                compRow["EIN"] = dr.GetString("EIN");

                                compRow["cAddress1"] = dr.GetString("Address1");
                                compRow["cCity"] = dr.GetString("CITY");
                                compRow["cCountyCode"] = dr.GetString("COUNTY");
                                compRow["cState"] = dr.GetString("STATE");
                                // SplitZip keeps only the digits and returns a five-digit part and
                                // an extension of up to four digits. Neither part is null.
                                string[] zip = SplitZip(dr.GetString("ZIPCODE"));
                                compRow["cZip"] = zip[0];
                                compRow["cZipExtension"] = zip[1];

                                // A failing add, such as a second row for the same company, is
                                // logged. The employee check then depends on whether a matching
                                // row already exists.
                                try
                                {
                                    mds.CompanyInfoTable.AddRow(compRow);
                                }
                                catch (Exception exc)
                                {
                                    Logger.WriteToLog("Error adding company info.", exc);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.WriteToLog("Error filling company info. Processing will most likely not complete accurately until" +
                    " this is resolved", exc);
            }
        }

        /// <summary>
        /// This fills the single Company941 row for the quarter from quarterlyReportingBeginDate to
        /// reportingDate. For semiweekly depositors it also fills the Schedule B grid. Any database
        /// failure is logged and ends the method, so the Schedule B rows may be missing even when
        /// the 941 row was added.
        /// </summary>
        private void FillCompany941Info()
        {
            Logger.WriteToLog("Filling Company 941 info");

            try
            {
                Company941Info compInfo = new Company941Info();

                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand getcompany941info = new SqlCommand("GSGETCOMPANY941INFO", conn))
                    {
                        getcompany941info.CommandType = CommandType.StoredProcedure;
                        getcompany941info.Parameters.AddWithValue("@BeginDate", quarterlyReportingBeginDate);
                        getcompany941info.Parameters.AddWithValue("@EndDate", reportingDate);
                        getcompany941info.Parameters.AddWithValue("@CompanyID", companyId);
                        getcompany941info.Parameters.AddWithValue("@Partition", partition);
                        using (GSSqlDataReader dr =
                            (GSSqlDataReader)getcompany941info.ExecuteReader())
                        {
                            // The helper reads every row of the result set. The reader must stay
                            // open until it returns, which the using block makes sure of.
                            compInfo.FillCompany941Info(dr);
                        }
                        // This overwrites the semiweekly default set in the Company941Info
                        // constructor, so what FillCompany941Info read has no effect on the
                        // depositor type.
                        compInfo.SemiweeklyDepositorIndicator = BoolInfo("SemiweeklyDepositor") ? "X" : "";
                        // Both indicators come from the one "SemiweeklyDepositor" option, so
                        // exactly one of them is "X". A missing or unparsable option gives a
                        // monthly depositor.
                        compInfo.MonthlyDepositorIndicator = BoolInfo("SemiweeklyDepositor") ? "" : "X";

                        var row = mds.Company941.NewRow();

                        row["CompanyID"] = companyId;

                        //1 Number of employees
                        row["Total941Employees"] = compInfo.EmployeeCount.ToString("F2");
                        //2 Total wages and tips
                        row["Total941Wages"] =  compInfo.Total941Wages.ToString("F2");
                        //3 Total income tax withheld
                        row["Total941IncomeTaxWithheld"] = compInfo.Total941_FIT_Withheld.ToString("F2");
                        //5a Taxable social security wages
                        row["TaxableSocialSecurityWages"] = compInfo.TaxableSocialSecurityWages.ToString("F2");
                        //5b Taxable social security tips
                        row["TaxableSocialSecurityTips"] = compInfo.TaxableSocialSecurityTips.ToString("F2");
                        //5c Taxable medicare wages and tips
                        row["TaxableMedicareWagesTips"] = compInfo.TaxableMedicareWagesTips.ToString("F2");
                        // The monthly liability columns are filled only for monthly depositors.
                        // Semiweekly depositors leave them unset and get the Schedule B rows below
                        // instead.
                        if (compInfo.MonthlyDepositorIndicator == "X")
                        {
                            row["FirstMonthLiability"] = compInfo.FirstMonthLiability.ToString("F2");
                            row["SecondMonthLiability"] = compInfo.SecondMonthLiability.ToString("F2");
                            row["ThirdMonthLiability"] = compInfo.ThirdMonthLiability.ToString("F2");
                        }
                        // This is written for both depositor types and equals the sum of the three
                        // monthly liabilities, whether or not the monthly columns above were set.
                        row["Total941Deposits"] = compInfo.Total941Deposits.ToString("F2");
                        row["SemiweeklyDepositorIndicator"] = compInfo.SemiweeklyDepositorIndicator;
                        row["MonthlyDepositorIndicator"] = compInfo.MonthlyDepositorIndicator;
                        row["AdditionalTaxableMedicareWagesTips"] = compInfo.AdditionalTaxableMedicareWagesTips.ToString("F2");
                        row["AdditionalTaxOnMedicareWagesTips"] = compInfo.AdditionalTaxOnMedicareWagesTips.ToString("F2");
                        // F3 keeps three decimals, so the rate 0.009 is written as "0.009". F2
                        // would round it to "0.01".
                        row["AdditionalMedicareTaxRate"] = compInfo.AdditionalMedicareTaxRate.ToString("F3");
                        // These four adjustment and payment columns are always written as the text
                        // "0". They are not read from the database.
                        row["OtherAdjustment"] = "0";
                        row["FractionOfCentsAdjustment"] = "0";
                        row["AdvancedEICPayments"] = "0";
                        row["IncomeTaxWithheldAdjustment"] = "0";
                        // If this add fails, the error is logged and the Schedule B step below is
                        // still tried.
                        try
                        {
                            mds.Company941.AddRow(row);
                            Logger.WriteToLog("941 Information was added to MDS");
                        }
                        catch (Exception exc)
                        {
                            Logger.WriteToLog("Error adding company 941 info", exc);
                        }

                        if (compInfo.SemiweeklyDepositorIndicator == "X")
                        {
                            // This maps each LiabilityDay string from the procedure to its
                            // liability amount for that day.
                            Dictionary<string, decimal> liabList = new Dictionary<string, decimal>();

                            decimal checkValue= 0;

                            // The command and its connection are reused for the second procedure.
                            // Parameters are cleared first so the ones from the first call are not
                            // sent twice.
                            getcompany941info.CommandText = "GSGET941SCHEDULEBINFO";
                            getcompany941info.CommandType = CommandType.StoredProcedure;
                            getcompany941info.Parameters.Clear();
                            getcompany941info.Parameters.AddWithValue("@BeginDate", quarterlyReportingBeginDate);
                            getcompany941info.Parameters.AddWithValue("@EndDate", reportingDate);
                            getcompany941info.Parameters.AddWithValue("@CompanyID", companyId);
                            getcompany941info.Parameters.AddWithValue("@Partition", partition);
                            using (GSSqlDataReader dr =
                                (GSSqlDataReader)getcompany941info.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // The amount is read into checkValue before the Add call, so
                                    // the value stored is the one read for that row.
                                    checkValue = dr.GetDecimal("LiabilityAmount");
                                    // A duplicate LiabilityDay throws here. That skips all the
                                    // Schedule B rows, and the outer catch logs it.
                                    liabList.Add(dr.GetString("LiabilityDay"), checkValue);
                                }
                            }

                            // This writes a fixed 3 by 31 grid, 93 rows, whatever the real month
                            // lengths are. Days with no liability get "0".
                            for (int x = 1; x < 4; x++)
                            {
                                // y runs from 1 to 31 inclusive. A day that does not exist, such
                                // as the 31st of a 30-day month, still gets a row, normally with
                                // "0".
                                for (int y = 1; y < 32; y++)
                                {
                                    DataRow sbrow = mds.Company941ScheduleB.NewRow();
                                    sbrow["CompanyID"] = companyId;
                                    sbrow["Month"] = x;
                                    sbrow["Day"] = y;
                                    // The key must match the LiabilityDay text from the procedure
                                    // in "month_day" form, for example "2_15" for the 15th day of
                                    // the quarter's second month. Any other format falls back to
                                    // "0".
                                    string index = x.ToString() + "_" + y.ToString();
                                    // F2 formats the amount with two decimals, so 1500.5 is
                                    // written as "1500.50".
                                    sbrow["DailyTaxLiability"] = liabList.ContainsKey(index) ? liabList[index].ToString("F2") : "0";
                                    // Each add is caught separately, so one failing day does not
                                    // stop the rest of the grid.
                                    try
                                    {
                                        mds.Company941ScheduleB.AddRow(sbrow);
                                    }
                                    catch (Exception exc)
                                    {
                                        Logger.WriteToLog("Error adding company 941 schedule B info.", exc);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.WriteToLog("An error occurred while filling Company 941 infos", exc);
            }
        }

        /// <summary>
        /// Two queries run one after the other on the same connection. The first reader is disposed
        /// by its using block before the second ExecuteReader is called, because a connection
        /// without MARS allows only one open reader at a time.
        /// </summary>
        private void FillCompanyStateInfo(ProgressBar curbar)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand getcompanystateinfo = new SqlCommand("SELECT CompanyId," +
                        " SutaId, SUTASTATE, TaxRate, WAGEBASE" +
                        " FROM GSCOMPANYSUTAINFO WHERE @repDate" +
                        " between TaxCodeValidFrom and TaxCodeValidTo and PARTITION = @partition" +
                        " and CompanyId = @companyId", conn))
                    {
                        getcompanystateinfo.CommandType = CommandType.Text;
                        getcompanystateinfo.Parameters.AddWithValue("@repDate", reportingDate);
                        getcompanystateinfo.Parameters.AddWithValue("@partition", partition);
                        getcompanystateinfo.Parameters.AddWithValue("@companyId", companyId);
                        using (GSSqlDataReader dr =
                            (GSSqlDataReader)getcompanystateinfo.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                DataRow row = mds.CompanySutaTable.NewRow();

                                row["CompanyID"] = companyId;
                                row["State"] = dr.GetString("SUTASTATE");
                                row["StateSutaID"] = dr.GetString("SutaId");
                                // The rate and wage base are stored as decimals straight from the
                                // result, with no clamping or rounding.
                                row["SutaTaxRate"] = dr.GetDecimal("TaxRate");
                                row["SutaWageBase"] = dr.GetDecimal("WAGEBASE");

                                try
                                {
                                    mds.CompanySutaTable.AddRow(row);
                                }
                                catch (Exception exc)
                                {
                                    Logger.WriteToLog("Error adding company suta info", exc);
                                }
                            }
                        }

                        // The same command and parameters are reused for the state W2 query. Only
                        // the text changes, because both queries use the same three parameter
                        // names.
                        getcompanystateinfo.CommandText = "SELECT CompanyId, StateW2Id, STATE, TaxRate, WAGEBASE" +
                        " FROM GSCOMPANYSTATEW2INFO WHERE @repDate" +
                        " between TaxCodeValidFrom and TaxCodeValidTo and PARTITION = @partition" +
                        " and CompanyId = @companyId";
                        using (GSSqlDataReader dr =
                            (GSSqlDataReader)getcompanystateinfo.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Each state W2 row holds only the company, the state and its W2
                                // id.
                                DataRow row = mds.CompanyStateW2.NewRow();

                                row["CompanyID"] = companyId;
                                row["State"] = dr.GetString("STATE");
                                row["StateW2ID"] = dr.GetString("StateW2Id");
                                try
                                {
                                    mds.CompanyStateW2.AddRow(row);
                                }
                                catch (Exception exc)
                                {
                                    Logger.WriteToLog("Error adding company state w2 info to mds", exc);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.WriteToLog("Error filling company state information. Processing my not be correct until this is " +
                    "resolved", exc);
            }
        }

        /// <summary>
        /// This writes one CompanyNewHire row from values already loaded and does not access the
        /// database. It adds a row even when both dates are DateTime.MinValue.
        /// </summary>
        private void FillCompanyNewHireInfo()
        {
            try
            {
                DataRow row = mds.CompanyNewHire.NewRow();
                row["CompanyID"] = companyId;
                // The range comes from the BeginDate and EndDate options. If they failed to parse,
                // DateTime.MinValue is used.
                row["StartDate"] = dateRangeBegin;
                row["EndDate"] = dateRangeEnd;
                try
                {
                    mds.CompanyNewHire.AddRow(row);
                    Logger.WriteToLog("Company new hire row was added to the mds");
                }
                catch (Exception exc)
                {
                    Logger.WriteToLog("Error adding company new hire info", exc);
                }
            } catch (Exception exc)
            {
                Logger.WriteToLog("Error filling company new hire info", exc);
            }
        }

        /// <summary>
        /// This runs two procedures on one connection. GSGetWorkedOn12th first builds a lookup by
        /// employee id, and GSSUTAINFO then gives one row per employee and state with quarterly and
        /// annual wages. Each result row becomes one EmployeeSutaInfo row, and the lookup supplies
        /// its three worked-on-12th flags.
        /// </summary>
        private void FillEmployeeSutaInfo(ProgressBar curbar)
        {
            try
            {
                DateTime beginDate = quarterlyReportingBeginDate;

                Dictionary<string, EmployeeWorkedOn12th> dictWorkedOn12th = new Dictionary<string, EmployeeWorkedOn12th>();

                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand getemployeesutainfo = new SqlCommand("", conn))
                    {
                        getemployeesutainfo.CommandText = "GSGetWorkedOn12th";
                        getemployeesutainfo.CommandType = CommandType.StoredProcedure;
                        // The worked-on-12th procedure takes only reportingDate, not the quarter's
                        // begin date like the wage procedure below.
                        getemployeesutainfo.Parameters.AddWithValue("@reportingDate", reportingDate);
                        getemployeesutainfo.Parameters.AddWithValue("@companyId", companyId);
                        getemployeesutainfo.Parameters.AddWithValue("@partition", partition);
                        using (GSSqlDataReader dr =
                            (GSSqlDataReader)getemployeesutainfo.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                EmployeeWorkedOn12th worked12th = new EmployeeWorkedOn12th(dr);
                                // This throws on a duplicate EmployeeId. The outer catch then
                                // abandons all SUTA rows for the company.
                                dictWorkedOn12th.Add(worked12th.EmployeeId, worked12th);
                            }
                        }

                        getemployeesutainfo.CommandText = "GSSUTAINFO";
                        // The parameters are cleared because the second procedure uses different
                        // parameter names. Keeping the old ones would send parameters that the
                        // procedure does not declare.
                        getemployeesutainfo.Parameters.Clear();
                        getemployeesutainfo.CommandType = CommandType.StoredProcedure;
                        // The quarter runs from the derived quarterly begin date to reportingDate.
                        getemployeesutainfo.Parameters.AddWithValue("@BeginDate", beginDate);
                        getemployeesutainfo.Parameters.AddWithValue("@EndDate", reportingDate);
                        getemployeesutainfo.Parameters.AddWithValue("@CompanyID", companyId);
                        getemployeesutainfo.Parameters.AddWithValue("@Partition", partition);
                        using (GSSqlDataReader dr =
                            (GSSqlDataReader)getemployeesutainfo.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                DataRow row = mds.EmployeeSutaInfo.NewRow();

                                row["CompanyID"] = companyId;
                                row["EmployeeID"] = dr.GetString("EmployeeId");
                                row["State"] = dr.GetString("State");
                                decimal sutaWages = dr.GetDecimal("SutaWages");
                                decimal taxableWages = dr.GetDecimal("TaxableWages");
                                // Each negative amount is logged in currency format and set to 0
                                // before it is stored.
                                if (sutaWages < 0)
                                {
                                    Logger.WriteToLog("Employee (" + row["EmployeeID"] + ") has a negative wage amount of " +
                                        sutaWages.ToString("c") + " for SUTA state " + row["State"] + " and will have this " +
                                        "amount zeroed out.");
                                    sutaWages = 0;
                                }
                                if (taxableWages < 0)
                                {
                                    Logger.WriteToLog("Employee (" + row["EmployeeID"] + ") has a negative taxable wage amount of " +
                                        taxableWages.ToString("c") + " for SUTA state " + row["State"] + " and will have this " +
                                        "amount zeroed out.");
                                    taxableWages = 0;
                                }
                                row["QuarterlySutaWages"] = sutaWages;
                                row["QuarterlyTaxableWages"] = taxableWages;
                                // Excess wages are gross minus taxable, computed after both are
                                // clamped at 0. For example, 12000 gross and 7000 taxable give
                                // 5000. If taxable is more than gross, the result is negative.
                                row["QuarterlySutaExcessWages"] = sutaWages - taxableWages;

                                // The same variables are reused for the annual amounts, with the
                                // same clamping and excess calculation as the quarterly ones.
                                sutaWages = dr.GetDecimal("AnnualSutaWages");
                                taxableWages = dr.GetDecimal("AnnualTaxableWages");
                                if (sutaWages < 0)
                                {
                                    Logger.WriteToLog("Employee (" + row["EmployeeID"] + ") has annual negative wage amount of " +
                                        sutaWages.ToString("c") + " for SUTA state " + row["State"] + " and will have this " +
                                        "amount zeroed out.");
                                    sutaWages = 0;
                                }
                                if (taxableWages < 0)
                                {
                                    Logger.WriteToLog("Employee (" + row["EmployeeID"] + ") has annual negative taxable wage amount of " +
                                        taxableWages.ToString("c") + " for SUTA state " + row["State"] + " and will have this " +
                                        "amount zeroed out.");
                                    taxableWages = 0;
                                }
                                row["AnnualSutaWages"] = sutaWages;
                                row["AnnualTaxableWages"] = taxableWages;
                                row["AnnualSutaExcessWages"] = sutaWages - taxableWages;

                                // The weeks and hours are read as integers and are not clamped.
                                row["WeeksWorked"] = dr.GetInt("WEEKSWORKED");
                                row["HoursWorked"] = dr.GetInt("HOURSWORKED");

                                // Employees missing from the worked-on-12th results get false for
                                // all three months instead of null.
                                if (dictWorkedOn12th.ContainsKey(dr.GetString("EmployeeId")))
                                {
                                    // The lookup uses the dictionary's default ordinal string
                                    // comparison, so EmployeeId must match exactly, including case
                                    // and any padding.
                                    EmployeeWorkedOn12th worked12th = dictWorkedOn12th[dr.GetString("EmployeeId")];
                                    row["WorkedOn12th1"] = worked12th.WorkedOn12th1;
                                    row["WorkedOn12th2"] = worked12th.WorkedOn12th2;
                                    row["WorkedOn12th3"] = worked12th.WorkedOn12th3;
                                } else
                                {
                                    row["WorkedOn12th1"] = false;
                                    row["WorkedOn12th2"] = false;
                                    row["WorkedOn12th3"] = false;
                                }

                                try
                                {
                                    // A failing add, such as a second row for the same employee
                                    // and state, is logged, and the loop goes on with the next
                                    // row.
                                    mds.EmployeeSutaInfo.AddRow(row);
                                }
                                catch (Exception exc)
                                {
                                    Logger.WriteToLog("Error adding SUTA wages for employee (" + row["EmployeeID"].ToString() + ", "
                                        + companyId + ")", exc);
                                }
                            }
                        }
                    }
                }
            } catch (Exception exc)
            {
                Logger.WriteToLog("Error adding employee suta information to mds", exc);
            }
        }

        private void FillEmployeeFederalW2Info()
        {
        }

        private void FillEmployeeStateW2Info()
        {
        }

        /// <summary>
        /// This calls the GSEMPLOYEESTATEW2INFO procedure for the quarter and writes one
        /// EmployeeStateW2 row per employee and state. Quarterly wages and tax are always stored,
        /// and the annual columns follow the state rule below.
        /// </summary>
        private void FillEmployeeQuarterlyStateW2Info()
        {
            try
            {
                DateTime beginDate = quarterlyReportingBeginDate;

                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand getempsw2 = new SqlCommand("", conn))
                    {
                        getempsw2.CommandText = "GSEMPLOYEESTATEW2INFO";
                        // The command is new, so this Clear has nothing to remove. The parameters
                        // are then added in the same way as in the other quarterly queries.
                        getempsw2.Parameters.Clear();
                        getempsw2.CommandType = CommandType.StoredProcedure;
                        getempsw2.Parameters.AddWithValue("@BeginDate", beginDate);
                        getempsw2.Parameters.AddWithValue("@EndDate", reportingDate);
                        getempsw2.Parameters.AddWithValue("@CompanyID", companyId);
                        getempsw2.Parameters.AddWithValue("@Partition", partition);
                        using (GSSqlDataReader dr =
                            (GSSqlDataReader)getempsw2.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                DataRow row = mds.EmployeeStateW2.NewRow();

                                row["CompanyID"] = companyId;
                                row["EmployeeID"] = dr.GetString("EmployeeId");
                                string state_w2 = dr.GetString("State");
                                row["State"] = state_w2;
                                decimal stateWages = dr.GetDecimal("StateWages");
                                decimal stateTaxableWages = dr.GetDecimal("StateTaxableWages");
                                // STATETAX is the quarterly tax withheld that is stored below,
                                // without the clamping used for wages.
                                decimal stateTax = dr.GetDecimal("STATETAX");
                                // Negative wages are logged and clamped to 0. The tax amounts are
                                // not clamped, and the taxable-wage values are clamped but never
                                // stored in the row.
                                if (stateWages < 0)
                                {
                                    Logger.WriteToLog("Employee (" + row["EmployeeID"] + ") has a negative wage amount of " +
                                        stateWages.ToString("c") + " for state (W2) " + row["State"] + " and will have this " +
                                        "amount zeroed out.");
                                    stateWages = 0;
                                }
                                if (stateTaxableWages < 0)
                                {
                                    Logger.WriteToLog("Employee (" + row["EmployeeID"] + ") has a negative taxable wage amount of " +
                                        stateTaxableWages.ToString("c") + " for state (W2)" + row["State"] + " and will have this " +
                                        "amount zeroed out.");
                                    stateTaxableWages = 0;
                                }
                                // The quarterly wages are stored after clamping, and the quarterly
                                // tax is stored as read.
                                row["QuarterlyStateWages"] = stateWages;
                                row["QuarterlyStateTaxWithheld"] = stateTax;

                                // The annual amounts are read into the same variables, so the
                                // quarterly values must already be stored by this point.
                                stateWages = dr.GetDecimal("AnnualStateWages");
                                stateTaxableWages = dr.GetDecimal("AnnualStateTaxableWages");
                                stateTax = dr.GetDecimal("AnnualStateTax");
                                if (stateWages < 0)
                                {
                                    Logger.WriteToLog("Employee (" + row["EmployeeID"] + ") has annual negative wage amount of " +
                                        stateWages.ToString("c") + " for (W2) state " + row["State"] + " and will have this " +
                                        "amount zeroed out.");
                                    stateWages = 0;
                                }
                                if (stateTaxableWages < 0)
                                {
                                    Logger.WriteToLog("Employee (" + row["EmployeeID"] + ") has annual negative taxable " +
                                        "wage amount of " +
                                        stateTaxableWages.ToString("c") + " for (W2) state " + row["State"] + " and will have this " +
                                        "amount zeroed out.");
                                    stateTaxableWages = 0;
                                }

                                // Annual state wages and tax are reported only for CA, and only
                                // when SUTA is enabled. Every other state gets "0.00".
                                if (BoolInfo("chkSuta") && state_w2 == "CA")
                                {
                                    row["AnnualStateWages"] = stateWages;
                                    row["AnnualStateTaxWithheld"] = stateTax;
                                }
                                else
                                {
                                    // These states get the text "0.00" instead of a decimal.
                                    row["AnnualStateWages"] = "0.00";
                                    row["AnnualStateTaxWithheld"] = "0.00";
                                }

                                try
                                {
                                    mds.EmployeeStateW2.AddRow(row);
                                }
                                catch (Exception exc)
                                {
                                    Logger.WriteToLog("Error adding state W2 wages for employee (" + row["EmployeeID"].ToString() + ", "
                                        + companyId + ")", exc);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.WriteToLog("Error adding employee suta information to mds", exc);
            }
        }

        private void FillVendorInfo()
        {
        }

        private void FillVendor1099Info()
        {

        }

        /// <summary>
        /// Char.IsDigit accepts any Unicode decimal digit, not only 0 to 9. For example,
        /// "12345-6789" becomes "123456789". A null val throws at val.Length.
        /// </summary>
        private string GetNumericChars(string val)
        {
            string numericChars = string.Empty;
            // Only digits are kept, so dashes and spaces in a ZIP are removed.
            for (int i = 0; i < val.Length; i++)
            {
                if (Char.IsDigit(val[i]))
                {
                    numericChars += val[i].ToString();
                }
            }
            return numericChars;
        }

        /// <summary>
        /// Anything that is not a digit is removed first. For example, "123456" gives "12345" and
        /// "6", and an empty or digit-free input gives two empty strings.
        /// </summary>
        private string[] SplitZip(string zip)
        {
            /*
             * first remove all of the characters for the field to work correctly
             */
            zip = GetNumericChars(zip);

            string[] splitZip = new string[2];
            splitZip[1] = string.Empty;
            // The ZIP is split into the first five digits and up to four following digits, and the
            // rest is dropped. For example, "12345-6789" gives "12345" and "6789". "1234" gives
            // "1234" and an empty string.
            if (zip.Length > 5)
            {
                splitZip[0] = zip.Substring(0, 5);
            }
            else
            {
                splitZip[0] = zip;
            }
            if (zip.Length > 5)
            {
                splitZip[1] = zip.Substring(5);
                if (splitZip[1].Length > 4)
                {
                    splitZip[1] = splitZip[1].Substring(0, 4);
                }
            }
            return splitZip;
        }

        /// <summary>
        /// This holds one employee's worked-on-12th flags, one for each month of the quarter.
        /// FillEmployeeSutaInfo builds it from a GSGetWorkedOn12th row and copies its flags into
        /// the SUTA row.
        /// </summary>
        private class EmployeeWorkedOn12th
        {
            public string EmployeeId;
            public bool WorkedOn12th1, WorkedOn12th2, WorkedOn12th3;

            public EmployeeWorkedOn12th()
            {
                EmployeeId = "";
                WorkedOn12th1 = false;
                WorkedOn12th2 = false;
                WorkedOn12th3 = false;
            }

            /// <summary>
            /// The reader must already be on a row. This constructor reads only the current row and
            /// does not advance.
            /// </summary>
            public EmployeeWorkedOn12th(GSSqlDataReader dr)
            {
                EmployeeId = dr.GetString("EmployeeId");
                // Only a value of exactly 1 counts as worked. Any other integer means false.
                WorkedOn12th1 = dr.GetInt("WorkedOn12th1") == 1;
                WorkedOn12th2 = dr.GetInt("WorkedOn12th2") == 1;
                WorkedOn12th3 = dr.GetInt("WorkedOn12th3") == 1;
            }
        }

        /// <summary>
        /// This collects the 941 totals from the rows returned by GSGETCOMPANY941INFO. Each row
        /// carries one tax code and its amounts. The constructor sets every amount to 0 so that
        /// missing codes are reported as zero.
        /// </summary>
        private class Company941Info
        {
            public int EmployeeCount;
            public decimal Total941Wages;
            public decimal Total941_FIT_Withheld;
            public decimal TaxableSocialSecurityWages;
            public decimal TaxableSocialSecurityTips;
            public decimal TaxableMedicareWagesTips;
            public decimal FirstMonthLiability, SecondMonthLiability, ThirdMonthLiability;
            public decimal Total941Deposits;
            public string SemiweeklyDepositorIndicator, MonthlyDepositorIndicator;
            public decimal AdditionalTaxableMedicareWagesTips;
            public decimal AdditionalTaxOnMedicareWagesTips;
            public decimal AdditionalMedicareTaxRate;

            public Company941Info() {
                EmployeeCount = 0;
                Total941Wages = 0;
                Total941_FIT_Withheld = 0;
                TaxableSocialSecurityWages = 0;
                TaxableSocialSecurityTips = 0;
                TaxableMedicareWagesTips = 0;
                FirstMonthLiability = 0;
                SecondMonthLiability = 0;
                ThirdMonthLiability = 0;
                Total941Deposits = 0;
                // The default is semiweekly until the caller sets the indicators from the filer
                // options.
                SemiweeklyDepositorIndicator = "X";
                MonthlyDepositorIndicator = "";
                AdditionalTaxableMedicareWagesTips = 0;
                AdditionalTaxOnMedicareWagesTips = 0;
                AdditionalMedicareTaxRate = 0;
            }

            /// <summary>
            /// This reads every remaining row, so the reader is spent when it returns. Codes other
            /// than the four handled below change no per-code field, but their monthly liabilities
            /// are still added.
            /// </summary>
            public void FillCompany941Info(GSSqlDataReader dr)
            {
                while (dr.Read())
                {
                    // The count keeps the largest EmpCount over all tax-code rows, so employees
                    // are not counted once per code.
                    if (dr.GetInt("EmpCount") > EmployeeCount)
                        EmployeeCount = dr.GetInt("EmpCount");
                    // Monthly liabilities add up across every row, whatever its CODE. The per-code
                    // fields below are overwritten instead, so if a CODE repeats, its last row
                    // wins.
                    FirstMonthLiability += dr.GetDecimal("TOTALLIABILITYMONTH1");
                    SecondMonthLiability += dr.GetDecimal("TOTALLIABILITYMONTH2");
                    ThirdMonthLiability += dr.GetDecimal("TOTALLIABILITYMONTH3");

                    switch (dr.GetString("CODE"))
                    {
                        case "USA-FED-ER_FICA":
                            {
                                // Social security wages come from the taxable wages of the
                                // employer FICA code.
                                TaxableSocialSecurityWages = dr.GetDecimal("TotalTaxableWages");
                                // Social security tips are always reported as 0. All taxable FICA
                                // wages go to the wages line.
                                TaxableSocialSecurityTips = 0;    // we do not have a separate tip type
                                break;
                            }

                        case "USA-FED-ER_MEDI":
                            {
                                TaxableMedicareWagesTips = dr.GetDecimal("TotalTaxableWages");
                                break;
                            }

                        case "USA-FED-FIT":
                            {
                                // The total wages and the income tax withheld both come from the
                                // federal income tax code row.
                                Total941Wages = dr.GetDecimal("TotalGrossWages");
                                Total941_FIT_Withheld = dr.GetDecimal("TotalWithheld");
                                break;
                            }

                        case "USA-FED-MEDI2":
                            {
                                // The rate is set only when a USA-FED-MEDI2 row is present.
                                // Otherwise it stays 0, and the dataset gets "0.000".
                                AdditionalMedicareTaxRate = 0.009M;
                                // The additional Medicare taxable wages and the tax on them come
                                // from the same USA-FED-MEDI2 row that sets the rate.
                                AdditionalTaxableMedicareWagesTips = dr.GetDecimal("TotalTaxableWages");
                                AdditionalTaxOnMedicareWagesTips = dr.GetDecimal("TotalWithheld");
                                break;
                            }
                    }
                }

                // Deposits are reported as equal to total liability. Callers read this value only
                // after the reader is drained, so all rows are already summed.
                Total941Deposits = FirstMonthLiability + SecondMonthLiability + ThirdMonthLiability;
            }
        }
    }
}
