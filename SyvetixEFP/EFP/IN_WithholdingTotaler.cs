/*
 * Builds the Indiana state and county withholding totals for each Indiana company that the data
 * provider returns. It derives a frequency from the reporting dates and reduces it to "Quarterly"
 * or "Annual" for the state column, while the local columns use the frequency unchanged. The
 * company's local employee rows are turned into distinct LocalMuniInfo entries whose LocalCode is
 * an Indiana county code. These are sorted by locality name, and their local withholding is summed
 * into one total per locality name. The summary lines come first and the per-locality lines are
 * appended last.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;
using System.Linq;

namespace Syvetix.EFP {
    /// <summary>
    /// Provides totals for the Indiana WH-1 Withholding Remittance Return.
    /// NOTE: this is for state and local withholding -- local tax is required 
    /// because Indiana taxes employees counties.
    /// </summary>
    public class IN_WithholdingTotaler : IEFPTotaler {
        // Helper class to sort the counties by locality name.
        public class LocalMuniInfo : IEquatable<LocalMuniInfo>, IComparable<LocalMuniInfo>
        {
            /// <summary>
            /// All three fields start as null and stay null when the source row lacks the matching
            /// key.
            /// </summary>
            public LocalMuniInfo()
            {
                LocalCode = null;
                MunicipalityCode = null;
                LocalityName = null;
            }

            public string LocalCode { get; set; }
            public string MunicipalityCode { get; set; }
            public string LocalityName { get; set; }

            /// <summary>
            /// This text is the identity used by Equals and GetHashCode, so two entries are equal
            /// only when all three fields match. Null fields are written as "(null)".
            /// </summary>
            public override string ToString()
            {
                return string.Format("L:{0} M:{1} LN:{2}",
                    LocalCode ?? "(null)",
                    MunicipalityCode ?? "(null)",
                    LocalityName ?? "(null)"
                );
            }

            /// <summary>
            /// Hashing the same text that Equals compares keeps the hash consistent with equality.
            /// </summary>
            public override int GetHashCode()
            {
                return ToString().GetHashCode();
            }

            public override bool Equals(object obj)
            {
                if (!(obj is LocalMuniInfo))
                    return false;

                return Equals((LocalMuniInfo)obj);
            }

            /// <summary>
            /// A null argument throws here, because other.ToString() is called without a check.
            /// </summary>
            public bool Equals(LocalMuniInfo other)
            {
                return other.ToString() == ToString();
            }

            /// <summary>
            /// Entries are ordered only by LocalityName, using culture-sensitive string comparison.
            /// An entry whose LocalityName is null throws when it is compared.
            /// </summary>
            public int CompareTo(LocalMuniInfo other)
            {
                return LocalityName.CompareTo(other.LocalityName);
            }
        }

        public bool SupportsSubmissionType(SubmissionType submissionType) {
            if (submissionType == SubmissionType.FilingOnly || submissionType == SubmissionType.FilingAndPayment) {
                return true;
            }
            else {
                return false;
            }
        }

        public bool SupportsAtlasType(string atlasType) {
            return (atlasType == "Withholding");
        }

        public bool SupportsJurisdiction(string jurisdiction) {
            return (jurisdiction == "US-IN");
        }

        public int Priority {
            get {
                return 1;
            }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType) {
            var state = "IN";
            List<EFPTotal> totals = new List<EFPTotal>();

            // "Annual" is the only value tested below, and everything else collapses to
            // "Quarterly".
            var filingFrequency = EFPCore.GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd);

            var paymentFrequency = filingFrequency;                     // "Annualized", "Quarterly", "Monthly", "Semi-Weekly"
            // For example, "Monthly" reads the state column "QuarterlyStateTaxWithheld" but the
            // local column "MonthlyLocalTaxWithheld".
            if (filingFrequency != "Annual")
                paymentFrequency = "Quarterly";                         // "Quarterly" vs "Annual" are the only two distinctions that matter in the ISF45

            foreach (Dictionary<string, object> companyRow in dataProvider.CompaniesForState(state)) {
                var companyID = ((string)companyRow["CompanyID"]);

                // Per Indiana, they want the state wages for anyone who works in Indiana (I believe) - previously, we ran CountEmployeesForStateColumnLocal,
                // which was filtering down employees who either worked or claimed residency in the jurisdiction the local was in (Marion County)
                var localMuniData = new List<Dictionary<string, object>>();
                // The rows are copied into a list before being turned into LocalMuniInfo entries.
                foreach(Dictionary<string, object> row in dataProvider.EmployeeForLocal(companyID, null, state, null, null)) { 
                    localMuniData.Add(row);
                }


                var localFiles = new List<LocalMuniInfo>();

                foreach (var localMuni in localMuniData) {
                    var muniInfo = new LocalMuniInfo();

                    if (localMuni.ContainsKey("LocalCode")) {
                        muniInfo.LocalCode = (string)localMuni["LocalCode"];
                    }

                    if (localMuni.ContainsKey("MunicipalityCode")) {
                        muniInfo.MunicipalityCode = (string)localMuni["MunicipalityCode"];
                    }

                    if (localMuni.ContainsKey("LocalityName")) {
                        muniInfo.LocalityName = (string)localMuni["LocalityName"];
                    }

                    // Only local codes that begin with "US-IN-" and end with "County" are kept.
                    // Contains uses the value equality of LocalMuniInfo, so an entry repeated
                    // across employees is added once.
                    if (!string.IsNullOrEmpty(muniInfo.LocalCode) && muniInfo.LocalCode.StartsWith("US-IN-") && muniInfo.LocalCode.EndsWith("County")) {
                        if (!localFiles.Contains(muniInfo)) { 
                            localFiles.Add(muniInfo);
                        }
                    }
                }

                // ensure they are sorted
                localFiles.Sort();
            
                var localAmountByName = new Dictionary<string, EFPTotal>();
                decimal localMuniTotal = 0;
                foreach (var localFile in localFiles) {
                    var amountWithheld = dataProvider.TotalEmployeesForLocalColumn(companyID, state, localFile.LocalCode, localFile.MunicipalityCode, filingFrequency + "LocalTaxWithheld");
                    localMuniTotal += amountWithheld;

                    EFPTotal sumRow = null;
                    // Entries that share a LocalityName but have different codes merge into one
                    // total line. The line's value accumulates each entry's amount, and a null
                    // NumericValue is treated as 0.
                    if (localAmountByName.ContainsKey(localFile.LocalityName)) {
                        sumRow = localAmountByName[localFile.LocalityName];
                        sumRow.Value = (sumRow.NumericValue ?? 0) + amountWithheld;
                    }
                    else { 
                        sumRow = new EFPTotal(localFile.LocalityName + " Tax Withheld", amountWithheld, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE);
                        localAmountByName.Add(localFile.LocalityName, sumRow);
                    }
                }

                // The state amount uses the reduced frequency, while the county amount uses the
                // derived frequency and null local and municipality codes.
                var stateWithheldAmount = dataProvider.TotalEmployeesForStateColumn(companyID, state, paymentFrequency + "StateTaxWithheld");
                var countyWithheldAmount = dataProvider.TotalEmployeesForLocalColumn(companyID, state, null, null, filingFrequency + "LocalTaxWithheld");
                var totalWithheldAmounts = stateWithheldAmount + countyWithheldAmount;

                // Pre-paid EFT amounts come from the "Credit" liability category within the
                // reporting dates and are not negated. For example, withheld 1200, EFT 1000,
                // penalty 20 and interest 5 give a total due of 225.
                var eftPayments = dataProvider.TotalLiabilityBetweenDates(companyID, "US-IN", "Withholding", "Credit", reportingPeriodStart, reportingPeriodEnd);
                var penaltyAmount = dataProvider.TotalLiabilityBetweenDates(companyID, "US-IN", "Withholding", "Penalty", reportingPeriodStart, reportingPeriodEnd);
                var interestAmount = dataProvider.TotalLiabilityBetweenDates(companyID, "US-IN", "Withholding", "Interest", reportingPeriodStart, reportingPeriodEnd);
                var totalAmountDue = totalWithheldAmounts - eftPayments + penaltyAmount + interestAmount;

                totals.Add(new EFPTotal("Indiana State Tax Withheld", stateWithheldAmount, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Indiana County Tax Withheld", countyWithheldAmount, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Subtotal Tax Withheld", totalWithheldAmounts, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Pre-paid EFT Payments", eftPayments, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Penalty and Interest (if late)", penaltyAmount + interestAmount, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));
                totals.Add(new EFPTotal("Total Amount Due", totalAmountDue, companyID, TotalType.TOTAL_GENERALLY_REQUIRED_BY_STATE));

                // The two amounts can differ because localMuniTotal covers only the entries that
                // passed the county-code filter above.
                if (countyWithheldAmount != localMuniTotal) {
                    var message = string.Format("The total amount of {0} Local Tax is {1} but the total amount of {0} County Tax is {2}.  These numbers should be the same.  Possibly you have incorrectly mapped one or more of your local {0} tax codes.",
                        state,
                        countyWithheldAmount.ToString("c"),
                        localMuniTotal.ToString("c")
                    );
                }

                // Each locality line comes after the six summary lines.
                foreach (var key in localAmountByName.Keys) {
                    totals.Add(localAmountByName[key]);
                }
            }
            return totals;
        }
    }
}
