/*
 * Checks state withholding filings other than annual ones in two phases. It matches Filing and
 * FilingAndPayment submissions for five-character jurisdictions whose atlas type contains
 * "Withholding" but not "Annual". Before the file is built it asks EFPCore.CheckPayrollColumns for
 * quarterly state wages and tax withheld. After the build it scans the company's state income tax
 * liabilities and blocks any negative amount.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class StateWithholdingFilingValidator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType.Contains("Withholding") && !atlasType.Contains("Annual");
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

            // Characters 3 and 4 of the five-character jurisdiction are the state code, so "US-OR"
            // yields "OR".
            var stateCode = jurisdiction.Substring(3, 2);

            EFPCore.GetStateCompany(dataProvider, companyID, stateCode);

            // check the payrolls to determine if they have a zero wage submissions.

            if (!atlasType.Contains("Unemployment") && !validateAfterFileBuild)
            {
                var requiredColumns = new List<string>();
                requiredColumns.AddRange(new List<string> { "QuarterlyStateWages", "QuarterlyStateTaxWithheld" });
                var payrollColErrors = EFPCore.CheckPayrollColumns(companyID, companyName, stateCode, "State", dataProvider, requiredColumns, fileInfo.ZeroWageFilingRequired);
                validationErrors.AddRange(payrollColErrors);
            }

            if (validateAfterFileBuild)
            {
                // state tax shouldn't be a negative amount.
                var currencyCulture = Thread.CurrentThread.CurrentCulture.ToString();
                var numberFormat = new System.Globalization.CultureInfo(currencyCulture).NumberFormat;
                // The culture is built fresh from the thread culture's name, so it is writable and
                // the change affects only this copy. Pattern 1 puts the minus before the symbol,
                // so -12.5 in en-US prints as "-$12.50".
                numberFormat.CurrencyNegativePattern = 1;

                foreach (var liability in dataProvider.Liabilities(companyID, jurisdiction, "Withholding", "State Income Tax"))
                {
                    var liab = 0m;
                    var date = DateTime.MinValue;

                    // A liability missing either key stays at 0, so it can never trigger the
                    // error.
                    if (liability.ContainsKey("LiabilityAmount") && liability.ContainsKey("LiabilityDate"))
                    {
                        liab = (decimal)liability["LiabilityAmount"];
                        date = (DateTime)liability["LiabilityDate"];
                    }

                    if (liab < 0)
                    {
                        // Each negative entry adds its own blocker with code 0; the company name
                        // comes from the company dictionary, not the companyName argument.
                        validationErrors.Add(new EFPError(string.Format("Your information contains a {0} liability on {1}.  There cannot be a negative state income tax liability amount on any single day.", liab.ToString("c", numberFormat), date.ToShortDateString()), EFPErrorType.Error, EFPErrorSeverity.Blocker, companyID, null, company["CompanyName"].ToString(),
                            "LiabilityAmount", null, 0, null));
                    }
                }
            }

            return validationErrors;
        }
    }
}
