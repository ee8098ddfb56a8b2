using System;
using System.IO;
using System.Linq;
using System.Text;
using Syvetix.EFP;
using Xunit;

namespace Syvetix.Tests.EFP
{
    /// <summary>
    /// EFPCore's jobs through the real client (EFPWebService.Client) and the EFP service stand-in,
    /// on the South Carolina annual withholding filing (atlas 10) and its payment (atlas 20).
    /// </summary>
    [Collection("stand-in")]
    public class EFPServiceTests
    {
        /// <summary>
        /// The range covers a whole year, matching the annual filing.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 1, 1), End = new DateTime(2026, 12, 31);
        private static readonly string payroll = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "sc-payroll.xml"));

        private static IDataProvider Payroll(string from = null, string to = null)
        {
            // With no arguments the text is used as read; otherwise every occurrence of from is
            // replaced by to before parsing.
            return new XmlDataProvider(Encoding.UTF8.GetBytes(from == null ? payroll : payroll.Replace(from, to)));
        }

        [Fact]
        public void ValidateForSelfSubmitChecksAndBuildsTheFiling()
        {
            var result = EFPCore.ValidateForSelfSubmit(Payroll(), SubmissionType.Filing, 10, Start, End, SourceWorkspaceType.GSC);

            Assert.Empty(result.Errors);
            // Validation alone already yields totals, here 80000 in annual state wages.
            Assert.Equal(80000m, result.Totals.Single(t => t.TotalName == "Annual State Wages").Value);
        }

        [Fact]
        public void BuildForSelfSubmitWritesTheTextExcelAndPdfFiles()
        {
            var result = EFPCore.BuildForSelfSubmit(Payroll(), SubmissionType.Filing, 10, Start, End, SourceWorkspaceType.GSC);

            // The order is fixed: the XML filing, the workbook, its detail file, then the PDF; the
            // indexes below rely on it.
            Assert.Equal(new[] { "SCW2.xml", "W2LIST.xlsx", "detail_W2LIST.tab", "W3.pdf" }, result.Files.Select(f => f.FileName));
            // The SSN loses its dashes and amounts keep two decimals.
            Assert.Contains("<Employee SSN=\"222334444\" Wages=\"30000.00\" Withheld=\"900.00\"/>", Encoding.ASCII.GetString(result.Files[0].FileBytes));
            Assert.Equal("Form", result.Files[3].FileType);
            // Comparing as objects checks the types too: the employee count is an int and the rest
            // are decimals, so 2m in place of 2 would fail.
            Assert.Equal(new object[] { 2, 80000m, 3000m, 3000m }, result.Totals.Select(t => t.Value));
            Assert.Empty(result.Errors);
        }

        [Fact]
        public void TheXsdCheckReportsAFileThatBreaksTheSchema()
        {
            // Dropping one digit leaves an eight-digit SSN, 22334444, which the schema check
            // rejects with one blocking error quoting the value.
            var result = EFPCore.BuildForSelfSubmit(Payroll("222-33-4444", "22-33-4444"), SubmissionType.Filing, 10, Start, End, SourceWorkspaceType.GSC);

            Assert.Contains("The value '22334444' is invalid", result.Errors.Single().Message);
            Assert.Equal(EFPErrorSeverity.Blocking, result.Errors.Single().Severity);
        }

        [Fact]
        public void ValidateBuildAndSubmitForEFPStoresTheSubmission()
        {
            var data = Payroll();
            Assert.Empty(EFPCore.ValidateForEFPSubmit(data, SubmissionType.Filing, 10, Start, End, End, 7, "C1", SourceWorkspaceType.GSC).Errors);
            var build = EFPCore.BuildForEFPSubmit(data, SubmissionType.Filing, 10, Start, End, End, 7, "C1", SourceWorkspaceType.GSC);
            // The PIN comes from the EParameter in the payroll data, 4321.
            Assert.Equal(4321m, build.SubmissionParameters.Single(p => p.Name == "PIN").Value);

            string id = EFPCore.SubmitForEFP(build, SubmissionType.Filing, 10, Start, End, End, End.AddMonths(1), 7, "C1", "Acme Tools", 3, SourceWorkspaceType.GSC, 11, 12);

            // The same submission is found both by its ID and by its lookup values: parent
            // company, company, workspace, the two numbers, type, atlas and end date.
            Assert.Equal(SubmissionStatus.Built, EFPCore.GetSubmissionStatus(id));
            Assert.Equal(SubmissionStatus.Built, EFPCore.GetSubmissionStatus(7, "C1", SourceWorkspaceType.GSC, 11, 12, SubmissionType.Filing, 10, End));
            Assert.True(EFPCore.CancelSubmission(id, "duplicate"));
            // Cancelling succeeds once; a second cancel of the same ID returns false.
            Assert.False(EFPCore.CancelSubmission(id, "again"));
            Assert.Equal(SubmissionStatus.Cancelled, EFPCore.GetSubmissionStatus(id));
            // An unknown ID gives NoResult rather than throwing.
            Assert.Equal(SubmissionStatus.NoResult, EFPCore.GetSubmissionStatus("EFP-999999"));
        }

        [Fact]
        public void BuildAndSubmitBuildsWhatWasApprovedAndRefusesChangedTotals()
        {
            var data = Payroll();
            Assert.Empty(EFPCore.ValidateForEFPBuildAndSubmit(data, SubmissionType.Filing, 10, Start, End, End, 7, 3, "C1", SourceWorkspaceType.GO, 21, 22, End.AddMonths(1)).Errors);
            bool waiting;
            int spouse;
            // Approval returns the submission ID and sets the out values, here false and 20.
            string id = EFPCore.ApproveForEFPBuildAndSubmit(SubmissionType.Filing, 10, SourceWorkspaceType.GO, 21, 22, End, Start, End, null, "tests", "host", data, out waiting, out spouse);
            Assert.Equal(SubmissionStatus.Approved, EFPCore.GetSubmissionStatus(id));
            Assert.Equal(20, spouse);
            Assert.False(waiting);

            // Raising one employee's wages from 30000 to 31000 makes the Annual State Wages total
            // differ from the approved one, so the build throws and names that total.
            var changed = Assert.Throws<Exception>(() => EFPCore.BuildForEFPBuildAndSubmit(id, Payroll("30000.00\"/><AnnualStateTaxWithheld", "31000.00\"/><AnnualStateTaxWithheld"), SourceWorkspaceType.GO));
            Assert.Contains("'Annual State Wages'", changed.Message);
            // Unchanged data rebuilds the four files and moves the status from Approved to Built.
            Assert.Equal(4, EFPCore.BuildForEFPBuildAndSubmit(id, data, SourceWorkspaceType.GO).Files.Count);
            Assert.Equal(SubmissionStatus.Built, EFPCore.GetSubmissionStatus(id));
        }

        [Fact]
        public void AMissingRequiredSubmissionParameterStopsTheSubmission()
        {
            // Removing the PIN parameter makes validation throw ArgumentNullException naming it,
            // instead of adding a validation error.
            var missing = Assert.Throws<ArgumentNullException>(() => EFPCore.ValidateForEFPSubmit(Payroll("<EParameter Name=\"PIN\" DataType=\"numeric\" Value=\"4321\"/>", ""),
                SubmissionType.Filing, 10, Start, End, End, 7, "C1", SourceWorkspaceType.GSC));
            Assert.Equal("PIN", missing.ParamName);
        }

        [Fact]
        public void AtlasIDsOfFilingsAndPayments()
        {
            Assert.Equal(10, EFPCore.GetAtlasID(SubmissionType.Filing, "US-SC", "Annual Withholding", null));
            Assert.Equal(20, EFPCore.GetAtlasID(SubmissionType.Payment, "US-SC", "Withholding", null));
            // An unknown state gives -2 rather than an atlas ID.
            Assert.Equal(-2, EFPCore.GetAtlasID(SubmissionType.Filing, "US-ZZ", "W-2", null));
        }

        [Fact]
        public void ABlockingValidationErrorStopsBeforeTheBuildAndANonBlockingOneDoesNot()
        {
            // An empty payroll has no submitter company, so there is exactly one blocking error
            // and no totals, since the build never runs.
            var blocked = EFPCore.ValidateForSelfSubmit(new XmlDataProvider(Encoding.UTF8.GetBytes("<Payroll/>")), SubmissionType.Filing, 10, Start, End, SourceWorkspaceType.GSC);
            Assert.Equal("There was no submitter company found for this filing.", blocked.Errors.Single().Message);
            Assert.Equal(EFPErrorSeverity.Blocking, blocked.Errors.Single().Severity);
            Assert.Empty(blocked.Totals);

            // Cutting one payment from 1500 to 1000 brings the payments made to 2500, below the
            // 3000 liability.
            var shortPaid = EFPCore.ValidateForSelfSubmit(Payroll("PaymentDate=\"2026-12-30\" PaymentAmount=\"1500.00\"", "PaymentDate=\"2026-12-30\" PaymentAmount=\"1000.00\""),
                SubmissionType.Filing, 10, Start, End, SourceWorkspaceType.GSC);
            var mismatch = shortPaid.Errors.Single();
            // The mismatch is non-blocking, so the totals are still built.
            Assert.Equal(EFPErrorSeverity.NonBlocking, mismatch.Severity);
            Assert.Equal("PaymentLiabilityMismatch", mismatch.AgencyErrorID);
            Assert.Equal(2500m, shortPaid.Totals.Single(t => t.TotalName == "Annual State Payments Made").Value);
        }

        [Fact]
        public void APaymentIsBuiltFromThePaymentSpecWithPaymentTotals()
        {
            var result = EFPCore.BuildForSelfSubmit(Payroll(), SubmissionType.Payment, 20, Start, End, SourceWorkspaceType.GSC);

            // The payment file is a single CR LF line, built from the payment spec of atlas 20,
            // and its Payment Amount total is 3000.
            Assert.Equal("PY12345678900000300000\r\n", Encoding.ASCII.GetString(result.Files.Single(f => f.FileName == "SCPAY.txt").FileBytes));
            Assert.Equal(3000m, result.Totals.Single(t => t.TotalName == "Payment Amount").Value);
        }
    }
}
