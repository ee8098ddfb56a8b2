/*
 * Drives the e-file wizard against the service hosted by StandInFixture. It writes a
 * three-employee payroll file, points the wizard state at it, allows SSN verification and walks
 * from the option page through verification to both result pages. Verification finishes later, so
 * the test pumps messages until results arrive, then checks the counts and error codes kept on the
 * state. Going back from the verify page must cancel the batch, which shows as a marked file in
 * the service's data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Syvetix.GSUtils;
using Syvetix.Registration;
using Syvetix.StandAloneFiler;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.WizardControl;
using Syvetix.WizardPages;
using Xunit;

namespace Syvetix.Tests.StandAloneFiler
{
    /// <summary>
    /// SSN verification in the e-file wizard, a paid service that the test turns on in the stand-in.
    /// </summary>
    [Collection("stand-in")]
    public class SSNVerificationTests
    {
        private readonly StandInFixture service;

        public SSNVerificationTests(StandInFixture service)
        {
            this.service = service;
        }

        [Fact]
        public void VerificationFindsTheMismatchedAndInvalidSSNsAndBackCancelsTheBatch()
        {
            string input = Path.Combine(service.DataFolder, "ssnv.xml");
            Func<string, string, string, XElement> employee = (id, ssn, last) => new XElement("Employee", new XAttribute("EmployeeID", id),
                new XElement("SSN", new XAttribute("Value", ssn)), new XElement("LastName", new XAttribute("Value", last)),
                new XElement("BirthDate", new XAttribute("Value", "1980-04-12")), new XElement("Gender", new XAttribute("Value", "F")),
                new XElement("FederalWages", new XAttribute("Value", "1000.00")));
            // E3's SSN has only eight digits. The assertions below expect E3 as SSNInvalid, E2 as
            // NameIncorrect, and nothing reported for E1.
            new XElement("Payroll", new XElement("Company", new XAttribute("CompanyID", "C1"), new XElement("EIN", new XAttribute("Value", "12-3456789")),
                employee("E1", "111-22-3333", "Lee"), employee("E2", "222-33-4444", "Dias"), employee("E3", "999-99-999", "Roe"))).Save(input);

            var factory = new StandAloneFilerFactory();
            var state = (StandAloneFilerWizardState)factory.GetState();
            state.NewWizard = false;
            state.NeverAskAgain = false;
            state.RegistrationInfo = new RegistrationInfo { RegistrationKey = "TESTS", ParentCompanyID = 7 };
            // Clearing first leaves the test file as the only filing the wizard sees.
            state.FilingInfos.Clear();
            state.FilingInfos.Add(new FilingInfo { SpecGroup = new SpecGroup("W2", "Annual", "SC"), InputXML = input, RegistrationInfo = state.RegistrationInfo });

            // The flag is static, so the finally block resets it; otherwise it would carry into
            // later tests in the collection.
            ServiceStandIn.StandIn.SSNVerificationPermitted = true;
            try
            {
                using (var form = new Form())
                {
                    var wizard = new Syvetix.WizardControl.WizardControl { Dock = DockStyle.Fill };
                    form.Controls.Add(wizard);
                    wizard.Init(factory);
                    form.Show();
                    Application.DoEvents();
                    var option = Assert.IsType<SSNVOption>(wizard.CurrentPage);
                    option.Controls.OfType<RadioButton>().First().Checked = true;
                    wizard.ClickNextButton();
                    var verify = Assert.IsType<SSNVerify>(wizard.CurrentPage);

                    // The handler is called directly, and its results arrive later, which is why
                    // the loop below pumps messages.
                    verify.OnVerifyClick(null, EventArgs.Empty);
                    DateTime until = DateTime.Now.AddSeconds(30);
                    // The loop ends once a major problem is recorded and the Verify button is
                    // visible again, or after 30 seconds. On timeout the assertions fail instead
                    // of the test hanging.
                    while ((state.ssvMajorProblems.Count == 0 || verify.Controls.OfType<Button>().Single(b => b.Text == "Verify").Visible == false) && DateTime.Now < until)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    Assert.Equal(3, state.ssvNumberVerified);
                    // Sorting makes the check independent of the order in which the problems are
                    // stored.
                    Assert.Equal(new[] { "[C1]E2 NameIncorrect", "[C1]E3 SSNInvalid" },
                        state.ssvMajorProblems.Cast<WSBriefObdefenEmployee>().Select(e => e.EmployeeID + " " + e.errCode).OrderBy(e => e));
                    Assert.Empty(state.ssvMinorProblems);

                    wizard.ClickNextButton();
                    var general = Assert.IsType<SSNGenResults>(wizard.CurrentPage);
                    general.Controls.OfType<CheckBox>().Single().Checked = true;
                    wizard.ClickNextButton();
                    var detail = Assert.IsType<SSNDetResults>(wizard.CurrentPage);
                    Assert.Equal(2, detail.Controls.OfType<ListView>().Single().Items.Count);

                    // Leaving backwards must be allowed, and it cancels the batch, so Single
                    // expects exactly one file under the ssnv folder.
                    Assert.True(verify.WizLeavingPage(NavigationDirection.Back));
                    Assert.StartsWith("<!-- Cancelled -->", File.ReadAllText(Directory.GetFiles(Path.Combine(service.DataFolder, "peldarel", "ssnv")).Single()));
                }
            }
            finally
            {
                ServiceStandIn.StandIn.SSNVerificationPermitted = false;
            }
        }
    }
}
