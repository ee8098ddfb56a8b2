/*
 * Builds the North Carolina withholding totals for each North Carolina company that the data
 * provider returns. For each company it emits the liability, penalty and interest, their sum as
 * the amount due, and the annual wage and tax figures. The Supports methods accept FilingOnly and
 * FilingAndPayment submissions, "Withholding" and "US-NC".
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP {
    /// <summary>
    /// Provides totals for the NC A-3 North Carolina Withholding remittance form.
    /// </summary>
    public class NC_WithholdingTotaler : IEFPTotaler {
        public bool SupportsSubmissionType(SubmissionType submissionType){
            if(submissionType == SubmissionType.FilingOnly || submissionType == SubmissionType.FilingAndPayment){
                return true;
            }else{
                return false;
            }
        }

        public bool SupportsAtlasType(string atlasType) {
            return ((atlasType == "Withholding"));
        }

        public bool SupportsJurisdiction(string jurisdiction) {
            return ((jurisdiction == "US-NC"));
        }

        public int Priority {
            get {
                return 1;
            }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType) {
            List<EFPTotal> totals = new List<EFPTotal>();
            foreach (Dictionary<string, object> row in dataProvider.CompaniesForState("NC")) {
                string companyID = ((string)row["CompanyID"]);
                // The row must hold a string "PaymentFrequency", or the cast throws.
                string paymentFreq = (string)row["PaymentFrequency"];

                // No payments or credits are read, so the amount due is just the sum of the ledger
                // totals. For example, 800 plus 25 penalty plus 5 interest gives 830.
                decimal totalLiability = dataProvider.TotalLiability(companyID, "US-NC", "Withholding", "State Income Tax");
                decimal penalty = dataProvider.TotalLiability(companyID, "US-NC", "Withholding", "Penalty");
                decimal interest = dataProvider.TotalLiability(companyID, "US-NC", "Withholding", "Interest");

                totals.Add(new EFPTotal("Income Tax Withheld", totalLiability, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Penalty", penalty, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Interest", interest, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));


                totals.Add(new EFPTotal("Total Amount Due With This Return", totalLiability + penalty + interest, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));

                // The annual lines are summed from per-employee North Carolina state columns.
                totals.Add(new EFPTotal("Annual State Wages", dataProvider.TotalEmployeesForStateColumn(companyID, "NC", "AnnualStateWages"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Annual State Tax Withheld", dataProvider.TotalEmployeesForStateColumn(companyID, "NC", "AnnualStateTaxWithheld"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
            }
            return totals;
        }
    }
}
