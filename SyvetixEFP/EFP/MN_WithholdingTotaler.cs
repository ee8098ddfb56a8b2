/*
 * Builds the Minnesota withholding totals for each Minnesota company that the data provider
 * returns. Before the loop it writes the filing frequency, derived from the reporting dates, onto
 * the passed FilingInfo. For each company it emits wages, an employee count, the liability,
 * deposits, penalty, interest, credit, the amount due and the annual figures. The Supports methods
 * accept FilingOnly and FilingAndPayment submissions, "Withholding" and "US-MN".
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP {
    /// <summary>
    /// Provides totals for the Minnesota Monthly and Quarterly Withholding Return.
    /// </summary>
    public class MN_WithholdingTotaler : IEFPTotaler {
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
            return ((jurisdiction == "US-MN"));
        }

        public int Priority {
            get {
                return 1;
            }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType) {
            List<EFPTotal> totals = new List<EFPTotal>();
            string jurisdiction = "US-MN";
            // The frequency is set on the caller's FilingInfo even when no company rows follow, so
            // eFiling must not be null.
            eFiling.DefaultFrequency = EFPCore.GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd);
            foreach(Dictionary<string, object> row in dataProvider.CompaniesForState("MN")){                
                string companyID = ((string)row["CompanyID"]);

                //calculation totals
                decimal totalLiability = dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "State Income Tax");
                // Deposits are limited to the reporting dates, while the liability, credit,
                // penalty and interest lookups take no dates.
                decimal totalPaid = dataProvider.TotalPaymentHistoryBetweenDates(companyID, jurisdiction, "Withholding", null, reportingPeriodStart, reportingPeriodEnd);
                // Both the employee count and the wage total read the same "QuarterlyStateWages"
                // column, one counting employees and the other summing amounts.
                int numEmployees = dataProvider.CountEmployeesForStateColumn(companyID, "MN", "QuarterlyStateWages");
                // The credit is negated, so a negative ledger total becomes a positive credit.
                decimal credit = -dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "Credit");
                decimal penalty = dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "Penalty");
                decimal interest = dataProvider.TotalLiability(companyID, jurisdiction, "Withholding", "Interest");
                decimal totalWages = dataProvider.TotalEmployeesForStateColumn(companyID, "MN", "QuarterlyStateWages"); 

                totals.Add(new EFPTotal("Total Wages Paid to Employees", totalWages, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Total number of Employees", numEmployees, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Minnesota Income Tax Withheld", totalLiability, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Total Deposits", totalPaid, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Penalty", penalty, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Interest", interest, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Credit", credit, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                // Liability 2000, deposits 1500, credit 100, penalty 30 and interest 10 give 440.
                // The result is negative when deposits and credit exceed the liability plus
                // charges.
                totals.Add(new EFPTotal("Total Amount Due", totalLiability - totalPaid - credit + penalty + interest, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                
                // The annual lines are summed from per-employee Minnesota columns for every
                // company.
                totals.Add(new EFPTotal("Annual State Wages", dataProvider.TotalEmployeesForStateColumn(companyID, "MN", "AnnualStateWages"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Annual State Tax Withheld", dataProvider.TotalEmployeesForStateColumn(companyID, "MN", "AnnualStateTaxWithheld"), companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
            }
            return totals;
        }
    }
}
