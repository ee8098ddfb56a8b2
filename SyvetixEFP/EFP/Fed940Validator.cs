/*
 * Checks federal unemployment filings by comparing each company's state credit reduction rates
 * against the rates the EFP web service publishes for the year. It matches only Filing submissions
 * with atlas type "Unemployment" in jurisdiction "US". Validate takes the year from
 * reportingPeriodEnd and hands its own error list to the private check, which appends to it. The
 * check covers every company in the data provider, not only the one named by companyID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Fed940Validator : IEFPValidator
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return submissionType == SubmissionType.Filing;
        }

        public bool SupportsAtlasType(string atlasType)
        {
            return atlasType == "Unemployment";
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return jurisdiction == "US";
        }

        public List<EFPError> Validate(IDataProvider dataProvider, SubmissionType submissionType, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, string atlasType,
            string jurisdiction, int atlasID, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, string companyID, string companyName,
            Dictionary<string, object> company, FilingInfo fileInfo, PaymentInfo payInfo, bool validateAfterFileBuild)
        {
            var validationErrors = new List<EFPError>();
            CheckForm940StateCreditReductionRates(reportingPeriodEnd.Year, dataProvider, validationErrors);
            return validationErrors;
        }

        /// <summary>
        /// Compares the states' credit reduction rates entered in AP and reported by the IRS at
        ///  https://www.irs.gov/businesses/small-businesses-self-employed/let-these-states-know-about-unemployment-rate-changes
        ///  </summary>
        private static void CheckForm940StateCreditReductionRates(int year, IDataProvider dataProvider, List<EFPError> preBuildValidationErrors)
        {
            // The published rates are fetched once per call and reused for every company and row.
            var reductionRates = EFPCommon.EFPWebService.Client.Get940StateCreditReductionRates(year);
            foreach (var company in dataProvider.Companies)
            {
                var companyID = company["CompanyID"].ToString();
                var companyName = company["CompanyName"].ToString();
                dataProvider.Company940StateCreditReductions(companyID).Count();
                foreach (var stateReductionRate in dataProvider.Company940StateCreditReductions(companyID))
                {
                    // A row without "State" gets blocker 3005 and is not compared further.
                    if (!stateReductionRate.ContainsKey("State"))
                    {
                        EFPError error = new EFPError("There is a state credit reduction that does not have a 'State' defined.", EFPErrorType.Error, EFPErrorSeverity.Blocker, companyID, null, companyName, "ReductionRate", null, 3005, null);
                        preBuildValidationErrors.Add(error);
                    }
                    else
                    {
                        // Rows that do have "State" must also hold decimal "ReductionRate" and
                        // "CreditReduction" values, or the lookup or cast throws.
                        var state = (string)stateReductionRate["State"];
                        var fifteenthRate = (decimal)stateReductionRate["ReductionRate"];
                        var creditReduction = (decimal)stateReductionRate["CreditReduction"];

                        // SingleOrDefault yields null for a state absent from the published list,
                        // so such rows pass, and it throws if the list names the state twice.
                        var rate = reductionRates.SingleOrDefault(r => r.State == state);

                        // The comparison is exact decimal equality: an entered 0.006 against a
                        // published 0.0060 passes, but 0.006 against 0.009 raises blocker 3006.
                        if (rate != null && rate.ReductionRate != fifteenthRate)
                        {
                            var error = new EFPError($"The {state} state credit reduction rate for company {companyID} was {fifteenthRate} but the published rate by the IRS is {rate.ReductionRate} for {year}.", EFPErrorType.Error, EFPErrorSeverity.Blocker, companyID, null, companyName, "ReductionRate", null, 3006, null);
                            preBuildValidationErrors.Add(error);
                        }
                    }
                }
            }
        }

    }
}
