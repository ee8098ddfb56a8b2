/*
 * Turns each company row from the data provider into a fixed set of labelled unemployment-return
 * totals. Payment, liability and deposit figures come straight from the row, while taxable wages,
 * total liability, adjustments and either a balance due or an overpayment are derived here. The
 * three Supports methods and Priority describe which filings the class matches, and GetTotals does
 * the work; the class has no fields, so nothing carries over between calls.
 */
using System;
using System.Collections.Generic;
using Syvetix.EFP.EFPCommon.EnterpriseFilingProcessorDataSetSpace;
using Syvetix.EFP;
using Syvetix.EFP.EFPCommon.EFPWebServiceSpace;

namespace Syvetix.EFP
{
    public class Nine40Totaler: IEFPTotaler
    {
        /// <summary>
        /// True only for SubmissionType.Submission; every other value of the enum returns false.
        /// </summary>
        public bool SupportsSubmissionType(SubmissionType submissionType)
        {
            if (submissionType == SubmissionType.Submission)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exact, case-sensitive string match; null or any other spelling returns false.
        /// </summary>
        public bool SupportsAtlasType(string atlasType)
        {
            if (atlasType == "Unemployment")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts only the jurisdiction code "US", again with case-sensitive equality.
        /// </summary>
        public bool SupportsJurisdiction(string jurisdiction)
        {
            if (jurisdiction == "US")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Constant 1 for every instance, the same value each totaler in this set returns.
        /// </summary>
        public int Priority
        {
            get
            {
                return 1;
            }
        }

        public List<EFPTotal> GetTotals(IDataProvider dataProvider, FilingInfo eFiling, DateTime reportingPeriodStart, DateTime reportingPeriodEnd,
            List<EFPTotal> totalsFromCreator = null, List<EFPError> additionalErrors = null, List<LiabilityCheckInfo> liabilitiesToVerify = null, SourceWorkspaceType sourceWorkspaceType = SourceWorkspaceType.Edit)
        {
            // Totals for all companies go into one flat list, each tagged with its company ID, so
            // entries from different companies are told apart by that ID rather than by position.
            List<EFPTotal> totals = new List<EFPTotal>();

            foreach (Dictionary<string, object> row in dataProvider.Companies)
            {
                // The ID is read before the TotalPayments check, so a row without a CompanyID key
                // throws from the dictionary indexer even when it would otherwise be skipped.
                string companyId = (string)row["CompanyID"];

                // Rows lacking a TotalPayments key add nothing at all, not even zero totals.
                if (row.ContainsKey("TotalPayments"))
                {
                    decimal totalPayments = row.GetDecimal("TotalPayments");
                    decimal exemptPayments = row.GetDecimal("ExemptPayments");
                    decimal paymentsMoreThan7000 = row.GetDecimal("PaymentsMoreThan7000");
                    // Taxable wages are total payments less the over-limit and exempt amounts;
                    // e.g. 50000 total, 30000 over the limit and 5000 exempt give 15000.
                    decimal taxableFUTAWages = totalPayments - (paymentsMoreThan7000 + exemptPayments);
                    decimal qtr1LiabilityAmount = row.GetDecimal("QuarterFUTALiability1");
                    decimal qtr2LiabilityAmount = row.GetDecimal("QuarterFUTALiability2");
                    decimal qtr3LiabilityAmount = row.GetDecimal("QuarterFUTALiability3");
                    decimal qtr4LiabilityAmount = row.GetDecimal("QuarterFUTALiability4");
                    // The total liability is the sum of the four quarterly liabilities, not a
                    // separately stored figure, so it always agrees with the quarter totals added
                    // below.
                    decimal originalFutaTaxAmount = qtr1LiabilityAmount + qtr2LiabilityAmount + qtr3LiabilityAmount + qtr4LiabilityAmount;
                    decimal depositAmount = row.GetDecimal("TotalDeposits");
                    // Both differences are computed every time; the comparison further down
                    // decides which, if either, is emitted.
                    decimal totalBalanceDue = originalFutaTaxAmount - depositAmount;
                    decimal totalOverpayment = depositAmount - originalFutaTaxAmount;
                    decimal futaTaxAllIncrease = row.GetDecimal("FUTATaxAllIncrease");
                    decimal futaTaxSomeIncrease = row.GetDecimal("FUTATaxSomeIncrease");
                    // Credit reduction comes from a provider lookup for this company rather than
                    // from the row.
                    decimal creditReduction = dataProvider.Total940StateCreditReductionColumn(companyId, "CreditReduction");
                    decimal totalAdjustments = futaTaxAllIncrease + futaTaxSomeIncrease + creditReduction;

                    totals.Add(new EFPTotal("Total Payments (Box 3)", totalPayments, companyId, TotalType.Empty_64));
                    totals.Add(new EFPTotal("Exempt Payments (Box 4)", exemptPayments, companyId, TotalType.Empty_65));
                    totals.Add(new EFPTotal("Payments Over Wage Limit (Box 5)", paymentsMoreThan7000, companyId, TotalType.Empty_66));
                    totals.Add(new EFPTotal("Taxable Futa Wages (Box 7)", taxableFUTAWages, companyId, TotalType.Empty_67));
                    totals.Add(new EFPTotal("Adjustments to Futa Tax (Box 9 + 10 + 11)", totalAdjustments, companyId, TotalType.Empty_68));
                    totals.Add(new EFPTotal("Quarter 1 Futa Tax Liability (Box 16a)", qtr1LiabilityAmount, companyId, TotalType.Empty_69));
                    totals.Add(new EFPTotal("Quarter 2 Futa Tax Liability (Box 16b)", qtr2LiabilityAmount, companyId, TotalType.Empty_70));
                    totals.Add(new EFPTotal("Quarter 3 Futa Tax Liability (Box 16c)", qtr3LiabilityAmount, companyId, TotalType.Empty_71));
                    totals.Add(new EFPTotal("Quarter 4 Futa Tax Liability (Box 16d)", qtr4LiabilityAmount, companyId, TotalType.Empty_72));
                    totals.Add(new EFPTotal("Total Futa Tax Liability (Box 12,17)", originalFutaTaxAmount, companyId, TotalType.Empty_73));
                    totals.Add(new EFPTotal("Total Futa Deposits (Box 13)", depositAmount, companyId, TotalType.Empty_74));

                    // One of balance due or overpayment is added when they differ, and neither
                    // when liability equals deposits; e.g. quarters 100+200+150+50 = 500 against
                    // 420 deposited adds a balance due of 80, while 600 deposited adds an
                    // overpayment of 100.
                    if(originalFutaTaxAmount > depositAmount)
                    {
                        totals.Add(new EFPTotal("Balance Due (Box 14)", totalBalanceDue, companyId, TotalType.Empty_75));
                    }
                    else if (depositAmount > originalFutaTaxAmount)
                    {
                        totals.Add(new EFPTotal("Overpayment (Box 15)", totalOverpayment, companyId, TotalType.Empty_76));
                    }
                }
            }

            return totals;
        }
    }
}
