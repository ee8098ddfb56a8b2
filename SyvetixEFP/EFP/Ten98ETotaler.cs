/*
 * Builds three totals per company for original US filings of atlas type "1098-E": the vendor
 * count, the number of 1098-E forms and the summed student loan interest. The form count and
 * interest sum come from the data provider's 1099 methods with "1098-E" as the form name, and
 * every total is tagged with the company ID.
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public class Ten98ETotaler : IEFPTotaler
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return (submissionType == SubmissionType.Original);
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return (atlasType == "1098-E");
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
                // CompanyID is cast, not converted, so it has to be stored as a string.
                string companyId = (string)company["CompanyID"];

                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.TotalVendors));
                // Total1098s is the same TotalType that Ten98CTotaler emits for its form count.
                totals.Add(new EFPTotal("Total 1098s", dataProvider.TotalVendor1099s(companyId, "1098-E", null), companyId, TotalType.Total1098s));
                totals.Add(new EFPTotal("Student Loan Interest", dataProvider.TotalVendor1099Column(companyId, "1098-E", null, "StudentLoanInterest"), companyId, TotalType.AmountStudentLoanInterest));
            }

            return totals;
        }
    }
}
