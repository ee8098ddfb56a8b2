/*
 * Builds filings for Pennsylvania and Ohio local withholding, Pennsylvania local other taxes, and
 * Canadian jurisdictions through the EFPCore library. Build maps the filing's tax type and
 * jurisdiction to Atlas names with GetAtlasType and GetAtlasJurisdiction, then looks up an Atlas
 * ID. It builds the file from the input XML and reports progress in five steps through the
 * callback. Any message of severity Error is written to log.tmp and ends the build before output
 * files are written. Otherwise the e-file, an optional detail spreadsheet and tot.tmp are written
 * to the output directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Syvetix.EFP;
using Syvetix.GSUtils;
using System.Xml.Linq;
using System.Xml;
using System.Text;

namespace Syvetix.StandAloneFiler
{
    public class EFPCreator : ICreator
    {
        /// <summary>
        /// Progress delegate for the current Build call; it falls back to the no-op BogusFeedback
        /// when no callback is given.
        /// </summary>
        FileBuilder.FilingInfoDelegate sendItBack;

        void BogusFeedback(int ticks, int total)
        {
        }

        /// <summary>
        /// Maps the old tax type and subtype to an Atlas type name. LocalW2 becomes "Annual
        /// Withholding" when the subtype contains "annual", otherwise "Withholding". A LocalOther
        /// subtype containing "lst" becomes "Local Services". Known 1099 subtypes become "1099-"
        /// plus the subtype. Anything unmatched returns the old tax type unchanged.
        /// </summary>
        private string GetAtlasType(string oldTaxType, string oldSubType)
        {
            if (oldTaxType == "LocalW2")
            {
                if (oldSubType.ToLower().Contains("annual")) return "Annual Withholding";
                else return "Withholding";
            }

            if (oldTaxType == "LocalOther")
            {
                if (oldSubType.ToLower().Contains("lst")) return "Local Services";
            }

            if (oldTaxType == "W2") return "Annual Withholding";
            if (oldTaxType == "Suta") return "Unemployment";
            if (oldTaxType == "NewHire") return "New Hire";


            if (oldTaxType == "1099")
            {
                switch (oldSubType)
                {
                    case "MISC":
                        return "1099-MISC";

                    case "DIV":
                        return "1099-DIV";

                    case "INT":
                        return "1099-INT";

                    case "PATR":
                        return "1099-PATR";

                    case "R":
                        return "1099-R";

                    case "OID":
                        return "1099-OID";

                    case "S":
                        return "1099-S";
                }
            }

            return oldTaxType;
        }

        /// <summary>
        /// "US" stays as is, "CAN" becomes "CA", and any other two-letter code gets a "US-" prefix,
        /// so "OH" becomes "US-OH". Longer codes such as "US-PA-..." pass through unchanged.
        /// </summary>
        private string GetAtlasJurisdiction(string oldJurisdictionAbbr)
        {
            if (oldJurisdictionAbbr == "US") return oldJurisdictionAbbr;

            if (oldJurisdictionAbbr == "CAN")
                return "CA";

            if (oldJurisdictionAbbr.Length == 2)
                return "US-" + oldJurisdictionAbbr;

            return oldJurisdictionAbbr;
        }

        /// <summary>
        /// Writes one &lt;Total&gt; per input total to tot.tmp in path, with brackets in names
        /// turned into parentheses and the value taken as UnformattedString. Nothing is summed or
        /// added here.
        /// </summary>
        private void writeTotals(EFPTotal[] totals, string path, string companyName)
        {
            XDocument xdoc = new XDocument();
            XElement totalsElement = new XElement("Totals");
            xdoc.AddFirst(totalsElement);

            foreach (EFPTotal totRow in totals)
            {
                XElement totalElement = new XElement("Total");

                string tempOverallTotalName = totRow.TotalName.Replace('[', '(').Replace(']', ')');

                int tagStart = totRow.TotalName.IndexOf('[') >= 0 ? totRow.TotalName.IndexOf('[') : totRow.TotalName.Length - 1;
                string stateAbbr = totRow.TotalName.Substring(totRow.TotalName.IndexOf('[') >= 0 ? tagStart + 1 : tagStart, Math.Max(totRow.TotalName.IndexOf(']',
                    tagStart) - tagStart - 1, 0));

                totalElement.Add(new XAttribute("Name", tempOverallTotalName));
                totalElement.Add(new XAttribute("Value", totRow.UnformattedString));
                totalsElement.Add(totalElement);
            }

            using (XmlTextWriter sw = new XmlTextWriter(Path.Combine(path, "tot.tmp"), System.Text.Encoding.ASCII))
            {
                xdoc.WriteTo(sw);
            }
        }

        #region ICreator Members

        public void Build(FilingInfo fiToBuild, FileBuilder.FilingInfoDelegate callback, out string OutputFile)
        {
            if (callback == null)
            {
                sendItBack = new FileBuilder.FilingInfoDelegate(BogusFeedback);
            }
            else
            {
                sendItBack = callback;
            }

            DateTime rp = DateTime.Now;
            DateTime rd = fiToBuild.RepDate;
            
            string jurisdiction = GetAtlasJurisdiction(fiToBuild.JurisdictionAbbr);
            string type = GetAtlasType(fiToBuild.TaxType, fiToBuild.SubType);
            string localTaxType = "";

            // Local filings pass a frequency. Subtypes containing "quarterly" or "monthly" become
            // that word, and when both appear the "monthly" check, which runs second, wins.
            if (fiToBuild.TaxType == "LocalW2" || fiToBuild.TaxType == "LocalOther")
            {
                localTaxType = fiToBuild.SubType;

                if (localTaxType.ToLower().Contains("quarterly")) localTaxType = "Quarterly";
                if (localTaxType.ToLower().Contains("monthly")) localTaxType = "Monthly";
            }

            int atlasID = EFPCore.GetAtlasID(SubmissionType.Authorized, jurisdiction, type, localTaxType);

            Logger.WriteToLog(string.Format("Atlas Information:...{0}...{1}...{2}...{3}...", 
                jurisdiction, type, localTaxType, atlasID));

            sendItBack(1, 5);

            // Only values below -1 abort the build; the exception also ends Build before any file
            // is read.
            if (atlasID < -1)
            {
                string err = string.Format(
                    "When attempting to build a file using the EFPCreator (the new one) we were unable to retrieve an AtlasID passing ({0}, {1}).  Build will fail.",
                    jurisdiction, type);

                Logger.WriteToLog(err);

                throw new Exception(err);
            }

            List<SearchParameter> dims = new List<SearchParameter>();

            // Builds search dimensions from the jurisdiction's shape. "US-PA-..." gives LocalCode
            // (the full code) plus State "PA" from characters 3–4, and a five-character "US-OH"
            // gives only State "OH".
            if (jurisdiction.Length > 5)
            {
                dims.Add(new SearchParameter("LocalCode", jurisdiction));
                dims.Add(new SearchParameter("State", jurisdiction.Substring(3, 2)));
            }
            else if (jurisdiction.Length == 5)
            {
                dims.Add(new SearchParameter("State", jurisdiction.Substring(3, 2)));
            }

            byte[] uploadFile = File.ReadAllBytes(fiToBuild.InputXML);

            sendItBack(2, 5);

            XmlDataProvider provider = new XmlDataProvider(uploadFile);

            Editor edit = null;

            fiToBuild.AdvancedMode = false;

            if (fiToBuild.AdvancedMode)
            { 
                edit = new Editor(fiToBuild.InputXML, 
                    fiToBuild.RegistrationInfo.RegistrationKey,
                    fiToBuild.RegistrationInfo.CompanyName,
                    null, 
                    System.Drawing.Color.LemonChiffon, 
                    System.Drawing.Color.PowderBlue, 
                    System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control), 
                    System.Drawing.Color.Black);
                
                edit.ShowDialog();
            }

            sendItBack(3, 5);

            EFPCore.BuildResult result = EFPCore.BuildForSelfSubmit(provider,
                SubmissionType.Authorized, atlasID, rp, rd, SourceWorkspaceType.At_Work_Station);

            OutputFile = null;

            sendItBack(4, 5);

            // Every message is logged to log.tmp, but the build stops only when at least one has
            // the severity Error, in which case OutputFile stays null.
            if (result.Errors.Count > 0)
            {
                int stoppageErrors = 0;

                using (StreamWriter sw = new StreamWriter(Path.Combine(fiToBuild.OutputDirectory, "log.tmp")))
                {
                    foreach (EFPError erRow in result.Errors)
                    {
                        if (erRow.Severity == EFPErrorSeverity.Error) stoppageErrors++;

                        string empInfo = "";

                        // An error that has both an employee and a company ID writes both markers
                        // on one line, each with the same FriendlyWho.
                        if (erRow.EmployeeID != null) 
                            empInfo += string.Format("~Employee[EmployeeName:{0} ,]", erRow.FriendlyWho);

                        if (erRow.CompanyID != null) 
                            empInfo += string.Format("~Company[CompanyName:{0} ,]", erRow.FriendlyWho);

                        if (empInfo.Length == 0) 
                            empInfo += string.Format("~Company[CompanyName:{0} ,]", erRow.FriendlyWho);

                        sw.WriteLine(empInfo);
                        sw.WriteLine("{0}~  ~ {2} ", erRow.Severity.ToString(), erRow.DataColumn, erRow.Message);
                        sw.WriteLine("You can find this issue in the electronic media file at line number: {0}, position: {1}"
                            , 0, 0);
                    }
                }

                if (stoppageErrors > 0) return;
            }

            // The file of type "EFile" keeps its own name and becomes OutputFile. The "DetailFile"
            // is always saved as "Excel Output.xls". Other file types are ignored.
            foreach (EFile file in result.Files)
            {
                if (file.FileType == "EFile")
                {
                    OutputFile = file.FileName;
                    File.WriteAllBytes(Path.Combine(fiToBuild.OutputDirectory, file.FileName), file.FileBytes);
                }
                else if (file.FileType == "DetailFile")
                {
                    File.WriteAllBytes(Path.Combine(fiToBuild.OutputDirectory, "Excel Output.xls"), file.FileBytes);
                }
            }

            writeTotals(result.Totals.ToArray(), fiToBuild.OutputDirectory, fiToBuild.ActualCompanyName);

            fiToBuild.ErrorCount = result.Errors.Count;
            fiToBuild.TotalEmployees = 0;

            // Takes the first total named "Total Employees", "Total T4s" or "Total T4As". If its
            // value cannot be cast to int, FormattedString is parsed instead, and a failed parse
            // leaves TotalEmployees at 0.
            foreach (EFPTotal tot in result.Totals)
            {
                if (tot.TotalName == "Total Employees" || tot.TotalName == "Total T4s" || tot.TotalName == "Total T4As")
                {
                    try
                    {
                        fiToBuild.TotalEmployees = (int)tot.Value;
                        break;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteToLog("Error trying to cast value of total employees to int", ex);
                        int v = 0;
                        if (int.TryParse(tot.FormattedString, out v))
                            fiToBuild.TotalEmployees = v;
                        break;
                    }
                }
            }

            sendItBack(5, 5);
        }

        /// <summary>
        /// Claims LocalW2 filings for "US-PA-" and "US-OH-" localities, LocalOther filings for
        /// "US-PA-" localities, and any tax type whose jurisdiction is "CAN".
        /// </summary>
        public bool ClaimResponsibility(FilingInfo fiToBuild)
        {
            bool claimed = false;

            if (fiToBuild.TaxType == "LocalW2")
            {
                if (fiToBuild.JurisdictionAbbr.StartsWith("US-PA-") || fiToBuild.JurisdictionAbbr.StartsWith("US-OH-"))
                {
                    claimed = true;
                }
            }

            if (fiToBuild.TaxType == "LocalOther")
            {
                if (fiToBuild.JurisdictionAbbr.StartsWith("US-PA-"))
                    claimed = true;
            }

            if(fiToBuild.JurisdictionAbbr == "CAN")
                claimed = true;

            return claimed;
        }

        #endregion
    }
}
