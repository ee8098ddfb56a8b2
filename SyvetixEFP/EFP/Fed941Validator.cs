/*
 * Runs a pre-build check for federal withholding filings. It accepts only the Filing submission
 * type, the exact atlas type Withholding and the exact jurisdiction US. Validate reads known
 * amounts from the company dictionary, gives each present one a label, and emits a serious warning
 * for every negative value. Without a Total941Wages entry it checks nothing.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    public class Fed941Validator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            // FilingOnly and Authorized share Filing's value, so they are accepted too;
            // FilingAndPayment is not.
            if (submissionType == SubmissionType.Filing)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SupportsAtlasType(string atlasType)
        {
            // The comparison is exact and case-sensitive, so variants such as Annual Withholding
            // are rejected.
            if (atlasType == "Withholding")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            if (jurisdiction == "US")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        

        /// <summary>
        /// Checks for negative amounts
        /// </summary>
        /// <param name="dataProvider"></param>
        /// <param name="submissionType"></param>
        /// <param name="atlasType"></param>
        /// <param name="jurisdiction"></param>
        /// <param name="reportingPeriodStart"></param>
        /// <param name="reportingPeriodEnd"></param>
        /// <param name="companyID"></param>
        /// <param name="companyName"></param>
        /// <param name="company"></param>
        /// <returns></returns>
        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType, string jurisdiction, Int32 atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, String companyID, String companyName, Dictionary<string, object> company, EFPCommon.EFPWebServiceSpace.FilingInfo fileInfo, EFPCommon.EFPWebServiceSpace.PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            List<EFPError> preBuildValidationErrors = new List<EFPError>();
            Dictionary<string, decimal> keyPairs = new Dictionary<string, decimal>();
            // Total941Wages acts as a gate: when it is absent the method returns an empty list,
            // and none of the other amounts are checked.
            if (company.ContainsKey("Total941Wages"))
            {
                // Each (decimal) cast unboxes, so the stored value must be a boxed decimal; an int
                // or double in the dictionary throws InvalidCastException.
                keyPairs.Add("Total 941 Wages", (decimal)company["Total941Wages"]);
            }
            else
            {
                return preBuildValidationErrors;
            }
            // The remaining keys are optional, and a missing one is simply not checked. The string
            // added is the label that appears both in the message and as the field name.
            if (company.ContainsKey("Total941IncomeTaxWithheld"))
            {
                keyPairs.Add("Total 941 Income Tax Withheld", (decimal)company["Total941IncomeTaxWithheld"]);
            }
            if (company.ContainsKey("TaxableSocialSecurityWages"))
            {
                keyPairs.Add("Social Security Wages", (decimal)company["TaxableSocialSecurityWages"]);
            }
            if (company.ContainsKey("TaxableSocialSecurityTips"))
            {
                keyPairs.Add("Social Security Tips", (decimal)company["TaxableSocialSecurityTips"]);
            }
            if (company.ContainsKey("TaxableMedicareWagesTips"))
            {
                keyPairs.Add("Medicare Wages Tips", (decimal)company["TaxableMedicareWagesTips"]);
            }
            if (company.ContainsKey("Total941Deposits"))
            {
                keyPairs.Add("Total Deposits", (decimal)company["Total941Deposits"]);
            }
            
            if (company.ContainsKey("FirstMonthLiability"))
            {
                keyPairs.Add("Month 1 Liability", (decimal)company["FirstMonthLiability"]);
            }
            if (company.ContainsKey("SecondMonthLiability"))
            {
                keyPairs.Add("Month 2 Liability", (decimal)company["SecondMonthLiability"]);
            }
            if (company.ContainsKey("ThirdMonthLiability"))
            {
                keyPairs.Add("Month 3 Liability", (decimal)company["ThirdMonthLiability"]);
            }

            foreach (KeyValuePair<string, decimal> pair in keyPairs)
            {
                // Zero passes; only strictly negative values are reported. Example: Total941Wages
                // 5000 and Total941Deposits -12.50 yield one warning, "Total Deposits can not have
                // a negative value...".
                if (pair.Value < 0)
                {
                    // The company name comes from the CompanyName key rather than the companyName
                    // parameter, so that key must exist whenever a negative value is found.
                    preBuildValidationErrors.Add(new EFPError(
                        string.Format("{0} can not have a negative value. Please verify all the information is correct.", pair.Key),
                    EFPErrorType.Warning, EFPErrorSeverity.Serious, companyID, null,
                    company["CompanyName"].ToString(), pair.Key.ToString(), null));
                }
            }

            return preBuildValidationErrors;
        }


    }
}
