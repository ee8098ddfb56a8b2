/*
 * Checks local withholding filings for the payroll wage column that fits the filing's frequency.
 * It matches Filing and FilingAndPayment submissions with atlas type exactly "Withholding" and
 * jurisdictions longer than five characters. Validate derives the frequency from the reporting
 * dates and takes the state code from the jurisdiction. It returns whatever
 * EFPCore.CheckPayrollColumns reports at the "Local" level.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class LocalWithholdingFilingValidator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType == "Withholding";
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return jurisdiction.Length > 5;
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType,
            string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName,
            Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            var validationErrors = new List<EFPError>();

            // check if the reportingPeriodStart/End dates indicate a monthly, quarterly or annual submission
            // and validate the correct columns exist as validation is run for all file types.
            var reportFreqString = EFPCore.GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd);

            // Characters 3 and 4 of the jurisdiction are taken as the state code, the same
            // positions used for five-character jurisdictions.
            var stateCode = jurisdiction.Substring(3, 2);

            EFPCore.GetStateCompany(dataProvider, companyID, stateCode);

            // check the payrolls to determine if they have a zero wage submissions.
            var requiredColumns = new List<string>();

            // One column is required per frequency; any other frequency string leaves the list
            // empty, and the empty list is still passed on.
            if (reportFreqString == "Monthly")
                requiredColumns.Add("MonthlyLocalWages");
            else if (reportFreqString == "Quarterly")
                requiredColumns.Add("QuarterlyLocalWages");
            else if (reportFreqString == "Annual")
                requiredColumns.Add("AnnualLocalWages");

            // fileInfo must not be null here, since its ZeroWageFilingRequired flag is read for
            // the call.
            var payrollColErrors = EFPCore.CheckPayrollColumns(companyID, companyName, stateCode,
                "Local", dataProvider, requiredColumns, fileInfo.ZeroWageFilingRequired);

            validationErrors.AddRange(payrollColErrors);

            return validationErrors;
        }
    }
}
