/*
 * Builds 940 and 941 filings for reporting years from 2011 on, using the Form94xWebService
 * snapshot service. Build first calls Strip94xXml, which loads the input XML into the shared
 * static mds, adjusts the company rows and writes a trimmed copy. Build uploads that copy as a
 * filing snapshot, unless the user chooses to reuse an existing one. In advanced mode it opens the
 * web editor on that snapshot, then asks the service to validate it. Validation errors go to
 * log.tmp through writeErrors; otherwise writeTotals writes the totals to tot.tmp. Filings dated
 * before 2011, or with Schedule R rows, go to _94xCreator instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using XMLIntegration.Form94xServiceSpace;
using Syvetix.GSUtils;
using System.Xml;
using System.IO;

namespace Syvetix.StandAloneFiler
{
  /// <summary>
  /// Creates 940/941 filings
  /// </summary>

  public class EFP94xCreator : ICreator
  {
    #region ICreator Members

    /// <summary>
    /// Holds the dataset that Strip94xXml extracts; it is static, so every instance shares it and
    /// each Strip94xXml call overwrites it.
    /// </summary>
    private static MagDataSet mds;
    /// <summary>
    /// Service key that goes as the first argument on every Form94xWebService call in this class.
    /// </summary>
    private string key = "YOUR_SERVICE_KEY";

    /// <summary>
    /// Runs the snapshot flow in order: strip, upload or reuse, optional edit, validate, then write
    /// output. OutputFile is only set by the delegated _94xCreator path; on the web-service path it
    /// stays empty.
    /// </summary>
    public void  Build(FilingInfo fiToBuild, FileBuilder.FilingInfoDelegate callback, out string OutputFile)
    {
      OutputFile = "";
      Form94xWebService ws = new Form94xWebService();

      int pc = fiToBuild.RegistrationInfo.ParentCompanyID;
      string theirid = fiToBuild.RegistrationInfo.TheirID;
      // Form type code sent to the service; 12 is used for 941 and 5 for 940.
      int ft = 12;//941
      if (fiToBuild.SubType == "940")
          ft = 5;//940
      DateTime rd = fiToBuild.RepDate;

   bool is941R;
   // Runs before the routing check below, so the trimmed temp file is written and mds is filled
   // even when the build is handed off to _94xCreator.
   string file = Strip94xXml(fiToBuild.InputXML, fiToBuild.SubType, out is941R);

   // Reporting years before 2011, or any Schedule R rows in the data, go to _94xCreator, which
   // sets OutputFile itself.
   if (rd.Year < 2011 || is941R)
   {
     _94xCreator oldCreator = new _94xCreator();
     oldCreator.Build(fiToBuild, callback, out OutputFile);
     return;
   }

      // Stays 0 when no snapshot exists or the lookup fails; later steps use 0 to mean no usable
      // snapshot.
      int ID = 0;
      bool makeFilingSnapshot = true;
      try
      {
          ID = ws.GetExistingFilingSnapshotID(key, pc, theirid, ft, rd);
      }
      catch
      {
          Logger.WriteToLog("Unable to call GetExistingFilingSnapshotID from web service.");

          if (DialogResult.No == MessageBox.Show("At this time, we are not able to communicate with the web service.\r\n\r\nClick Yes to load a new set and continue editing.\r\nClick No to stop this load and resolve any issues (check your internet, etc)",
              "No web service", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
              makeFilingSnapshot = false;
      }
      // An existing snapshot for this company, form and date makes the user choose. Yes keeps the
      // existing ID and skips the upload; No uploads a fresh snapshot, which replaces the earlier
      // edits.
      if (ID>0)
      {
          if (DialogResult.Yes == MessageBox.Show("There was a previously created " + fiToBuild.SubType + " file for the selected period for this company.\r\n\r\n" +
		      "Click Yes to load the previously created file and continue editing.\r\nClick No to overwrite your previous file and start from scratch.  " +
		      "If you click 'No' then any previous edits will be lost.",
              "Previous " + fiToBuild.SubType + " Filing!", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
              makeFilingSnapshot = false;
      }

      if (makeFilingSnapshot == true)
      {
          bool done = false;
          int triesleft = 3;
          // Makes up to three upload attempts on timeouts. The count is logged as 3, 2 and 1, and
          // a new service proxy is built between attempts. After the third timeout, or after any
          // other exception, ID becomes 0.
          while (done==false)
          {
              // The trimmed file is read again on each attempt.
              byte[] b = File.ReadAllBytes(file);
              try
              {
                  ID = ws.UploadFilingSnapshotData(key, pc, theirid, ft, rd, b);
                  done = true; //No exceptions.. super!
              }
              catch (System.TimeoutException tex)
              {
                  Logger.WriteToLog("Timeout on web service, trying again (" + triesleft + ").", tex);

                  if (--triesleft > 0)
                  {
                      ws = new Form94xWebService();
                  }
                  else
                  {
                      done = true; // Give up and just take what we can get.
                      ID = 0;
                  }
              }
              catch (Exception ex)
              {
                  Logger.WriteToLog("Web call failed. Forcing overwrite.", ex);

                  ID = 0;
                  done = true; // Give up and just take what we can get.
              }                
         }
      }

        // The editor opens only in advanced mode and only with a real snapshot ID. The URL carries
        // the encrypted company ID, the encrypted web product ID, the snapshot ID, a return page
        // and the period text.
        if (fiToBuild.AdvancedMode && ID != 0)
        {
            // The same key encrypts both the company ID and the web product ID.
            string rnd = "YOUR_ENCRYPTION_KEY";
            string encryptedCompanyID = GoWebUtils.EncryptMessage(pc.ToString(), rnd);
            string encryptedWebID = GoWebUtils.EncryptMessage("YOUR_WEB_PRODUCT_ID", rnd);
            string quarter = rd.Year.ToString() + "Q" + ((rd.Month / 4) + 1).ToString();

            string url = "https://www.filingportal.example/webservices/form94xwebservice/form" + fiToBuild.SubType + "editor.aspx?C=" + encryptedCompanyID + "&W=" + encryptedWebID + "&S=" + ID + "&R=https%3A%2F%2Fcdn.filingportal.example%2Fpage-resources%2Fform-data-saved.html&V=" + quarter;
            // The sandbox editor host is used only when GeneralProperties.AtParks is true and the
            // marker file exists on disk.
            if (GeneralProperties.AtParks && File.Exists(@"C:\Program Files (x86)\Syvetix Software\Syvetix Center\LoadSandbox94xEditor.txt"))
            {
                url = "https://sandbox.filingportal.example/webservices/form94xwebservice/form" + fiToBuild.SubType + "editor.aspx?C=" + encryptedCompanyID + "&W=" + encryptedWebID + "&S=" + ID + "&R=https%3A%2F%2Fcdn.filingportal.example%2Fpage-resources%2Fform-data-saved.html&V=" + quarter;
            }

      Logger.WriteToLog("EFP94xEditor url:" + url);
      EFPWebEditor94x browserDoc = new EFPWebEditor94x(url, Screen.PrimaryScreen.Bounds);
      // ShowDialog blocks, so validation below starts only after the user closes the editor
      // window.
      browserDoc.ShowDialog();
    }

    // Passed to the validation call as 0.
    int newFilingID = 0;

      ValidationResult result = ws.ValidateFilingSnapshot(key, ID, pc, theirid, newFilingID, ft, rd);
    // A null result is replaced by one synthetic Other error, so the steps below can always read
    // result.Errors.
    if (result == null)
    {
      Logger.WriteToLog(string.Format("Attempted to ValidateFilingSnapshot(key, {0}, {1}, {2}, {3}, {4}, {5}) and returned null.  Something went wrong in the webservice.", 
        ID, pc, theirid, newFilingID, ft, rd.ToShortDateString()));
      result = new ValidationResult();
      EFPError error = new EFPError();
      error.CompanyID = theirid;
      error.DataColumn = "";
      error.EmployeeID = "";
      error.ErrorType = EFPErrorType.Other;
      error.Message = "Unexpected error occured validating your data.";
      result.Errors = new EFPError[] { error };
    }

        bool hasErrors = false;
        // hasErrors becomes true as soon as any message has the severity Error; warnings alone do
        // not set it.
        foreach (EFPError test in result.Errors)
            hasErrors = hasErrors | test.Severity.ToString() == "Error";

        // With errors present only log.tmp is written; without them only tot.tmp is written. A
        // failed write is logged and does not stop the build.
        if (hasErrors)
        {
            try
            {
                writeErrors(result.Errors, fiToBuild.OutputDirectory);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog(ex,"Could not write Output Messages file");
            }
        }
      else
      {
        try
        {
          // TotalEmployees takes writeTotals' return value, which is the number of distinct
          // bracketed state tags in the total names.
          fiToBuild.TotalEmployees = writeTotals(result.Totals, fiToBuild.OutputDirectory, fiToBuild.ActualCompanyName);
        }
        catch (Exception ex)
        {
          Logger.WriteToLog(ex, "Could not write Output Messages file");
        }    
      }

      // Counts every returned message, warnings included, not just those with the severity Error.
      fiToBuild.ErrorCount = result.Errors.Length;
    }

    /// <summary>
    /// Writes three lines per message to path + "log.tmp": a company marker with FriendlyWho, then
    /// "Severity~Message~DataColumn", then a blank line. path is joined by plain concatenation, so
    /// it must end with a separator.
    /// </summary>
    private static void writeErrors(EFPError[] msgs, string path)
    {

      using (StreamWriter sw = new StreamWriter(path + "log.tmp"))
      {
        foreach (EFPError erRow in msgs)
        {
          sw.WriteLine("~Company[CompanyName:" + erRow.FriendlyWho + " ,]");

            if (erRow.DataColumn != null)
            {
                // Drops a lowercase first letter when an uppercase letter follows, so "sFutaWages"
                // becomes "FutaWages", while "Wages" and "x" stay unchanged. A null column is
                // written as "General". The message object is changed in place.
                if (erRow.DataColumn.Length > 1 && char.IsLower(erRow.DataColumn, 0) && char.IsUpper(erRow.DataColumn, 1))//if first letter is lowercase then its a C version BS.
                    erRow.DataColumn = erRow.DataColumn.Substring(1);
            }
            else erRow.DataColumn = "General";

          sw.WriteLine(erRow.Severity.ToString() + "~{0}~{1}", erRow.Message, erRow.DataColumn);
          sw.WriteLine("");

        }
      }
    }
    /// <summary>
    /// Same as the three-argument form but with no company name, so total names without a state tag
    /// get no company prefix.
    /// </summary>
    private static int writeTotals(EFPTotal[] totals, string path)
    {
        return writeTotals(totals, path, null);
    }
    /// <summary>
    /// Writes a &lt;Totals&gt; XML file to path + "tot.tmp". It holds one &lt;Total&gt; per input
    /// total, then a "Total Employers" count, then one summed total for each name with its state
    /// tag removed. It returns the number of distinct state tags.
    /// </summary>
    private static int writeTotals(EFPTotal[] totals, string path, string companyName)
    {
      List<string> collatedStates = new List<string>();
      Dictionary<string, EFPTotal> copayTotals = new Dictionary<string, EFPTotal>();

      using (XmlTextWriter sw = new XmlTextWriter(path + "tot.tmp", Encoding.ASCII))
      {
          sw.WriteStartElement("Totals");

        foreach (EFPTotal totRow in totals)
        {


            Logger.WriteToLog("overallTotalName: [" + totRow.TotalName + "," + ((totRow.Value == null) ? "NULL" : totRow.Value.ToString()) + "]");

            // Display name with square brackets turned into parentheses, so "[OH] Wages" shows as
            // "(OH) Wages".
            string tempOverallTotalName = totRow.TotalName.Replace('[', '(').Replace(']', ')');

            // Extracts the text between the first '[' and the following ']'. For "[OH] Wages",
            // tagStart is 0, the substring starts at 1 with length 3-0-1=2, giving "OH". Without
            // '[', as in "Wages", the start is the last index and Math.Max clamps the length to 0,
            // giving "".
            int tagStart = totRow.TotalName.IndexOf('[') >= 0 ? totRow.TotalName.IndexOf('[') : totRow.TotalName.Length - 1;
            string stateAbbr = totRow.TotalName.Substring(totRow.TotalName.IndexOf('[') >= 0 ? tagStart + 1 : tagStart, Math.Max(totRow.TotalName.IndexOf(']',
                tagStart) - tagStart - 1, 0));

            if (!collatedStates.Contains(stateAbbr) && stateAbbr != string.Empty)
                collatedStates.Add(stateAbbr);

            // An untagged total is prefixed with the company name when one is given, for example
            // "(Acme) Wages".
            if (stateAbbr.Length == 0 && companyName != null)
                tempOverallTotalName = string.Format("({0}) {1}", companyName, tempOverallTotalName);


            // Skips past "] " to the base name: "[OH] Wages" gives "Wages". An untagged name is
            // kept whole, so untagged totals also take part in the summing below.
            string copayTotalName = totRow.TotalName.Substring(totRow.TotalName.IndexOf(']') >= 0 ? totRow.TotalName.IndexOf(']') + 2 : 0);

            if (copayTotalName != string.Empty)
            {
                if (copayTotals.ContainsKey(copayTotalName))
                {
                    // Adds each later value to the first entry with the same base name. A failed
                    // cast in the empty catch blocks leaves the running sum unchanged.
                    if (copayTotals[copayTotalName].Value is decimal)
                    {
                        try
                        {
                            copayTotals[copayTotalName].Value =
                                (decimal)copayTotals[copayTotalName].Value + (decimal)totRow.Value;
                        }
                        catch
                        {
                        }
                    }
                    else if (copayTotals[copayTotalName].Value is int)
                    {
                        if (totRow.Value is decimal)
                        {
                            copayTotals[copayTotalName].Value = (decimal)copayTotals[copayTotalName].Value + (decimal)totRow.Value;
                        }
                        else
                        {
                            try
                            {
                                copayTotals[copayTotalName].Value =
                                    (int)copayTotals[copayTotalName].Value + (int)totRow.Value;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                else
                {
                    // The first occurrence of a base name starts its running sum as a new
                    // EFPTotal, so the input total is not changed.
                    EFPTotal laughAtCopayTotal = new EFPTotal();
                    laughAtCopayTotal.TotalName = copayTotalName;
                    laughAtCopayTotal.Value = totRow.Value;

                    copayTotals.Add(copayTotalName, laughAtCopayTotal);
                }
            }


          sw.WriteStartElement("Total");

          sw.WriteAttributeString("Name", tempOverallTotalName);

          // Decimal values are written in the current culture's currency format; all other values
          // use ToString().
          if (totRow.Value is decimal)
            sw.WriteAttributeString("Value", ((decimal)totRow.Value).ToString("c"));
          else
              sw.WriteAttributeString("Value", totRow.Value.ToString());

            sw.WriteEndElement();

        }

          // Reports at least 1 employer even when no total carries a state tag.
          sw.WriteStartElement("Total");
          sw.WriteAttributeString("Name", "Total Employers");
          sw.WriteAttributeString("Value", Math.Max(collatedStates.Count, 1).ToString());
          sw.WriteEndElement();

          // The summed totals come after the per-row totals, so a base name can appear twice: once
          // as written and once as a sum.
          foreach (EFPTotal description in copayTotals.Values)
          {

              sw.WriteStartElement("Total");

              sw.WriteAttributeString("Name", description.TotalName);

              if (description.Value is decimal)
                  sw.WriteAttributeString("Value", ((decimal)description.Value).ToString("c"));
              else
                  sw.WriteAttributeString("Value", description.Value.ToString());


              sw.WriteEndElement();
          }

          sw.WriteEndElement();

      }

      return collatedStates.Count;
    }

        /// <summary>
        /// Rebuilds 940 state credit reduction rows from the service's rates for reportingDate.
        /// When a company has no reduction rows and its state rate is above zero, it adds one with
        /// rate × FUTA taxable wages. Otherwise it refreshes rows whose stored rate differs from
        /// the service rate and removes rows for states the service does not list.
        /// </summary>
        private void Validate940CreditReductions(MagDataSet mds, DateTime reportingDate)
        {
            Form94xWebService ws = new Form94xWebService();

            StateReductionRate[] reductionRates = ws.GetReductionRates(key, reportingDate);

            Dictionary<string, decimal> dReductionRates = new Dictionary<string, decimal>();

            foreach (StateReductionRate reductionRate in reductionRates)
            {
                dReductionRates.Add(reductionRate.State, reductionRate.ReductionRate);
            }

            foreach (DataRow compRow in mds.CompanyInfoTable.Rows)
            {
                string companyID = compRow["CompanyID"].ToString();
                string state = compRow["cState"].ToString();

                // Quotes inside the company ID are doubled so the Select filter expression stays
                // valid.
                DataRow[] finfo940 = mds.Company940.Select(string.Format("CompanyID = '{0}'", companyID.Replace("'", "''")));

                if (finfo940.Length > 0)
                {
                    DataRow finfo = finfo940[0];

                    decimal tpay = 0m;
                    decimal.TryParse(finfo["TotalPayments"].ToString(), out tpay);

                    decimal exempt = 0m;
                    decimal.TryParse(finfo["ExemptPayments"].ToString(), out exempt);

                    decimal mt = 0m;
                    decimal.TryParse(finfo["PaymentsMoreThan7000"].ToString(), out mt);

                    // Taxable wages are total minus exempt minus payments over 7000, never below
                    // 0; unparsable fields count as 0. For example, 50000 - 2000 - 30000 gives
                    // 18000.
                    decimal taxable = Math.Max(tpay - exempt - mt, 0m);

                    DataRow[] creditReductions = mds.Company940StateCreditReductions.Select(string.Format("CompanyID = '{0}'", companyID.Replace("'", "''")));

                    try
                    {
                        // A company state missing from the rate table makes the indexer throw.
                        // That is caught below and also logged as an invalid state.
                        if (creditReductions.Length == 0 && dReductionRates[state] > 0m)
                        {
                            DataRow newCreditReduction = mds.Company940StateCreditReductions.NewRow();

                            newCreditReduction["CompanyID"] = companyID;
                            newCreditReduction["State"] = state;
                            newCreditReduction["FutaTaxableWages"] = taxable;
                            newCreditReduction["ReductionRate"] = dReductionRates[state];
                            // For example, a rate of 0.003 on 18000 taxable wages gives a credit
                            // reduction of 54.
                            newCreditReduction["CreditReduction"] = dReductionRates[state] * taxable;

                            mds.Company940StateCreditReductions.AddandCombine(newCreditReduction);
                        }
                        else
                        {
                            List<DataRow> toRemove = new List<DataRow>();

                            foreach (DataRow creditReduction in creditReductions)
                            {
                                string stateAbbr = creditReduction["State"].ToString();

                                decimal futaTaxable = 0m;
                                decimal.TryParse(creditReduction["FutaTaxableWages"].ToString(), out futaTaxable);

                                decimal rRate = 0m;
                                decimal.TryParse(creditReduction["ReductionRate"].ToString(), out rRate);

                                if (dReductionRates.ContainsKey(stateAbbr))
                                {
                                    decimal fRate = dReductionRates[stateAbbr];

                                    if (fRate != rRate)
                                    {
                                        creditReduction["ReductionRate"] = fRate;
                                        creditReduction["CreditReduction"] = fRate * futaTaxable;
                                    }
                                }
                                else
                                {
                                    toRemove.Add(creditReduction);
                                }
                            }

                            // Rows are removed after the loop, so the collection being enumerated
                            // is not changed during enumeration.
                            foreach (DataRow curr in toRemove)
                            {
                                mds.Company940StateCreditReductions.Rows.Remove(curr);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog("Unable to check credit reductions for state.", ex);

                        if (!dReductionRates.ContainsKey(state))
                        {
                            Logger.WriteToLog("State for company is invalid [" + state + "]");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the input file into mds, sets a fixed control code on every company, reads the
        /// submitter's reporting date, sets the 941 tax rates for that year and empties every table
        /// that the form type does not keep. It then exports the result next to the input as
        /// path_type.xml and returns that path. is941R is true when any Schedule R rows exist.
        /// </summary>
        private string Strip94xXml(string path, string type, out bool is941R)
        {
            XmlSourceIntegration x = new XmlSourceIntegration();
            x.Init(new string[] { path });
            mds = x.Extract(new ProgressBar(), new ProgressBar(), new Label());

            // Stays at MaxValue when no company is marked as submitter, and that year then selects
            // the 0.124 Social Security rate.
            DateTime reportingDate = DateTime.MaxValue;

            foreach (DataRow compRow in mds.CompanyInfoTable.Rows)
            {
                compRow["BusinessNameControlCode"] = "FAKE";

                // Only a company with IsSubmitter "1" supplies the date. A missing or unparsable
                // date throws a UserFriendlyException, which stops the build.
                if (compRow["IsSubmitter"] != null && compRow["IsSubmitter"].ToString() == "1")
                {
                    if (compRow["ReportingDate"] != null)
                    {
                        if (!DateTime.TryParse(compRow["ReportingDate"].ToString(), out reportingDate))
                        {
                            throw new UserFriendlyException("There is no specified reporting date on the submitter company in your data file.  You cannot create a filing without a proper reporting date.");
                        }
                    }
                    else
                    {
                        throw new UserFriendlyException("There is no specified reporting date on the submitter company in your data file.  You cannot create a filing without a proper reporting date.");
                    }
                }
            }

            decimal sstr    = 0.104m;
            decimal mhtr    = 0.029m;
            decimal admhtr  = 0.009m; 


            // Social Security uses 0.104 in 2011 and 2012 (the payroll tax holiday), and 0.124 in
            // other years. Medicare and additional Medicare are fixed at 0.029 and 0.009.
            if (reportingDate.Year < 2011)
                sstr = 0.124m;

            if (reportingDate.Year >= 2013)
            {
                sstr = 0.124m;
                
            }

            // Every 941 row is overwritten with the rates picked for the reporting year.
            foreach (DataRow compRow in mds.Company941.Rows)
            {
                compRow["MedicareTaxRate"] = mhtr;
                compRow["SocialSecurityTaxRate"] = sstr;
                compRow["AdditionalMedicareTaxRate"] = admhtr;
            }

            is941R = mds.Company941ScheduleR.Rows.Count > 0;

            string tempPath = path + "_" + type + ".xml";

            List<string> keepersNoNonsense = new List<string>();
            keepersNoNonsense.Add("CompanyInfo");

            if (type == "941")
            {
                keepersNoNonsense.Add("Company941Info");
                keepersNoNonsense.Add("Company941ScheduleB");
                keepersNoNonsense.Add("Company941ScheduleR");
            }
            else
            {
                keepersNoNonsense.Add("Company940Info");
                keepersNoNonsense.Add("Company940StateCreditReductions");
                keepersNoNonsense.Add("CompanySutaInfo");
            }

            // Constraint checks are off while rows are cleared, so related rows can be removed in
            // any order. Turning them back on checks the rows that remain.
            mds.EnforceConstraints = false;

            foreach (DataTable table in mds.Tables)
            {
                if (!keepersNoNonsense.Contains(table.TableName))
                {
                    table.Rows.Clear();
                }
            }

            mds.EnforceConstraints = true;

            mds.XMLExport(tempPath);

            return tempPath;
        }

        /// <summary>
        /// Takes every 941 filing, and 940 filings only for reporting years from 2011 on.
        /// </summary>
        public bool ClaimResponsibility(FilingInfo fiToBuild)
        {
            return fiToBuild.SubType == "941" || (fiToBuild.SubType == "940" && !(fiToBuild.RepDate.Year < 2011));
        }

        #endregion
    }

}
