/*
 * Builds the annual wage and withholding totals per company for original US filings of atlas type
 * "Annual Withholding". For each company, it sums employee columns from the data provider and
 * fetches the employer Medicare and Social Security liabilities. From these it derives the
 * employee withholding total and, unless the source workspace is DMF, the full annual liability
 * and the payments made. Ten totals are added per company, and four more when the workspace is not
 * DMF.
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public class W2Totaler : IEFPTotaler
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return (submissionType == SubmissionType.Original);
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType == "Annual Withholding";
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
                string companyId = (string)company["CompanyID"];

                // The three employee withholdings are fetched once into locals because each is
                // both reported on its own and summed below.
                decimal totalFederalIncomeTaxWithheld = dataProvider.TotalFederalEmployeeColumn(companyId, "FederalTaxWithheld");
                decimal totalMedicareTaxWithheld = dataProvider.TotalFederalEmployeeColumn(companyId, "MedicareTaxWithheld");
                decimal totalSocialSecurityTaxWithheld = dataProvider.TotalFederalEmployeeColumn(companyId, "SocialSecurityTaxWithheld");

                // Employer liabilities are looked up by company and the strings "US",
                // "Withholding" and the liability name.
                decimal employerMedicareTaxLiability = dataProvider.TotalLiability(companyId, "US", "Withholding", "Employer Medicare");
                decimal employerSocialSecurityTaxLiability = dataProvider.TotalLiability(companyId, "US", "Withholding", "Employer Social Security");
                decimal totalEmployerTaxLiability = employerMedicareTaxLiability + employerSocialSecurityTaxLiability;

                // Example: federal 1000, Medicare 200 and Social Security 300 give 1500, which is
                // reported below as Total Annual Tax Withheld.
                decimal totalEmployeeTaxDeductions = totalFederalIncomeTaxWithheld + totalMedicareTaxWithheld + totalSocialSecurityTaxWithheld;

                totals.Add(new EFPTotal("Total Employees", dataProvider.TotalFederalEmployees(companyId), companyId, TotalType.TotalFederalEmployees));                
                totals.Add(new EFPTotal("Federal Wages", dataProvider.TotalFederalEmployeeColumn(companyId, "FederalWages"), companyId, TotalType.AmountFederalWages));
                totals.Add(new EFPTotal("Allocated Tips", dataProvider.TotalFederalEmployeeColumn(companyId, "AllocatedTips"), companyId, TotalType.AmountAllocatedTips));
                totals.Add(new EFPTotal("Federal Tax Withheld", totalFederalIncomeTaxWithheld, companyId, TotalType.AmountFederalIncomeTaxWithheld));
                totals.Add(new EFPTotal("Social Security Wages", dataProvider.TotalFederalEmployeeColumn(companyId, "SocialSecurityWages"), companyId, TotalType.AmountSocialSecurityWages));
                totals.Add(new EFPTotal("Social Security Tips", dataProvider.TotalFederalEmployeeColumn(companyId, "SocialSecurityTips"), companyId, TotalType.AmountSocialSecurityTips));
                totals.Add(new EFPTotal("Social Security Tax Withheld", totalSocialSecurityTaxWithheld, companyId, TotalType.AmountSocialSecurityTaxWithheld));
                totals.Add(new EFPTotal("Medicare Wages", dataProvider.TotalFederalEmployeeColumn(companyId, "MedicareWages"), companyId, TotalType.AmountMedicareWages));
                totals.Add(new EFPTotal("Medicare Tax Withheld", totalMedicareTaxWithheld, companyId, TotalType.AmountMedicareTaxWithheld));
                // This entry and the four DMF-gated ones all carry
                // TotalType.TotalAnnualTaxLiability, so only their labels tell them apart.
                totals.Add(new EFPTotal("Total Annual Tax Withheld", totalEmployeeTaxDeductions, companyId, TotalType.TotalAnnualTaxLiability));
                
                // With a DMF source workspace, the employer liabilities, the combined liability
                // and the payment history are left out, giving ten totals instead of fourteen.
                if (sourceWorkspaceType != SourceWorkspaceType.DMF)
                {
                    totals.Add(new EFPTotal("Employer Social Security Tax Liability", employerSocialSecurityTaxLiability, companyId, TotalType.TotalAnnualTaxLiability));
                    totals.Add(new EFPTotal("Employer Medicare Tax Liability", employerMedicareTaxLiability, companyId, TotalType.TotalAnnualTaxLiability));
                    // Continuing the example, employer Medicare 200 plus employer Social Security
                    // 300 makes 500, so the annual liability is 1500 + 500 = 2000.
                    totals.Add(new EFPTotal("Total Annual Tax Liability", totalEmployeeTaxDeductions + totalEmployerTaxLiability, companyId, TotalType.TotalAnnualTaxLiability));
                    // Payments are summed for the same "US" and "Withholding" pair, with null as
                    // the last argument.
                    totals.Add(new EFPTotal("Annual Withholding Payments Made", dataProvider.TotalPaymentHistory(companyId, "US", "Withholding", null), companyId, TotalType.TotalAnnualTaxLiability));
                }

            }
            return totals;
        }

    }
}
