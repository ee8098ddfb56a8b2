/*
 * Confirms that a state filing has matching state company data. It matches Filing and
 * FilingAndPayment submissions for any atlas type and jurisdiction, and returns at most one error.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class FilingValidator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return (submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment);
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return true;
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return true;
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType,
            string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName,
            Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            var validationErrors = new List<EFPError>();

            // Only five-character jurisdictions are checked: for "US-OR" the substring from index
            // 3 is "OR", while "US" and longer codes add no error here.
            if (jurisdiction.Length == 5)
            {
                var stateCompany = EFPCore.GetStateCompany(dataProvider, companyID, jurisdiction.Substring(3, 2));
                if (stateCompany == null)
                {
                    // A missing state company is a blocker, code 3003, with no field name.
                    validationErrors.Add(new EFPError("There was no company information found for this state.", EFPErrorType.Error, EFPErrorSeverity.Blocker, companyID, null, companyName, null, null, 3003, null));
                }
            }

            return validationErrors;
        }
    }
}
