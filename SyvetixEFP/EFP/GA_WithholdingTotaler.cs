/*
 * Builds the Georgia withholding totals for each Georgia company that the data provider returns.
 * The company's PaymentFrequency string decides whether the return shows one quarterly withholding
 * line, three monthly lines, or both kinds of line. Six credit categories are read as negated
 * liabilities. The positive credits are listed one by one, and all six are subtracted from the
 * amount due. The Supports methods accept FilingOnly and FilingAndPayment submissions, the
 * "Withholding" atlas type and the "US-GA" jurisdiction.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP {
    /// <summary>
    /// Provides totals for the Georgia G-7 Withholding Tax.
    /// </summary>
    public class GA_WithholdingTotaler : IEFPTotaler {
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
            return ((jurisdiction == "US-GA"));
        }

        public int Priority {
            get {
                return 1;
            }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType) {
            List<EFPTotal> totals = new List<EFPTotal>();
            foreach(Dictionary<string, object> row in dataProvider.CompaniesForState("GA")){                
                string companyID = ((string)row["CompanyID"]);
                // PaymentFrequency must be present and must be a string. The comparisons below are
                // exact and case-sensitive, so a value such as "monthly" matches no branch.
                string paymentFreq = (string)row["PaymentFrequency"];
                bool semiWeekly = (paymentFreq == "Semi-Weekly");

                decimal totalLiability = dataProvider.TotalLiability(companyID, "US-GA", "Withholding", "State Income Tax");
                // Each credit lookup is negated, so a ledger total of -200 becomes a credit of
                // 200.
                decimal cleanEnergyCredit = -dataProvider.TotalLiability(companyID, "US-GA", "Withholding", "Clean Energy Credit");
                decimal filmCredit = -dataProvider.TotalLiability(companyID, "US-GA", "Withholding", "Film Credit");
                decimal hqCredit = -dataProvider.TotalLiability(companyID, "US-GA", "Withholding", "Headquarters Credit");
                decimal jobTaxCredit = -dataProvider.TotalLiability(companyID, "US-GA", "Withholding", "Job Tax Credit");
                decimal qualityJobsCredit = -dataProvider.TotalLiability(companyID, "US-GA", "Withholding", "Quality Jobs Tax Credit");
                decimal researchCredit = -dataProvider.TotalLiability(companyID, "US-GA", "Withholding", "Research Tax Credit");

                // The total includes every credit, even one that is zero or negative. The
                // per-credit lines further down show only the positive ones, so the listed credits
                // may not add up to this total.
                decimal totalCredit = cleanEnergyCredit + filmCredit + hqCredit + jobTaxCredit + qualityJobsCredit + researchCredit;
               
                // Each key is the same text used as the liability category above, and it also
                // becomes the label of the emitted total.
                Dictionary<string, decimal> itemCredits=new Dictionary<string, decimal>();
                itemCredits.Add("Clean Energy Credit", cleanEnergyCredit);
                itemCredits.Add("Film Credit", filmCredit);
                itemCredits.Add("Headquarters Credit", hqCredit);
                itemCredits.Add("Job Tax Credit", jobTaxCredit);
                itemCredits.Add("Quality Jobs Tax Credit", qualityJobsCredit);
                itemCredits.Add("Research Tax Credit", researchCredit);


                //Payments will be included in the gridview if they are made during the quarter even if the quarter has not ended.  
                // We always submit the total paid during the time period.
                decimal totalPaid = dataProvider.TotalPaymentHistoryBetweenDates(companyID, "US-GA", "Withholding", null, reportingPeriodStart, reportingPeriodEnd);
                

                // "Quarterly" and "Semi-Weekly" companies get a single quarter line, and "Monthly"
                // companies get three month lines. Any other frequency gets neither.
                if (paymentFreq == "Quarterly" || paymentFreq== "Semi-Weekly") {
                    //quarterly
                    totals.Add(new EFPTotal("Georgia Income Tax Withheld This Quarter", totalLiability, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                }  else if (paymentFreq == "Monthly") {

                    // The month windows run from the start to one day before the next month start.
                    // A period starting 1 January gives 1–31 January, then 1 February to the last
                    // day of February. The third window always ends at reportingPeriodEnd instead
                    // of a computed month end.
                    totals.Add(new EFPTotal("Month 1 Tax Withheld", dataProvider.TotalLiabilityBetweenDates(companyID, "US-GA", "Withholding", null, reportingPeriodStart, reportingPeriodStart.AddMonths(1).AddDays(-1)), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                    totals.Add(new EFPTotal("Month 2 Tax Withheld", dataProvider.TotalLiabilityBetweenDates(companyID, "US-GA", "Withholding", null, reportingPeriodStart.AddMonths(1), reportingPeriodStart.AddMonths(2).AddDays(-1)), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                    totals.Add(new EFPTotal("Month 3 Tax Withheld", dataProvider.TotalLiabilityBetweenDates(companyID, "US-GA", "Withholding", null, reportingPeriodStart.AddMonths(2), reportingPeriodEnd), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                }
                // Semi-weekly filers get the quarter line above and also three monthly liability
                // lines. These use the same date windows as the Monthly case but different labels.
                if (semiWeekly) {
                    totals.Add(new EFPTotal("Total Tax Liability for First Month", dataProvider.TotalLiabilityBetweenDates(companyID, "US-GA", "Withholding", null, reportingPeriodStart, reportingPeriodStart.AddMonths(1).AddDays(-1)), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                    totals.Add(new EFPTotal("Total Tax Liability for Second Month", dataProvider.TotalLiabilityBetweenDates(companyID, "US-GA", "Withholding", null, reportingPeriodStart.AddMonths(1), reportingPeriodStart.AddMonths(2).AddDays(-1)), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                    totals.Add(new EFPTotal("Total Tax Liability for Third Month", dataProvider.TotalLiabilityBetweenDates(companyID, "US-GA", "Withholding", null, reportingPeriodStart.AddMonths(2), reportingPeriodEnd), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));                    
                }
                
                // Credits that are zero or negative are left out of the listed lines.
                foreach (KeyValuePair<string, decimal> kvp in itemCredits) {
                    if (kvp.Value > 0) {
                        totals.Add(new EFPTotal(kvp.Key, kvp.Value, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                    }
                }
                
                totals.Add(new EFPTotal("Withholding Payments Made", totalPaid, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                // The amount due is not split into a balance and an overpayment. For example,
                // liability 1000, paid 600 and credits 150 give 250, and it goes negative when
                // payments and credits exceed the liability.
                totals.Add(new EFPTotal("Total Amount Due", totalLiability - totalPaid - totalCredit, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                
                totals.Add(new EFPTotal("Annual State Wages", dataProvider.TotalEmployeesForStateColumn(companyID, "GA", "AnnualStateWages"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Annual State Tax Withheld", dataProvider.TotalEmployeesForStateColumn(companyID, "GA", "AnnualStateTaxWithheld"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));

            }
            return totals;
        }
    }
}
