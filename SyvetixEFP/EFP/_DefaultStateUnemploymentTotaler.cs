/*
 * Supplies general unemployment totals for any single US state whose filing has no more specific
 * totaler. Its jurisdiction test accepts any five-character string starting with "US-", so it also
 * matches states that have their own totalers, and it reports priority 3 against their 1. It
 * accepts both Filing and FilingAndPayment submissions with the "Unemployment" atlas type.
 * GetTotals derives the state code from the filing's jurisdiction and uses the provider's
 * category-less liability total for each company. It appends quarterly, annual and hour or week
 * sums, then compares that liability with the payments.
 */
using System;
using System.Collections.Generic;


namespace Syvetix.EFP
{
    using System;
    using System.Collections.Generic;
    using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;
    using Syvetix.EFP;

    /// <summary>
    /// Totaler for states not having custom totalers to support Unemployment tax documents.
    /// </summary>
    internal class _DefaultStateUnemploymentTotaler : IEFPTotaler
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
            // "US-TX" passes this test, while "US", "US-PA-X" and "USA-T" fail it. A null
            // jurisdiction throws NullReferenceException at StartsWith.
            if (jurisdiction.StartsWith("US-") && jurisdiction.Length == 5)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get the priority of this totaler
        /// </summary>
        public int Priority
        {
            // This totaler reports 3, while the state-specific unemployment totalers report 1.
            get { return 3; }
        }

        /// <summary>
        /// Returns entries for every company in the derived state, or an empty list when there are
        /// none.
        /// </summary>
        public List<EFPTotal> GetTotals(
           IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            List<EFPTotal> totalsFromCreator,List<EFPError> additionalErrors,List<LiabilityCheckInfo> liabilitiesToVerify,SourceWorkspaceType sourceWorkspaceType)
        {
            string jurisdiction = eFiling.Jurisdiction;
            // Substring(3, 2) turns "US-TX" into "TX". It does not throw when the filing's
            // jurisdiction has passed the five-character test above, but it throws
            // ArgumentOutOfRangeException for shorter strings.
            string state = eFiling.Jurisdiction.Substring(3, 2);

            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> companyInfo in dataProvider.CompaniesForState(state))
            {
                // Direct casts throw if a key is missing or its value is not a string.
                string companyId = (string)companyInfo["CompanyID"];
                string companyName = (string)companyInfo["CompanyName"];

                // The three-argument overload is called without a liability category, so the
                // amount is not split into employer, penalty or other parts here.
                decimal totalLiability = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment");
                // Payments are limited to the "Unemployment" atlas type and, unlike in the
                // state-specific totalers, are also reported as an entry.
                decimal paymentsTotal = dataProvider.TotalPaymentHistory(companyId, jurisdiction, "Unemployment");

                // The quarterly wage entries use the same state columns as the state-specific
                // totalers.
                totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId,state,"QuarterlySutaWages"),companyId, TotalType.Quarterly));
                totals.Add(new EFPTotal("Quarterly Suta Wages" , dataProvider.TotalEmployeesForStateColumn(companyId,state,"QuarterlySutaWages"), companyId, TotalType.QuarterlyState));
                totals.Add(new EFPTotal("Quarterly Suta Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId,state,"QuarterlySutaExcessWages"),companyId, TotalType.JurisdictionExcessWages));
                totals.Add(new EFPTotal("Quarterly Suta Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyTaxableWages"), companyId, TotalType.QuarterlyStateTaxable));
                // The company's SUTA rate is reported without any rate exclusions.
                totals.Add(new EFPTotal("Unemployment Tax Rate", companyInfo.GetDecimal("SutaTaxRate"), companyId, TotalType.YearlyFederalJurisdiction));
                totals.Add(new EFPTotal("Quarterly Suta Tax Liability",totalLiability,companyId,TotalType.Transmitter));
                totals.Add(new EFPTotal("Quarterly Suta Payments Made", paymentsTotal, companyId, TotalType.TransmitterState));
                // Annual wage sums are added here, which the state-specific unemployment totalers
                // do not report.
                totals.Add(new EFPTotal("Annual Suta Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "AnnualSutaWages"), companyId, TotalType.AnnualSutaWages));
                totals.Add(new EFPTotal("Annual Suta Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "AnnualSutaExcessWages"),companyId, TotalType.AnnualSutaExcessWages));
                totals.Add(new EFPTotal("Annual Suta Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "AnnualTaxableWages"), companyId, TotalType.AnnualSutaTaxableWages));
                // The casts to int truncate toward zero, so 37.5 hours becomes 37, and a sum
                // outside the int range throws OverflowException.
                totals.Add(new EFPTotal("Hours Worked", (int)dataProvider.TotalEmployeesForStateColumn(companyId, state, "HoursWorked"),companyId, TotalType.HoursWorked));
                totals.Add(new EFPTotal("Weeks Worked", (int)dataProvider.TotalEmployeesForStateColumn(companyId, state, "WeeksWorked"), companyId,TotalType.WeeksWorked));
                // The month entries come last here, after the hour and week totals.
                totals.Add(new EFPTotal("Worked On 12th 1", dataProvider.CountEmployeesForStateColumn(companyId,state,"WorkedOn12th1"), companyId, TotalType.Month1));
                totals.Add(new EFPTotal("Worked On 12th 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.Month2));
                totals.Add(new EFPTotal("Worked On 12th 3", dataProvider.CountEmployeesForStateColumn(companyId,state,"WorkedOn12th3"), companyId, TotalType.Month3));
                // The total liability, not a derived amount due, is compared with payments after
                // the company's entries are appended.
                EFPCore.ValidatePaymentsEqualLiabilities(totalLiability,paymentsTotal,additionalErrors,companyName);
            }

            // The entries come back in insertion order, company by company.
            return totals;
        } 
        #endregion
  }
}
