/*
 * Builds and submits Form 941 and 940 e-files through FileBuilder and the submitter wizard pages,
 * with the Form 94x and submission services served by the shared StandInFixture. Filing makes a
 * FilingInfo with one automatic e-file option, and Payroll writes edited copies of the Data
 * payroll into the fixture folder. Snapshot and Uploaded read back what the services stored: the
 * filing snapshot by its ID and the submission by its EFileID. Builds are checked through the
 * tot.tmp totals and the error log in the output folder. The wizard tests step pages either by
 * hand or through a shown form.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Syvetix.GSUtils;
using Syvetix.Registration;
using Syvetix.StandAloneFiler;
using Syvetix.Submitter.CommonPages;
using Syvetix.Submitter.S94x;
using Syvetix.WizardControl;
using Xunit;

namespace Syvetix.Tests.StandAloneFiler
{
    /// <summary>
    /// Forms 941 and 940 built from a payroll XML through the Form 94x service stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class Form94xTests
    {
        private static readonly string payroll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "94x-payroll.xml");
        private readonly StandInFixture service;

        public Form94xTests(StandInFixture service)
        {
            this.service = service;
            // Builds write under form94x-builds in the fixture folder, apart from the service's
            // own form94x snapshots.
            var key = GeneralProperties.SyvetixRegistryKey.CreateSubKey("SyvetixCenter");
            key.SetValue("InstallPath", service.DataFolder);
            key.SetValue("DataPath", Path.Combine(service.DataFolder, "form94x-builds"));
        }

        /// <summary>A 94x filing of the XML for a parent company of its own, so that no test finds another's snapshot.</summary>
        private static FilingInfo Filing(string subType, string inputXml, int parentCompanyID, DateTime repDate)
        {
            var registration = new RegistrationInfo { RegistrationKey = "TESTS", CompanyName = "Acme Tools", TheirCompanyName = "Acme Tools", TheirID = "ACME-01", ParentCompanyID = parentCompanyID, AccountingPackage = new AccountingPackage { Name = "Payroll XML" } };
            // The option's SpecID is 50 for a 941 and 51 for any other subtype. The same option is
            // both the only one offered and the selected one, so the builder has nothing to
            // choose.
            var option = new EFileOption(new Syvetix.StandAloneFiler.com.syvetix.www2.EFileOptionWS { SpecID = subType == "941" ? 50 : 51, Format = "IRS E-FILE AUTOMATIC", TaxType = "94x" });
            return new FilingInfo { SpecGroup = new SpecGroup("94x", subType, "US"), InputXML = inputXml, RepDate = repDate, ActualCompanyName = "Acme Tools",
                RegistrationInfo = registration, EFileOptions = new[] { option }, SelectedEFileOption = option };
        }

        private string Payroll(string name, Action<XElement> change)
        {
            XElement data = XElement.Load(payroll);
            // The edit is applied to a loaded copy, so the shared Data payroll stays as it is for
            // the other tests.
            change(data);
            string file = Path.Combine(service.DataFolder, name);
            data.Save(file);
            return file;
        }

        private string Snapshot(int id)
        {
            // Snapshots are XML files named by ID under the fixture's form94x/snapshots folder.
            return File.ReadAllText(Path.Combine(service.DataFolder, "form94x", "snapshots", id + ".xml"));
        }

        [Fact]
        public void A941IsBuiltFromTheServicesTotalsOfItsStrippedSnapshot()
        {
            FilingInfo fi = Filing("941", payroll, 941, new DateTime(2026, 12, 31));
            // Build writes tot.tmp into OutputDirectory, whose value ends with a separator, since
            // file names are appended to it directly.
            new FileBuilder(fi).Build(null);

            Assert.Equal(0, fi.ErrorCount);
            Assert.Equal(1, fi.TotalEmployees);
            XElement totals = XElement.Load(fi.OutputDirectory + "tot.tmp");
            Func<string, string> total = name => (string)totals.Elements("Total").Single(t => (string)t.Attribute("Name") == name).Attribute("Value");
            // Totals are stored as currency text for the current culture after passing through
            // ASCII, so a non-ASCII currency symbol becomes '?'. The expected values go through
            // the same round trip so that they compare equal.
            Func<decimal, string> asWritten = amount => Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(amount.ToString("c")));
            Assert.Equal(asWritten(5560m), total("(C1) Total Taxes"));
            Assert.Equal(asWritten(2480m), total("Social Security Tax"));
            Assert.Equal(asWritten(0m), total("Balance Due"));

            // The snapshot is looked up by parent company, TheirID, 12 and period end. In it the
            // company keeps Company941Info as its only element with children.
            XElement company = XElement.Parse(Snapshot(new XMLIntegration.Form94xServiceSpace.Form94xWebService().GetExistingFilingSnapshotID("", 941, "ACME-01", 12, fi.RepDate))).Element("Company");
            Assert.Equal(new[] { "Company941Info" }, company.Elements().Where(e => e.HasElements).Select(e => e.Name.LocalName));
            // Values supplied by the service, such as the name control code, are kept in the
            // snapshot.
            Assert.Equal("FAKE", (string)company.Element("BusinessNameControlCode").Attribute("Value"));
            Assert.Equal("0.124", (string)company.Element("Company941Info").Element("SocialSecurityTaxRate").Attribute("Value"));
        }

        [Fact]
        public void A940WithANegativeLineGetsTheServicesErrorInItsLog()
        {
            // A negative ExemptPayments becomes the only error, and the service's message is
            // logged under the filing's single error key.
            string input = Payroll("negative-940.xml", d => d.Descendants("ExemptPayments").Single().SetAttributeValue("Value", "-5.00"));
            FilingInfo fi = Filing("940", input, 940, new DateTime(2026, 12, 31));
            new FileBuilder(fi).Build(null);

            Assert.Equal(1, fi.ErrorCount);
            Assert.Contains("ExemptPayments: The amount can't be negative.", fi.Errors.Messages.Values.Cast<System.Collections.ArrayList>().Single().Cast<string>());
        }

        [Fact]
        public void ACorrectedRebuildLeavesThePreviousBuildsErrorsBehind()
        {
            FilingInfo fi = Filing("941", payroll, 943, new DateTime(2026, 6, 30));
            Directory.CreateDirectory(fi.OutputDirectory);
            // A log left by an earlier build, in the log's line format, holding one error on
            // Total941IncomeTaxWithheld.
            File.WriteAllText(fi.OutputDirectory + "log.tmp", "~Company[CompanyName:Acme Tools ,]\r\nError~The amount can't be negative.~Total941IncomeTaxWithheld\r\n\r\n");
            new FileBuilder(fi).Build(null);

            // The rebuild replaces that log, so the stale error is neither counted nor offered as
            // a messages file.
            Assert.Equal(0, fi.ErrorCount);
            Assert.Null(fi.GetMessagesFile());
        }

        [Fact]
        public void ASecondBuildOfThePeriodReusesTheSnapshotOrOverwritesItAsTheUserSays()
        {
            FilingInfo fi = Filing("941", payroll, 942, new DateTime(2026, 9, 30));
            // The first build stores a snapshot for the period, which is read back as the
            // baseline.
            new FileBuilder(fi).Build(null);
            string first = Snapshot(new XMLIntegration.Form94xServiceSpace.Form94xWebService().GetExistingFilingSnapshotID("", 942, "ACME-01", 12, fi.RepDate));

            fi.InputXML = Payroll("more-wages.xml", d => d.Descendants("Total941Wages").Single().SetAttributeValue("Value", "30000.00"));
            // Answering Yes keeps the existing snapshot, so the raised wages never reach it.
            SubmitterTests.Answer(DialogResult.Yes);
            new FileBuilder(fi).Build(null);
            int id = new XMLIntegration.Form94xServiceSpace.Form94xWebService().GetExistingFilingSnapshotID("", 942, "ACME-01", 12, fi.RepDate);
            Assert.Equal(first, Snapshot(id));

            // Answering No overwrites the same snapshot with the edited payroll and keeps its ID.
            SubmitterTests.Answer(DialogResult.No);
            new FileBuilder(fi).Build(null);
            Assert.Contains("30000.00", Snapshot(id));
            Assert.Equal(id, new XMLIntegration.Form94xServiceSpace.Form94xWebService().GetExistingFilingSnapshotID("", 942, "ACME-01", 12, fi.RepDate));
        }

        [Fact]
        public void WithoutTheServiceA941CannotBeBuilt()
        {
            FilingInfo fi = Filing("941", payroll, 943, new DateTime(2026, 12, 31));
            // With the service stopped, the build fails with a WebException instead of recording
            // an error on the filing.
            service.Stop();
            try
            {
                SubmitterTests.Answer(DialogResult.No);
                Assert.ThrowsAny<WebException>(() => new FileBuilder(fi).Build(null));
            }
            finally
            {
                // The fixture is restarted in finally so that later tests in the collection find
                // it running.
                service.Start();
                // The EFP service's client is kept for the process; the one that saw the service stop is dropped.
                typeof(Syvetix.EFP.EFPCommon.EFPWebService).GetField("_client", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            }
        }

        [Fact]
        public void The94xCreatorClaims941sAnd940sFrom2011AndHandsScheduleROrOldPeriodsToTheNativeEngine()
        {
            var creator = new EFP94xCreator();
            // 941s are claimed even for the earliest period tried, but 940s only for the later of
            // the two year-ends. intDLLCreator leaves a current 941 alone.
            Assert.True(creator.ClaimResponsibility(Filing("941", payroll, 944, new DateTime(2009, 3, 31))));
            Assert.True(creator.ClaimResponsibility(Filing("940", payroll, 944, new DateTime(2011, 12, 31))));
            Assert.False(creator.ClaimResponsibility(Filing("940", payroll, 944, new DateTime(2010, 12, 31))));
            Assert.False(new intDLLCreator().ClaimResponsibility(Filing("941", payroll, 944, new DateTime(2026, 12, 31))));

            // Adding a Client element with its EIN under the company makes this a Schedule R
            // filing.
            string withClient = Payroll("schedule-r.xml", d => d.Element("Company").Add(new XElement("Client", new XAttribute("ClientEIN", "98-7654321"), new XElement("ClientName", new XAttribute("Value", "Bay Clinic")))));
            FilingInfo fi = Filing("941", withClient, 944, new DateTime(2026, 12, 31));
            new FileBuilder(fi).Build(null);
            // This build's output is named MM50.txt and no snapshot is recorded, so the lookup
            // returns 0.
            Assert.Equal("MM50.txt", Path.GetFileName(fi.OutputFile));
            Assert.Equal(0, new XMLIntegration.Form94xServiceSpace.Form94xWebService().GetExistingFilingSnapshotID("", 944, "ACME-01", 12, fi.RepDate));
        }

        /// <summary>The submission wizard over the filing, as SubmitterWizard shows it, moved on to its page after ViewFilingInfo.</summary>
        private static Syvetix.WizardControl.WizardControl Submit(Form form, FilingInfo fi)
        {
            // The wizard is docked into a real form so its pages are created and laid out as on
            // screen.
            var wizard = new Syvetix.WizardControl.WizardControl { Dock = DockStyle.Fill };
            form.Controls.Add(wizard);
            wizard.Init(new SubmitterWizardFactory(fi, fi.RegistrationInfo));
            form.Show();
            // DoEvents runs the queued window messages after showing and after each click, so
            // CurrentPage reflects the page change.
            Application.DoEvents();
            wizard.ClickNextButton();
            Application.DoEvents();
            return wizard;
        }

        private static XElement Uploaded(StandInFixture service, string eFileID)
        {
            // Submissions are stored per EFileID under the fixture's peldarel/submissions folder.
            return XElement.Load(Path.Combine(service.DataFolder, "peldarel", "submissions", eFileID, "submission.xml"));
        }

        [Fact]
        public void ABuilt941IsSubmittedWithItsNameControlCodeAndItsStatusShown()
        {
            FilingInfo fi = Filing("941", payroll, 951, new DateTime(DateTime.Today.Year, 12, 31));
            new FileBuilder(fi).Build(null);
            using (var form = new Form())
            {
                var wizard = Submit(form, fi);
                var ncc = Assert.IsType<NCC>(wizard.CurrentPage);
                // The NCC page holds one text box per business inside nested panels, and this
                // filing has one business.
                ncc.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Panel>()).SelectMany(p => p.Controls.OfType<TextBox>()).Single().Text = "ACME";
                // Leaving NCC writes the code into the e-file; GenericSubmit then uploads the file
                // and sets EFileID.
                wizard.ClickNextButton();
                Application.DoEvents();
                Assert.IsType<GenericSubmit>(wizard.CurrentPage);
                Assert.False(string.IsNullOrEmpty(fi.EFileID));
                wizard.ClickNextButton();
                Application.DoEvents();
                var status = Assert.IsType<Status>(wizard.CurrentPage);
                // The status page shows the service's Received status as a label.
                Assert.Contains(status.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Label>()), l => l.Text == "Received");
            }
            // The upload is tagged with the form and its automatic format as its SubType.
            Assert.Equal("941 NEWAUTO", (string)Uploaded(service, fi.EFileID).Attribute("SubType"));
            // The code follows BusinessName1 in the indented output, whose line breaks use the
            // platform's NewLine.
            Assert.Contains("<BusinessName1>Acme Tools</BusinessName1>\r\n    <BusinessNameControl>ACME</BusinessNameControl>".Replace("\r\n", Environment.NewLine), File.ReadAllText(fi.OutputFile));
        }

        [Fact]
        public void GenericSubmitSendsATestFromTheMakersSiteAndStopsARepeatTheUserDeclines()
        {
            FilingInfo fi = Filing("941", payroll, 952, new DateTime(DateTime.Today.Year, 12, 31));
            Directory.CreateDirectory(fi.OutputDirectory);
            // The payroll copied into the output folder serves as the e-file, so the page can
            // submit without a build.
            File.Copy(payroll, fi.OutputDirectory + "941.xml", true);
            fi.OutputFileName = fi.OutputDirectory + "941.xml";
            // AtParks set to 1 marks the upload as a test; it is deleted in finally so later
            // submissions are normal.
            GeneralProperties.SyvetixRegistryKey.SetValue("AtParks", "1");
            try
            {
                var page = new GenericSubmit();
                var state = new Submitter94xWizardState { FilingInfo = fi, RegistrationInfo = fi.RegistrationInfo };
                page.WizLoadState(state);
                page.WizSetupPage(NavigationDirection.Next);
                // The page submits during its Next action and assigns EFileID.
                page.WizPerformPageAction(NavigationDirection.Next);
                Assert.Equal("true", (string)Uploaded(service, fi.EFileID).Attribute("Test"));
            }
            finally
            {
                GeneralProperties.SyvetixRegistryKey.DeleteValue("AtParks");
            }

            string first = fi.EFileID;
            var again = new GenericSubmit();
            again.WizLoadState(new Submitter94xWizardState { FilingInfo = fi, RegistrationInfo = fi.RegistrationInfo });
            again.WizSetupPage(NavigationDirection.Next);
            // The filing already has an EFileID, so the second submit asks first; No keeps the
            // first ID and shows the cancellation.
            SubmitterTests.Answer(DialogResult.No);
            again.WizPerformPageAction(NavigationDirection.Next);
            Assert.Equal(first, fi.EFileID);
            Assert.Contains(again.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Label>()), l => l.Text == "Submission cancelled.");
        }

        [Fact]
        public void NCCWritesEachCompanysCodeAfterItsNameInTheEFile()
        {
            FilingInfo fi = Filing("941", payroll, 953, new DateTime(2026, 12, 31));
            Directory.CreateDirectory(fi.OutputDirectory);
            // Two businesses, the second already carrying an old code.
            File.WriteAllText(fi.OutputDirectory + "941.xml", "<Return><Business><BusinessName1>Alpha</BusinessName1></Business><Business><BusinessName1>Beta</BusinessName1>" +
                "<BusinessNameControl>OLD</BusinessNameControl></Business></Return>");
            fi.OutputFileName = fi.OutputDirectory + "941.xml";
            var ncc = new NCC();
            ncc.WizLoadState(new Submitter94xWizardState { FilingInfo = fi, RegistrationInfo = fi.RegistrationInfo });
            ncc.WizSetupPage(NavigationDirection.Next);
            TextBox[] codes = ncc.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Panel>()).SelectMany(p => p.Controls.OfType<TextBox>()).ToArray();
            Assert.Equal(2, codes.Length);
            // Each text box is tagged with its business's name.
            codes.Single(c => (string)c.Tag == "Beta").Text = "BETA";
            // Leaving is refused while any business still has an empty code.
            Assert.False(ncc.WizLeavingPage(NavigationDirection.Next));
            codes.Single(c => (string)c.Tag == "Alpha").Text = "ALPH";
            Assert.True(ncc.WizLeavingPage(NavigationDirection.Next));

            // The missing code is inserted right after BusinessName1, and the old one is replaced
            // in place.
            Assert.Equal("<Return><Business><BusinessName1>Alpha</BusinessName1><BusinessNameControl>ALPH</BusinessNameControl></Business><Business><BusinessName1>Beta</BusinessName1>" +
                "<BusinessNameControl>BETA</BusinessNameControl></Business></Return>", File.ReadAllText(fi.OutputFile));
        }

        [Fact]
        public void XmlSourceIntegrationReadsValuesKeysAndTheSpecialElementsIntoTheirTables()
        {
            string input = Payroll("mapping.xml", d =>
            {
                XElement company = d.Element("Company");
                // A Schedule B day, a Box 12 amount whose code is padded with spaces, and a
                // vendor's 1099 box are added so that each special element gets mapped.
                company.Element("Company941Info").Add(new XElement("ScheduleB", new XAttribute("Month", "2"),
                    new XElement("DailyTaxLiability", new XAttribute("Day", "15"), new XAttribute("Value", "900.00"))));
                company.Elements("Employee").First().Add(new XElement("FederalW2", new XElement("Box12", new XElement("Amount", new XAttribute("Code", " DD "), new XAttribute("Value", "4100.00")))));
                company.Add(new XElement("Vendor", new XAttribute("VendorID", "V1"), new XElement("Form1099", new XAttribute("FormType", "MISC"),
                    new XElement("Box1099", new XAttribute("Number", "7"), new XAttribute("Value", "650.00")))));
            });
            var integration = new XmlSourceIntegration();
            // Init takes the input file list, and Extract fills the MagDataSet while reporting
            // through the progress bars and label.
            integration.Init(new[] { input });
            MagDataSet mds = integration.Extract(new ProgressBar(), new ProgressBar(), new Label());

            DataRow company = mds.CompanyInfoTable.Rows.Cast<DataRow>().Single();
            // Values arrive as strings, the submitter flag as "1", and every row carries its
            // company's ID.
            Assert.Equal(new object[] { "C1", "1", "Acme Tools" }, new[] { company["CompanyID"], company["IsSubmitter"], company["CompanyName"] });
            DataRow stateW2 = mds.EmployeeStateW2.Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "C1", "E1", "NY", "12000.00" }, new[] { stateW2["CompanyID"], stateW2["EmployeeID"], stateW2["State"], stateW2["QuarterlyStateWages"] });
            DataRow scheduleB = mds.Company941ScheduleB.Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "C1", "2", "15", "900.00" }, new[] { scheduleB["CompanyID"], scheduleB["Month"], scheduleB["Day"], scheduleB["DailyTaxLiability"] });
            // The trimmed Box 12 code, and likewise the 1099 box number, is appended to the column
            // name.
            Assert.Equal("4100.00", mds.Tables["EmployeeFederalW2Info"].Rows[0]["Box12DD"]);
            Assert.Equal("650.00", mds.Tables["Vendor1099Info"].Rows[0]["Box7"]);
            // The credit reduction row comes from the payroll itself, with a zero reduction.
            DataRow reduction = mds.Company940StateCreditReductions.Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "C1", "NY", "14000.00", "0.00" }, new[] { reduction["CompanyID"], reduction["State"], reduction["FutaTaxableWages"], reduction["CreditReduction"] });

            string exported = Path.Combine(service.DataFolder, "mapping-export.xml");
            // Exporting and reading the export back gives the same row count in every table, so
            // the export round-trips through the same integration.
            mds.XMLExport(exported);
            integration = new XmlSourceIntegration();
            integration.Init(new[] { exported });
            MagDataSet again = integration.Extract(new ProgressBar(), new ProgressBar(), new Label());
            Assert.Equal(mds.Tables.Cast<DataTable>().Select(t => t.Rows.Count), again.Tables.Cast<DataTable>().Select(t => t.Rows.Count));
            Assert.Equal("900.00", again.Company941ScheduleB.Rows[0]["DailyTaxLiability"]);
        }
    }
}
