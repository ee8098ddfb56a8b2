/*
 * Warns Arizona unemployment submissions when the stored password may be out of date. It matches
 * only jurisdiction "US-AZ" for any submission and atlas type, and Validate itself narrows that to
 * atlas type "Unemployment". Validate reads the "Password" entry from the data provider's
 * EParameters and passes it, with the workspace type and ID, to the EFP web service. It adds one
 * informational error when the service answers true.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class AZ_Validator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return true;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return true;
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return jurisdiction == "US-AZ";
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType,
            string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName,
            Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            var validationErrors = new List<EFPError>();

            // A workspace ID of -1 skips the web service call and returns no errors.
            if (sourceWorkspaceID == -1)
            {
                return validationErrors;
            }

            if (atlasType == "Unemployment")
            {
                var password = "";

                // Every entry is scanned, so if several carry the name "Password" the last one
                // wins; with none, an empty string is sent.
                foreach (Dictionary<string, object> item in dataProvider.EParameters)
                {
                    if (item.ContainsKey("Name") && item.ContainsKey("Value") && ((string)item["Name"]) == "Password")
                        password = (string)item["Value"];
                }

                var yearChanged = EFPCommon.EFPWebService.Client.DoesAZPasswordNeedToBeChanged(sourceWorkspaceType.ToString(), sourceWorkspaceID, password);
                if (yearChanged)
                {
                    // The error has type Error but severity Informational, code 3045, and names
                    // the "Password" field.
                    var error = new EFPError("The Arizona Department of Economic Security sends each registered employer a new password in the US Postal Service each quarter.  It appears that you have been using the same password for more than one quarter. This submission may fail if you have not provided your updated Arizona password on <a href=\"SetupEntry.aspx?fulljt=US-AZ%20Unemployment\">Syvetix Online's Arizona setup screen</a>.", EFPErrorType.Error, EFPErrorSeverity.Informational, companyID, null, companyName, "Password", null, 3045, null);
                    validationErrors.Add(error);
                }
            }
            return validationErrors;
        }
    }
}
