/*
 * Builds four totals per company for original US filings of atlas type "1098-C": the vendor count,
 * the number of 1098-C forms and two summed columns. All of them are fetched through the data
 * provider, the form count and column sums via its 1099 methods with "1098-C" as the form name.
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public class Ten98CTotaler : IEFPTotaler
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return (submissionType == SubmissionType.Original);
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return (atlasType == "1098-C");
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
                // The cast requires CompanyID to be stored as a string.
                string companyId = (string)company["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.TotalVendors));
                // Total1098s is shared with Ten98ETotaler; only the "1098-C" argument differs
                // between the two calls.
                totals.Add(new EFPTotal("Total 1098s", dataProvider.TotalVendor1099s(companyId, "1098-C", null), companyId, TotalType.Total1098s));
                totals.Add(new EFPTotal("Gross Proceeds From Sales", dataProvider.TotalVendor1099Column(companyId, "1098-C", null, "GrossProceedsFromSales"), companyId, TotalType.AmountGrossProceedsFromSales));
                // The label and column spell Service in the singular, matching
                // TotalType.Value_Of_Goods_And_Service_Provided. The column string must agree with
                // the column as stored.
                totals.Add(new EFPTotal("Value Of Goods And Service Provided", dataProvider.TotalVendor1099Column(companyId, "1098-C", null, "ValueOfGoodsAndServiceProvided"), companyId, TotalType.Value_Of_Goods_And_Service_Provided));
            }

            return totals;
        }
    }
}
