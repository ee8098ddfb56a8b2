/*
 * Reports 1099-K totals per company: vendor and form counts, the gross merchant payments sum, then
 * one sum per calendar month from January to December. All values come from data provider lookups
 * keyed by company ID and column name, with null for the second argument, and the class keeps no
 * state.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace;
using Syvetix.EFP;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Ten99KTotaler: IEFPTotaler
    {
        /// <summary>
        /// SubmissionType.Submission is the only type that returns true.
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
        /// Literal, case-sensitive match on "1099-K".
        /// </summary>
        public bool SupportsAtlasType(string atlasType)
        {
            if (atlasType == "1099-K")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts the "US" jurisdiction alone.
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
        /// Returns 1 unconditionally.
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
            // Each company appends fifteen entries; companies follow the provider's enumeration
            // order.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> row in dataProvider.Companies)
            {
                // The cast fails with InvalidCastException if CompanyID holds a non-string value,
                // and the indexer throws if the key is absent.
                string companyId = (string)row["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.Empty_165));
                // The form count uses Empty_166 and the vendor count Empty_165, the same pair used
                // by the other 1099 and 1098-T totalers.
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1099Ks(companyId, null), companyId, TotalType.Empty_166));
                // The gross figure is fetched as its own column, not added up from the twelve
                // monthly lookups that follow, so the two can differ if the stored data do.
                totals.Add(new EFPTotal("Gross Merchant Payments", dataProvider.Total1099KColumn(companyId, null, "GrossMerchantPayments"), companyId, TotalType.Empty_220));
                // The monthly totals use consecutive tags Empty_221 through Empty_232 in calendar
                // order; label, column name and tag must stay paired line by line when editing.
                totals.Add(new EFPTotal("January Gross Payments", dataProvider.Total1099KColumn(companyId, null, "JanuaryGrossPayments"), companyId, TotalType.Empty_221));
                totals.Add(new EFPTotal("February Gross Payments", dataProvider.Total1099KColumn(companyId, null, "FebruaryGrossPayments"), companyId, TotalType.Empty_222));
                totals.Add(new EFPTotal("March Gross Payments", dataProvider.Total1099KColumn(companyId, null, "MarchGrossPayments"), companyId, TotalType.Empty_223));
                totals.Add(new EFPTotal("April Gross Payments", dataProvider.Total1099KColumn(companyId, null, "AprilGrossPayments"), companyId, TotalType.Empty_224));
                totals.Add(new EFPTotal("May Gross Payments", dataProvider.Total1099KColumn(companyId, null, "MayGrossPayments"), companyId, TotalType.Empty_225));
                totals.Add(new EFPTotal("June Gross Payments", dataProvider.Total1099KColumn(companyId, null, "JuneGrossPayments"), companyId, TotalType.Empty_226));
                totals.Add(new EFPTotal("July Gross Payments", dataProvider.Total1099KColumn(companyId, null, "JulyGrossPayments"), companyId, TotalType.Empty_227));
                totals.Add(new EFPTotal("August Gross Payments", dataProvider.Total1099KColumn(companyId, null, "AugustGrossPayments"), companyId, TotalType.Empty_228));
                totals.Add(new EFPTotal("September Gross Payments", dataProvider.Total1099KColumn(companyId, null, "SeptemberGrossPayments"), companyId, TotalType.Empty_229));
                totals.Add(new EFPTotal("October Gross Payments", dataProvider.Total1099KColumn(companyId, null, "OctoberGrossPayments"), companyId, TotalType.Empty_230));
                totals.Add(new EFPTotal("November Gross Payments", dataProvider.Total1099KColumn(companyId, null, "NovemberGrossPayments"), companyId, TotalType.Empty_231));
                totals.Add(new EFPTotal("December Gross Payments", dataProvider.Total1099KColumn(companyId, null, "DecemberGrossPayments"), companyId, TotalType.Empty_232));
            }

            // Empty when the provider lists no companies.
            return totals;
        }
    }
}
