/*
 * Runs the submission wizard over filings that FileBuilder has built, hosting the WizardControl in
 * a real Form and pressing Next from the test, while the fixture's service takes automatic
 * uploads. Helpers build a New York quarterly SUTA filing, show the wizard, advance it a page at a
 * time, and answer modal boxes through a timer that ticks inside the modal loop. Other tests call
 * the submitters' GetNext and IsSupported directly on a state object, checking page routing by
 * format, history, registration key and attached forms. The last tests cover the repeat and
 * past-due prompt and how per-employee build errors land on the filing.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Syvetix.Diskette;
using Syvetix.GSUtils;
using Syvetix.Registration;
using Syvetix.StandAloneFiler;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using VerifyContactInfo = Syvetix.Submitter.CommonPages.VerifyContactInfo;
using Syvetix.WizardControl;
using Syvetix.WizardPages;
using Xunit;

namespace Syvetix.Tests.StandAloneFiler
{
    /// <summary>
    /// The submission wizard over a built filing, its pages driven from the test in a window as
    /// SubmitterWizard shows them, with the service stand-in taking the uploads.
    /// </summary>
    [Collection("stand-in")]
    public class SubmitterTests
    {
        private static readonly string payroll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "efile-payroll.xml");
        private static readonly RegistrationInfo registration = new RegistrationInfo { RegistrationKey = "TESTS", CompanyName = "Acme Tools", TheirCompanyName = "Acme Tools", ParentCompanyID = 7 };
        private readonly StandInFixture service;

        public SubmitterTests(StandInFixture service)
        {
            this.service = service;
            // Runs before every test and points the filer's install and data paths into the
            // fixture's folder.
            var key = GeneralProperties.SyvetixRegistryKey.CreateSubKey("SyvetixCenter");
            key.SetValue("InstallPath", service.DataFolder);
            key.SetValue("DataPath", Path.Combine(service.DataFolder, "submitter"));
        }

        /// <summary>
        /// Every option shares spec 42 and the NY quarterly Suta group. ElementAtOrDefault leaves
        /// Instructions1 and Instructions2 null when fewer instructions are passed, so Option("CD")
        /// carries none.
        /// </summary>
        private static EFileOption Option(string format, params string[] instructions)
        {
            return new EFileOption(new EFileOptionWS { SpecID = 42, Format = format, TaxType = "Suta", SubType = "Quarterly", JurisdictionAbbr = "NY",
                Instructions1 = instructions.ElementAtOrDefault(0), Instructions2 = instructions.ElementAtOrDefault(1) });
        }

        /// <summary>The New York SUTA filing of the payroll XML, built by the native engine.</summary>
        private static FilingInfo BuiltSuta(string inputXml, params EFileOption[] options)
        {
            // FirstOrDefault selects the first option passed, or none when no option is passed.
            var fi = new FilingInfo { SpecGroup = new SpecGroup("Suta", "Quarterly", "NY"), InputXML = inputXml, RepDate = DateTime.Today,
                ActualCompanyName = "Acme Tools", RegistrationInfo = registration, EFileOptions = options, SelectedEFileOption = options.FirstOrDefault() };
            // Contact details are set before the build; the automatic test later finds this email
            // on the upload.
            fi.ContactInfo = new ContactInfo { Name = "Ann Lee", Phone = "5551234567", Email = "ann@acme.example" };
            new FileBuilder(fi).Build(null);
            return fi;
        }

        private static Syvetix.WizardControl.WizardControl Show(Form form, FilingInfo fi)
        {
            var wizard = new Syvetix.WizardControl.WizardControl { Dock = DockStyle.Fill };
            form.Controls.Add(wizard);
            wizard.Init(new SubmitterWizardFactory(fi, registration));
            form.Show();
            Application.DoEvents();
            return wizard;
        }

        private static void Next(Syvetix.WizardControl.WizardControl wizard)
        {
            // DoEvents lets the page change and its setup finish before the test inspects
            // CurrentPage.
            wizard.ClickNextButton();
            Application.DoEvents();
        }

        /// <summary>Answers the next message box that the code shows.</summary>
        internal static void Answer(DialogResult answer)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // Forms opened with ShowDialog report Modal as true; setting their DialogResult
                // closes them.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (box != null)
                {
                    timer.Stop();
                    box.DialogResult = answer;
                }
            };
            timer.Start();
        }

        [Fact]
        public void ManualSubmissionShowsTheAgencysStepsAndFinishesTheFiling()
        {
            // The second instruction holds a display/url placeholder. The page shows only its
            // display text, and numbers each instruction.
            FilingInfo fi = BuiltSuta(payroll, Option("WEBSITE UPLOAD", "Save a copy of your file.", "Log in to {display=\"the employer site\" url=\"https://labor.ny.example\"} and upload it."));
            bool? completed = null;
            // completed stays null until the event fires, so the Assert.True below fails if the
            // event is never raised.
            fi.SubmissionCompleteEvent += success => completed = success;
            using (var form = new Form())
            {
                var wizard = Show(form, fi);
                Assert.IsType<ViewFilingInfo>(wizard.CurrentPage);
                Next(wizard);
                var instructions = Assert.IsType<Instructions>(wizard.CurrentPage);
                string text = instructions.Controls.OfType<RichTextBoxEx>().Single().Text;
                Assert.Contains("1) Save a copy of your file.", text);
                Assert.Contains("2) Log in to the employer site and upload it.", text);

                // Queued before Next because the final Next opens a confirmation box that would
                // otherwise block the test.
                Answer(DialogResult.Yes);
                Next(wizard);
                Assert.True(completed);
            }
        }

        [Fact]
        public void APennsylvaniaLocalFilingsManualInstructionsAreWrittenIntoTheBrowser()
        {
            var submitter = new InternetSubmitter();
            var state = (InternetSubmitterWizardState)submitter.GetState();
            // This instruction is HTML containing @@ReportingDate, which the page replaces with
            // RepDate in short-date form and writes into its browser rather than a text box.
            state.FilingInfo = new FilingInfo { SpecGroup = new SpecGroup("LocalW2", "Quarterly", "US-PA-Berkheimer"), RepDate = new DateTime(2026, 12, 31),
                EFileOptions = new[] { new EFileOption(new EFileOptionWS { SpecID = 41, Format = "WEBSITE UPLOAD", TaxType = "LocalW2", SubType = "Quarterly",
                    JurisdictionAbbr = "US-PA-Berkheimer", Instructions1 = "<P>Upload your file for the quarter ending @@ReportingDate.</P>" }) } };
            state.FilingInfo.SelectedEFileOption = state.FilingInfo.EFileOptions[0];
            // With a manual website option selected, the page after FilingOption is Instructions.
            var page = Assert.IsType<Instructions>(submitter.GetNext("FilingOption"));
            page.WizLoadState(state);
            page.WizSetupPage(NavigationDirection.Next);
            Assert.Equal("<HTML><P>Upload your file for the quarter ending " + new DateTime(2026, 12, 31).ToShortDateString() + ".</P></HTML>",
                ((WebBrowser)page.Controls.Find("wbHtmlInstructions", true).Single()).DocumentText);
        }

        [Fact]
        public void AutomaticSubmissionAsksTheUploadsValuesUploadsTheFileAndConfirmsItsEFileID()
        {
            FilingInfo fi = BuiltSuta(payroll, Option("WEBSITE UPLOAD AUTOMATIC"));
            using (var form = new Form())
            {
                var wizard = Show(form, fi);
                Next(wizard);
                var login = Assert.IsType<LoginInfoSUTA>(wizard.CurrentPage);
                // Every text box inside every LoginParameter gets the same value, which is why
                // both the user and password parameters checked below carry it.
                foreach (TextBox value in login.Controls.OfType<LoginParameter>().SelectMany(p => p.Controls.OfType<TextBox>()))
                {
                    value.Text = "acme77";
                }
                Next(wizard);
                Assert.IsType<VerifyContactInfo>(wizard.CurrentPage);
                Next(wizard);
                Assert.IsType<SubmitFile>(wizard.CurrentPage);
                Next(wizard);
                Assert.IsType<ConfirmationAutomatic>(wizard.CurrentPage);
            }

            // The fixture's service stores each upload in a folder named after the filing's
            // EFileID.
            string uploaded = Path.Combine(service.DataFolder, "peldarel", "submissions", fi.EFileID);
            // The uploaded return must match the built output file exactly.
            Assert.Equal(File.ReadAllText(fi.OutputFile), File.ReadAllText(Path.Combine(uploaded, "return.txt")));
            XElement submission = XElement.Load(Path.Combine(uploaded, "submission.xml"));
            Assert.Equal("ann@acme.example", (string)submission.Attribute("ContactEmail"));
            Assert.Equal("Received", (string)submission.Attribute("Status"));
            // WebAutomater.xml, written beside the output, records each login parameter and a
            // Submit parameter of 0, in this order.
            Assert.Equal(new[] { "@UserID=acme77", "@Password=acme77", "@Submit=0" },
                XElement.Load(fi.OutputDirectory + "WebAutomater.xml").Descendants("Parameter").Select(p => (string)p.Attribute("Variable") + "=" + (string)p.Attribute("Value")));
        }

        [Fact]
        public void ANewHireReportsLoginPageAsksWhatTheXmlLacksAndStaysUntilItIsFilled()
        {
            var submitter = new InternetSubmitter();
            var state = (InternetSubmitterWizardState)submitter.GetState();
            var option = new EFileOption(new EFileOptionWS { SpecID = 70, Format = "WEBSITE UPLOAD AUTOMATIC", TaxType = "NewHire", SubType = "Monthly", JurisdictionAbbr = "NY" });
            state.FilingInfo = new FilingInfo { SpecGroup = new SpecGroup("NewHire", "Monthly", "NY") { JurisdictionName = "New York" }, InputXML = payroll, RegistrationInfo = registration,
                EFileOptions = new[] { option }, SelectedEFileOption = option };
            // A NewHire automatic option routes FilingOption to LoginInformation rather than the
            // SUTA login page.
            var page = Assert.IsType<LoginInformation>(submitter.GetNext("FilingOption"));
            using (var form = new Form())
            {
                // The page is hosted in a shown form because WinForms reports Visible as false for
                // any control whose parent is not shown, and the checks below filter on Visible.
                form.Controls.Add(page);
                form.Show();
                page.WizLoadState(state);
                page.WizSetupPage(NavigationDirection.Next);
                // Only the lbField labels that stay visible are the ones the page asks for, here
                // two.
                Assert.Equal(new[] { "Login ID", "Password" }, page.Controls.OfType<Label>().Where(l => l.Visible && l.Name.StartsWith("lbField")).Select(l => l.Text).OrderBy(t => t));
                TextBox[] fields = page.Controls.OfType<TextBox>().Where(t => t.Visible).ToArray();
                Assert.Equal(2, fields.Length);

                fields[0].Text = "quill77";
                // Leaving with an empty field opens a box and returns false, so an answer is
                // queued first.
                Answer(DialogResult.OK);
                Assert.False(page.WizLeavingPage(NavigationDirection.Next));
                fields[1].Text = "s3cret";
                Assert.True(page.WizLeavingPage(NavigationDirection.Next));
                // NhInputValues holds the two typed values plus one more that the page had without
                // asking, which is why only two fields were shown.
                Assert.Equal(new[] { "12-3456789", "quill77", "s3cret" }, state.NhInputValues.Values.Cast<string>().OrderBy(v => v));
            }
        }

        [Fact]
        public void MediaSubmissionBurnsTheFileOntoTheCDAndGivesItsLabels()
        {
            // The relative cd-burner folder resolves against the current directory, and the saved
            // media is later looked for there.
            Directory.SetCurrentDirectory(service.DataFolder);
            string disc = Directory.CreateDirectory("cd-burner").FullName;
            // Two media options make the wizard show ChooseMedia before SaveMedia.
            FilingInfo fi = BuiltSuta(payroll, Option("CD"), Option("Diskette"));
            // The media labels are filled first, and the agency name is then set on the selected
            // option, where the label page shows it.
            FileBuilder.FillMediaLabel(fi);
            fi.SelectedEFileOption.AgencyInfo.Name = "New York State Department of Labor";
            bool? completed = null;
            fi.SubmissionCompleteEvent += success => completed = success;
            using (var form = new Form())
            {
                var wizard = Show(form, fi);
                Next(wizard);
                Assert.IsType<ChooseMedia>(wizard.CurrentPage);
                Next(wizard);
                var save = Assert.IsType<SaveMedia>(wizard.CurrentPage);
                // Save opens a box, so its answer is queued before the click.
                Answer(DialogResult.OK);
                save.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                Next(wizard);
                var label = Assert.IsType<LabelPage>(wizard.CurrentPage);
                Assert.Equal(new[] { "Acme Tools", "New York State Department of Labor" },
                    label.Controls.OfType<RichTextBox>().Select(r => r.Text.Split('\r', '\n')[0]).OrderBy(l => l));
                Next(wizard);
                Assert.IsType<DiskDone>(wizard.CurrentPage);
                Next(wizard);
            }
            // The saved media is the output file copied under the same name into the burner
            // folder.
            Assert.Equal(File.ReadAllText(fi.OutputFile), File.ReadAllText(Path.Combine(disc, Path.GetFileName(fi.OutputFile))));
            Assert.True(completed);
        }

        [Fact]
        public void DisketteSubmitterTakesMediaFormatsAndAsksTheMediaOnlyWhenThereIsAChoice()
        {
            var submitter = new DisketteSubmitter();
            // Formats are matched without surrounding spaces or case, so " cd " is accepted.
            Assert.True(submitter.IsSupported(Option(" cd ")));
            Assert.True(submitter.IsSupported(Option("Multiple Diskettes")));
            Assert.False(submitter.IsSupported(Option("WEBSITE UPLOAD")));

            var state = (DisktetteSubmitterWizState)submitter.GetState();
            state.FilingInfo = new FilingInfo { EFileOptions = new[] { Option("CD"), Option("Diskette") } };
            // With two options the user must pick one first, so ChooseMedia comes next.
            Assert.IsType<ChooseMedia>(submitter.GetNext("ViewFilingInfo"));
            state.FilingInfo.EFileOptions = new[] { Option("Diskette") };
            state.FilingInfo.SelectedEFileOption = state.FilingInfo.EFileOptions[0];
            // With one option the chooser is skipped and mediatype is taken from the selected
            // option.
            Assert.IsType<SaveMedia>(submitter.GetNext("ViewFilingInfo"));
            Assert.Equal("Diskette", state.mediatype);
            state.FilingInfo.SelectedEFileOption = Option("MULTIPLE DISKETTES");
            submitter.GetNext("ViewFilingInfo");
            // "MULTIPLE DISKETTES" is kept as given, while " cd " becomes "CD".
            Assert.Equal("MULTIPLE DISKETTES", state.mediatype);
            state.FilingInfo.SelectedEFileOption = Option(" cd ");
            submitter.GetNext("ViewFilingInfo");
            Assert.Equal("CD", state.mediatype);
            Assert.IsType<LabelPage>(submitter.GetNext("SaveMedia"));
            Assert.IsType<DiskDone>(submitter.GetNext("LabelPage"));
            // A transmittal form adds a TransForm page between LabelPage and DiskDone.
            state.FilingInfo.TransmittalFormInfos = new ArrayList { new TransmittalFormInfo { Name = "UI-3/40" } };
            Assert.IsType<TransForm>(submitter.GetNext("LabelPage"));
            Assert.IsType<DiskDone>(submitter.GetNext("TransForm"));
        }

        [Fact]
        public void InternetSubmitterTakesWebsiteEmailAndFtpFormatsButNot94xOrCaliforniaAutomatic()
        {
            var submitter = new InternetSubmitter();
            Func<string, string, string, bool> supported = (format, taxType, jurisdiction) =>
                submitter.IsSupported(new EFileOption(new EFileOptionWS { SpecID = 42, Format = format, TaxType = taxType, JurisdictionAbbr = jurisdiction }));
            Assert.True(supported("WEBSITE UPLOAD AUTOMATIC", "Suta", "NY"));
            Assert.True(supported(" Email ", "W2", "SC"));
            Assert.True(supported("FTP", "NewHire", "NY"));
            Assert.False(supported("DISKETTE", "Suta", "NY"));
            // 94x and 1099 are refused even as manual uploads, while California is refused here
            // only in its automatic format.
            Assert.False(supported("WEBSITE UPLOAD", "94x", "US"));
            Assert.False(supported("WEBSITE UPLOAD AUTOMATIC", "Suta", "CA"));
            Assert.False(supported("WEBSITE UPLOAD", "1099", "US"));
            // A null option returns false rather than throwing.
            Assert.False(submitter.IsSupported(null));
        }

        [Fact]
        public void InternetSubmitterChoosesTheNextPageByFormatHistoryAndRegistration()
        {
            var submitter = new InternetSubmitter();
            var state = (InternetSubmitterWizardState)submitter.GetState();
            state.FilingInfo = new FilingInfo { SpecGroup = new SpecGroup("Suta", "Quarterly", "NY"), RegistrationInfo = registration,
                EFileOptions = new[] { Option("WEBSITE UPLOAD"), Option("WEBSITE UPLOAD AUTOMATIC") } };
            state.FilingInfo.SelectedEFileOption = state.FilingInfo.EFileOptions[1];

            // Two options mean the user picks one, so FilingOption follows ViewFilingInfo.
            Assert.IsType<FilingOption>(submitter.GetNext("ViewFilingInfo"));
            state.FilingInfo.FromHistory = true;
            state.FilingInfo.EFileID = "12";
            // A filing from history that already has an EFileID, with the automatic option
            // selected, goes to CheckStatus instead of a new upload.
            Assert.IsType<CheckStatus>(submitter.GetNext("FilingOption"));
            state.FilingInfo.SelectedEFileOption = state.FilingInfo.EFileOptions[0];
            // With the manual option selected the same step goes to Instructions.
            Assert.IsType<Instructions>(submitter.GetNext("FilingOption"));
            Assert.IsType<SubmitFile>(submitter.GetNext("VerifyContactInfo"));
            // With this registration key, SubmitFile is replaced by TestFile.
            state.FilingInfo.RegistrationInfo = new RegistrationInfo { RegistrationKey = "YOUR-TEST-REGISTRATION-KEY" };
            Assert.IsType<TestFile>(submitter.GetNext("VerifyContactInfo"));
            Assert.IsType<ConfirmationAutomatic>(submitter.GetNext("SubmitFile"));
            // A null result ends the wizard after the confirmation page.
            Assert.Null(submitter.GetNext("ConfirmationAutomatic"));
        }

        [Fact]
        public void ASubmissionAlreadyMadeOrPastItsDeadlineGoesOnlyWhenTheUserSaysSo()
        {
            var fi = new FilingInfo { SpecGroup = new SpecGroup("Suta", "Quarterly", "NY"), RepDate = DateTime.Today, ActualCompanyName = "Acme Tools" };
            EFileInfo efi = SubmitterUtils.FillEInfo(fi, registration);
            // No EFileID and no Answer queued: the call must return true without showing a box, or
            // the test would hang.
            Assert.True(SubmitterUtils.CheckRepeatAndPastDue(efi, fi, registration, DateTime.Today));

            Answer(DialogResult.No);
            // With the date argument a day earlier, the user is asked, and No returns false.
            Assert.False(SubmitterUtils.CheckRepeatAndPastDue(efi, fi, registration, DateTime.Today.AddDays(-1)));
            // An EFileID marks the filing as already submitted; answering Yes lets it go again.
            fi.EFileID = "3";
            Answer(DialogResult.Yes);
            Assert.True(SubmitterUtils.CheckRepeatAndPastDue(efi, fi, registration, DateTime.Today.AddDays(30)));
        }

        [Fact]
        public void TheNativeEnginesLogGivesTheFilingItsErrorsByEmployee()
        {
            XElement data = XElement.Load(payroll);
            // The last employee loses its SSN, which the build reports as that employee's single
            // error.
            data.Descendants("Employee").Last().Element("SSN").Remove();
            string input = Path.Combine(service.DataFolder, "missing-ssn.xml");
            data.Save(input);

            FilingInfo fi = BuiltSuta(input, Option("WEBSITE UPLOAD"));
            Assert.Equal(2, fi.TotalEmployees);
            Assert.Equal(1, fi.ErrorCount);
            // Errors are keyed by the employee's name in parentheses, each key holding an
            // ArrayList of messages.
            Assert.Equal("Missing the SSN.", ((ArrayList)fi.Errors.Messages["Employee (Bo Diaz)"]).Cast<string>().Single());
        }
    }
}
