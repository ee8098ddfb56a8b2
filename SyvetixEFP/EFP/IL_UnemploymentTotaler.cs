/*
 * Builds the Illinois unemployment return figures for each company the data provider lists for the
 * state. The Supports members accept only Produce submissions, the Unemployment atlas type and the
 * jurisdiction US-IL. GetTotals first derives the filing frequency from the reporting dates and
 * writes it onto the filing object. Then, for each company, it sums liability categories, reads
 * payment history, appends thirteen EFPTotal entries chosen by frequency and runs the shared
 * payment check. The quarterly and monthly branches differ only in which employee and wage columns
 * they read and in the label on the rate entry.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    internal class IL_UnemploymentTotaler : IEFPTotaler
    {
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            return submissionType == SubmissionType.Produce;
        }

        public bool SupportsAtlasType(String atlasType)
        {
            return atlasType == EFPCore.AtlasType.Unemployment.ToString();
        }

        public bool SupportsJurisdiction(string jurisdiction)
        {
            return jurisdiction == "US-IL";
        }

        public int Priority
        {
            get { return 1; }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
        {
            // The prefixed code is passed to the liability and payment queries, and the bare code
            // to the company and employee queries.
            string EparameterState = "US-IL";
            string state = "IL";

            // Determine if this is a quarterly or monthly filing.
            eFiling.DefaultFrequency = EFPCore.GetFilingFrequencyFromReportingDates(reportingPeriodStart, reportingPeriodEnd);

            // DefaultFrequency has just been overwritten on the caller's filing object, so the
            // caller sees the derived value after this method returns. Each company's branch below
            // is chosen by comparing against it.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (var item in dataProvider.CompaniesForState(state))
            {
                var companyId = (string)item["CompanyID"];
                var companyName = (string)item["CompanyName"];

                // The liabilities are read once per company before branching, so both frequencies
                // report the same amounts.
                var liabilityContribution = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Employer");
                var liabilityInterest = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Interest");
                var liabilityPenalty = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Penalty");
                var liabilityPrevUnderPayment = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(), "Previous Underpayment");
                // The Credit total is negated here, and the balance then subtracts the negated
                // value. A Credit total of -50 becomes 50 and lowers the balance by 50, while a
                // total of 50 becomes -50 and raises it by 50.
                var liabilityCredit = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Credit") * -1M;
                // For example, a contribution of 400, interest of 8, a penalty of 20, a previous
                // underpayment of 30 and a negated credit of 50 give 400 + 8 + 20 + 30 - 50 = 408.
                var liabilityBalance = liabilityContribution + liabilityInterest + liabilityPenalty + liabilityPrevUnderPayment - liabilityCredit;
                var payments = dataProvider.TotalPaymentHistory(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString());

                // The comparison is an exact, case-sensitive string match. A frequency other than
                // these two values, including null, adds no entries for the company, yet the
                // payment check below still runs.
                if (eFiling.DefaultFrequency == "Quarterly")
                {
                    // The quarterly branch reads the Quarterly count and wage columns for the
                    // employee total and the wage figures.
                    totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.EmployeeCount));
                    totals.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
                    totals.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
                    totals.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
                    totals.Add(new EFPTotal("Total Wages Paid", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.StateWagesEmployees));
                    totals.Add(new EFPTotal("Less Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaExcessWages"), companyId, TotalType.StateWagesEmployeesExcess));
                    totals.Add(new EFPTotal("Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyTaxableWages"), companyId, TotalType.StateWagesEmployeesTaxable));
                    // The rate is reported as stored on the company row, with no adjustment.
                    totals.Add(new EFPTotal("Contribution Tax Rate", item.GetDecimal("SutaTaxRate"), companyId, TotalType.SUTATaxRate));
                    totals.Add(new EFPTotal("Contribution Due", liabilityContribution, companyId, TotalType.SUTATax));
                    totals.Add(new EFPTotal("Interest", liabilityInterest, companyId, TotalType.Interest));
                    totals.Add(new EFPTotal("Penalty", liabilityPenalty, companyId, TotalType.Penalty));
                    totals.Add(new EFPTotal("Previous Underpayment", liabilityPrevUnderPayment, companyId, TotalType.PreviousUnderpayments));
                    // Credit has no entry of its own; it reaches the return only through this
                    // balance.
                    totals.Add(new EFPTotal("Total Payment Due", liabilityBalance, companyId, TotalType.NetTaxDue));
                }
                else if (eFiling.DefaultFrequency == "Monthly")
                {
                    // The monthly branch swaps in the Monthly columns for the employee count and
                    // the wage totals. The three WorkedOn12th counts below read the same columns
                    // as in the quarterly branch.
                    totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, state, "MonthlySutaWages"), companyId, TotalType.EmployeeCount));
                    totals.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
                    totals.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
                    totals.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
                    totals.Add(new EFPTotal("Total Wages Paid", dataProvider.TotalEmployeesForStateColumn(companyId, state, "MonthlySutaWages"), companyId, TotalType.StateWagesEmployees));
                    totals.Add(new EFPTotal("Less Excess Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "MonthlySutaExcessWages"), companyId, TotalType.StateWagesEmployeesExcess));
                    totals.Add(new EFPTotal("Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "MonthlyTaxableWages"), companyId, TotalType.StateWagesEmployeesTaxable));
                    // This is the same stored rate as in the quarterly branch, under a different
                    // label.
                    totals.Add(new EFPTotal("Unemployment Tax Rate", item.GetDecimal("SutaTaxRate"), companyId, TotalType.SUTATaxRate));
                    totals.Add(new EFPTotal("Contribution Due", liabilityContribution, companyId, TotalType.SUTATax));
                    totals.Add(new EFPTotal("Interest", liabilityInterest, companyId, TotalType.Interest));
                    totals.Add(new EFPTotal("Penalty", liabilityPenalty, companyId, TotalType.Penalty));
                    totals.Add(new EFPTotal("Previous Underpayment", liabilityPrevUnderPayment, companyId, TotalType.PreviousUnderpayments));
                    totals.Add(new EFPTotal("Total Payment Due", liabilityBalance, companyId, TotalType.NetTaxDue));
                }


                // Runs for every company whichever branch was taken, or none. It receives the
                // computed balance, the payment history total, the caller's error list and the
                // company name.
                EFPCore.ValidatePaymentsEqualLiabilities(liabilityBalance, payments, additionalErrors, companyName);
            }

            // Returns an empty list when the provider lists no Illinois companies, or when the
            // frequency matched neither branch.
            return totals;
        }
    }
}
