/*
 * Builds the per-company summary totals for Pennsylvania unemployment filings and compares each
 * company's payments with the total remittance due. Unlike the Alabama and Massachusetts totalers,
 * it accepts both Filing and FilingAndPayment. It still matches only the exact "US-PA"
 * jurisdiction, so a local jurisdiction such as "US-PA-…" is not claimed here. GetTotals takes the
 * jurisdiction from the filing and cuts the state code out of it. It then totals four liability
 * categories for each company, adds contribution and remittance sums, and appends its entries
 * before the payment comparison.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace Syvetix.EFP
{
    using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

    using System;
    using System.Collections.Generic;
    using System.Text;

    using Syvetix.EFP;

    /// <summary>
    /// Totaler for Pennsylvania Unemployment tax documents.
    /// </summary>
    internal class PAUnemploymentTotaler : IEFPTotaler
    {
        #region Member Functions
        /// <summary>
        /// Determine if the supplied <paramref name="submissionType"/> is supported by this totaler
        /// </summary>
        /// <param name="submissionType">Type of the submission</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            // Both Filing and FilingAndPayment submissions are accepted.
            return submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment;
        }

        /// <summary>
        /// Determine if the supplied <paramref name="atlasType"/> is supported by this totaler.
        /// </summary>
        /// <param name="atlasType">Type of the atlas</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsAtlasType(string atlasType)
        {
            // Exact, case-sensitive atlas type comparison.
            return atlasType == "Unemployment";
        }

        /// <summary>
        /// Determine if the supplied <paramref name="jurisdiction"/> is supported by this totaler.
        /// </summary>
        /// <param name="jurisdiction">String representation of the jurisdiction</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsJurisdiction(string jurisdiction)
        {
            // Exact match only; "US-PA-" local jurisdictions fail this test.
            return jurisdiction == "US-PA";
        }

        /// <summary>
        /// Get the priority of this totaler
        /// </summary>
        public int Priority
        {
            // Constant priority, the same value as the Alabama and Massachusetts totalers.
            get { return 1; }
        }

        /// <summary>
        /// Returns entries for every company in the state derived from the filing's jurisdiction,
        /// or an empty list when there are none.
        /// </summary>
        public List<EFPTotal> GetTotals(
            IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            List<EFPTotal> totalsFromCreator,List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify,SourceWorkspaceType sourceWorkspaceType)
        {
            // Setup variables with known values
            string jurisdiction = eFiling.Jurisdiction;
            // Substring(3, 2) takes the two characters after "US-", so "US-PA" gives "PA". A
            // jurisdiction shorter than five characters throws ArgumentOutOfRangeException, and a
            // null one throws NullReferenceException.
            string state = eFiling.Jurisdiction.Substring(3, 2);

            List<EFPTotal> totals = new List<EFPTotal>();

            // Companies are looked up by the derived state code rather than a fixed literal.
            foreach (Dictionary<string, object> companyInfo in dataProvider.CompaniesForState(state))
            {
                // Values are read through GetString instead of the direct casts used by the other
                // unemployment totalers.
                string companyId = companyInfo.GetString("CompanyID");
                string companyName = companyInfo.GetString("CompanyName");

                // Only employee, employer, interest and penalty categories are totalled; no credit
                // or underpayment categories enter the sums.
                decimal totalEmployeeTax = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Employee");
                decimal totalEmployerTax = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Employer");
                decimal totalInterest = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Interest");
                decimal totalPenalty = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Penalty");

                decimal totalEmployerContributionDue = totalEmployerTax + totalEmployeeTax;
                // Example: employer 300 and employee 20 give contributions of 320; adding penalty
                // 5 and interest 2 gives a remittance of 327.
                decimal totalRemittanceDue = totalEmployerTax + totalEmployeeTax + totalPenalty + totalInterest;
                // Payments are limited to the "Unemployment" atlas type and are compared with the
                // remittance, which includes penalty and interest.
                decimal paymentsTotal = dataProvider.TotalPaymentHistory(companyId, jurisdiction, "Unemployment");

                // The counts and month entries follow the same columns and total types as the
                // other state totalers.
                totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId,state, "QuarterlySutaWages"), companyId, TotalType.Quarterly));
                totals.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th1"), companyId, TotalType.Month1));
                totals.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.Month2));
                totals.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId,state, "WorkedOn12th3"), companyId, TotalType.Month3));

                totals.Add(new EFPTotal("Gross Wages", dataProvider.TotalEmployeesForStateColumn(companyId,state, "QuarterlySutaWages"), companyId,TotalType.QuarterlyState));
                totals.Add(new EFPTotal("Employee Contributions", totalEmployeeTax, companyId,TotalType.EmployeeContribution));
                totals.Add(new EFPTotal("Taxable Wages For Employer Contributions", dataProvider.TotalEmployeesForStateColumn(companyId,state, "QuarterlyTaxableWages"), companyId, TotalType.QuarterlyStateTaxable));
                // The company's SUTA rate is reported unadjusted, since this totaler applies no
                // rate exclusions.
                totals.Add(new EFPTotal("Employer's Tax Rate", companyInfo.GetDecimal("SutaTaxRate"), companyId, TotalType.YearlyFederalJurisdiction));
                totals.Add(new EFPTotal("Employer Contributions Due", totalEmployerTax, companyId, TotalType.YearlyFedStateJurisdictionFilerBranch));
                totals.Add(new EFPTotal("Total Contributions Due", totalEmployerContributionDue, companyId, TotalType.MonthlyQuarterlyForLocal));
                // Interest and penalty are reported separately and also folded into the remittance
                // below.
                totals.Add(new EFPTotal("Interest Due", totalInterest, companyId, TotalType.YearlyStateJuristictionFilerBranch));
                totals.Add(new EFPTotal("Penalty Due", totalPenalty, companyId, TotalType.QuarterlyStateFilerBranch));
                totals.Add(new EFPTotal("Total Remittance Due", totalRemittanceDue, companyId, TotalType.Transmitter));
               // The check runs after the company's entries are added and is given the remittance
               // figure, not the contributions-only figure.
               EFPCore.ValidatePaymentsEqualLiabilities(totalRemittanceDue,paymentsTotal,additionalErrors,companyName);
            }

            // The entries come back in insertion order, company by company.
            return totals;
        }

        #endregion
  }
}
