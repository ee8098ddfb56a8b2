/*
 * Drives the filer's entry points other than the e-file wizard, inside a data folder that the
 * shared fixture provides. The first test builds a filing and reports it submitted through a
 * one-page wizard. It then reads back the history that was written and checks the errors for a
 * missing history folder and a missing fi.dat. The second test runs a new build through the
 * StandAloneFiler form twice. It pumps the message loop until the results page shows totals, or
 * shows the error from a return file that has been deleted. The last test checks the HTML
 * instructions that the submitter factory writes for an already built folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Syvetix.GSUtils;
using Syvetix.Registration;
using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;
using Syvetix.WizardPages;
using Xunit;

namespace Syvetix.Tests.StandAloneFiler
{
    /// <summary>
    /// The StandAloneFiler's entry points besides the e-file wizard: history, new build.
    /// </summary>
    [Collection("stand-in")]
    public class CenterJobsTests
    {
        /// <summary>
        /// One registration shared by every filing, factory and entry point in this class.
        /// </summary>
        private static readonly RegistrationInfo registration = new RegistrationInfo { RegistrationKey = "TESTS", CompanyName = "Acme Tools", TheirCompanyName = "Acme Tools", ParentCompanyID = 7 };
        private readonly StandInFixture service;

        public CenterJobsTests(StandInFixture service)
        {
            this.service = service;
            // xUnit builds a new instance for each test, so this runs before every test.
            // CreateSubKey opens the key if it already exists, so the values are simply
            // overwritten and the paths the filer derives from them point into the fixture's
            // folder.
            var key = GeneralProperties.SyvetixRegistryKey.CreateSubKey("SyvetixCenter");
            key.SetValue("InstallPath", service.DataFolder);
            key.SetValue("DataPath", Path.Combine(service.DataFolder, "center-jobs"));
        }

        /// <summary>
        /// Wizard factory with FileSubmission as its only page. GetNext returns null, so navigation
        /// never leaves that page while the test looks for its row.
        /// </summary>
        private class SubmissionPage : Syvetix.WizardControl.WizardFactories.DefaultWizardFactory
        {
            public SubmissionPage(StandAloneFilerWizardState state) : base(state) { }
            public override WizardPage GetFirst() { return new FileSubmission(); }
            public override WizardPage GetNext(string id) { return null; }
        }

        [Fact]
        public void ASubmittedFilingLeavesTheHistoryThatRebuildAndHistoryRead()
        {
            // One website-upload option is enough for FileSubmission to list the filing. The input
            // XML is the copy in the test output's Data folder, which the decompressed history is
            // later compared against.
            var fi = new FilingInfo { SpecGroup = new SpecGroup("Suta", "Quarterly", "NY") { Name = "New York Quarterly Unemployment" }, InputXML = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "efile-payroll.xml"),
                RepDate = new DateTime(2026, 12, 31), ActualCompanyName = "Acme Tools", RegistrationInfo = registration,
                EFileOptions = new[] { new EFileOption(new Syvetix.StandAloneFiler.com.syvetix.www2.EFileOptionWS { SpecID = 42, Format = "WEBSITE UPLOAD" }) } };
            // The filing is built before its status is set to Complete and before the wizard ever
            // sees it.
            new FileBuilder(fi).Build(null);
            fi.Status = FilingStatus.Complete;
            var state = new StandAloneFilerWizardState { RegistrationInfo = registration };
            state.CompletedFilingInfos.Add(fi);
            using (var form = new Form())
            {
                var wizard = new Syvetix.WizardControl.WizardControl { Dock = DockStyle.Fill };
                form.Controls.Add(wizard);
                wizard.Init(new SubmissionPage(state));
                form.Show();
                // Lets the form lay out and the first page load before its controls are searched.
                Application.DoEvents();
                // Single throws unless there is exactly one holder and one row, so the page must
                // list exactly the one completed filing.
                PillBoxControl2 row = wizard.CurrentPage.Controls.OfType<PillBoxHolder>().Single().Controls.OfType<PillBoxControl2>().Single();
                // Reporting the submission as completed for that row is the step that leaves the
                // history read back below.
                wizard.SuccessfulSubmissionCompleted(row, "US-NY", "Suta", new DateTime(2026, 10, 1), fi.RepDate, "Filing", false);
            }

            // File names are appended straight onto OutputDirectory, so the value must already end
            // with a separator.
            string history = fi.OutputDirectory;
            using (FileStream file = File.OpenRead(history + "fi.dat"))
            {
                // fi.dat holds a BinaryFormatter image of the FilingInfo; a matching Name shows
                // that it round-trips.
                Assert.Equal(fi.Name, ((FilingInfo)new BinaryFormatter().Deserialize(file)).Name);
            }
            // xml.tmp is the compressed copy of the input XML, and decompressing it must give back
            // the same text.
            Crypto.DeCompRess(history + "xml.tmp", history + "again.xml");
            Assert.Equal(File.ReadAllText(fi.InputXML), File.ReadAllText(history + "again.xml"));

            // Appending "missing" names a folder that does not exist, which gives the first
            // message.
            Assert.Equal("The directory specified to view history from does not exist.  Unable to continue.",
                Assert.Throws<UserFriendlyException>(() => Syvetix.StandAloneFiler.StandAloneFiler.DisplaySubmissionWizardFrom(history + "missing", registration)).Message);
            // Without fi.dat the folder still exists, but RebuildFrom has nothing to rebuild the
            // filing from, which gives the second message.
            File.Delete(history + "fi.dat");
            Assert.Equal("Information required to view history could not be found.  Unable to continue.",
                Assert.Throws<UserFriendlyException>(() => Syvetix.StandAloneFiler.StandAloneFiler.RebuildFrom(history, registration)).Message);
        }

        [Fact]
        public void ANewBuildWritesItsFilesBesideTheXmlAndShowsItsTotalsOrItsErrors()
        {
            string folder = Directory.CreateDirectory(Path.Combine(service.DataFolder, "new-build")).FullName;
            string xml = Path.Combine(folder, "sc.xml");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "sc-payroll.xml"), xml);
            using (var saf = new Syvetix.StandAloneFiler.StandAloneFiler())
            {
                // InitForNewBuild takes the return XML, the filing's details, three dates and the
                // registration, and returns ProcessingBuild as the wizard's first page.
                Assert.IsType<ProcessingBuild>(saf.InitForNewBuild(xml, 10, "Filing", "US-SC", "Annual Withholding", "SC WH-1606", "SC Department of Revenue",
                    new DateTime(2027, 1, 31), new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), "Acme Tools", registration));
                saf.Show();
                DateTime until = DateTime.Now.AddSeconds(60);
                // Both conditions are checked, because Totals.txt can exist before the wizard
                // switches pages. After 60 seconds the assertion fails instead of looping forever.
                while (!File.Exists(Path.Combine(folder, "Totals.txt")) || !(saf.Controls.OfType<Syvetix.WizardControl.WizardControl>().Single().CurrentPage is ViewTotalsOrErrors))
                {
                    Assert.True(DateTime.Now < until, "the build did not end");
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                var totals = (ViewTotalsOrErrors)saf.Controls.OfType<Syvetix.WizardControl.WizardControl>().Single().CurrentPage;
                Assert.False(totals.ShowsErrors);
                Assert.Contains("Annual State Wages\t", File.ReadAllText(Path.Combine(folder, "Totals.txt")));
                Assert.Contains("SCW2.xml\t", File.ReadAllText(Path.Combine(folder, "BuiltFiles.txt")));

                // Errors.txt is tab-separated with a header row; this one data row has its message
                // in the fourth column.
                File.WriteAllText(Path.Combine(folder, "Errors.txt"), "Severity\tErrorType\tErrorID\tMessage\nError\tData\t1\tNo PIN\n");
                // Running setup again rereads the folder, so the page now finds Errors.txt and
                // switches to its error view.
                totals.WizSetupPage(NavigationDirection.Next);
                Assert.True(totals.ShowsErrors);
                // SubItems[3] is the message column from the Errors.txt row above.
                Assert.Equal("No PIN", totals.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single().SubItems[3].Text);
            }

            // A return file that is gone by the time the build starts is an error that the page shows.
            File.Delete(xml);
            using (var saf = new Syvetix.StandAloneFiler.StandAloneFiler())
            {
                saf.InitForNewBuild(xml, 10, "Filing", "US-SC", "Annual Withholding", "SC WH-1606", "SC Department of Revenue",
                    new DateTime(2027, 1, 31), new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), "Acme Tools", registration);
                saf.Show();
                DateTime until = DateTime.Now.AddSeconds(60);
                var wizard = saf.Controls.OfType<Syvetix.WizardControl.WizardControl>().Single();
                while (!(wizard.CurrentPage is ViewTotalsOrErrors))
                {
                    Assert.True(DateTime.Now < until, "the build did not end");
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                // A missing file reaches the page as an ordinary error row whose message begins
                // with the build-error prefix.
                Assert.StartsWith("Unexpected Build Error: Could not find file",
                    wizard.CurrentPage.Controls.OfType<ListView>().Single().Items[0].SubItems[3].Text);
            }
        }

        [Fact]
        public void ANewBuildsSubmissionShowsTheAgencysInstructionsInItsBrowser()
        {
            string folder = Directory.CreateDirectory(Path.Combine(service.DataFolder, "built")).FullName;
            // BuiltFiles.txt gives the factory one primary built file to submit from this folder.
            File.WriteAllText(Path.Combine(folder, "BuiltFiles.txt"), "FileName\tIsPrimary\nSCW2.xml\tTrue\n");
            var factory = new SubmitterWizardFactory("Annual Withholding", "US-SC", folder, registration, new DateTime(2026, 12, 31), "Filing", 10,
                "SC WH-1606 Annual Reconciliation", "SC Department of Revenue");
            var page = Assert.IsType<InstructionsWithSubmit>(factory.GetFirst());
            // The state is loaded before setup because the page builds its HTML from that state.
            page.WizLoadState(factory.GetState());
            page.WizSetupPage(NavigationDirection.Next);
            string text = ((WebBrowser)page.Controls.Find("wbHtmlInstructions", true).Single()).DocumentText;
            // The date is formatted with ToShortDateString, so the expected text follows the
            // current culture just as the page does.
            Assert.Equal("<HTML><P><b>You can submit your SC Annual Withholding using the SC Department of Revenue website.</b></P><P>Log in to MyDORWAY, choose Withholding, then File WH-1606 and upload your W-2 file for "
                + new DateTime(2026, 12, 31).ToShortDateString() + ".</P></HTML>", text);
        }
    }
}
