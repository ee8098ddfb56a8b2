/*
 * Checks state annual withholding filings in one of two phases. It matches Filing and
 * FilingAndPayment submissions with atlas type "Annual Withholding" and five-character
 * jurisdictions. After the file is built it compares W-2s with liabilities through
 * ValidationHelper. Before that it asks EFPCore.CheckPayrollColumns whether annual state wages and
 * tax withheld are present at the "State" level.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class StateAnnualWithholdingFilingValidator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType == "Annual Withholding";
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
            // The two phases are exclusive, so the payroll column check never runs on a built file
            // and the W-2 check never runs before one.
            if (validateAfterFileBuild)
            {
                ValidationHelper.CheckW2sEqualLiabilities(dataProvider, companyID, companyName, jurisdiction, sourceWorkspaceType, validationErrors);
            }
            else
            {
                var stateCode = jurisdiction.Substring(3, 2);
                EFPCore.GetStateCompany(dataProvider, companyID, stateCode);

                // check the payrolls to determine if they have a zero wage submissions.
                var requiredColumns = new List<string> { "AnnualStateWages", "AnnualStateTaxWithheld" };
                // ZeroWageFilingRequired is read from fileInfo, which must be non-null in this
                // phase.
                var payrollColErrors = EFPCore.CheckPayrollColumns(companyID, companyName, stateCode, "State", dataProvider,
                    requiredColumns, fileInfo.ZeroWageFilingRequired);
                validationErrors.AddRange(payrollColErrors);
            }

            return validationErrors;
        }
    }
}
