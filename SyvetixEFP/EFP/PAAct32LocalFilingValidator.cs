/*
 * Checks the employee data for Pennsylvania local withholding jurisdictions other than
 * Philadelphia before the filing is built. It collects the company's worksite IDs and then scans
 * the employee rows for the jurisdiction. It reports employees whose WorksiteID is empty or not
 * among those worksites, and employees whose first address line contains a PO box. Each error
 * carries the employee and the offending field, and repeats are suppressed. Validation after the
 * file build returns no errors.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP {
    public class PAAct32LocalFilingValidator : IEFPValidator {
        public bool SupportsSubmissionType(SubmissionType submissionType) {
            if (submissionType == SubmissionType.FilingOnly || submissionType == SubmissionType.FilingAndPayment)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SupportsAtlasType(string atlasType) {
            if (atlasType == "Withholding" || atlasType == "Annual Withholding") {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// The trailing dash means plain "US-PA" does not match, and a null jurisdiction throws.
        /// </summary>
        public bool SupportsJurisdiction(string jurisdiction) {
            if (jurisdiction.StartsWith("US-PA-") && jurisdiction != "US-PA-Philadelphia") {
                return true;
            }
            else {
                return false;
            }
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType, string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName, Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild) {
            List<EFPError> errors = new List<EFPError>();
            // When validateAfterFileBuild is true the checks are skipped and an empty list is
            // returned.
            if (!validateAfterFileBuild) {
                // Rows with an empty WorksiteID are not collected, so an employee row can never
                // match an empty worksite.
                List<string> worksites = new List<string>();
                foreach (Dictionary<string, object> row in dataProvider.Worksites(companyID)) {
                    string worksiteID = row.GetString("WorksiteID");
                    if (!string.IsNullOrEmpty(worksiteID)) {
                        worksites.Add(worksiteID);
                    }
                }
                
                Dictionary<string, string> pos = new Dictionary<string,string>();

                List<string> errorEmployees = new List<string>();
                foreach (Dictionary<string, object> row in dataProvider.EmployeeForLocal(companyID, null, "PA", jurisdiction)) {
                    string worksiteID = row.GetString("WorksiteID");
                    string employeeID = row.GetString("EmployeeID");
                    string address = row.GetString("eAddress1");
                    string employeeName = row.GetString("FirstName") + " " + row.GetString("LastName");

                    // The errorEmployees list means each employee ID gets at most one worksite
                    // error across its rows.
                    if (string.IsNullOrEmpty(worksiteID) || !worksites.Contains(worksiteID)) {
                        if (!errorEmployees.Contains(employeeID)) {
                            errors.Add(new EFPError("An employee has not been assigned to a valid work location", EFPErrorType.VALIDATION_FILE, EFPErrorSeverity.ERROR, companyID, employeeID, employeeName, "WorksiteID"));
                            errorEmployees.Add(employeeID); //so that we don't add the error repeatedly
                        }
                    }

                    // Periods are removed and the text is upper-cased before matching, so "P.O.
                    // Box 12" becomes "PO BOX 12" and matches. "P O Box" does not match.
                    if (address.Replace(".", "").ToUpper().Contains("PO BOX")) {
                        // PO box errors are suppressed by employee name rather than by ID, so two
                        // different employees with the same name produce only one error. Adding
                        // the ID to errorEmployees also suppresses a worksite error for that
                        // employee on later rows.
                        if (!pos.ContainsKey(employeeName)) { 
                            errors.Add(new EFPError("This employee has a P.O. Box as an address which is not valid for Act32", EFPErrorType.VALIDATION_FILE, EFPErrorSeverity.ERROR, companyID, employeeID, employeeName, "eAddress1"));
                            pos.Add(employeeName, "");
                            errorEmployees.Add(employeeID); //so that we don't add the error repeatedly
                        }
                    }
                }
            }
            // An empty list means no problems were found or the checks were skipped.
            return errors;
        }
    }
}
