/*
 * Builds yearly federal 1099-INT totals for every company the data provider lists, with no state
 * filter. The selection members accept only Filing submissions, the "1099-INT" atlas type and
 * exactly the "US" jurisdiction. GetTotals appends a fixed set of vendor, form-count and
 * column-sum entries for each company, and it makes no payment comparison.
 */
namespace Syvetix.EFP
{
    using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Unlike the unemployment totalers, this class is public.
    /// </summary>
    public class Ten99IntTotaler : IEFPTotaler
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            // Plain Filing only.
            return submissionType == SubmissionType.Filing;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            // Exact, case-sensitive comparison with "1099-INT".
            return atlasType == "1099-INT";
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            // Only the bare "US" jurisdiction matches; state jurisdictions such as "US-PA" do not.
            return jurisdiction == "US";
        }

        public int Priority
        {
            get { return 1; }
        }

        /// <summary>
        /// Returns ten entries per company, or an empty list when the provider lists no companies.
        /// </summary>
        public List<EFPTotal> GetTotals(
            IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors ,List<LiabilityCheckInfo> liabilitiesToVerify,SourceWorkspaceType sourceWorkspaceType)
        {
             List<EFPTotal> totals = new List<EFPTotal>();

            // Companies is not filtered by state, so every company the provider returns gets a
            // block of entries.
            foreach (Dictionary<string, object> companyInfo in dataProvider.Companies)
            {
                // The direct cast throws if the key is absent or the value is not a string.
                string companyId = (string)companyInfo["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.YearlyFederal));
                // The null second argument is passed unchanged to the provider for the form count
                // and for every column total below.
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1099Ints(companyId, null), companyId, TotalType.YearlyFederalPG));
                // Each amount entry is a column sum whose column name is passed as a string
                // literal and must match the provider's column name exactly.
                totals.Add(new EFPTotal("Interest Income", dataProvider.Total1099IntColumn(companyId, null, "InterestIncome"), companyId, TotalType.YearlyJurisdictionTransmitterGroup));
                totals.Add(new EFPTotal("Early Withdrawal Penalty", dataProvider.Total1099IntColumn(companyId, null, "EarlyWithdrawalPenalty"), companyId, TotalType.YearlyTransmitterGroupNotNY));
                totals.Add(new EFPTotal("Interest On Bonds", dataProvider.Total1099IntColumn(companyId, null, "InterestOnBonds"), companyId, TotalType.YearlyJurisdictionTransmitterGroupNY));
                totals.Add(new EFPTotal("Federal Income Tax Withheld", dataProvider.Total1099IntColumn(companyId, null, "FederalIncomeTaxWithheld"), companyId,  TotalType.YearlyFederalTransmitter));
                totals.Add(new EFPTotal("Investment Expenses", dataProvider.Total1099IntColumn(companyId, null, "InvestmentExpenses"), companyId, TotalType.YearlyTransmitterGroupNYStateNumber));
                totals.Add(new EFPTotal("Foreign Tax Paid", dataProvider.Total1099IntColumn(companyId, null, "ForeignTaxPaid"), companyId, TotalType.Federal));
                totals.Add(new EFPTotal("Tax Exempt Interest", dataProvider.Total1099IntColumn(companyId, null, "TaxExemptInterest"), companyId, TotalType.JurisdictionTransmitterGroup));
                totals.Add(new EFPTotal("Specified Private Bond Interest", dataProvider.Total1099IntColumn(companyId, null, "SpecifiedPrivateBondInterest"), companyId, TotalType.JurisdictionTransmitterGroupNY));
            }
            // The entries come back in company order, ten per company.
            return totals;
        }
  }
}
