/*
 * Gathers 1099-OID totals for every company the data provider lists: vendor and form counts plus
 * six column sums read through Total1099OidColumn with a null second argument. The class keeps no
 * fields and computes nothing itself.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace;
using Syvetix.EFP;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Ten99OidTotaler: IEFPTotaler
    {
        /// <summary>
        /// True only for SubmissionType.Submission.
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
        /// Case-sensitive match on "1099-OID".
        /// </summary>
        public bool SupportsAtlasType(string atlasType)
        {
            if (atlasType == "1099-OID")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// "US" only; null returns false.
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
        /// Fixed value 1.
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
            // Eight entries per company accumulate in this single list.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> row in dataProvider.Companies)
            {
                // A missing CompanyID key throws from the indexer and aborts the whole call.
                string companyId = (string)row["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.Empty_165));
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1099Oids(companyId, null), companyId, TotalType.Empty_166));
                // Tags Empty_242 to Empty_245 belong to this form alone within these files.
                totals.Add(new EFPTotal("Original IssueDiscount Current Year", dataProvider.Total1099OidColumn(companyId, null, "OriginalIssueDiscountCurrentYear"), companyId, TotalType.Empty_242));
                totals.Add(new EFPTotal("Other Periodic Interest", dataProvider.Total1099OidColumn(companyId, null, "OtherPeriodicInterest"), companyId, TotalType.Empty_243));
                totals.Add(new EFPTotal("Early Withdrawal Penalty", dataProvider.Total1099OidColumn(companyId, null, "EarlyWithdrawalPenalty"), companyId, TotalType.Empty_244));
                // Federal withholding reuses Empty_158, and investment expenses below reuse
                // Empty_164, the same tags the 1099-DIV totaler attaches to its like-named totals.
                totals.Add(new EFPTotal("Federal Income Tax Withheld", dataProvider.Total1099OidColumn(companyId, null, "FederalIncomeTaxWithheld"), companyId, TotalType.Empty_158));
                totals.Add(new EFPTotal("Original Issue Discount", dataProvider.Total1099OidColumn(companyId, null, "OriginalIssueDiscount"), companyId, TotalType.Empty_245));
                totals.Add(new EFPTotal("Investment Expenses", dataProvider.Total1099OidColumn(companyId, null, "InvestmentExpenses"), companyId, TotalType.Empty_164));
            }

            // Returns an empty list when there are no companies.
            return totals;
        }
    }
}
