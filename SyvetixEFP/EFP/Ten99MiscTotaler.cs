/*
 * Builds yearly federal 1099-MISC totals for every company the data provider lists, in the same
 * way as the 1099-INT totaler. The selection members accept only Filing submissions, the
 * "1099-MISC" atlas type and exactly "US". GetTotals appends a vendor count, a form count and
 * thirteen column sums per company. Each amount is fetched by passing a column name string to the
 * provider with a null second argument, and no payment check is made.
 */
namespace Syvetix.EFP
{
    using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class is public, like the 1099-INT totaler.
    /// </summary>
    public class Ten99MiscTotaler : IEFPTotaler
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            // Plain Filing only.
            return submissionType == SubmissionType.Filing;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            // Exact, case-sensitive comparison with "1099-MISC".
            return atlasType == "1099-MISC";
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            // Only the bare "US" jurisdiction matches.
            return jurisdiction == "US";
        }

        public int Priority
        {
            // Constant priority, the same value as the 1099-INT totaler.
            get { return 1; }
        }

        /// <summary>
        /// Returns fifteen entries per company, or an empty list when the provider lists no
        /// companies.
        /// </summary>
        public List<EFPTotal> GetTotals(
            IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors,List<LiabilityCheckInfo> liabilitiesToVerify,SourceWorkspaceType sourceWorkspaceType)
        {
             List<EFPTotal> totals = new List<EFPTotal>();

            // No state filter is applied; every company from the provider gets a block of entries.
            foreach (Dictionary<string, object> companyInfo in dataProvider.Companies)
            {
                // The direct cast throws if "CompanyID" is missing or its value is not a string.
                string companyId = (string)companyInfo["CompanyID"];

                // The vendor count uses the same provider call as the 1099-INT totaler, so it is
                // not specific to 1099-MISC forms.
                totals.Add(new EFPTotal("Total Vendors", dataProvider.TotalVendors(companyId), companyId, TotalType.YearlyFederal));
                // The null second argument is passed to the provider here and in every column call
                // below.
                totals.Add(new EFPTotal("Total 1099s", dataProvider.Total1099Miscs(companyId, null), companyId, TotalType.YearlyFederalPG));
                totals.Add(new EFPTotal("Federal Income Tax Withheld", dataProvider.Total1099MiscColumn(companyId, null, "FederalIncomeTaxWithheld"), companyId, TotalType.YearlyFederalTransmitter));
                totals.Add(new EFPTotal("Rents", dataProvider.Total1099MiscColumn(companyId, null, "Rents"), companyId, TotalType.YearlyTransmitter));
                // From this entry on, most total types are named after their own amount, unlike
                // the grouped types used for the first entries.
                totals.Add(new EFPTotal("Royalties", dataProvider.Total1099MiscColumn(companyId, null, "Royalties"), companyId, TotalType.Royalties));
                totals.Add(new EFPTotal("Other Income", dataProvider.Total1099MiscColumn(companyId, null, "OtherIncome"), companyId, TotalType.OtherIncome));
                totals.Add(new EFPTotal("Fishing Boat Proceeds", dataProvider.Total1099MiscColumn(companyId, null, "FishingBoatProceeds"), companyId, TotalType.FishingBoatProceeds));
                totals.Add(new EFPTotal("Medical And Health Care Payments", dataProvider.Total1099MiscColumn(companyId, null, "MedicalAndHealthCarePayments"), companyId, TotalType.MedicalAndHealthCarePayments));
                // Column names are passed as string literals and must match the provider's column
                // names exactly for the sums to find them.
                totals.Add(new EFPTotal("Non Employee Compensation",dataProvider.Total1099MiscColumn(companyId,null,"NonEmployeeCompensation"), companyId,TotalType.NonEmployeeCompensation));
                totals.Add(new EFPTotal("Substitute Payments In Lieu Of Dividends",dataProvider.Total1099MiscColumn(companyId,null,"SubstitutePaymentsInLieuOfDividends"), companyId, TotalType.SubstitutePaymentsInLieuOfDividends));
                totals.Add(new EFPTotal("Crop Insurance Proceeds", dataProvider.Total1099MiscColumn(companyId, null, "CropInsuranceProceeds"), companyId, TotalType.CropInsuranceProceeds));
                totals.Add(new EFPTotal("Excess Golden Parachute Payments",dataProvider.Total1099MiscColumn(companyId,null,"ExcessGoldenParachutePayments"),companyId, TotalType.ExcessGoldenParachutePayments));
                totals.Add(new EFPTotal("Gross Proceeds Paid To Attorney",dataProvider.Total1099MiscColumn(companyId,null,"GrossProceedsPaidToAttorney"), companyId, TotalType.GrossProceedsPaidToAttorney));
                totals.Add(new EFPTotal("Section 409A Deferrals",dataProvider.Total1099MiscColumn(companyId,null,"Section409ADeferrals"), companyId,TotalType.Section409ADeferrals));
                totals.Add(new EFPTotal("Section 409A Income",dataProvider.Total1099MiscColumn(companyId,null,"Section409AIncome"), companyId, TotalType.Section409AIncome));
            }

            // The entries come back in company order, fifteen per company.
            return totals;
        }
  }
}
