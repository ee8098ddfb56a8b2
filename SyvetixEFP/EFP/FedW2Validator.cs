/*
 * Checks federal W-2 filings (atlas type "Annual Withholding", jurisdiction "US", Filing only)
 * through ValidationHelper, which appends to the shared error list.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class FedW2Validator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return submissionType == SubmissionType.Filing;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType == "Annual Withholding";
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return jurisdiction == "US";
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType,
            string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName,
            Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            var validationErrors = new List<EFPError>();
            // The SSN verification check runs in both phases, before and after the file is built.
            ValidationHelper.CheckSSNVerifications(dataProvider, companyID, validationErrors);

            // W-2 totals are compared with liabilities only once the file has been built; before
            // that, only SSN verifications are checked.
            if (validateAfterFileBuild)
            {
                ValidationHelper.CheckW2sEqualLiabilities(dataProvider, companyID, companyName, jurisdiction, sourceWorkspaceType, validationErrors);
            }
            return validationErrors;
        }
    }
}
