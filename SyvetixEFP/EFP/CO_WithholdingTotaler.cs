/*
 * Builds the Colorado withholding totals for each Colorado company that the data provider returns.
 * The Supports methods accept only FilingOnly and FilingAndPayment submissions, the exact string
 * "Withholding" as atlas type, and "US-CO" as jurisdiction. GetTotals returns a new list with a
 * fixed sequence of labelled totals for each company.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP {
    /// <summary>
    /// Provides totals for the Colorado DR 1093 Withholding Tax.
    /// </summary>
    public class CO_WithholdingTotaler : IEFPTotaler {
        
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
            return ((jurisdiction == "US-CO"));
        }

        public int Priority {
            get {
                return 1;
            }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType) {
            List<EFPTotal> totals = new List<EFPTotal>();
            // Each row must carry a "CompanyID" entry. A missing key throws, and a value that is
            // not a string fails the cast.
            foreach(Dictionary<string, object> row in dataProvider.CompaniesForState("CO")){                
                string companyID = ((string)row["CompanyID"]);

                // The liability, penalty and interest lookups take no dates. Only the payment
                // lookup below is limited to the reporting period.
                decimal totalLiability = dataProvider.TotalLiability(companyID, "US-CO", "Withholding", "State Income Tax");
                decimal totalPayments = 0;
                decimal penalty = dataProvider.TotalLiability(companyID, "US-CO", "Withholding", "Penalty");
                decimal interest = dataProvider.TotalLiability(companyID, "US-CO", "Withholding", "Interest");

                totals.Add(new EFPTotal("Colorado Income Tax Withheld This Quarter", totalLiability, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));

                totalPayments = dataProvider.TotalPaymentHistoryBetweenDates(companyID, "US-CO", "Withholding", null, reportingPeriodStart, reportingPeriodEnd);
                totals.Add(new EFPTotal("Payments made", totalPayments, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));

                // Only one of OverPayment or Balance Due is emitted. For example, liability 500
                // with payments 650 gives OverPayment 150. Payments of exactly 500 give Balance
                // Due 0, because the comparison is strict.
                if (totalPayments > totalLiability) {
                    totals.Add(new EFPTotal("OverPayment (current year only)", totalPayments - totalLiability, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                }
                else {
                    totals.Add(new EFPTotal("Balance Due", totalLiability - totalPayments, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                }

                totals.Add(new EFPTotal("Penalty", penalty, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Interest", interest, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));

                //NOTE: despite its label, this value is the total amount due: the total liability
                // less current period payments plus penalties and interest.
                totals.Add(new EFPTotal("Additional balance paid", totalLiability - totalPayments + interest + penalty, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));

                // The annual figures are summed from per-employee Colorado state columns rather
                // than from the liability ledger. They are added for every company whatever the
                // reporting period.
                totals.Add(new EFPTotal("Annual State Wages", dataProvider.TotalEmployeesForStateColumn(companyID, "CO", "AnnualStateWages"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Annual State Tax Withheld", dataProvider.TotalEmployeesForStateColumn(companyID, "CO", "AnnualStateTaxWithheld"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));

            }
            return totals;
        }
    }
}
