/*
 * Produces per-company totals for original US filings of atlas type "Withholding". For each
 * company dictionary from the data provider, it copies twelve precomputed values, read by key,
 * into EFPTotal entries tagged with the company ID and a TotalType. A company whose dictionary
 * lacks the "Total941Wages" key is skipped entirely, so the result can cover fewer companies than
 * the provider lists, or none.
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
	public class Nine41Totaler : IEFPTotaler
	{
		public bool SupportsSubmissionType(SubmissionType submissionType)
		{
			return (submissionType == SubmissionType.Original);
		}
		public bool SupportsAtlasType(string atlasType)
		{
			return atlasType == "Withholding";
		}

		public bool SupportsJurisdiction(string jurisdiction)
		{
			return (jurisdiction == "US");
		}

		public int Priority => 1;

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
        {
            List<EFPTotal> totals = new List<EFPTotal>();

			foreach (Dictionary<string, object> company in dataProvider.Companies)
			{
				// The cast expects CompanyID to hold a string: another boxed type throws
				// InvalidCastException, and a missing key throws KeyNotFoundException.
				string companyId = (string) company["CompanyID"];
			   // Only the presence of "Total941Wages" decides whether this company contributes.
			   // The other eleven keys are read through GetInt and GetDecimal with no check of
			   // their own.
			   if (company.ContainsKey("Total941Wages"))
				{
					// The employee and COBRA recipient counts come through GetInt, and the money
					// amounts through GetDecimal. TotalFederalEmployees is the same type W2Totaler
					// uses for its employee count.
					totals.Add(new EFPTotal("Total Employees", company.GetInt("Total941Employees"), companyId, TotalType.TotalFederalEmployees));
					totals.Add(new EFPTotal("Total 941 Wages", company.GetDecimal("Total941Wages"), companyId, TotalType.Amount941Wages));				
					totals.Add(new EFPTotal("Total 941 Income Tax Withheld", company.GetDecimal("Total941IncomeTaxWithheld"), companyId, TotalType.Amount941IncomeTaxWithheld));
					totals.Add(new EFPTotal("Social Security Wages", company.GetDecimal("TaxableSocialSecurityWages"), companyId, TotalType.AmountSocialSecurityWages));
					totals.Add(new EFPTotal("Social Security Tips", company.GetDecimal("TaxableSocialSecurityTips"), companyId, TotalType.AmountSocialSecurityTips));
					totals.Add(new EFPTotal("Medicare Wages", company.GetDecimal("TaxableMedicareWagesTips"), companyId, TotalType.AmountMedicareWages));
					totals.Add(new EFPTotal("Medicare Wages Subject to Additional Tax", company.GetDecimal("AdditionalTaxableMedicareWagesTips"), companyId, TotalType.AmountAdditionalMedicareWages));
					totals.Add(new EFPTotal("Month 1 Liability", company.GetDecimal("FirstMonthLiability"), companyId, TotalType.AmountMonth1Liability));
					totals.Add(new EFPTotal("Month 2 Liability", company.GetDecimal("SecondMonthLiability"), companyId, TotalType.AmountMonth2Liability));
					totals.Add(new EFPTotal("Month 3 Liability", company.GetDecimal("ThirdMonthLiability"), companyId, TotalType.AmountMonth3Liability));
					totals.Add(new EFPTotal("Cobra Payments", company.GetDecimal("CobraPayments"), companyId, TotalType.AmountCobraPayments));
					totals.Add(new EFPTotal("Cobra Recipients", company.GetInt("TotalCobraRecipients"), companyId, TotalType.AmountCobraPaymentRecipients));
				}
			}
			return totals;
        }
    }
}
