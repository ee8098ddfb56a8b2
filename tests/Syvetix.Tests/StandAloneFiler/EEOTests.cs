/*
 * Builds EEO-1 survey files end to end through FileBuilder and checks the fixed-width records it
 * writes. Each test edits a copy of the Data survey XML and saves it into a temporary folder that
 * the registry's InstallPath and DataPath point at. It then builds a FilingInfo from that copy and
 * reads the output back line by line. The Cells helper slices one job class's counts out of a
 * record, and Employee makes extra employee elements for those edits.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syvetix.GSUtils;
using Syvetix.Registration;
using Syvetix.StandAloneFiler;
using Xunit;

namespace Syvetix.Tests.StandAloneFiler
{
    /// <summary>
    /// The EEO-1 survey file built from an EEO export as the e-file wizard builds it.
    /// </summary>
    public class EEOTests : IDisposable
    {
        private static readonly string survey = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "eeo-survey.xml");
        /// <summary>
        /// A new GUID per instance gives each test its own folder, since xUnit constructs the class
        /// once per test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "eeo-" + Guid.NewGuid().ToString("N"));

        public EEOTests()
        {
            Directory.CreateDirectory(folder);
            // The builder locates its install and data folders through these registry values, so
            // both point at the temporary folder.
            var key = GeneralProperties.SyvetixRegistryKey.CreateSubKey("SyvetixCenter");
            key.SetValue("InstallPath", folder);
            key.SetValue("DataPath", folder);
        }

        public void Dispose()
        {
            // Removes the folder recursively, along with everything the build wrote into it.
            Directory.Delete(folder, true);
        }

        private FilingInfo Build(Action<XElement> change)
        {
            XElement data = XElement.Load(survey);
            // The change is applied to the loaded copy before saving, so the Data file itself is
            // not modified.
            change(data);
            string input = Path.Combine(folder, "eeo.xml");
            data.Save(input);
            var fi = new FilingInfo { SpecGroup = new SpecGroup("EEO", "Annual", "US"), InputXML = input, RepDate = new DateTime(2026, 9, 30), ActualCompanyName = "The Acme Co.",
                RegistrationInfo = new RegistrationInfo { RegistrationKey = "TESTS", TheirCompanyName = "Acme Tools", ParentCompanyID = 7 } };
            // Build fills OutputFile, TotalEmployees, ErrorCount and Errors on the same FilingInfo
            // that the tests then read.
            new FileBuilder(fi).Build(null);
            return fi;
        }

        /// <summary>A job class's fourteen race-sex cells and its total, in a survey record.</summary>
        private static string[] Cells(string record, int jobClass)
        {
            // Each job class block is 91 characters: fourteen 6-digit cells and then a 7-digit
            // total. For job class 6 the block starts at 309 + 546 = 855 with its total at 939.
            // Job class 10 starts at 1219, and its total ends at 1310, the full record length.
            int at = 309 + jobClass * 91;
            return Enumerable.Range(0, 14).Select(i => record.Substring(at + i * 6, 6)).Concat(new[] { record.Substring(at + 84, 7) }).ToArray();
        }

        private static XElement Employee(string id, string ethnicity, string gender, string jobClass, string location)
        {
            // A null ethnicity gives a null child, which XElement ignores, so the employee has no
            // Ethnicity element at all.
            return new XElement("Employee", new XAttribute("EmployeeID", id), new XElement("FirstName", new XAttribute("Value", id)), new XElement("LastName", new XAttribute("Value", "Doe")),
                ethnicity == null ? null : new XElement("Ethnicity", new XAttribute("Value", ethnicity)), new XElement("Gender", new XAttribute("Value", gender)),
                new XElement("JobClass", new XAttribute("Value", jobClass)), new XElement("LocationID", new XAttribute("Value", location)), new XElement("HireDate", new XAttribute("Value", "2020-01-01")));
        }

        [Fact]
        public void TheSurveyHasTheCompanyTheHeadquartersAndEachEstablishmentWithTheirCounts()
        {
            FilingInfo fi = Build(d => { });
            // The company name's trailing period followed by the .txt extension gives the double
            // dot.
            Assert.Equal("EEO Survey for The Acme Co..txt", Path.GetFileName(fi.OutputFile));
            string[] records = File.ReadAllLines(fi.OutputFile);
            // The build writes one record each for the company, its headquarters and the other
            // establishment, and they differ in the eighth character.
            Assert.Equal(new[] { "A1234562", "A1234563", "A1234568" }, records.Select(r => r.Substring(0, 8)));
            Assert.All(records, r => Assert.Equal(1310, r.Length));
            // The name field is 35 characters from offset 15, upper-cased, without punctuation and
            // with the leading article moved to the end.
            Assert.Equal("ACME CO THE", records[0].Substring(15, 35).Trim());
            Assert.Equal("ACME PLANT", records[2].Substring(15, 35).Trim());

            // Operatives at the plant: a Black man and a White woman (the plant's laborer was hired after the period).
            string[] operatives = Cells(records[2], 6);
            Assert.Equal(new[] { "000001", "000001", "0000002" }, new[] { operatives[3], operatives[8], operatives[14] });
            // The other twelve race-sex cells of the block are zero.
            Assert.Equal(12, operatives.Count(c => c == "000000"));
            string[] companyTotals = Cells(records[0], 10);
            // The last block holds the totals: four employees in the company, two of them at the
            // headquarters.
            Assert.Equal("0000004", companyTotals[14]);
            Assert.Equal("0000002", Cells(records[1], 10)[14]);
            Assert.Equal(4, fi.TotalEmployees);
            Assert.Equal(0, fi.ErrorCount);
        }

        [Fact]
        public void TheStatusIsSingleForOneEstablishmentAndByHeadcountOrFirstFilingForTheOthers()
        {
            // With the single-filer flag set, exactly one record is written.
            FilingInfo single = Build(d => d.Descendants("EEOSingleFilerIndicator").Single().SetAttributeValue("Value", "true"));
            Assert.Equal("A1234561", File.ReadAllLines(single.OutputFile).Single().Substring(0, 8));

            FilingInfo large = Build(d =>
            {
                // Fifty more operatives at the plant and a first-time worksite produce a fourth
                // record, and all four eighth-character codes are checked.
                d.Descendants("Employees").Single().Add(Enumerable.Range(0, 50).Select(i => Employee("P" + i, "White", "M", "Operatives", "PLANT")));
                d.Descendants("Worksites").Single().Add(new XElement("Worksite", new XAttribute("WorksiteID", "NEW"), new XElement("wCompanyName", new XAttribute("Value", "Acme Depot")),
                    new XElement("wFirstTime", new XAttribute("Value", "true"))));
            });
            Assert.Equal(new[] { "2", "3", "4", "9" }, File.ReadAllLines(large.OutputFile).Select(r => r.Substring(7, 1)));
        }

        [Fact]
        public void APrimaryLocationThatNamesNoWorksiteMakesTheFirstWorksiteTheHeadquarters()
        {
            // A primary location that names no worksite raises no error; the first worksite takes
            // the headquarters record and its two employees.
            FilingInfo fi = Build(d => d.Descendants("EEOPrimaryLocationID").Single().SetAttributeValue("Value", "nowhere"));
            Assert.Equal(0, fi.ErrorCount);
            string[] records = File.ReadAllLines(fi.OutputFile);
            Assert.Equal("ACME HEAD OFFICE", records[1].Substring(15, 35).Trim());
            Assert.Equal("0000002", Cells(records[1], 10)[14]);
        }

        [Fact]
        public void AnEmployeeWithoutEthnicityOrLocationAndAMissingContactAreTheSurveysErrors()
        {
            // The added employee has no Ethnicity element and names an unknown location; each
            // problem is a separate error under the employee's key.
            FilingInfo fi = Build(d => d.Descendants("Employees").Single().Add(Employee("X1", null, "F", "SalesWorkers", "NOWHERE")));
            Assert.Equal(2, fi.ErrorCount);
            string[] errors = ((ArrayList)fi.Errors.Messages["Employee (ID: X1)"]).Cast<string>().ToArray();
            Assert.Contains(errors, e => e.Contains("has an Ethnic Origin of 'N/A'"));
            Assert.Contains(errors, e => e.Contains("does not have a valid location"));

            // Removing every ContactName element leaves one General error that names the company.
            FilingInfo noContact = Build(d => d.Descendants("ContactName").Remove());
            Assert.Equal(1, noContact.ErrorCount);
            Assert.Equal("The Contact Name must be filled in for The Acme Co.", ((ArrayList)noContact.Errors.Messages["General"]).Cast<string>().Single());
        }
    }
}
