/*
 * Builds six totals per company for original US filings of atlas type "1042-S". For each company
 * from the data provider, it counts vendors and 1042-S forms, then sums four foreign income and
 * withholding columns. The form count and column sums go through the provider's generic 1099
 * methods, with the form name passed as "1042-S".
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public class Ten42STotaler : IEFPTotaler
    {
       
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return (submissionType == SubmissionType.Original);
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return (atlasType == "1042-S");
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
                // The direct cast expects CompanyID to be a string; a different boxed type throws
                // InvalidCastException.
                string companyId = (string)company["CompanyID"];

                // TotalVendors is passed no form name, unlike the calls below that name "1042-S".
                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.TotalVendors));
                totals.Add(new EFPTotal("Total 1042s", dataProvider.TotalVendor1099s(companyId, "1042-S", null), companyId, TotalType.Total1042ss));
                // The third argument is null in every 1099 call here. Gross and net income are
                // reported under separate TotalTypes.
                totals.Add(new EFPTotal("Gross Income", dataProvider.TotalVendor1099Column(companyId, "1042-S", null, "ForeignGrossIncome"), companyId, TotalType.AmountForeignGrossInome));
                totals.Add(new EFPTotal("Net Income", dataProvider.TotalVendor1099Column(companyId, "1042-S", null, "ForeignNetIncome"), companyId, TotalType.AmountForeignNetIncome));
                totals.Add(new EFPTotal("Federal Income Tax Withheld", dataProvider.TotalVendor1099Column(companyId, "1042-S", null, "ForeignFederalTaxWithheld"), companyId, TotalType.AmountFederalIncomeTaxWithheld));
                totals.Add(new EFPTotal("State Tax Withheld", dataProvider.TotalVendor1099Column(companyId, "1042-S", null, "ForeignStateTaxWithheld"), companyId, TotalType.AmountForeignStateTaxWithheld));
            }

            return totals;
        }
    }
}
