/*
 * Builds the Ohio unemployment return as labelled totals, one block per company the data provider
 * returns for OH, for Produce submissions of the unemployment atlas type under US-OH. Each
 * company's balance is employer plus penalty plus interest, less a credit that is first made
 * positive. Ohio's block differs from the other states in this document in three ways. It reports
 * a weeks-worked sum where the others report worked-on-12th counts. It has no excess wages line.
 * It labels the penalty as forfeiture. After the totals are added, the balance and payment history
 * go to EFPCore.ValidatePaymentsEqualLiabilities with the shared additionalErrors list.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    /// <summary>
    /// Produces Ohio unemployment totals for each company filing in OH. Ohio reports weeks worked
    /// in place of the worked-on-12th counts.
    /// </summary>
    internal class OH_UnemploymentTotaler : IEFPTotaler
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
            // Only the full "US-OH" code matches.
            return jurisdiction == "US-OH";
        }

        public int Priority
        {
            // This is fixed at 1, like the other totalers in this document.
            get { return 1; }
        }

        /// <summary>
        /// The balance subtracts credits; for example, 1000 + 30 + 5 - 100 = 935.
        /// </summary>
        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
        {
            // Liability and payment lookups take this "US-" code; company and employee lookups
            // take the bare code below.
            string EparameterState = "US-OH";
            string state = "OH";

            List<EFPTotal> totals = new List<EFPTotal>();

            // An empty company list yields an empty result and no validation errors.
            foreach (var item in dataProvider.CompaniesForState(state))
            {
                var companyId = (string)item["CompanyID"];
                var companyName = (string)item["CompanyName"];

                var liabilityContribution = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Employer");
                var liabilityPenalty = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Penalty");
                var liabilityInterest = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Interest");
                // Credits come back negative and are negated so they can be reported as a positive
                // amount and then subtracted.
                var liabilityCredit = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Credit") * -1M;
                // Tracing a credit of -100: it becomes 100 above and is then subtracted here. If
                // the credit category returned a positive amount, the negation would raise the
                // balance instead of lowering it.
                var liabilityBalance = liabilityContribution + liabilityPenalty + liabilityInterest - liabilityCredit;
                var payments = dataProvider.TotalPaymentHistory(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString());

                // The employee count uses the QuarterlySutaWages column, the same column summed
                // for Wages Paid.
                totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.EmployeeCount));
                // The summed weeks are truncated to an int, so any fractional part of the total is
                // dropped.
                totals.Add(new EFPTotal("Weeks Worked", (int)dataProvider.TotalEmployeesForStateColumn(companyId, state, "WeeksWorked"), companyId, TotalType.MaritalStatusCount));
                // Only gross and taxable wages are emitted for Ohio, with no excess wages total
                // between them.
                totals.Add(new EFPTotal("Wages Paid", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.StateWagesEmployees));
                totals.Add(new EFPTotal("Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyTaxableWages"), companyId, TotalType.StateWagesEmployeesTaxable));
                // The rate is read from the company row rather than from an E-parameter.
                totals.Add(new EFPTotal("Contribution Rate", item.GetDecimal("SutaTaxRate"), companyId, TotalType.SUTATaxRate));
                totals.Add(new EFPTotal("Contribution Due", liabilityContribution, companyId, TotalType.SUTATax));
                // The "Penalty" liability category is reported under the label Forfeiture Due.
                totals.Add(new EFPTotal("Forfeiture Due", liabilityPenalty, companyId, TotalType.Penalty));
                totals.Add(new EFPTotal("Interest Due", liabilityInterest, companyId, TotalType.Interest));
                // This reports the negated, positive credit, which is the same amount subtracted
                // in the balance.
                totals.Add(new EFPTotal("Credits", liabilityCredit, companyId, TotalType.Credits));
                totals.Add(new EFPTotal("Total Amount Due", liabilityBalance, companyId, TotalType.NetTaxDue));

                // This runs once per company after its totals are added, and it appends to the
                // same error list across companies.
                EFPCore.ValidatePaymentsEqualLiabilities(liabilityBalance, payments, additionalErrors, companyName);
            }

            // All companies' entries share one list in loop order, each tagged with its companyId.
            return totals;
        }
    }
}
