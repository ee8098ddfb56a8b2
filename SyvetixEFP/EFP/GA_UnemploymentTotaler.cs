/*
 * Builds the Georgia unemployment return figures for each company the data provider lists for the
 * state. The three Supports members and Priority let a caller decide whether this totaler applies:
 * it accepts only Produce submissions, the Unemployment atlas type and the jurisdiction US-GA.
 * GetTotals reads each company's tax rates, liability categories and payment history. It appends
 * fifteen labelled EFPTotal entries per company to one list, then runs the shared payment check
 * for that company.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    internal class GA_UnemploymentTotaler : IEFPTotaler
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
            return jurisdiction == "US-GA";
        }

        public int Priority
        {
            get { return 1; }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, EFPCommon.EFPWebServiceSpace.FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd, List<EFPTotal> totalsFromCreator, List<EFPError> additionalErrors, List<LiabilityCheckInfo> liabilitiesToVerify, SourceWorkspaceType sourceWorkspaceType)
        {
            // The prefixed code is passed to the liability and payment queries, and the bare code
            // to the company and employee queries.
            string EparameterState = "US-GA";
            string state = "GA";
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (var item in dataProvider.CompaniesForState(state))
            {
                var companyId = (string)item["CompanyID"];
                var companyName = (string)item["CompanyName"];
                // This rate comes from the company row, while the assessment rate and the flag
                // below are read by parameter name alone, with no company argument.
                var sutaTaxRate = item.GetDecimal("SutaTaxRate");
                var adminAssessTaxRate = dataProvider.GetEParameterDecimal("AdministrativeAssesmentRate");
                var isAdminAssessTaxIncSutaTaxRate = dataProvider.GetEParameterBoolean("IsAARateIncludedInSutaTaxRate");

                // When the stored company rate already includes the administrative assessment, the
                // assessment is taken out so the two rates are reported separately. For example,
                // 0.027 with an assessment of 0.0006 becomes 0.0264, and the two reported rates
                // add back to the stored one.
                if (isAdminAssessTaxIncSutaTaxRate)
                {
                    sutaTaxRate = sutaTaxRate - adminAssessTaxRate;
                }

                var liabilityContribution = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Employer");
                var liabilityAa = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(), "Administrative Assessment Fee");
                var liabilityInterest = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(), "Interest");
                var liabilityPenalty = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Penalty");
                // The Credit total is negated here, and the balance then subtracts the negated
                // value. A Credit total of -50 becomes 50 and lowers the balance by 50, while a
                // total of 50 becomes -50 and raises it by 50.
                var liabilityCredit = dataProvider.TotalLiability(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString(),"Credit") * -1M;
                // For example, a contribution of 500, an assessment of 3, interest of 10, a
                // penalty of 25 and a negated credit of 50 give 500 + 3 + 10 + 25 - 50 = 488.
                var liabilityBalance = liabilityContribution + liabilityAa + liabilityInterest + liabilityPenalty - liabilityCredit;
                var payments = dataProvider.TotalPaymentHistory(companyId, EparameterState, EFPCore.AtlasType.Unemployment.ToString());

                // Each company adds these fifteen entries in this fixed order, each keyed by
                // companyId. Counts and wage totals are queried by column name with the bare state
                // code.
                totals.Add(new EFPTotal("Total Employees", dataProvider.CountEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.EmployeeCount));
                totals.Add(new EFPTotal("Worked On 12th of Month 1", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th1"), companyId, TotalType.WorkedOn12th1));
                totals.Add(new EFPTotal("Worked On 12th of Month 2", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th2"), companyId, TotalType.WorkedOn12th2));
                totals.Add(new EFPTotal("Worked On 12th of Month 3", dataProvider.CountEmployeesForStateColumn(companyId, state, "WorkedOn12th3"), companyId, TotalType.WorkedOn12th3));
                totals.Add(new EFPTotal("Total Gross Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaWages"), companyId, TotalType.StateWagesEmployees));
                totals.Add(new EFPTotal("Non-Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlySutaExcessWages"), companyId, TotalType.StateWagesEmployeesExcess));
                totals.Add(new EFPTotal("Taxable Wages", dataProvider.TotalEmployeesForStateColumn(companyId, state, "QuarterlyTaxableWages"), companyId, TotalType.StateWagesEmployeesTaxable));
                totals.Add(new EFPTotal("Contribution Tax Rate", sutaTaxRate, companyId, TotalType.SUTATaxRate));
                totals.Add(new EFPTotal("Contribution Tax Due", liabilityContribution, companyId, TotalType.SUTATax));
                // Both assessment entries use TotalType.Undefined, so only their labels tell them
                // apart from each other.
                totals.Add(new EFPTotal("Administrative Assessment Tax Rate", adminAssessTaxRate, companyId, TotalType.Undefined));
                totals.Add(new EFPTotal("Administrative Assessment Due", liabilityAa, companyId, TotalType.Undefined));
                totals.Add(new EFPTotal("Interest", liabilityInterest, companyId, TotalType.Interest));
                totals.Add(new EFPTotal("Penalty", liabilityPenalty, companyId, TotalType.Penalty));
                totals.Add(new EFPTotal("Credit", liabilityCredit, companyId, TotalType.Credits));
                totals.Add(new EFPTotal("Total Amount Due", liabilityBalance, companyId, TotalType.NetTaxDue));

                // Runs once per company after its entries are added. It receives the computed
                // balance, the payment history total, the caller's error list and the company
                // name.
                EFPCore.ValidatePaymentsEqualLiabilities(liabilityBalance, payments, additionalErrors, companyName);
            }

            // Returns an empty list when the provider lists no Georgia companies; in that case
            // this method adds nothing to additionalErrors.
            return totals;
        }
    }
}
