/*
 * Adds a warning about estimated transit liabilities to Oregon unemployment submissions after the
 * file is built. It matches jurisdiction "US-OR", any submission type, and any atlas type
 * containing "Unemployment", so longer names with that word match too.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class OR_Validator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return true;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType.Contains("Unemployment");
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return jurisdiction == "US-OR";
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType,
            string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName,
            Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            var validationErrors = new List<EFPError>();

            // Before the build nothing is reported; after it, exactly one warning is added
            // regardless of the data.
            if (validateAfterFileBuild)
            {
                // LiabilityAmount is the field for every submission type except Payment.
                var amountFieldName = "LiabilityAmount";
                // for datatype of payment, it's always the payment amount
                if (submissionType == SubmissionType.Payment)
                    amountFieldName = "PaymentAmount";
                // possibility that one of these two is Not what the customer expects here.
                // let them know.
                var error = new EFPError("Your Lane Transit and Tri-met Transit liabilities were calculated based on worksite information reported for each employee.  These values are estimates and should be adjusted as necessary.", EFPErrorType.Warning, EFPErrorSeverity.Informational, companyID, null, companyName, amountFieldName, null, 3048 , null);
                // The warning is type Warning, severity Informational, code 3048, attached to the
                // amount field chosen above.
                validationErrors.Add(error);
            }
            return validationErrors;
        }
    }
}
