/*
 * Builds the per-company summary totals for Alabama unemployment filings and checks each company's
 * payments against the amount due. The three Supports methods and Priority describe which requests
 * the totaler answers: Filing submissions only, the "Unemployment" atlas type, and exactly the
 * "US-AL" jurisdiction. GetTotals walks the companies returned for state "AL". For each one it
 * reads the SUTA, employee and ESA rates and removes the ESA rate from the SUTA rate when the
 * parameter says it is included. It then pulls liability totals by category, derives net tax and
 * total due, and appends a fixed run of EFPTotal entries before handing the amounts to EFPCore for
 * the payment comparison.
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
    /// Totaler for Alabama Unemployment tax documents.
    /// </summary>
    internal class AL_UnemploymentTotaler : IEFPTotaler
    {

        #region Member Functions
        /// <summary>
        /// Determine if the supplied <paramref name="submissionType"/> is supported by this totaler
        /// </summary>
        /// <param name="submissionType">Type of the submission</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            // Only plain Filing is accepted here; FilingAndPayment returns false, unlike the PA
            // and default unemployment totalers.
            return submissionType == SubmissionType.Filing;
        }

        /// <summary>
        /// Determine if the supplied <paramref name="atlasType"/> is supported by this totaler.
        /// </summary>
        /// <param name="atlasType">Type of the atlas</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsAtlasType(string atlasType)
        {
            // Exact, case-sensitive string comparison, so "unemployment" or a trailing space does
            // not match.
            return atlasType == "Unemployment";
        }

        /// <summary>
        /// Determine if the supplied <paramref name="jurisdiction"/> is supported by this totaler.
        /// </summary>
        /// <param name="jurisdiction">String representation of the jurisdiction</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsJurisdiction(string jurisdiction)
        {
            // Exact match; "US-AL" also passes the default unemployment totaler's five-character
            // "US-" test, so both totalers can claim this jurisdiction.
            return jurisdiction == "US-AL";
        }

        /// <summary>
        /// Get the priority of this totaler
        /// </summary>
        public int Priority
        {
            // Constant value; the default unemployment totaler reports 3 for the same kind of
            // jurisdiction.
            get { return 1; }
        }

        /// <summary>
        /// Returns one flat list holding a block of entries for every Alabama company, with the
        /// blocks told apart by companyId. If the provider returns no companies, the list is empty
        /// and nothing is added to additionalErrors.
        /// </summary>
        public List<EFPTotal> GetTotals(
            IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            List<EFPTotal> totalsFromCreator,List<EFPError> additionalErrors,List<LiabilityCheckInfo> liabilitiesToVerify,SourceWorkspaceType sourceWorkspaceType)
        {
            // Setup variables with known values
            string jurisdiction = "US-AL";
            // The two-letter state code is used for company and employee lookups, while the
            // "US-AL" jurisdiction string is used for liability and payment lookups.
            string state = "AL";

            // A single list collects the entries of all companies in loop order.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> companyInfo in dataProvider.CompaniesForState(state))
            {
                // Direct casts throw KeyNotFoundException if the key is absent and
                // InvalidCastException if the stored value is not a string.
                string companyId = (string)companyInfo["CompanyID"];
                string companyName = (string)companyInfo["CompanyName"];
                decimal sutaTaxRate = companyInfo.GetDecimal("SutaTaxRate");
                // These parameter reads take no company argument but are repeated for every
                // company in the loop.
                decimal employeeTaxRate = dataProvider.GetEParameterDecimal("EmployeeTaxRate");
                decimal esaRate = dataProvider.GetEParameterDecimal("EmploymentsecurityAssessmentRate");
                bool isEsaRateIncluded = dataProvider.GetEParameterBoolean("IsESARateIncludedInSutaTaxRate");

                // With an ESA rate included, a company SUTA rate of 2.70 and an ESA rate of 0.06
                // give a reported Employer Tax Rate of 2.64.
                if (isEsaRateIncluded)
                {
                    sutaTaxRate = sutaTaxRate - esaRate;
                }

                // Get all the Liability Totals
                decimal totalEmployerTax = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Employer");
                // Each category is totalled separately by the same "Unemployment" atlas type so
                // that the amounts can be shown and combined independently.
                decimal totalEmployeeTax = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Employee");
                decimal totalESATax = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Employment Security Assessment");
                decimal totalPenalty = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Penalty");
                decimal totalInterest = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Interest");
                // The credit total is negated, so a stored total of -50 becomes 50 here and is
                // then subtracted in the sums below.
                decimal totalCredits = -dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Credit");
                decimal totalPreviousUnderpayment = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Previous Underpayment");

                // Compute the other Totalers
                decimal netTax = totalEmployerTax + totalEmployeeTax + totalESATax - totalCredits;
                // netTax covers only the tax categories, and totalDue adds penalty, prior
                // underpayment and interest. Example: employer 100, employee 20, ESA 5 and credits
                // 10 give netTax 115; adding penalty 3, interest 2 and underpayment 0 gives
                // totalDue 120.
                decimal totalDue = totalEmployerTax + totalEmployeeTax + totalESATax + totalPenalty + totalPreviousUnderpayment + totalInterest - totalCredits;
                // Payments are limited to the "Unemployment" atlas type and are compared against
                // totalDue, not netTax.
                decimal paymentsTotal = dataProvider.TotalPaymentHistory(companyId, jurisdiction, "Unemployment");

                // Counts come from the provider per state column; the three month entries use
                // separate WorkedOn12th columns and month total types.
                totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.Quarterly));
                totals.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th1"), companyId, TotalType.Month1));
                totals.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.Month2));
                totals.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th3"), companyId, TotalType.Month3));

                // Wage amounts are column sums for this company and state rather than employee
                // counts.
                totals.Add(new EFPTotal("Total Wages Paid", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.QuarterlyState));
                totals.Add(new EFPTotal("Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaExcessWages"), companyId, TotalType.JurisdictionExcessWages));
                totals.Add(new EFPTotal("Net Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyTaxableWages"), companyId, TotalType.QuarterlyStateTaxable));
                // The rate reported is the SUTA rate after any ESA adjustment above.
                totals.Add(new EFPTotal("Employer Tax Rate", sutaTaxRate, companyId, TotalType.YearlyFederalJurisdiction));
                totals.Add(new EFPTotal("Employer Tax", totalEmployerTax, companyId, TotalType.Transmitter));
                totals.Add(new EFPTotal("Employee Tax Rate", employeeTaxRate, companyId,TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Employee Tax", totalEmployeeTax, companyId, TotalType.EmployeeContribution));
                // Several entries share TotalType.MonthlyQuarterlyForLocal, so their labels are
                // what distinguish them.
                totals.Add(new EFPTotal("Employment Security Assessment Rate", esaRate, companyId,TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Employment Security Assessment", totalESATax, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Credit", totalCredits, companyId, TotalType.Establishment));
                totals.Add(new EFPTotal("Net Tax Due", netTax, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Previous Underpayment", totalPreviousUnderpayment, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Interest", totalInterest, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Penalty", totalPenalty, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Total Amount Due", totalDue, companyId, TotalType.MonthlyQuarterlyForLocal));
                // This runs after the company's entries are appended, so totals are returned even
                // when payments and the amount due differ; the comparison is passed
                // additionalErrors and the company name rather than returning a result that is
                // used here.
                EFPCore.ValidatePaymentsEqualLiabilities(totalDue, paymentsTotal, additionalErrors, companyName);
            }

            // The list is returned in the order the entries were added, company by company.
            return totals;

        }
        #endregion
  }
}
