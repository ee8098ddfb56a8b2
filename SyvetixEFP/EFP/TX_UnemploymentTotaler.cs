/*
 * Builds the Texas unemployment return as labelled totals, one block per company the data provider
 * returns for TX, for Produce submissions of the unemployment atlas type under US-TX. Unlike the
 * other states in this document, the balance checked against payments is the employer liability
 * alone. Penalty and interest are fetched inline only to be reported. Each block also carries a
 * county entry that comes from a single E-parameter string. After the totals are added, the
 * employer liability and payment history go to EFPCore.ValidatePaymentsEqualLiabilities with the
 * shared additionalErrors list.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    /// <summary>
    /// Produces Texas unemployment totals for each company filing in TX.
    /// </summary>
    internal class TX_UnemploymentTotaler : IEFPTotaler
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
            // Only the full "US-TX" code matches.
            return jurisdiction == "US-TX";
        }

        public int Priority
        {
            // This is fixed at 1, like the other totalers in this document.
            get { return 1; }
        }

        /// <summary>
        /// Tracing one company: with an employer liability of 500, a penalty of 20, interest of 5
        /// and payments of 500, the balance checked is 500, and the 20 and 5 appear only as
        /// reported lines. For each company this makes four TotalLiability calls, because the
        /// employer category is read twice.
        /// </summary>
        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
        {
            // This "US-" code feeds the liability and payment lookups, while the bare code below
            // feeds the company and employee lookups.
            string EparameterState = "US-TX";
            string state = "TX";

            List<EFPTotal> totals = new List<EFPTotal>();

            // With no companies returned, the result is an empty list and no errors are added.
            foreach (var item in dataProvider.CompaniesForState(state))
            {
                // Company fields are read through GetString here, rather than by casting the row
                // value.
                var companyId = item.GetString("CompanyID");
                var companyName = item.GetString("CompanyName");

                // The balance checked against payments is the employer liability alone. Penalty
                // and interest are reported separately below and are not added into it.
                var liabilityBalance = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Employer");
                // Payments cover the same jurisdiction and atlas type as the liabilities.
                var payments = dataProvider.TotalPaymentHistory(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString());
                // This is an E-parameter, so every company gets the same county total.
                var defaultCountyCode = dataProvider.GetEParameterString("DefaultCountyCode");

                // The employee count uses the QuarterlySutaWages column, the same column summed
                // for Total Texas Wages.
                totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.EmployeeCount));
                totals.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
                totals.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
                totals.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
                totals.Add(new EFPTotal("Total Texas Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.StateWagesEmployees));
                // Only total and taxable wages are emitted, with no excess wages line.
                totals.Add(new EFPTotal("Texas Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyTaxableWages"), companyId, TotalType.StateWagesEmployeesTaxable));
                // The rate is read from the company row, so it can vary per company.
                totals.Add(new EFPTotal("Tax Rate", item.GetDecimal("SutaTaxRate"), companyId, TotalType.SUTATaxRate));
                // The employer liability is fetched again here; its value matches
                // liabilityBalance.
                totals.Add(new EFPTotal("Tax", dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Employer"), companyId, TotalType.NetTaxDue));
                // Penalty and interest are fetched inline and go only into the totals list;
                // neither reaches the payment check.
                totals.Add(new EFPTotal("Late Reporting Penalty", dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Penalty"), companyId, TotalType.Penalty));
                totals.Add(new EFPTotal("Late Payment Interest", dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Interest"), companyId, TotalType.Interest));
                // The E-parameter string is passed as this total's value, tagged
                // TotalType.Undefined.
                totals.Add(new EFPTotal("County With Greatest Number of Employees", defaultCountyCode, companyId, TotalType.Undefined));

                // This runs once per company after its totals are added, and it appends to the
                // same error list across companies.
                EFPCore.ValidatePaymentsEqualLiabilities(liabilityBalance, payments, additionalErrors, companyName);
            }

            // All companies' entries share one list in loop order, each tagged with its companyId.
            return totals;
        }
    }
}
