/*
 * Collects 1099-DIV totals per company from the data provider: vendor and form counts followed by
 * fourteen column sums. No arithmetic happens here; each figure is whatever the provider returns
 * for the company, the column name and a null second argument. The Supports methods and Priority
 * expose the matching rules, and GetTotals holds no state between calls.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace;
using Syvetix.EFP;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Ten99DivTotaler: IEFPTotaler
    {
        /// <summary>
        /// Accepts only SubmissionType.Submission.
        /// </summary>
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            if (submissionType == SubmissionType.Submission)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Case-sensitive comparison with "1099-DIV", so "1099-Div" would not match.
        /// </summary>
        public bool SupportsAtlasType(string atlasType)
        {
            if (atlasType == "1099-DIV")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only "US".
        /// </summary>
        public bool SupportsJurisdiction(string jurisdiction)
        {
            if (jurisdiction == "US")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Constant 1, matching the other totalers here.
        /// </summary>
        public int Priority
        {
            get
            {
                return 1;
            }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            List<EFPTotal> totalsFromCreator = null, List<EFPError> additionalErrors = null, List<LiabilityCheckInfo> liabilitiesToVerify = null, SourceWorkspaceType sourceWorkspaceType = SourceWorkspaceType.Edit)
        {
            // Sixteen entries per company are appended in the order written.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> row in dataProvider.Companies)
            {
                // Reading CompanyID with the indexer means a row without that key throws
                // KeyNotFoundException.
                string companyId = (string)row["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.Empty_165));
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1099Divs(companyId, null), companyId, TotalType.Empty_166));
                // The dividend and gain totals from here through the nondividend line carry tags
                // used by no other form in these files.
                totals.Add(new EFPTotal("Ordinary Dividends", dataProvider.Total1099DivColumn(companyId, null, "OrdinaryDividends"), companyId, TotalType.Empty_183));
                totals.Add(new EFPTotal("Qualified Dividends", dataProvider.Total1099DivColumn(companyId, null, "QualifiedDividends"), companyId, TotalType.Empty_184));
                totals.Add(new EFPTotal("Capital Gain Distribution", dataProvider.Total1099DivColumn(companyId, null, "CapitalGainDistribution"), companyId, TotalType.Empty_185));
                totals.Add(new EFPTotal("Unrecaptured Section 1250 Gain", dataProvider.Total1099DivColumn(companyId, null, "UnrecapturedSection1250Gain"), companyId, TotalType.Empty_186));
                totals.Add(new EFPTotal("Section 1202 Gain", dataProvider.Total1099DivColumn(companyId, null, "Section1202Gain"), companyId, TotalType.Empty_187));
                totals.Add(new EFPTotal("Collectibles Gain", dataProvider.Total1099DivColumn(companyId, null, "CollectiblesGain"), companyId, TotalType.Empty_188));
                totals.Add(new EFPTotal("Nondividend Distributions", dataProvider.Total1099DivColumn(companyId, null, "NondividendDistributions"), companyId, TotalType.Empty_189));
                // Federal withholding and investment expenses use Empty_158 and Empty_164, the
                // same tags the 1099-OID totaler gives its like-named totals, so one tag can label
                // figures from different form types.
                totals.Add(new EFPTotal("Federal Income Tax Withheld", dataProvider.Total1099DivColumn(companyId, null, "FederalIncomeTaxWithheld"), companyId, TotalType.Empty_158));
                totals.Add(new EFPTotal("Investment Expenses", dataProvider.Total1099DivColumn(companyId, null, "InvestmentExpenses"), companyId, TotalType.Empty_164));
                totals.Add(new EFPTotal("Foreign Tax Paid", dataProvider.Total1099DivColumn(companyId, null, "ForeignTaxPaid"), companyId, TotalType.Empty_159));
                totals.Add(new EFPTotal("Cash Liquidation Distributions", dataProvider.Total1099DivColumn(companyId, null, "CashLiquidationDistributions"), companyId, TotalType.Empty_190));
                // Shares its TotalType tag with the same-named total in the 1098-T totaler.
                totals.Add(new EFPTotal("Non Cash Liquidation Distributions", dataProvider.Total1099DivColumn(companyId, null, "NonCashLiquidationDistributions"), companyId, TotalType.Empty_254));
                totals.Add(new EFPTotal("Exempt Interest Dividends", dataProvider.Total1099DivColumn(companyId, null, "ExemptInterestDividends"), companyId, TotalType.Empty_191));
                totals.Add(new EFPTotal("Specified Private Activity Bond Interest Dividends", dataProvider.Total1099DivColumn(companyId, null, "SpecifiedPrivateActivityBondInterestDividends"), companyId, TotalType.Empty_192));
            }

            // No companies means an empty list.
            return totals;
        }
    }
}
