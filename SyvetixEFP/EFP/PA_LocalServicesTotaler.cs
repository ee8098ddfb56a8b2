using System;
using System.Collections.Generic;


namespace Syvetix.EFP
{
    using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Totaler for Pennsylvania Local Services tax documents.
    /// </summary>
    public class PA_LocalServicesTotaler : IEFPTotaler
    {
        #region Member Functions

        /// <summary>
        /// Determine if the supplied <paramref name="submissionType"/> is supported by this totaler
        /// </summary>
        /// <param name="submissionType">Type of the submission</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            // The local services filing is accepted both as a plain filing and as a filing with
            // payment.
            return submissionType == SubmissionType.Filing || submissionType == SubmissionType.FilingAndPayment;
        }

        /// <summary>
        /// Determine if the supplied <paramref name="atlasType"/> is supported by this totaler.
        /// </summary>
        /// <param name="atlasType">Type of the atlas</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType == "Local Services";
        }

        /// <summary>
        /// Determine if the supplied <paramref name="jurisdiction"/> is supported by this totaler.
        /// </summary>
        /// <param name="jurisdiction">String representation of the jurisdiction</param>
        /// <returns>True if supported, else false</returns>
        public bool SupportsJurisdiction(string jurisdiction)
        {
            // Matches any Pennsylvania sub-jurisdiction, so "US-PA-" plus any local code
            // qualifies. It throws if jurisdiction is null.
            return jurisdiction.StartsWith("US-PA-");
        }

        /// <summary>
        /// Get the priority of this totaler
        /// </summary>
        public int Priority
        {
            // This totaler uses priority 2, while the state unemployment totalers use 1 and the
            // default unemployment totaler uses 3.
            get { return 2; }
        }

        /// <summary>
        /// Sets eFiling.DefaultFrequency from the reporting dates before totalling, so this changes
        /// the caller's FilingInfo. It then emits an employee count and a withholding total for
        /// each Pennsylvania local company.
        /// </summary>
        public List<EFPTotal> GetTotals(
            IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            List<EFPTotal> totalsFromCreator,List<EFPError> additionalErrors,List<LiabilityCheckInfo> liabilitiesToVerify,SourceWorkspaceType sourceWorkspaceType)
        {
            List<EFPTotal> totals = new List<EFPTotal>();

            // Update the default frequency based on the Reporting period
            eFiling.DefaultFrequency = EFPCore.GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd);

            // The abbreviation is fixed to "PA" instead of being taken from the jurisdiction.
            string localAbbreviation = "PA"; // To be used if future implementations pass in entire jurisdictions.

            foreach (Dictionary<string, object> companyInfo in dataProvider.CompaniesForLocal(localAbbreviation,null))
            {
                string companyId = (string)companyInfo["CompanyID"];
                
                // Determine Employee Total & WithholdingsTotal based on Frequency
                int employeeTotal = dataProvider.CountEmployeesForLocalOtherColumn(companyId, localAbbreviation, null, null, null, "QuarterlyOtherLocalWages");
                decimal withholdingsTotal = dataProvider.TotalEmployeesForLocalOtherColumn(companyId, localAbbreviation, null, null, null, "QuarterlyOtherLocalTaxWithheld");

                // Quarterly columns are the default. Only the exact string "Monthly" switches to
                // the monthly columns, so any other frequency keeps the quarterly figures even
                // though the provider was already queried for them.
                if (eFiling.DefaultFrequency == "Monthly")
                {
                    employeeTotal = dataProvider.CountEmployeesForLocalColumn(companyId, localAbbreviation, null, null, "MonthlyOtherLocalWages");
                    withholdingsTotal = dataProvider.TotalEmployeesForLocalColumn(companyId,localAbbreviation, null, null, "MonthlyOtherLocalTaxWithheld");
                }

                totals.Add(new EFPTotal("Total Employees", employeeTotal , companyId, TotalType.MonthlyQuarterlyForLocal));
                // The label is built from the frequency, for example "Monthly Local Tax Withheld".
                // Anything that looks totals up by name has to expect this varying label.
                totals.Add(new EFPTotal(eFiling.DefaultFrequency + " Local Tax Withheld", withholdingsTotal,companyId, TotalType.MonthlyQuarterlyForLocal));
            }
            return totals;
        } 
        #endregion
  }
}
