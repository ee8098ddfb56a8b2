/*
 * Produces four 1099-S totals per company: vendor count, form count, gross proceeds and the
 * buyers' part of real estate tax, all fetched from the data provider. Unlike most 1099 totalers
 * here, its provider calls take only the company ID and, for sums, the column name.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace;
using Syvetix.EFP;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Ten99STotaler: IEFPTotaler
    {
        /// <summary>
        /// Accepts SubmissionType.Submission only.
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
        /// Case-sensitive match on "1099-S".
        /// </summary>
        public bool SupportsAtlasType(string atlasType)
        {
            if (atlasType == "1099-S")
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
        /// Returns 1.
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
            // Entries for all companies go into one list, four per company.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> row in dataProvider.Companies)
            {
                // The indexer throws if CompanyID is missing from a row.
                string companyId = (string)row["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.Empty_165));
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1099Ss(companyId), companyId, TotalType.Empty_166));
                // Column name strings must match what Total1099SColumn sums; the first argument to
                // EFPTotal is only the label.
                totals.Add(new EFPTotal("Gross Proceeds", dataProvider.Total1099SColumn(companyId, "GrossProceeds"), companyId, TotalType.Empty_218));
                totals.Add(new EFPTotal("Buyers Part Of Real Estate Tax", dataProvider.Total1099SColumn(companyId, "BuyersPartOfRealEstateTax"), companyId, TotalType.Empty_219));
            }

            // Empty when there are no companies.
            return totals;
        }
    }
}
