/*
 * Hand-written payroll XML goes through XmlDataProvider into each validator or totaler, and the
 * tests compare the errors or totals that come back. Data fills a fragment's placeholders and
 * wraps it in a Payroll root. Liability builds one liability row. Validate gathers every company's
 * errors into one list, and Totals turns a totaler's results into a dictionary that Of reads by
 * name. Each expected figure below is worked out from the fragment's own values, so changing a
 * value in the XML means changing the expectation with it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Syvetix.EFP;
using Xunit;
using FilingInfo = Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingInfo;
using PaymentInfo = Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentInfo;

namespace Syvetix.Tests.EFP
{
    // Called as EFPCore calls them: validators once per company, totalers once per filing (totals
    // keyed "[CompanyID] Name"). No path here reaches the maker's EFP web service.
    public class ValidatorTotalerTests
    {
        /// <summary>
        /// These period bounds are given to every call: quarterly filings end at Q1End and annual
        /// ones at YearEnd. The local withholding test relies on this end date to choose the filing
        /// frequency.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 1, 1), Q1End = new DateTime(2026, 3, 31), YearEnd = new DateTime(2026, 12, 31);

        /// <summary>
        /// Opens the first company and leaves it open, so every fragment that starts with C1 must
        /// add its own closing Company tag.
        /// </summary>
        private const string C1 = "<Company CompanyID='C1'><CompanyName Value='Acme'/>";

        /// <summary>
        /// The fragment always goes through string.Format, even with no args, so a literal brace in
        /// it must be doubled; placeholders such as {0} take the args in order.
        /// </summary>
        private static IDataProvider Data(string xml, params object[] args)
        {
            return new XmlDataProvider(Encoding.UTF8.GetBytes("<Payroll>" + string.Format(xml, args) + "</Payroll>"));
        }

        /// <summary>
        /// Every liability is dated 2026-03-31, which falls inside both the quarterly and the
        /// annual period. The amount is an object so that W2Data can pass the text {1}, which Data
        /// fills in later.
        /// </summary>
        private static string Liability(string jurisdiction, string type, string subType, object amount)
        {
            return string.Format("<Liability Jurisdiction='{0}' Type='{1}' SubType='{2}' LiabilityDate='2026-03-31' LiabilityAmount='{3}'/>",
                jurisdiction, type, subType, amount);
        }

        private static List<EFPError> Validate(IEFPValidator validator, IDataProvider data, string atlasType, string jurisdiction, DateTime end,
            bool afterBuild, bool zeroWageRequired = false)
        {
            // Fails the test when the validator does not claim this submission type, atlas type
            // and jurisdiction, so a wrong pairing cannot pass as an empty error list.
            Assert.True(validator.SupportsSubmissionType(SubmissionType.Filing) && validator.SupportsAtlasType(atlasType) && validator.SupportsJurisdiction(jurisdiction));
            var fileInfo = new FilingInfo { Jurisdiction = jurisdiction, ZeroWageFilingRequired = zeroWageRequired };
            // Makes one call per company, with the CompanyID and CompanyName read from that
            // company's record; the workspace is always GO, and both numeric arguments are 1.
            return data.Companies.SelectMany(c => validator.Validate(data, SubmissionType.Filing, SourceWorkspaceType.GO, 1, atlasType, jurisdiction, 1,
                Start, end, (string)c["CompanyID"], (string)c["CompanyName"], c, fileInfo, new PaymentInfo(), afterBuild)).ToList();
        }

        /// <summary>
        /// Existing totals and liability checks start empty; a caller that passes its own errors
        /// list can inspect what the totaler adds to it.
        /// </summary>
        private static Dictionary<string, object> Totals(IEFPTotaler totaler, IDataProvider data, string jurisdiction, DateTime end,
            List<EFPError> errors = null, SourceWorkspaceType workspace = SourceWorkspaceType.GO)
        {
            // Keys look like "[C1] Total Employees". ToDictionary throws on a repeated key, so a
            // totaler that reports one name twice for a company fails here.
            return totaler.GetTotals(data, new FilingInfo { Jurisdiction = jurisdiction }, Start, end, new List<EFPTotal>(), errors ?? new List<EFPError>(),
                new List<LiabilityCheckInfo>(), workspace).ToDictionary(t => "[" + t.CompanyID + "] " + t.TotalName, t => t.Value);
        }

        private static object[] Of(Dictionary<string, object> totals, params string[] names)
        {
            // A name that starts with a bracket is used as given, as in "[C2] Total 941 Income Tax
            // Withheld"; any other name gets "[C1] " in front. A missing total throws
            // KeyNotFoundException.
            return names.Select(n => totals[n.StartsWith("[") ? n : "[C1] " + n]).ToArray();
        }

        // ---- Federal 94x

        // C3 has no Total941Wages, so neither the validator nor the totaler looks at it.
        private const string Nine4xData = C1 + @"<Total941Employees Value='3'/><Total941Wages Value='1000'/><Total941IncomeTaxWithheld Value='150'/>
            <FirstMonthLiability Value='40'/><TotalCobraRecipients Value='2'/></Company>
            <Company CompanyID='C2'><CompanyName Value='Beta'/><Total941Wages Value='500'/><Total941IncomeTaxWithheld Value='-25'/></Company>
            <Company CompanyID='C3'><CompanyName Value='Cee'/><Total941IncomeTaxWithheld Value='-1'/></Company>";

        [Fact]
        public void Fed941ValidatorWarnsOnlyOnTheNegativeAmount()
        {
            // Single fails when there is no error and when there is more than one; C1's amounts
            // are all non-negative, so the one error must be C2's -25.
            var error = Validate(new Fed941Validator(), Data(Nine4xData), "Withholding", "US", Q1End, false).Single();

            Assert.Equal(new[] { "C2", "Beta", "Total 941 Income Tax Withheld" }, new[] { error.CompanyID, error.FriendlyWho, error.DataColumn });
            Assert.Equal("Total 941 Income Tax Withheld can not have a negative value. Please verify all the information is correct.", error.Message);
        }

        [Fact]
        public void Nine41TotalerReadsTheCompanyFields()
        {
            var totals = Totals(new Nine41Totaler(), Data(Nine4xData), "US", Q1End);

            Assert.Equal(24, totals.Count);
            // The values are boxed, and a boxed int never equals a boxed decimal, so the expected
            // types matter: counts such as Total Employees must come back as int and money as
            // decimal. Month 2 Liability, which C1 lacks, must come back as 0m.
            Assert.Equal(new object[] { 3, 1000m, 40m, 0m, 2, -25m }, Of(totals, "Total Employees", "Total 941 Wages", "Month 1 Liability",
                "Month 2 Liability", "Cobra Recipients", "[C2] Total 941 Income Tax Withheld"));
        }

        /// <summary>
        /// Taxable FUTA wages are 50000 - 2000 - 30000 = 18000, the adjustment is CA's credit
        /// reduction of 54, and the quarter liabilities 42 + 30 + 36 (there is no third quarter)
        /// add up to the expected 108. Deposits of 100 leave 8 due, 120 overpay by 12, and 108
        /// leave nothing.
        /// </summary>
        [Theory]
        [InlineData(100, "Balance Due (Box 14)", 8)]
        [InlineData(120, "Overpayment (Box 15)", 12)]
        [InlineData(108, null, 0)]
        public void Nine40TotalerReportsBalanceDueOrOverpayment(int deposits, string balanceName, int balance)
        {
            var data = Data(C1 + @"<TotalPayments Value='50000'/><ExemptPayments Value='2000'/><PaymentsMoreThan7000 Value='30000'/>
                <QuarterFUTALiability1 Value='42'/><QuarterFUTALiability2 Value='30'/><QuarterFUTALiability4 Value='36'/><TotalDeposits Value='{0}'/>
                <Company940StateCreditReduction State='CA' CreditReduction='54'/></Company>", deposits);

            var totals = Totals(new Nine40Totaler(), data, "US", YearEnd);

            Assert.Equal(new object[] { 18000m, 54m, 108m },
                Of(totals, "Taxable Futa Wages (Box 7)", "Adjustments to Futa Tax (Box 9 + 10 + 11)", "Total Futa Tax Liability (Box 12,17)"));
            // When the balance is zero there is one total fewer, because neither Balance Due nor
            // Overpayment is reported.
            Assert.Equal(balanceName == null ? 11 : 12, totals.Count);
            if (balanceName != null)
                Assert.Equal((decimal)balance, totals["[C1] " + balanceName]);
        }

        // ---- W-2 and 1099

        private static readonly string W2Data = C1 + @"
            <Employee EmployeeID='E1'><SSN Value='111223333'/><FirstName Value='Ann'/><LastName Value='Lee'/>{0}<FederalWages Value='50000'/>
              <FederalTaxWithheld Value='5000'/><SocialSecurityTaxWithheld Value='3100'/><MedicareTaxWithheld Value='725'/></Employee>
            <Employee EmployeeID='E2'><SSN Value='000000000'/><FirstName Value='Bo'/><LastName Value='Diaz'/><FederalWages Value='0'/></Employee>"
            + Liability("US", "Withholding", "Federal Income Tax", "{1}") + Liability("US", "Withholding", "Social Security", 3100)
            + Liability("US", "Withholding", "Medicare", 725) + Liability("US", "Withholding", "Employer Social Security", 3100)
            + Liability("US", "Withholding", "Employer Medicare", 725)
            + "<PaymentHistory Jurisdiction='US' Type='Withholding' PaymentDate='2026-07-15' PaymentAmount='11000'/></Company>";

        /// <summary>
        /// In W2Data, the {0} slot takes E1's SSNVResult element and {1} takes the federal income
        /// tax liability. The employee liability is that tax plus 3100 Social Security and 725
        /// Medicare, which gives 8725 when the tax is 4900; the W-2s withhold 5000 + 3100 + 725 =
        /// 8825. Each case expects at most one error, so E2, with zero wages and no SSNVResult,
        /// must raise none.
        /// </summary>
        [Theory]
        [InlineData("<SSNVResult Value='1'/>", 5000, false, 3010, "SSN found invalid found during SSN Verification.")]
        [InlineData("", 5000, false, 3015, "Unable to obtain SSN Verification result.")]
        [InlineData("<SSNVResult Value='0'/>", 5000, true, 0, null)]
        [InlineData("<SSNVResult Value='0'/>", 4900, true, 3046, "The Annual Employee Tax Liability of {0:c} in your payroll system does not match the Annual Employee Tax Withheld of {1:c} on your W-2 forms.")]
        public void FedW2ValidatorChecksSsnResultsAndWithheldTotals(string ssnv, int federalTax, bool afterBuild, int errorID, string message)
        {
            var errors = Validate(new FedW2Validator(), Data(W2Data, ssnv, federalTax), "Annual Withholding", "US", YearEnd, afterBuild);

            Assert.Equal(errorID == 0 ? 0 : 1, errors.Count);
            if (errorID != 0)
                Assert.Equal(new object[] { errorID, string.Format(message, 8725m, 8825m) }, new object[] { errors[0].ErrorID, errors[0].Message });
            // The invalid-SSN error must name E1 and the employee's full name.
            if (errorID == 3010)
                Assert.Equal(new[] { "E1", "Ann Lee" }, new[] { errors[0].EmployeeID, errors[0].FriendlyWho });
        }

        [Theory]
        [InlineData(SourceWorkspaceType.GO, 14)]
        [InlineData(SourceWorkspaceType.DMF, 10)]
        public void W2TotalerAddsEmployerLiabilitiesUnlessDmf(SourceWorkspaceType workspace, int count)
        {
            // Here there is no SSNVResult and the federal tax is 5000. One employee is counted, so
            // E2 is left out, and 8825 is withheld. Outside DMF the liability also takes in the
            // employer's 3100 and 725: 5000 + 3100 + 725 + 3100 + 725 = 12650, set against the one
            // payment of 11000.
            var totals = Totals(new W2Totaler(), Data(W2Data, "", 5000), "US", YearEnd, null, workspace);

            Assert.Equal(count, totals.Count);
            Assert.Equal(new object[] { 1, 50000m, 8825m }, Of(totals, "Total Employees", "Federal Wages", "Total Annual Tax Withheld"));
            if (workspace != SourceWorkspaceType.DMF)
                Assert.Equal(new object[] { 12650m, 11000m }, Of(totals, "Total Annual Tax Liability", "Annual Withholding Payments Made"));
        }

        [Fact]
        public void Ten42SValidatorHasNoRulesSoAnythingPasses()
        {
            // Neither a missing SSN verification result, which gives FedW2Validator error 3015,
            // nor a -1 federal liability gives an error here.
            Assert.Empty(Validate(new Ten42SValidator(), Data(W2Data, "", -1), "1042-S", "US", YearEnd, false));
        }

        // ---- Information returns

        [Fact]
        public void VendorFormTotalersSumEachColumnUnderItsOwnNameAndType()
        {
            var data = Data(C1 + @"<Vendor VendorID='V1'><Form1098T><AmountsBilledForQualifiedTuitionAndExpenses Value='900'/></Form1098T>
                <FormW2G State='NY'><FederalIncomeTaxWithheld Value='250'/><StateTaxWithheld Value='40'/></FormW2G>
                <Form1099R State='NY'><EmployeeContributions Value='10'/><TotalEmployeeContributions Value='30'/></Form1099R></Vendor></Company>");
            // GetTotals is called directly rather than through Totals, because these checks need
            // TypeOfTotal, which the dictionary drops.
            Func<IEFPTotaler, List<EFPTotal>> totalsOf = totaler => totaler.GetTotals(data, new FilingInfo { Jurisdiction = "US" }, Start, YearEnd,
                new List<EFPTotal>(), new List<EFPError>(), new List<LiabilityCheckInfo>(), SourceWorkspaceType.GO);

            // The total's name is the element name with spaces between its words.
            Assert.Equal(900m, totalsOf(new Ten98TTotaler()).Single(t => t.TotalName == "Amounts Billed For Qualified Tuition And Expenses").Value);
            var w2g = totalsOf(new W2GTotaler());
            Assert.Equal(new object[] { 250m, 40m }, new[] { "Federal Income Tax Withheld", "State Tax Withheld" }.Select(n => w2g.Single(t => t.TotalName == n).Value));
            // Every W-2G and 1099-R total must carry its own TypeOfTotal, so columns with close
            // names, such as EmployeeContributions and TotalEmployeeContributions, stay apart.
            foreach (var totals in new[] { w2g, totalsOf(new Ten99RTotaler()) })
                Assert.Equal(totals.Count, totals.Select(t => t.TypeOfTotal).Distinct().Count());
        }

        // ---- State unemployment (no TX CompanyState, so StateUIValidator skips the wage base web service)

        [Theory]
        [InlineData("<QuarterlySutaWages Value='5000'/>", false, null)]
        [InlineData("", false, "Because the total wages equal zero, the jurisdiction does not require that you file the form at this time.")]
        [InlineData("", true, "Unable to find any payroll information that would apply to this filing, however this state (TX) requires the submission of a zero wage report.")]
        public void StateUIValidatorNeedsSutaWagesOrAZeroWageReport(string sutaWages, bool zeroWageRequired, string message)
        {
            // The employee's Suta element is empty unless the case gives QuarterlySutaWages; with
            // no wages, the expected message depends on whether FilingInfo marks a zero-wage
            // report as required.
            var data = Data(C1 + "<Employee EmployeeID='E1'><Suta State='TX'>{0}</Suta></Employee></Company>", sutaWages);

            var errors = Validate(new StateUIValidator(), data, "Unemployment", "US-TX", Q1End, false, zeroWageRequired);

            // When there is no error, the message is null; SingleOrDefault throws if the validator
            // reports more than one error.
            Assert.Equal(message, errors.SingleOrDefault()?.Message);
            // Without a required zero-wage report the error blocks the filing; when the report is
            // required, it does not.
            if (message != null)
                Assert.Equal(zeroWageRequired ? EFPErrorSeverity.NonBlocking : EFPErrorSeverity.Blocking, errors[0].Severity);
        }

        [Theory]
        [InlineData(355, false)]
        [InlineData(300, true)]
        public void PAUnemploymentTotalerChecksRemittanceAgainstPayments(int paid, bool mismatch)
        {
            // Total Employees must be 1, so E2, with zero wages, is not counted. Contributions due
            // are employer 300 plus employee 40, which is 340; the remittance adds interest 10 and
            // penalty 5, giving 355. The payment is dated 2026-04-20, after the quarter ends, and
            // still counts: paying 355 matches, while paying 300 gives the mismatch error.
            var data = Data(C1 + @"<CompanyState State='PA'><SutaTaxRate Value='0.0365'/></CompanyState>
                <Employee EmployeeID='E1'><Suta State='PA'><QuarterlySutaWages Value='8000'/><WorkedOn12th1 Value='true'/></Suta></Employee>
                <Employee EmployeeID='E2'><Suta State='PA'><QuarterlySutaWages Value='0'/></Suta></Employee>"
                + Liability("US-PA", "Unemployment", "Employer", 300) + Liability("US-PA", "Unemployment", "Employee", 40)
                + Liability("US-PA", "Unemployment", "Interest", 10) + Liability("US-PA", "Unemployment", "Penalty", 5)
                + "<PaymentHistory Jurisdiction='US-PA' Type='Unemployment' PaymentDate='2026-04-20' PaymentAmount='{0}'/></Company>", paid);
            // The totaler adds any payment mismatch to this list, which is checked afterwards.
            var errors = new List<EFPError>();

            var totals = Totals(new PAUnemploymentTotaler(), data, "US-PA", Q1End, errors);

            Assert.Equal(new object[] { 1, 1, 8000m, 0.0365m, 340m, 355m }, Of(totals, "Total Employees", "Worked On 12th of Month 1", "Gross Wages",
                "Employer's Tax Rate", "Total Contributions Due", "Total Remittance Due"));
            var expected = string.Format("The return that is being filed for Acme is reporting total liabilities in the amount of {0:c}, but it appears that the total payments made are {1:c}.", 355m, 300m);
            Assert.Equal(mismatch ? new[] { expected } : new string[0], errors.Select(e => e.Message));
        }

        [Fact]
        public void MNUnemploymentTotalerAddsTheAdditionalAssessmentToTheAmountDue()
        {
            // The amount due is employer 300 + workforce fee 10 + additional assessment 42 = 352,
            // which equals the payment made, so no error is expected.
            var data = Data(C1 + @"<CompanyState State='MN'><SutaTaxRate Value='0.01'/></CompanyState>"
                + Liability("US-MN", "Unemployment", "Employer", 300) + Liability("US-MN", "Unemployment", "Workforce Enhancement Fee", 10)
                + Liability("US-MN", "Unemployment", "Additional Assessment", 42)
                + "<PaymentHistory Jurisdiction='US-MN' Type='Unemployment' PaymentDate='2026-04-20' PaymentAmount='352'/></Company>");
            var errors = new List<EFPError>();

            var totals = Totals(new MN_UnemploymentTotaler(), data, "US-MN", Q1End, errors);

            Assert.Equal(new object[] { 42m, 352m }, Of(totals, "Additional Assessment Due", "Total Amount Due"));
            Assert.Empty(errors);
        }

        // ---- State withholding

        [Theory]
        [InlineData("12.50", false)]
        [InlineData("12.50", true)]
        [InlineData("-12.50", true)]
        public void StateWithholdingValidatorRejectsNegativeLiabilityAfterBuild(string amount, bool afterBuild)
        {
            // Of the three cases, only the negative liability after build expects an error.
            var data = Data(C1 + @"<CompanyState State='NY'/>
                <Employee EmployeeID='E1'><StateW2 State='NY'><QuarterlyStateWages Value='1000'/></StateW2></Employee>"
                + Liability("US-NY", "Withholding", "State Income Tax", amount) + "</Company>");

            var errors = Validate(new StateWithholdingFilingValidator(), data, "Withholding", "US-NY", Q1End, afterBuild);

            // Pattern 1 puts the minus sign before the currency symbol, so the expected text reads
            // like -$12.50 rather than being wrapped in parentheses.
            var format = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            format.CurrencyNegativePattern = 1;
            var message = string.Format("Your information contains a {0} liability on {1}.  There cannot be a negative state income tax liability amount on any single day.",
                (-12.50m).ToString("c", format), Q1End.ToShortDateString());
            // The error is reported against the LiabilityAmount column.
            Assert.Equal(amount.StartsWith("-") ? new[] { "LiabilityAmount " + message } : new string[0], errors.Select(e => e.DataColumn + " " + e.Message));
        }

        [Theory]
        [InlineData(450, "Balance Due", 50, 75)]
        [InlineData(600, "OverPayment (current year only)", 100, -75)]
        public void COWithholdingTotalerNetsPeriodPaymentsAgainstTax(int paid, string balanceName, int balance, int amountDue)
        {
            // A tax of 500 against 450 paid leaves a balance of 50, and with penalty 20 and
            // interest 5 the amount due is 75. Paying 600 overpays by 100, which gives -100 + 25 =
            // -75. The 999 payment, dated before Start, must not count toward Payments made.
            var data = Data(C1 + @"<CompanyState State='CO'/>"
                + Liability("US-CO", "Withholding", "State Income Tax", 500) + Liability("US-CO", "Withholding", "Penalty", 20)
                + Liability("US-CO", "Withholding", "Interest", 5)
                + @"<PaymentHistory Jurisdiction='US-CO' Type='Withholding' PaymentDate='2026-02-15' PaymentAmount='{0}'/>
                <PaymentHistory Jurisdiction='US-CO' Type='Withholding' PaymentDate='2025-12-15' PaymentAmount='999'/></Company>", paid);

            var totals = Totals(new CO_WithholdingTotaler(), data, "US-CO", Q1End);

            Assert.Equal(8, totals.Count);
            Assert.Equal(new object[] { 500m, (decimal)paid, (decimal)balance, (decimal)amountDue },
                Of(totals, "Colorado Income Tax Withheld This Quarter", "Payments made", balanceName, "Additional balance paid"));
        }

        // ---- Local

        [Theory]
        [InlineData(false, 3009)]
        [InlineData(true, 0)]
        public void LocalWithholdingValidatorNeedsWagesOfTheFilingFrequency(bool annual, int errorID)
        {
            // The employee has annual local wages only: the quarterly period ending at Q1End
            // expects error 3009, and the annual period ending at YearEnd expects none. With no
            // error, SingleOrDefault on the IDs gives 0.
            var data = Data(C1 + @"<Employee EmployeeID='E1'><StateW2 State='NY'>
                <LocalW2 LocalCode='US-NY-NYC'><AnnualLocalWages Value='5000'/></LocalW2></StateW2></Employee></Company>");

            var errors = Validate(new LocalWithholdingFilingValidator(), data, "Withholding", "US-NY-NYC", annual ? YearEnd : Q1End, false);

            Assert.Equal(errorID, errors.Select(e => e.ErrorID).SingleOrDefault());
        }

        [Fact]
        public void PAAct32ValidatorNeedsKnownWorksiteAndStreetAddress()
        {
            // E1 works at the declared worksite W1 and has a street address. E2's W9 is declared
            // nowhere and its address is a lowercase P.O. box, so both of E2's errors are
            // expected, in this order.
            var data = Data(C1 + @"<Worksite WorksiteID='W1' WorksiteName='Plant'/>
                <Employee EmployeeID='E1' WorksiteID='W1'><eAddress1 Value='1 Main St'/>
                  <StateW2 State='PA'><LocalW2 LocalCode='US-PA-Pittsburgh'/></StateW2></Employee>
                <Employee EmployeeID='E2' WorksiteID='W9'><eAddress1 Value='p.o. box 7'/>
                  <StateW2 State='PA'><LocalW2 LocalCode='US-PA-Pittsburgh'/></StateW2></Employee></Company>");

            var errors = Validate(new PAAct32LocalFilingValidator(), data, "Withholding", "US-PA-Pittsburgh", Q1End, false);

            Assert.Equal(new[] { "E2 WorksiteID An employee has not been assigned to a valid work location",
                "E2 eAddress1 This employee has a P.O. Box as an address which is not valid for Act32" }, errors.Select(e => e.EmployeeID + " " + e.DataColumn + " " + e.Message));
            // The same data after build expects no errors, so these checks belong to the
            // before-build pass.
            Assert.Empty(Validate(new PAAct32LocalFilingValidator(), data, "Withholding", "US-PA-Pittsburgh", Q1End, true));
        }
    }
}
