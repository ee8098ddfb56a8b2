/*
 * Checks the state EIN for state withholding and unemployment submissions. It matches any
 * submission type, any atlas type containing "Withholding" or "Unemployment" (so "Annual
 * Withholding" too), and five-character jurisdictions. ValidationHelper appends any EIN errors.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class StateValidator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return true;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType.Contains("Withholding") || atlasType.Contains("Unemployment");
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return jurisdiction.Length == 5;
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType,
            string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName,
            Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            var validationErrors = new List<EFPError>();
            // Workspaces whose ID is in this list skip the EIN check entirely and get an empty
            // list.
            var workspacesExempt = new List<int> { 1000270, 1000956, 1000314, 1000271, 1000269, 1000268 };

            if (workspacesExempt.Contains(sourceWorkspaceID) == false)
            {
                ValidationHelper.ValidateStateEIN(dataProvider, jurisdiction, atlasType, companyID, companyName, validationErrors);
            }
            return validationErrors;
        }
    }
}
