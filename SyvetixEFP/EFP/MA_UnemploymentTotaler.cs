/*
 * Builds the per-company summary totals for Massachusetts unemployment filings, including the
 * workforce training fund, health insurance and deferral amounts. The selection members accept
 * only Filing submissions, the "Unemployment" atlas type and exactly "US-MA". GetTotals loops over
 * the companies for state "MA". For each one it strips the WTF and UHI rates from the SUTA rate
 * when the parameters say they are included, gathers liabilities by category, and takes the
 * current quarter deferral from payment history. That deferral is subtracted both from the amount
 * due and from the payments total before the two are compared. The entries are appended in a fixed
 * order, ending with state wage and withholding sums.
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
    /// Totaler for Massachusetts Unemployment tax documents.
    /// </summary>
    internal class MA_UnemploymentTotaler : IEFPTotaler
    {
        #region Member Functions
        /// <summary>
        /// Determine if the supplied <paramref name="submissionType"/> is supported by this totaler
        /// </summary>
        /// <param name="submissionType">Type of the submission</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            // Plain Filing only; FilingAndPayment is rejected.
            return submissionType == SubmissionType.Filing;
        }

        /// <summary>
        /// Determine if the supplied <paramref name="atlasType"/> is supported by this totaler.
        /// </summary>
        /// <param name="atlasType">Type of the atlas</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsAtlasType(string atlasType)
        {
            // Exact, case-sensitive comparison with the atlas type string.
            return atlasType == "Unemployment";
        }

        /// <summary>
        /// Determine if the supplied <paramref name="jurisdiction"/> is supported by this totaler.
        /// </summary>
        /// <param name="jurisdiction">String representation of the jurisdiction</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsJurisdiction(string jurisdiction)
        {
            // Exact match; the default totaler's "US-" plus five-character rule also accepts
            // "US-MA".
            return jurisdiction == "US-MA";
        }

        /// <summary>
        /// Get the priority of this totaler
        /// </summary>
        public int Priority
        {
            // Constant priority, the same value as the other state-specific totalers.
            get { return 1; }
        }

        /// <summary>
        /// Returns a flat list of entries for every Massachusetts company, keyed by companyId; with
        /// no companies it returns an empty list and adds no errors.
        /// </summary>
        public List<EFPTotal> GetTotals(
            IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            List<EFPTotal> totalsFromCreator,List<EFPError> additionalErrors,List<LiabilityCheckInfo> liabilitiesToVerify,SourceWorkspaceType sourceWorkspaceType)
        {
            // Setup variables with known values
            string jurisdiction = "US-MA";
            // The state code drives the company and employee lookups; the jurisdiction string
            // drives the liability and payment lookups.
            string state = "MA";

            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> companyInfo in dataProvider.CompaniesForState(state))
            {
                // Direct casts throw if the key is missing or the value is not a string.
                string companyId = (string)companyInfo["CompanyID"];
                string companyName =(string)companyInfo["CompanyName"];
                decimal sutaTaxRate = companyInfo.GetDecimal("SutaTaxRate");
                // Both rates and both inclusion flags are read per company, although the calls
                // take no company argument.
                decimal workforceTrainingFundRate = dataProvider.GetEParameterDecimal("WorkforceTrainingFundRate");
                decimal unemploymentHealthInsuranceRate = dataProvider.GetEParameterDecimal("UnemploymentHealthInsuranceRate");
                bool isWtfRateIncluded = dataProvider.GetEParameterBoolean("IsWtfRateIncludedInSutaTaxRate");
                bool isUhiRateIncluded = dataProvider.GetEParameterBoolean("IsUhiRateIncludedInSutaTaxRate");

                // The two adjustments are independent. With SUTA 2.42, WTF 0.06 and UHI 0.12 both
                // included, the rate becomes 2.24; with only WTF included, it becomes 2.36.
                if (isWtfRateIncluded)
                {
                    sutaTaxRate = sutaTaxRate - workforceTrainingFundRate;
                }

                if (isUhiRateIncluded)
                {
                    sutaTaxRate = sutaTaxRate - unemploymentHealthInsuranceRate;
                }

                // Get all the Liability Totals
                decimal totalEmployerTax = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Employer");
                // The category strings must match the stored liability categories exactly for
                // their amounts to be counted.
                decimal totalWorkforceTrainingFundTax = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Workforce Training Fund");
                decimal totalUnemploymentHealthInsuranceTax = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Health Insurance");
                // Negated so that a stored credit total of -15 becomes 15, which is then
                // subtracted from the subtotal.
                decimal totalCredits = -dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Credit");
                // Although the category is "Previous Underpayment", the value is reported as the
                // previous quarter deferral and is added to the subtotal.
                decimal totalPreviousQuarterDeferral = dataProvider.TotalLiability(companyId, jurisdiction, "Unemployment", "Previous Underpayment");
                // The current deferral is read from payment history under the category string
                // "Deferrment", not from liabilities.
                decimal totalCurrentQuarterDeferral = dataProvider.TotalPaymentHistory(companyId, jurisdiction, "Unemployment", "Deferrment");

                // Compute the other Totalers
                decimal subTotal = totalWorkforceTrainingFundTax + totalEmployerTax + totalUnemploymentHealthInsuranceTax + totalPreviousQuarterDeferral - totalCurrentQuarterDeferral;
                // Example: WTF 5, employer 200, UHI 10, previous deferral 30 and current deferral
                // 40 give a subTotal of 205; credits of 15 then give totalWttViaDfml 190.
                decimal totalWttViaDfml = subTotal - totalCredits;
                // The two-argument payment history is not limited to an atlas type. Because the
                // current deferral is subtracted here and also from the amount due, it cancels out
                // of the comparison below.
                decimal paymentsTotal = dataProvider.TotalPaymentHistory(companyId, jurisdiction) - totalCurrentQuarterDeferral;

                // Employee counts and the three month-of-quarter counts come from the same state
                // columns as in the Alabama totaler.
                totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId,  TotalType.Quarterly));
                totals.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId,state, "WorkedOn12th1"), companyId,TotalType.Month1));
                totals.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.Month2));
                totals.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th3"), companyId,TotalType.Month3));

                // Gross, excess and taxable wages are column sums for this company and state.
                totals.Add(new EFPTotal("Total Gross Wages Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.QuarterlyState));
                totals.Add(new EFPTotal("Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaExcessWages"),companyId, TotalType.JurisdictionExcessWages));
                totals.Add(new EFPTotal("Wages Subject to Contribution", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyTaxableWages"),companyId, TotalType.QuarterlyStateTaxable));
                totals.Add(new EFPTotal("Workforce Training Tax Rate", workforceTrainingFundRate, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Workforce Training Fund Contribution", totalWorkforceTrainingFundTax,companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Unemployment Health Insurance Tax Rate", unemploymentHealthInsuranceRate, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Unemployment Health Insurance Contribution",totalUnemploymentHealthInsuranceTax, companyId,TotalType.MonthlyQuarterlyForLocal));
                // The reported UI rate is the SUTA rate after the WTF and UHI adjustments above.
                totals.Add(new EFPTotal("Unemployment Insurance Tax Rate",sutaTaxRate, companyId,TotalType.YearlyFederalJurisdiction));
                totals.Add(new EFPTotal("Unemployment Insurance Contribution", totalEmployerTax, companyId,TotalType.YearlyFedStateJurisdictionFilerBranch));
                totals.Add(new EFPTotal("Previous Quarter Deferral Amount", totalPreviousQuarterDeferral, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Current Quarter Deferral Amount", totalCurrentQuarterDeferral, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("Sub Total", subTotal, companyId, TotalType.MonthlyQuarterlyForLocal));
                totals.Add(new EFPTotal("DUA Approved Credit", totalCredits, companyId, TotalType.Establishment));
                // The amount due reported here is the same value later compared with payments.
                totals.Add(new EFPTotal("Total UI/UHI/WFT Payment Due", totalWttViaDfml, companyId, TotalType.Transmitter));

                // State wages and tax withheld are appended after the unemployment amounts, with
                // their own total types.
                totals.Add(new EFPTotal("Quarterly State Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyStateWages"),companyId, TotalType.YearlyFederalUnemployment));
                totals.Add(new EFPTotal("Quarterly State Tax Withheld", dataProvider.TotalEmployeesForStateColumn(companyId,state, "QuarterlyStateTaxWithheld"), companyId, TotalType.YearlyStateStateEINUnemployment));
                // The comparison runs after every entry for the company has been added, so a
                // mismatch does not stop totals from being returned.
                EFPCore.ValidatePaymentsEqualLiabilities(totalWttViaDfml, paymentsTotal, additionalErrors, companyName);
            }

            // The entries come back in insertion order across all companies.
            return totals;

        } 
        #endregion
  }
}
