/*
 * Produces 1099-Patr totals for each company: vendor and form counts followed by nine sums fetched
 * through Total1099PatrColumn, each with a null second argument. Values pass straight from the
 * provider into EFPTotal entries with no local arithmetic, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace;
using Syvetix.EFP;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Ten99PatrTotaler: IEFPTotaler
    {
        /// <summary>
        /// Accepts SubmissionType.Submission and nothing else.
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
        /// Matches "1099-Patr" exactly, with this mixed casing; "1099-PATR" would return false.
        /// </summary>
        public bool SupportsAtlasType(string atlasType)
        {
            if (atlasType == "1099-Patr")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only "US" matches.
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
        /// Always returns 1.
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
            // Eleven entries per company, in the order written, go into this list.
            List<EFPTotal> totals = new List<EFPTotal>();

            // The provider is queried eleven times per company, once per total.
            foreach (Dictionary<string, object> row in dataProvider.Companies)
            {
                // The dictionary indexer throws if the row lacks CompanyID.
                string companyId = (string)row["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.Empty_165));
                // Counts use the shared Empty_165 and Empty_166 tags; the column totals below use
                // Empty_233 through Empty_241, one per line in sequence.
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1099Patrs(companyId, null), companyId, TotalType.Empty_166));
                // Each column name string is what the provider sums; renaming a label leaves the
                // lookup unchanged, but renaming the column name changes which data is summed.
                totals.Add(new EFPTotal("Patronage Dividends", dataProvider.Total1099PatrColumn(companyId, null, "PatronageDividends"), companyId, TotalType.Empty_233));
                totals.Add(new EFPTotal("Non Patronage Dividends", dataProvider.Total1099PatrColumn(companyId, null, "NonPatronageDividends"), companyId, TotalType.Empty_234));
                totals.Add(new EFPTotal("Per Unit Retain Allocations", dataProvider.Total1099PatrColumn(companyId, null, "PerUnitRetainAllocations"), companyId, TotalType.Empty_235));
                totals.Add(new EFPTotal("Redemption Of Nonqualified Notices", dataProvider.Total1099PatrColumn(companyId, null, "RedemptionOfNonqualifiedNotices"), companyId, TotalType.Empty_236));
                totals.Add(new EFPTotal("Domestic Production Activities Deduction", dataProvider.Total1099PatrColumn(companyId, null, "DomesticProductionActivitiesDeduction"), companyId, TotalType.Empty_237));
                totals.Add(new EFPTotal("Investment Credit", dataProvider.Total1099PatrColumn(companyId, null, "InvestmentCredit"), companyId, TotalType.Empty_238));
                totals.Add(new EFPTotal("Work Opportunity Credit", dataProvider.Total1099PatrColumn(companyId, null, "WorkOpportunityCredit"), companyId, TotalType.Empty_239));
                totals.Add(new EFPTotal("Patrons AMT Adjustment", dataProvider.Total1099PatrColumn(companyId, null, "PatronsAMTAdjustment"), companyId, TotalType.Empty_240));
                totals.Add(new EFPTotal("Other Credits And Deductions", dataProvider.Total1099PatrColumn(companyId, null, "OtherCreditsAndDeductions"), companyId, TotalType.Empty_241));
            }

            // Empty for an empty company list.
            return totals;
        }
    }
}
