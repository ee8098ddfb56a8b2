/*
 * Runs a pre-build payment check for Payment and FilingAndPayment submissions of any atlas type
 * and jurisdiction. It checks the company's PaymentAmount for a negative value, compares it with
 * the data provider's total of individual payments, and checks the length of the bank routing
 * number, adding one error for each failed rule.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;


namespace Syvetix.EFP
{
    public class PaymentValidator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            // PaymentOnly shares Payment's value, so it is accepted as well.
            if (submissionType == SubmissionType.Payment ||
                submissionType == SubmissionType.FilingAndPayment)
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
            return true;
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return true;
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType, string jurisdiction, Int32 atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, String companyID, String companyName, Dictionary<string, object> company, EFPCommon.EFPWebServiceSpace.FilingInfo fileInfo, EFPCommon.EFPWebServiceSpace.PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            List<EFPError> preBuildValidationErrors = new List<EFPError>();   
            CheckPaymentInfo(dataProvider, company, companyID, companyName, preBuildValidationErrors);
            return preBuildValidationErrors;
        }

        private void CheckPaymentInfo(IDataProvider dataProvider, Dictionary<string,object> company, String companyID, String companyName,
            List<EFPError> preBuildValidationErrors)
        {
            decimal dbPaymentAmount = 0;
            // A missing PaymentAmount counts as zero, so it passes the negative check but can
            // still fail the sum check.
            if(company.ContainsKey("PaymentAmount"))
            {
                dbPaymentAmount = (decimal)company["PaymentAmount"];
            }
            if (dbPaymentAmount < 0)
            {
                preBuildValidationErrors.Add(new EFPError("The total payment amount cannot be less than zero.",
                    EFPErrorType.Warning, EFPErrorSeverity.Serious, companyID, null, companyName, "PaymentAmount",
                    "PaymentLessThanZero", 3016));
            }
            //Check that the sum of all employees' payment amounts equals the total company payment amount.
            decimal dataCompanyPaymentAmount = dataProvider.TotalPayment(companyID);
            // A negative provider total is raised to zero before the comparison. Example:
            // PaymentAmount -5 with a provider total of -5 gives both warning 3016 and error 3017,
            // because -5 is then compared with 0.
            if (dataCompanyPaymentAmount < 0)
            {
                dataCompanyPaymentAmount = 0;
            }
            // This is exact decimal equality, so a difference of one cent is enough to raise error
            // 3017.
            if (dbPaymentAmount != dataCompanyPaymentAmount)
            {
                preBuildValidationErrors.Add(new EFPError("The total payment amount does not equal the sum of all individual payments.",
                    EFPErrorType.Error, EFPErrorSeverity.Serious, companyID, null, companyName, "PaymentAmount",
                    "PaymentLessThanZero", 3017));
            }

            // The routing number is checked only when the key exists. The value must be a non-null
            // string, and any length other than nine characters, digits or not, raises error 3043.
            if (company.ContainsKey("BankRoutingNumber"))
            {
                String bankRoutingNumber = (String)company["BankRoutingNumber"];
                if (bankRoutingNumber.Length != 9)
                {
                    preBuildValidationErrors.Add(new EFPError("The routing number is not in a correct format, please verify it has been entered correctly.", EFPErrorType.Error,
                      EFPErrorSeverity.Serious, companyID, null, companyName, "BankRoutingNumber", null, 3043));
                }
            }
        }
    }
}
