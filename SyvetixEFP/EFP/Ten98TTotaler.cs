/*
 * Produces per-company totals for 1098-T filings: a vendor count, a form count and seven summed
 * money columns, each fetched from the data provider by company ID and column name. Nothing is
 * computed locally and the class holds no state, so the output depends only on what the provider
 * returns for each company.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace;
using Syvetix.EFP;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Ten98TTotaler: IEFPTotaler
    {
        /// <summary>
        /// Only SubmissionType.Submission is accepted.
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
        /// Matches the literal "1098-T" with case-sensitive equality; null gives false.
        /// </summary>
        public bool SupportsAtlasType(string atlasType)
        {
            if (atlasType == "1098-T")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts "US" only.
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
        /// Fixed at 1.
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
            // One list across all companies; each company contributes nine entries in the order
            // written below, and companies appear in the order the provider enumerates them.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> row in dataProvider.Companies)
            {
                // A row with no CompanyID key makes the dictionary indexer throw, ending the whole
                // call.
                string companyId = (string)row["CompanyID"];

                // Unlike the 1099 totalers in these files, these provider calls take the company
                // ID with no second argument.
                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.Empty_165));
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1098Ts(companyId), companyId, TotalType.Empty_166));

                // The column name string is what the provider sums; the label passed first to
                // EFPTotal is separate and can differ in wording without affecting the lookup.
                totals.Add(new EFPTotal("Amounts Billed For Qualified Tuition And Expenses", dataProvider.Total1098TColumn(companyId, "AmountsBilledForQualifiedTuitionAndExpenses"), companyId, TotalType.Empty_249));
                totals.Add(new EFPTotal("Adjustments Made For Prior Year", dataProvider.Total1098TColumn(companyId, "AdjustmentsMadeForPriorYear"), companyId, TotalType.Empty_250));
                totals.Add(new EFPTotal("Scholarships Or Grants", dataProvider.Total1098TColumn(companyId, "ScholarshipsOrGrants"), companyId, TotalType.Empty_251));
                totals.Add(new EFPTotal("Adjustments To Scholarships Or Grants For Prior Year", dataProvider.Total1098TColumn(companyId, "AdjustmentsToScholarshipsOrGrantsForPriorYear"), companyId, TotalType.Empty_252));
                totals.Add(new EFPTotal("Reimbursements Of Qualified Tuition From Insurance", dataProvider.Total1098TColumn(companyId, "ReimbursementsOfQualifiedTuitionFromInsurance"), companyId, TotalType.Empty_253));
                totals.Add(new EFPTotal("Non Cash Liquidation Distributions", dataProvider.Total1098TColumn(companyId, "NonCashLiquidationDistributions"), companyId, TotalType.Empty_254));
                totals.Add(new EFPTotal("Payments Received For Qualified Tuition", dataProvider.Total1098TColumn(companyId, "PaymentsReceivedForQualifiedTuition"), companyId, TotalType.Empty_255));
            }

            // With no companies the list is empty.
            return totals;
        }
    }
}
