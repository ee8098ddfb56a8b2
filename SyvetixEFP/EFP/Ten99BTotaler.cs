/*
 * Builds 1099-B totals for each company: vendor and form counts plus eight column sums, all
 * requested from the data provider. Every provider call passes null as its second argument, and
 * the class keeps no fields, so each GetTotals call works only from the provider it is given.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace;
using Syvetix.EFP;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Ten99BTotaler: IEFPTotaler
    {
        /// <summary>
        /// Returns true for SubmissionType.Submission alone.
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
        /// Exact match on "1099-B"; any change of case or null yields false.
        /// </summary>
        public bool SupportsAtlasType(string atlasType)
        {
            if (atlasType == "1099-B")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// "US" is the only accepted jurisdiction.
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
        /// Always 1.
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
            // Each company adds ten entries, in the order below, to this one shared list.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> row in dataProvider.Companies)
            {
                // The cast expects a string value; a row whose CompanyID holds another type throws
                // InvalidCastException.
                string companyId = (string)row["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.Empty_165));
                // The TotalType tags for vendor and form counts are the same as in the other 1099
                // totalers, while the column totals below use tags of their own.
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1099Bs(companyId, null), companyId, TotalType.Empty_166));

                // Column names are passed verbatim to Total1099BColumn and are independent of the
                // label text beside them.
                totals.Add(new EFPTotal("Stocks Bonds", dataProvider.Total1099BColumn(companyId, null, "StocksBonds"), companyId, TotalType.Empty_210));
                totals.Add(new EFPTotal("Bartering", dataProvider.Total1099BColumn(companyId, null, "Bartering"), companyId, TotalType.Empty_211));
                totals.Add(new EFPTotal("Wash Sale Loss Disallowed", dataProvider.Total1099BColumn(companyId, null, "WashSaleLossDisallowed"), companyId, TotalType.Empty_212));
                totals.Add(new EFPTotal("Realized Profit", dataProvider.Total1099BColumn(companyId, null, "RealizedProfit"), companyId, TotalType.Empty_213));
                totals.Add(new EFPTotal("Unrealized Profit Previous Year,", dataProvider.Total1099BColumn(companyId, null, "UnrealizedProfitPreviousYear"), companyId, TotalType.Empty_214));
                totals.Add(new EFPTotal("Unrealized Profit Current Year", dataProvider.Total1099BColumn(companyId, null, "UnrealizedProfitCurrentYear"), companyId, TotalType.Empty_215));
                totals.Add(new EFPTotal("Aggregate Profit", dataProvider.Total1099BColumn(companyId, null, "AggregateProfit"), companyId, TotalType.Empty_216));
                totals.Add(new EFPTotal("Cost Or Other Basis", dataProvider.Total1099BColumn(companyId, null, "CostOrOtherBasis"), companyId, TotalType.Empty_217));
            }

            // An empty company list gives an empty result.
            return totals;
        }
    }
}
