/*
 * Builds six totals per company for original US filings of atlas type "W-2G": the vendor count,
 * the W-2G form count and four summed W-2G columns. These come through the provider's dedicated
 * W2G methods rather than the 1099 ones, so no form name is passed.
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public class W2GTotaler : IEFPTotaler
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return (submissionType == SubmissionType.Original);
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return (atlasType == "W-2G");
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
                // The cast requires a string CompanyID.
                string companyId = (string) company["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.TotalVendors));
                // The second argument is null in both the TotalW2Gs and the TotalW2GColumn calls.
                totals.Add(new EFPTotal("Total W2Gs", dataProvider.TotalW2Gs(companyId, null), companyId, TotalType.TotalW2Gs));
                totals.Add(new EFPTotal("Gross Winnings", dataProvider.TotalW2GColumn(companyId, null, "GrossWinnings"), companyId, TotalType.AmountGrossWinnings));
                // The TotalType name AmountWinningsFromIndenticalWagers is spelled as declared and
                // must be referenced that way.
                totals.Add(new EFPTotal("Winnings From Identical Wagers", dataProvider.TotalW2GColumn(companyId, null, "WinningsFromIdenticalWagers"), companyId, TotalType.AmountWinningsFromIndenticalWagers));
                totals.Add(new EFPTotal("Federal Income Tax Withheld", dataProvider.TotalW2GColumn(companyId, null, "FederalIncomeTaxWithheld"), companyId, TotalType.AmountFederalIncomeTaxWithheld));
                // State tax uses State_Tax_Withheld, while federal tax shares
                // AmountFederalIncomeTaxWithheld with Ten42STotaler and W2Totaler.
                totals.Add(new EFPTotal("State Tax Withheld", dataProvider.TotalW2GColumn(companyId, null, "StateTaxWithheld"), companyId, TotalType.State_Tax_Withheld));
            }

            return totals;
        }
    }
}
