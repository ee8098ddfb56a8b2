/*
 * Calls EFPCore's static helpers and the Excel, PDF and parameter-script builders directly, all
 * reading one XmlDataProvider loaded from Data/efpcore-data.xml, with specs and scripts taken from
 * Data/StandIn. Outputs are read back with NPOI for the workbook and PdfSharp for the filled form,
 * and errors come back either in a list passed in or in each builder's Errors property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.XSSF.UserModel;
using PdfSharp.Pdf.IO;
using Syvetix.EFP;
using Xunit;

namespace Syvetix.Tests.EFP
{
    public class EFPCoreLocalTests
    {
        private static readonly string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
        /// <summary>
        /// Built once for the class and shared by every test.
        /// </summary>
        private static readonly IDataProvider provider = new XmlDataProvider(File.ReadAllBytes(Path.Combine(data, "efpcore-data.xml")));

        private static byte[] Spec(string name)
        {
            return File.ReadAllBytes(Path.Combine(data, "StandIn", "specs", name));
        }

        [Fact]
        public void PaymentTotalsAndTheCheckOfPaymentsAgainstLiabilities()
        {
            var errors = new List<EFPError>();
            // Totals are keyed by name; the payment total is the sum of the parts, 600 + 150 =
            // 750.
            var totals = EFPCore.GetPaymentTotals(provider, "US", "Withholding", new DateTime(2026, 1, 1), new DateTime(2026, 3, 31), null, errors, SourceWorkspaceType.GSC);

            Assert.Equal(600m, totals["Federal Income Tax"]);
            Assert.Equal(150m, totals["Medicare"]);
            Assert.Equal(750m, totals["Payment Amount"]);
            // Equal amounts add nothing to the list.
            EFPCore.ValidatePaymentsEqualLiabilities(900m, 900m, errors, "Acme Tools");
            Assert.Empty(errors);
            // The provider's total liability differs from the 750 paid, so exactly one
            // non-blocking PaymentLiabilityMismatch is added to the list that was still empty.
            EFPCore.ValidatePaymentsEqualLiabilities(provider.TotalLiability("C1", "US", "Withholding"), (decimal)totals["Payment Amount"], errors, "Acme Tools");
            Assert.Equal(EFPErrorSeverity.NonBlocking, errors.Single().Severity);
            Assert.Equal("PaymentLiabilityMismatch", errors.Single().AgencyErrorID);
        }

        [Fact]
        public void FrequencyStateCompanyAndPayrollColumns()
        {
            // The frequency comes from the span: three months is Quarterly, a whole year Annual, a
            // single month Monthly.
            Assert.Equal("Quarterly", EFPCore.GetFilingFrequencyFromReportingDates(new DateTime(2026, 1, 1), new DateTime(2026, 3, 31)));
            Assert.Equal("Annual", EFPCore.GetFilingFrequencyFromReportingDates(new DateTime(2026, 1, 1), new DateTime(2026, 12, 31)));
            Assert.Equal("Monthly", EFPCore.GetFilingFrequencyFromReportingDates(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31)));
            Assert.Equal("NY-44", EFPCore.GetStateCompany(provider, "C1", "NY")["StateW2ID"]);
            // A state with no company record gives null rather than throwing.
            Assert.Null(EFPCore.GetStateCompany(provider, "C1", "PA"));

            Assert.Empty(EFPCore.CheckPayrollColumns("C1", "Acme Tools", null, "Federal", provider, new List<string> { "FederalWages" }, false));
            // A state with no SUTA wage data gives one blocking NoPayrollData error when the last
            // argument is false.
            var noSuta = EFPCore.CheckPayrollColumns("C1", "Acme Tools", "NY", "State", provider, new List<string> { "QuarterlySutaWages" }, false).Single();
            Assert.Equal(EFPErrorSeverity.Blocking, noSuta.Severity);
            Assert.Equal(EFPValidationTypes.NoPayrollData, noSuta.ErrorID);
            // With the last argument true, the same missing data is reported as non-blocking.
            Assert.Equal(EFPErrorSeverity.NonBlocking, EFPCore.CheckPayrollColumns("C1", "Acme Tools", "NY", "State", provider, new List<string> { "QuarterlySutaWages" }, true).Single().Severity);
        }

        [Fact]
        public void TotalsThatTheUserApprovedMustComeAgainAndUtilizedFieldsAreListed()
        {
            // The first list is what was built and the second what was approved; matching totals
            // return quietly.
            EFPCore.CompareBuildTotalsVsApprovedTotals(new List<EFPTotal> { new EFPTotal("[C1] Total Employees", 2) }, new List<EFPTotal> { new EFPTotal("[C1] Total Employees", 2) });
            // A changed total throws a plain Exception whose message carries the built value in
            // brackets, here [2].
            var changed = Assert.Throws<Exception>(() => EFPCore.CompareBuildTotalsVsApprovedTotals(new List<EFPTotal> { new EFPTotal("[C1] Total Employees", 2) }, new List<EFPTotal> { new EFPTotal("[C1] Total Employees", 3) }));
            Assert.Contains("[2]", changed.Message);

            var fields = EFPCore.GetUtilizedFields(1, SubmissionType.Filing);
            Assert.Contains("SSN", fields["Employee"]);
            // The Employee entry lists SSN, while the Liability entry is null.
            Assert.Null(fields["Liability"]);
        }

        [Fact]
        public void ExcelCreatorWritesASheetPerCompanyWithTypedCells()
        {
            var creator = new EFileCreatorExcel();
            byte[] detail = null;
            // detail is passed by ref and comes back holding the tab-separated detail file built
            // beside the workbook.
            var workbook = new XSSFWorkbook(new MemoryStream(creator.CreateEFile(Spec("w2-excel.xml"), provider, ref detail)));

            Assert.Equal("W2LIST.xlsx", creator.FileName);
            var sheet = workbook.GetSheet("Acme Tools");
            // Row and cell indexes are zero-based, so row 1, cell 0 is the first data row's SSN.
            Assert.Equal("111-22-3333", sheet.GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal(51234.56, sheet.GetRow(3).GetCell(3).NumericCellValue);
            // The amount is stored as a number and shown through the "#,##0.00" format, not
            // written as text.
            Assert.Equal("#,##0.00", sheet.GetRow(3).GetCell(3).CellStyle.GetDataFormatString());
            // The detail file has a tab-separated line per employee, ending in CR LF.
            Assert.Contains("222-33-4444\tDiaz\tBo\t1234.56\r\n", Encoding.ASCII.GetString(detail));
            Assert.Empty(creator.Errors);
        }

        [Fact]
        public void PdfCreatorFillsTheTemplateFields()
        {
            var creator = new PdfCreator();
            // Import mode opens the built PDF just to read its form fields.
            var pdf = PdfReader.Open(new MemoryStream(creator.CreatePdf(Spec("w3-pdf.xml"), Spec("w3-template.pdf"), provider)), PdfDocumentOpenMode.Import);

            Assert.Equal("W3.pdf", creator.FileName);
            Assert.Equal(PdfCreator.PDFTypes.Form, creator.PDFType);
            // Trim removes the parentheses that a field value's string form can carry.
            Assert.Equal("Acme Tools", pdf.AcroForm.Fields["EmployerName"].Value.ToString().Trim('(', ')'));
            Assert.Equal("12-3456789", pdf.AcroForm.Fields["EmployerEIN"].Value.ToString().Trim('(', ')'));
            Assert.Empty(creator.Errors);
        }

        [Fact]
        public void ParameterScriptCollectsValuesAndReportsTheMissingRequiredOne()
        {
            var collector = new SubmissionParameterCollector();
            var script = File.ReadAllBytes(Path.Combine(data, "StandIn", "scripts", "w2-params.xml"));

            var parameters = collector.GetSubmissionParameterValues(script, "Filing", provider, "US", "W-2", false);

            // PIN comes back as a decimal, and the optional ContactEmail is null without raising
            // an error.
            Assert.Equal(12345m, parameters.Single(p => p.Name == "PIN").Value);
            Assert.Null(parameters.Single(p => p.Name == "ContactEmail").Value);
            // Only the required TaxYear, absent from the data, gives an error: exactly one
            // blocking validation error with a fixed message.
            var missing = collector.Errors.Single();
            Assert.Equal("The required field 'TaxYear' is missing.", missing.Message);
            Assert.Equal(EFPErrorType.ValidationError, missing.ErrorType);
            Assert.Equal(EFPErrorSeverity.Blocking, missing.Severity);
        }
    }
}
