/*
 * Builds the North Carolina unemployment return as labelled totals, one fixed block per company
 * the data provider returns for NC, for Produce submissions of the unemployment atlas type under
 * US-NC. Each company's balance adds four liability categories: employer, interest, penalty and
 * one stored under "Undefined". That balance is reported and then checked against the company's
 * payment history through EFPCore.ValidatePaymentsEqualLiabilities, which receives the shared
 * additionalErrors list. Two of the emitted totals, the late payment penalty and the remittance
 * due, carry TotalType.Undefined. Anything reading them by type alone cannot tell those two apart,
 * only by label.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    /// <summary>
    /// Produces North Carolina unemployment totals for each company filing in NC.
    /// </summary>
    internal class NC_UnemploymentTotaler : IEFPTotaler
    {
        /// <summary>
        /// Only SubmissionType.Produce matches; every other submission type returns false.
        /// </summary>
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return submissionType == SubmissionType.Produce;
        }

        public bool SupportsAtlasType(String atlasType)
        {
            // The comparison is exact and case-sensitive against the enum member's name.
            return atlasType == EFPCore.AtlasType.Unemployment.ToString();
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            // Only the full "US-NC" code matches; "NC" on its own returns false.
            return jurisdiction == "US-NC";
        }

        public int Priority
        {
            // This is fixed at 1, like the other totalers in this document.
            get { return 1; }
        }

        /// <summary>
        /// North Carolina has no credit line, so the balance is purely additive.
        /// </summary>
        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
        {
            // This "US-" code goes to the liability and payment lookups; the bare code below goes
            // to the company and employee lookups.
            string EparameterState = "US-NC";
            string state = "NC";

            List<EFPTotal> totals = new List<EFPTotal>();

            // With no companies returned, the method returns an empty list and adds no errors.
            foreach (var item in dataProvider.CompaniesForState(state))
            {
                // A cast of a non-string field throws, and a null field gives a null id.
                var companyId = (string)item["CompanyID"];
                var companyName = (string)item["CompanyName"];

                var liabilityContribution = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Employer");
                var liabilityInterest = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Interest");
                // The "Penalty" category is the one reported below as the late filing penalty.
                var liabilityPenalty = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Penalty");
                // The "Undefined" liability category is reported below as the late payment penalty
                // and is included in the balance.
                var liabilityMiscellaneous= dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Undefined");
                // For example, 1000 + 10 + 25 + 15 gives a remittance due of 1050.
                var liabilityBalance = liabilityContribution + liabilityInterest + liabilityPenalty + liabilityMiscellaneous;
                // Payments are fetched for the same jurisdiction and atlas type as the
                // liabilities, so both sides of the later check cover the same filing.
                var payments = dataProvider.TotalPaymentHistory(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString());


                // The employee count uses the QuarterlySutaWages column, which is the same column
                // summed for Wages Paid This Quarter.
                totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.EmployeeCount));
                totals.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
                totals.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
                totals.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
                totals.Add(new EFPTotal("Wages Paid This Quarter", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.StateWagesEmployees));
                // Excess wages and taxable wages each come from their own column. Wages Subject To
                // Tax is therefore not computed here as wages paid minus excess.
                totals.Add(new EFPTotal("Less Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaExcessWages"), companyId, TotalType.StateWagesEmployeesExcess));
                totals.Add(new EFPTotal("Wages Subject To Tax", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyTaxableWages"), companyId, TotalType.StateWagesEmployeesTaxable));
                // The rate is read from the company row, so it can differ between companies.
                totals.Add(new EFPTotal("Tax Rate", item.GetDecimal("SutaTaxRate"), companyId, TotalType.SUTATaxRate));
                totals.Add(new EFPTotal("Tax Due This Quarter", liabilityContribution, companyId, TotalType.SUTATax));
                totals.Add(new EFPTotal("Interest", liabilityInterest, companyId, TotalType.Interest));
                // The standard Penalty type is used for the late filing line, while the late
                // payment line below has no dedicated type.
                totals.Add(new EFPTotal("Late Filing Penalty", liabilityPenalty, companyId, TotalType.Penalty));
                totals.Add(new EFPTotal("Late Payment Penalty", liabilityMiscellaneous, companyId, TotalType.Undefined));
                // This balance is the same figure checked against payments below.
                totals.Add(new EFPTotal("Remittance Due", liabilityBalance, companyId, TotalType.Undefined));


                // This runs once per company, after that company's totals are added. The error
                // list keeps growing across companies.
                EFPCore.ValidatePaymentsEqualLiabilities(liabilityBalance, payments, additionalErrors, companyName);
            }

            // All companies' entries share one list in loop order, each tagged with its companyId.
            return totals;
        }
    }
}
