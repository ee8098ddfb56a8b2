/*
 * Builds nine totals per Canadian company for original "CA" filings of atlas type "T4": the
 * recipient T4 count, then eight sums of named T4 columns. Each value is fetched from the data
 * provider by company ID and wrapped in an EFPTotal tagged with the company and a _10T4s
 * TotalType. Employee-side and employer-side CPP and EI amounts are kept as separate entries and
 * are not combined.
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public class T4Totaler : IEFPTotaler
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return (submissionType == SubmissionType.Original);
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return (atlasType == "T4");
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return (jurisdiction == "CA");
        }

        public int Priority => 1;

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
        {
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> companyEntry in dataProvider.CompaniesForCanada)
            {
                // Companies come from CompaniesForCanada rather than Companies. The ID is taken
                // with ToString, so a numeric or other non-string CompanyID still works, while
                // null throws.
                string companyId = companyEntry["CompanyID"].ToString();

                totals.Add(new EFPTotal("Total T4s", dataProvider.TotalRecipientT4s(companyId), companyId, TotalType.TotalCanadian_10T4s));
                totals.Add(new EFPTotal("Employment Income", dataProvider.TotalRecipientT4Column(companyId, "EmploymentIncome"), companyId, TotalType.AmountEmploymentIncome_10T4s));
                totals.Add(new EFPTotal("Canada Pension Plan Contributions", dataProvider.TotalRecipientT4Column(companyId, "CPPContributions"), companyId, TotalType.AmountCPPContributions_10T4s));
                totals.Add(new EFPTotal("Employment Insurance Premiums", dataProvider.TotalRecipientT4Column(companyId, "EIPremiums"), companyId, TotalType.AmountEIPremiums_10T4s));
                totals.Add(new EFPTotal("Registered Pension Plan Contributions", dataProvider.TotalRecipientT4Column(companyId, "RPPContributions"), companyId, TotalType.AmountRPPContributions_10T4s));
                // The label Income Tax Deducted reads the column "CanadaIncomeTax". The same label
                // and TotalType appear in T4ATotaler, which reads "IncomeTaxDeducted" instead.
                totals.Add(new EFPTotal("Income Tax Deducted", dataProvider.TotalRecipientT4Column(companyId, "CanadaIncomeTax"), companyId, TotalType.AmountCanadaIncomeTax_10T4s));
                totals.Add(new EFPTotal("Pension Adjustment", dataProvider.TotalRecipientT4Column(companyId, "PensionAdjustment"), companyId, TotalType.AmountPensionAdjustment_10T4s));
                // Employer CPP and EI read their own columns and are not added to the employee
                // amounts above.
                totals.Add(new EFPTotal("Employer Canada Pension Plan Contributions", dataProvider.TotalRecipientT4Column(companyId, "EmployerCPPContributions"), companyId, TotalType.AmountEmployerCPPContributions_10T4s));
                totals.Add(new EFPTotal("Employer Employment Insurance Premiums", dataProvider.TotalRecipientT4Column(companyId, "EmployerEIPremiums"), companyId, TotalType.AmountEmployerEIPremiums_10T4s));
            }
            return totals;
        }
    }
}
