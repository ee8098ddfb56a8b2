/*
 * Assembles 1099-R totals per company: vendor and form counts plus thirteen distribution,
 * withholding and contribution sums obtained from the data provider by column name with a null
 * second argument. No figure is derived locally, so each entry mirrors a provider result, and the
 * class has no fields to carry state between calls.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace;
using Syvetix.EFP;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Ten99RTotaler: IEFPTotaler
    {
        /// <summary>
        /// Only SubmissionType.Submission returns true.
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
        /// Exact, case-sensitive test for "1099-R".
        /// </summary>
        public bool SupportsAtlasType(string atlasType)
        {
            if (atlasType == "1099-R")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// "US" is the sole accepted value.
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
        /// Constant 1.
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
            // Fifteen entries per company are appended in the order below.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> row in dataProvider.Companies)
            {
                // A row missing CompanyID, or holding a non-string there, throws and stops the
                // whole run.
                string companyId = (string)row["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.Empty_165));
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1099Rs(companyId, null), companyId, TotalType.Empty_166));
                // Each total runs a separate provider lookup, so one company costs fifteen
                // provider calls here.
                totals.Add(new EFPTotal("Gross Distribution,", dataProvider.Total1099RColumn(companyId, null, "GrossDistribution"), companyId, TotalType.Empty_199));
                totals.Add(new EFPTotal("Taxable Amount", dataProvider.Total1099RColumn(companyId, null, "TaxableAmount"), companyId, TotalType.Empty_200));
                totals.Add(new EFPTotal("Capital Gain", dataProvider.Total1099RColumn(companyId, null, "CapitalGain"), companyId, TotalType.Empty_201));
                // Federal withholding carries Empty_158, the same tag the 1099-DIV and 1099-OID
                // totalers use for their withholding totals.
                totals.Add(new EFPTotal("Federal Income Tax Withheld", dataProvider.Total1099RColumn(companyId, null, "FederalIncomeTaxWithheld"), companyId, TotalType.Empty_158));
                totals.Add(new EFPTotal("Employee Contributions", dataProvider.Total1099RColumn(companyId, null, "EmployeeContributions"), companyId, TotalType.Empty_202));
                totals.Add(new EFPTotal("Net Unrealized Appreciation", dataProvider.Total1099RColumn(companyId, null, "NetUnrealizedAppreciation"), companyId, TotalType.Empty_203));
                totals.Add(new EFPTotal("Other", dataProvider.Total1099RColumn(companyId, null, "Other"), companyId, TotalType.Empty_204));
                // This entry uses the named member TotalType.Total_Employee_Contributions, unlike
                // the Empty_ tags on every other line in these files.
                totals.Add(new EFPTotal("Total Employee Contributions", dataProvider.Total1099RColumn(companyId, null, "TotalEmployeeContributions"), companyId, TotalType.Total_Employee_Contributions));
                totals.Add(new EFPTotal("Amount Allocable To IRR", dataProvider.Total1099RColumn(companyId, null, "AmountAllocableToIRR"), companyId, TotalType.Empty_207));
                totals.Add(new EFPTotal("State Distribution", dataProvider.Total1099RColumn(companyId, null, "StateDistribution"), companyId, TotalType.Empty_208));
                // State and local withholding use Empty_161 and Empty_163, while the distribution
                // amounts beside them use Empty_208 and Empty_209; keep each column name with its
                // tag when editing.
                totals.Add(new EFPTotal("State Tax Withheld", dataProvider.Total1099RColumn(companyId, null, "StateTaxWithheld"), companyId, TotalType.Empty_161));
                totals.Add(new EFPTotal("Local Distribution", dataProvider.Total1099RColumn(companyId, null, "LocalDistribution"), companyId, TotalType.Empty_209));
                totals.Add(new EFPTotal("Local Tax Withheld", dataProvider.Total1099RColumn(companyId, null, "LocalTaxWithheld"), companyId, TotalType.Empty_163));
            }

            // An empty company list yields an empty result.
            return totals;
        }
    }
}
