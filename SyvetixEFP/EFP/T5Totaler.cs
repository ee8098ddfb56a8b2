/*
 * Builds fifteen totals per Canadian company for original "CA" filings of atlas type "T5". For
 * every entry of CompaniesForCanada, it asks the data provider for the recipient T5 count and
 * fourteen column sums, each keyed by company ID and column name. Each value is wrapped in an
 * EFPTotal with a display label and a _5T5s TotalType. Dividend figures come in threes (actual
 * amount, taxable amount and tax credit), once for eligible dividends and once for the other kind.
 */
using System;
using System.Collections.Generic;


namespace Syvetix.EFP
{
	public class T5Totaler : IEFPTotaler
	{
		public bool SupportsSubmissionType(SubmissionType submissionType)
		{
			return (submissionType == SubmissionType.Original);
		}

		public bool SupportsAtlasType(string atlasType)
		{
			return (atlasType == "T5");
		}

		public bool SupportsJurisdiction(string jurisdiction)
		{
			return (jurisdiction == "CA");
		}

		public int Priority => 1;

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
		{
			List<EFPTotal> totals = new List<EFPTotal>();

			foreach (Dictionary<string, object> companyEntry in dataProvider.CompaniesForCanada)
			{
				// ToString tolerates non-string IDs. A null CompanyID throws before any total for
				// that company is added, and the exception also discards the entries already built
				// for earlier companies.
				string companyId = companyEntry["CompanyID"].ToString();

				totals.Add(new EFPTotal("Total T5s", dataProvider.TotalRecipientT5s(companyId), companyId, TotalType.TotalCanadian_5T5s));
				totals.Add(new EFPTotal("Interest From Canadian Sources", dataProvider.TotalRecipientT5Column(companyId, "CanadianInterest"), companyId, TotalType.AmountCanadianInterest_5T5s));
				// Each dividend figure is read from its own column. The taxable amounts and
				// credits are summed as stored, not derived here from the actual amounts.
				totals.Add(new EFPTotal("Actual Amount Of Eligible Dividends", dataProvider.TotalRecipientT5Column(companyId, "EligibleActualDividends"), companyId, TotalType.AmountEligibleActualDividends_5T5s));
				totals.Add(new EFPTotal("Taxable Amount Of Eligible Dividends", dataProvider.TotalRecipientT5Column(companyId, "EligibleTaxableDividends"), companyId, TotalType.AmountEligibleTaxableDividends_5T5s));
				totals.Add(new EFPTotal("Dividend Tax Credit For Eligible Dividends", dataProvider.TotalRecipientT5Column(companyId, "EligibleDividendTaxCredit"), companyId, TotalType.AmountEligibleDividendTaxCredit_5T5s));
				totals.Add(new EFPTotal("Actual Amount Of Dividends Other Than Eligible Dividends", dataProvider.TotalRecipientT5Column(companyId, "ActualDividends"), companyId, TotalType.AmountActualDividends_5T5s));
				totals.Add(new EFPTotal("Taxable Amount Of Dividends Other Than Eligible Dividends", dataProvider.TotalRecipientT5Column(companyId, "TaxableDividends"), companyId, TotalType.AmountTaxableDividends_5T5s));
				totals.Add(new EFPTotal("Dividend Tax Credit For Dividends Other Than Eligible Dividends", dataProvider.TotalRecipientT5Column(companyId, "DividendTaxCredit"), companyId, TotalType.AmountDividendTaxCredit_5T5s));
				// From here on, columns named InfoAmountT5 plus a box number back the labelled
				// totals, apart from CapitalGainsDividends. When editing, keep each label paired
				// with its column string and TotalType.
				totals.Add(new EFPTotal("Income From Canadian Sources", dataProvider.TotalRecipientT5Column(companyId, "InfoAmountT514"), companyId, TotalType.InfoAmountT514_5T5s));
				totals.Add(new EFPTotal("Foreign Income", dataProvider.TotalRecipientT5Column(companyId, "InfoAmountT515"), companyId, TotalType.InfoAmountT515_5T5s));
				totals.Add(new EFPTotal("Foreign Tax Paid", dataProvider.TotalRecipientT5Column(companyId, "InfoAmountT516"), companyId, TotalType.InfoAmountT516_5T5s));
				totals.Add(new EFPTotal("Royalties From Canadian Sources", dataProvider.TotalRecipientT5Column(companyId, "InfoAmountT517"), companyId, TotalType.InfoAmountT517_5T5s));
				totals.Add(new EFPTotal("Capital Gains Dividends", dataProvider.TotalRecipientT5Column(companyId, "CapitalGainsDividends"), companyId, TotalType.AmountCapitalGainsDividends_5T5s));
				totals.Add(new EFPTotal("Accrued Income Annuities", dataProvider.TotalRecipientT5Column(companyId, "InfoAmountT519"), companyId, TotalType.InfoAmountT519_5T5s));
				totals.Add(new EFPTotal("Amount Eligible For Resource Allowance Deduction", dataProvider.TotalRecipientT5Column(companyId, "InfoAmountT520"), companyId, TotalType.InfoAmountT520_5T5s));
			}

			return totals;
		}
	}
}
