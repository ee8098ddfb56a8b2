/*
 * Builds thirteen totals per Canadian company for original "CA" filings of atlas type "T4A". For
 * each entry of CompaniesForCanada, it asks the data provider for the recipient T4A count and
 * twelve summed T4A columns, by company ID and column name. Each value is wrapped in an EFPTotal
 * with a display label and a TotalType. The order of the additions fixes the order of entries in
 * the returned list.
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public class T4ATotaler : IEFPTotaler
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return (submissionType == SubmissionType.Original);
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return (atlasType == "T4A");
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
                // ToString accepts any non-null CompanyID value, unlike the string casts in the US
                // totalers. A null entry throws NullReferenceException.
                string companyId = companyEntry["CompanyID"].ToString();

                totals.Add(new EFPTotal("Total T4As", dataProvider.TotalRecipientT4As(companyId), companyId, TotalType.TotalCanadian_8T4As));
                totals.Add(new EFPTotal("Pension Or Superannuation", dataProvider.TotalRecipientT4AColumn(companyId, "PensionOrSuperannuation"), companyId, TotalType.AmountPensionOrSuperannuation_8T4As));
                totals.Add(new EFPTotal("Lump Sum Payments", dataProvider.TotalRecipientT4AColumn(companyId, "LumpSumPayments"), companyId, TotalType.AmountLumpSumPayments_8T4As));
                totals.Add(new EFPTotal("Self Employed Commissions", dataProvider.TotalRecipientT4AColumn(companyId, "SelfEmployedCommissions"), companyId, TotalType.AmountSelfEmployedCommissions_8T4As));
                // Several labels differ from the column they read: columns named InfoAmountT4A
                // plus a number feed labelled totals such as Patronage Allocations. Renaming a
                // label must leave the column string untouched.
                totals.Add(new EFPTotal("Patronage Allocations", dataProvider.TotalRecipientT4AColumn(companyId, "InfoAmountT4A30"), companyId, TotalType.InfoAmountT4A30_8T4As));
                totals.Add(new EFPTotal("Pension Plan Contributions", dataProvider.TotalRecipientT4AColumn(companyId, "InfoAmountT4A32"), companyId, TotalType.InfoAmountT4A32_8T4As));
                totals.Add(new EFPTotal("Annuities", dataProvider.TotalRecipientT4AColumn(companyId, "Annuities"), companyId, TotalType.AmountAnnuities_8T4As));
                totals.Add(new EFPTotal("Other Income", dataProvider.TotalRecipientT4AColumn(companyId, "InfoAmountT4A28"), companyId, TotalType.InfoAmountT4A28_8T4As));
                // These two entries use the _10T4s TotalType values that T4Totaler also produces
                // for Income Tax Deducted and Pension Adjustment. The other entries here carry
                // _8T4As types.
                totals.Add(new EFPTotal("Income Tax Deducted", dataProvider.TotalRecipientT4AColumn(companyId, "IncomeTaxDeducted"), companyId, TotalType.AmountCanadaIncomeTax_10T4s));
                totals.Add(new EFPTotal("Pension Adjustment", dataProvider.TotalRecipientT4AColumn(companyId, "InfoAmountT4A34"), companyId, TotalType.AmountPensionAdjustment_10T4s));
                totals.Add(new EFPTotal("RESP Accumulated Income Payments", dataProvider.TotalRecipientT4AColumn(companyId, "InfoAmountT4A40"), companyId, TotalType.InfoAmountT4A40_8T4As));
                totals.Add(new EFPTotal("RESP Educational Assistance Payments", dataProvider.TotalRecipientT4AColumn(companyId, "InfoAmountT4A42"), companyId, TotalType.InfoAmountT4A42_8T4As));
                totals.Add(new EFPTotal("Fees For Services", dataProvider.TotalRecipientT4AColumn(companyId, "FeesForServices"), companyId, TotalType.AmountFeesForServices_8T4As));
            }

            return totals;
        }
    }
}
