/*
 * Builds the Colorado unemployment return as a flat list of labelled totals, with one fixed block
 * of entries for each company the data provider returns for CO. The Supports members and Priority
 * say when it applies: Produce submissions, the unemployment atlas type and the US-CO
 * jurisdiction. For each company, GetTotals reads the employer, penalty and interest liabilities
 * and the payment history. It adds employee counts, wage sums, the company's own SUTA rate and the
 * liability lines. It then passes the summed balance and the payments to
 * EFPCore.ValidatePaymentsEqualLiabilities, together with the shared additionalErrors list.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    /// <summary>
    /// Produces Colorado unemployment totals for each company filing in CO.
    /// </summary>
    internal class CO_UnemploymentTotaler : IEFPTotaler
    {
        /// <summary>
        /// Only SubmissionType.Produce matches; every other submission type returns false.
        /// </summary>
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return submissionType == SubmissionType.Produce;
        }

        /// <summary>
        /// The argument is compared with the enum member's name from ToString, using exact,
        /// case-sensitive string equality, so a differently cased atlas type does not match.
        /// </summary>
        public bool SupportsAtlasType(String atlasType)
        {
            return atlasType == EFPCore.AtlasType.Unemployment.ToString();
        }

        /// <summary>
        /// The full "US-CO" code is required; a bare "CO" or a lowercase value returns false.
        /// </summary>
        public bool SupportsJurisdiction(string jurisdiction)
        {
            return jurisdiction == "US-CO";
        }

        /// <summary>
        /// This is fixed at 1, the same value every other totaler in this document returns.
        /// </summary>
        public int Priority
        {
            get { return 1; }
        }

        /// <summary>
        /// Colorado has no credit or miscellaneous liability lines. The balance is contribution +
        /// penalty + interest; for example, 800 + 20 + 5 = 825.
        /// </summary>
        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
        {
            // Liability and payment lookups take this "US-" jurisdiction code, while the employee
            // and company lookups below take the bare state code.
            string EparameterState = "US-CO";
            string state = "CO";

            List<EFPTotal> totals = new List<EFPTotal>();

            // If the provider returns no companies for CO, the loop never runs, so the result is
            // an empty list and no validation errors are added.
            foreach (var item in dataProvider.CompaniesForState(state))
            {
                // The direct cast throws if the field holds a non-string value, and gives a null
                // id if the field is null.
                var companyId = (string)item["CompanyID"];
                var companyName = (string)item["CompanyName"];

                var liabilityContribution = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Employer");
                var liabilityPenalty = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Penalty");
                var liabilityInterest = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Interest");
                // No credit is subtracted, so this sum is also the figure emitted below as Total
                // Amount Due.
                var liabilityBalance = liabilityContribution + liabilityPenalty + liabilityInterest;
                var payments = dataProvider.TotalPaymentHistory(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString());

                // The employee count uses the QuarterlySutaWages column, which is the same column
                // summed for Total Wages Paid.
                totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.EmployeeCount));
                totals.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
                totals.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
                totals.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
                totals.Add(new EFPTotal("Total Wages Paid", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.StateWagesEmployees));
                totals.Add(new EFPTotal("Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaExcessWages"), companyId, TotalType.StateWagesEmployeesExcess));
                totals.Add(new EFPTotal("Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyTaxableWages"), companyId, TotalType.StateWagesEmployeesTaxable));
                // The rate comes from the company row, not from an E-parameter, so each company
                // reports its own rate.
                totals.Add(new EFPTotal("Combined Tax Rate", item.GetDecimal("SutaTaxRate"), companyId, TotalType.SUTATaxRate));
                // The employer contribution is labelled "Premiums Due" on this return.
                totals.Add(new EFPTotal("Premiums Due", liabilityContribution, companyId, TotalType.SUTATax));
                totals.Add(new EFPTotal("Interest", liabilityInterest, companyId, TotalType.Interest));
                totals.Add(new EFPTotal("Penalty", liabilityPenalty, companyId, TotalType.Penalty));
                totals.Add(new EFPTotal("Total Amount Due", liabilityBalance, companyId, TotalType.NetTaxDue));

                // Payments must equal the full balance, including penalty and interest.
                EFPCore.ValidatePaymentsEqualLiabilities(liabilityBalance, payments, additionalErrors, companyName);
            }

            // Entries for all companies share one list in loop order, and each entry is tagged
            // with its companyId.
            return totals;
        }
    }
}
