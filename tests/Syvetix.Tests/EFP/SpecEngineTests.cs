/*
 * Checks the spec engine that turns an XML spec and a payroll XML into a fixed-width text e-file.
 * Each test passes a spec and an XmlDataProvider to EFileCreatorText.CreateEFile, decodes the
 * output as ASCII, and compares it along with the creator's FileName, Totals and Errors. The Run
 * helper covers the common path: it encodes the spec as UTF-8, reads the data file from the test
 * output's Data folder and discards the detail bytes. Each test can then check both the text and
 * the errors the creator collected.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Syvetix.EFP;
using Xunit;

namespace Syvetix.Tests.EFP
{
    public class SpecEngineTests
    {
        private static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        /// <summary>
        /// Returns the creator so callers can read Errors after the run; file receives the whole
        /// output, including the CRLF that ends each record.
        /// </summary>
        private static EFileCreatorText Run(string spec, out string file, string data = "w2-data.xml")
        {
            var creator = new EFileCreatorText();
            byte[] detail = null;
            file = Encoding.ASCII.GetString(creator.CreateEFile(Encoding.UTF8.GetBytes(spec), new XmlDataProvider(File.ReadAllBytes(DataFile(data))), ref detail));
            return creator;
        }

        [Fact]
        public void TextCreatorWritesTheW2FileDetailAndTotals()
        {
            var creator = new EFileCreatorText();
            byte[] detail = null;
            byte[] file = creator.CreateEFile(File.ReadAllBytes(DataFile(Path.Combine("StandIn", "specs", "w2-text.xml"))), new XmlDataProvider(File.ReadAllBytes(DataFile("w2-data.xml"))), ref detail);

            // Three employees over two companies: each RT line counts and sums only its own
            // company, e.g. 5000000 + 123456 = 5123456 for the first. RF carries the overall count
            // of 3.
            Assert.Equal(new[] {
                "RA123456789Acme Tools                    555-123-4567",
                "RE12-3456789Acme Tools                    ",
                "RW111-22-3333Lee                 Ann            00005000000",
                "RSNY111-22-333300003000000",
                "RSPA111-22-333300002000000",
                "RW222-33-4444Diaz                Bo             00000123456",
                "RSNY222-33-444400000123456",
                "RT0000002000000005123456",
                "RE98-7654321Beta Farms                    ",
                "RW333-44-5555Ng                  Cy             00000080000",
                "RSNJ333-44-555500000080000",
                "RT0000001000000000080000",
                "RF000000003", "" }, Encoding.ASCII.GetString(file).Split(new[] { "\r\n" }, StringSplitOptions.None));
            // The detail stream is tab-separated and drops the trailing padding that the
            // fixed-width lines keep.
            Assert.StartsWith("RA\t123456789\tAcme Tools\t555-123-4567\r\nRE\t12-3456789\tAcme Tools\r\n", Encoding.ASCII.GetString(detail));
            Assert.Equal("W2REPORT.txt", creator.FileName);
            Assert.Equal(3m, creator.Totals["Total Employees"]);
            // The state total is the first company's state rows in cents, 3000000 + 2000000 +
            // 123456 = 5123456, which is 51234.56.
            Assert.Equal(51234.56m, creator.Totals["[C1] Annual State Wages"]);
            Assert.Empty(creator.Errors);
        }

        [Fact]
        public void ArgumentsBindByNameWithDefaultsAndEnumsByName()
        {
            string file;
            var creator = Run("<Spec><SetDefaultSsnFormat>dashes</SetDefaultSsnFormat><Record>" +
                "<FormatSSN>123456789</FormatSSN><Field Length=\"4\" Align=\"Right\" Pad=\"0\">7</Field><Field>|</Field>" +
                "<FormatPhone Format=\"Parentheses\">5551234567</FormatPhone><Field Length=\"3\">abcdef</Field></Record></Spec>", out file);

            // Trace: the dashes format gives 123-45-6789, and the 4-wide right-aligned zero-padded
            // 7 gives 0007. Parentheses gives (555)123-4567, and the 3-wide field cuts abcdef to
            // abc.
            Assert.Equal("123-45-67890007|(555)123-4567abc\r\n", file);
            Assert.Empty(creator.Errors);
        }

        [Fact]
        public void InnerLoopsReadOuterRowsAndConditionsGateTheirChildren()
        {
            string file;
            Run("<Spec><ForEachCompany><ForEachEmployee>" +
                "<AnyGreaterThan GreaterThan=\"1000\"><Value1><Get>FederalWages</Get></Value1>" +
                "<Record><Field><Get>CompanyName</Get></Field><Field>:</Field><Field><Get>EmployeeID</Get></Field></Record>" +
                "</AnyGreaterThan></ForEachEmployee></ForEachCompany></Spec>", out file);

            // The company name is read from the outer company row inside the employee loop. The
            // second company's only employee, with 800.00 in wages, fails the condition and writes
            // nothing.
            Assert.Equal("Acme Tools:E1\r\nAcme Tools:E2\r\n", file);
        }

        [Fact]
        public void VariablesAreReadBeforeTheDataStack()
        {
            string file;
            Run("<Spec><ForEachSubmitter><SetVariable Name=\"CompanyName\">Renamed</SetVariable>" +
                "<Record><Get>CompanyName</Get></Record><Record><Get>EIN</Get></Record></ForEachSubmitter></Spec>", out file);

            // The variable shadows the submitter row's CompanyName, while EIN, which has no
            // variable, still falls through to the row.
            Assert.Equal("Renamed\r\n12-3456789\r\n", file);
        }

        [Fact]
        public void BadElementsAndArgumentsAreErrorsWithTheSpecLine()
        {
            string file;
            var creator = Run("<Spec>\n  <Recrod/>\n  <Record><FormatNumber>abc</FormatNumber></Record>\n  <Record>ok</Record>\n</Spec>", out file);

            // The misspelled element writes nothing, the record with the bad argument still ends
            // an empty line, and the good record follows.
            Assert.Equal("\r\nok\r\n", file);
            Assert.Equal(2, creator.Errors.Count);
            Assert.Contains("'Recrod' is not a method", creator.Errors[0].Message);
            Assert.EndsWith("(spec line 2, position 4)", creator.Errors[0].Message);
            Assert.Equal(EFPErrorType.FrameworkError, creator.Errors[1].ErrorType);
            Assert.Contains("'abc' of value is not a Decimal", creator.Errors[1].Message);
            Assert.EndsWith("(spec line 3, position 12)", creator.Errors[1].Message);
        }

        [Fact]
        public void ValidationMethodsReportBadAndMissingFields()
        {
            string file;
            var creator = Run("<Spec><ForEachCompany><ForEachEmployee><Record>" +
                "<ValidateRegEx RegEx=\"^\\d{9}$\" Text=\"{Get SSN}\">Bad SSN</ValidateRegEx>" +
                "<ValidateRegEx RegEx=\"\\S\" Text=\"{Get MiddleName}\">Missing middle name</ValidateRegEx>" +
                "</Record></ForEachEmployee></ForEachCompany></Spec>", out file);

            // Every employee lacks a middle name, but only the first employee's SSN fails the
            // nine-digit pattern. Each error carries the EmployeeID of the row being read.
            Assert.Equal(new[] { "Bad SSN E:E1", "Missing middle name E:E1", "Missing middle name E:E2", "Missing middle name E:E3" },
                creator.Errors.Select(e => e.Message + " E:" + e.EmployeeID));
        }
    }
}
