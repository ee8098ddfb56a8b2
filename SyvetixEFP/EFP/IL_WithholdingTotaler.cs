/*
 * Builds the Illinois withholding totals for each Illinois company that the data provider returns.
 * It first writes the filing frequency, derived from the reporting dates, onto the passed
 * FilingInfo. It then emits an employee count, the liability, payments and two credits for each
 * company. Finally it adds either an amount due or a credit, depending on how the payments and
 * credits compare with the liability.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP {
    /// <summary>
    /// Provides totals for the Illiinois TR-1 Withholding Tax Remittance Form.
    /// </summary>
    public class IL_WithholdingTotaler : IEFPTotaler {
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
            return ((jurisdiction == "US-IL"));
        }

        public int Priority {
            get {
                return 1;
            }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType) {
            List<EFPTotal> totals = new List<EFPTotal>();
            string jurisdiction = "US-IL";
            // This writes onto the caller's FilingInfo even when no company rows follow, so
            // eFiling must not be null.
            eFiling.DefaultFrequency = EFPCore.GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd);
            foreach(Dictionary<string, object> row in dataProvider.CompaniesForState("IL")){                
                string companyID = ((string)row["CompanyID"]);
                string paymentFreq = (string)row["PaymentFrequency"];
  
                //calculation totals
                int numEmployees = dataProvider.CountEmployeesForStateColumn(companyID, "IL", "QuarterlyStateWages");
                decimal totalLiability = dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "State Income Tax");
                // Both credit categories are negated, so a negative ledger total becomes a
                // positive credit amount.
                decimal priorCredit = -dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "Credit");
                decimal dceoCredit = -dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "DCEO Credit");
                decimal totalPaid = dataProvider.TotalPaymentHistoryBetweenDates(companyID, jurisdiction, "Withholding", null, reportingPeriodStart, reportingPeriodEnd);
                decimal totalRequested = totalLiability - priorCredit - totalPaid;

                totals.Add(new EFPTotal("Total Employees", numEmployees, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Income Tax Withheld", totalLiability, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Withholding Payments", totalPaid, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Prior Credit", priorCredit, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("DCEO Credit", dceoCredit, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                // Payments and both credits offset the liability together.
                decimal totalPaymentsAndCredits = totalPaid + priorCredit + dceoCredit;
                // Liability 1000, paid 700, prior credit 100 and DCEO credit 50 give 850, so Total
                // Amount Due is 150. With 900 paid the sum is 1050, giving Credit 50. An exact
                // match goes to the Credit branch with 0.
                if (totalPaymentsAndCredits < totalLiability) {
                    totals.Add(new EFPTotal("Total Amount Due", (totalLiability - totalPaymentsAndCredits), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                }
                else {
                    totals.Add(new EFPTotal("Credit", (totalPaymentsAndCredits - totalLiability), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                }

                // The annual wage and tax lines are added for every company, regardless of the
                // reporting period.
                totals.Add(new EFPTotal("Annual State Wages", dataProvider.TotalEmployeesForStateColumn(companyID, "IL", "AnnualStateWages"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Annual State Tax Withheld", dataProvider.TotalEmployeesForStateColumn(companyID, "IL", "AnnualStateTaxWithheld"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
            }
            return totals;
        }
    }
}
