using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syvetix.Registration;
using Syvetix.WizardControl;
using Xunit;

namespace Syvetix.Tests.AX
{
    /// <summary>
    /// The Dynamics AX filing wizard's pages as AXWizardFactory joins them; the database pages
    /// (SutaTotals, Export's extraction) need SQL Server and are not reached.
    /// </summary>
    [Collection("stand-in")]
    public class AXWizardTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test and points the
        /// InstallPath value at the temp folder, which exists on any machine.
        /// </summary>
        public AXWizardTests()
        {
            Syvetix.GSUtils.GeneralProperties.SyvetixRegistryKey.CreateSubKey("SyvetixCenter").SetValue("InstallPath", System.IO.Path.GetTempPath());
        }

        [Fact]
        public void AQuarterly941GoesFromIntroThroughTheQuarterAndThe941PageToExport()
        {
            // The factory gets this same state object, so the asserts below on aws see what each
            // page wrote.
            var aws = new AXWizardState { RegistrationInfo = new RegistrationInfo { ParentCompanyID = 7 } };
            using (var saf = new Syvetix.StandAloneFiler.StandAloneFiler())
            using (var form = new Form())
            {
                var wizard = new Syvetix.WizardControl.WizardControl { Dock = DockStyle.Fill };
                form.Controls.Add(wizard);
                wizard.Init(new AXWizardFactory(aws, saf));
                // Showing the form and pumping messages creates the controls' handles before the
                // pages are driven.
                form.Show();
                Application.DoEvents();

                var intro = Assert.IsType<Intro>(wizard.CurrentPage);
                // Controls are found by their Text, and Single throws when none or more than one
                // matches, so a renamed or duplicated label fails the test.
                intro.Controls.OfType<RadioButton>().Single(r => r.Text == "Quarter").Checked = true;
                intro.Controls.OfType<CheckBox>().Single(c => c.Text == "Form 941").Checked = true;
                intro.Controls.OfType<CheckBox>().Single(c => c.Text == "Federal W-2s").Checked = true;
                wizard.ClickNextButton();
                Assert.Equal(FilingTypes.Quarterly, aws.FilingType);
                Assert.True(aws.ReportQuarterly941);
                // Federal W-2s was ticked, yet the quarterly filing is expected to leave
                // ReportFedW2 false while ReportQuarterly941 is kept.
                Assert.False(aws.ReportFedW2);

                var quarter = Assert.IsType<PickFilingQuarterYear>(wizard.CurrentPage);
                // The two boxes are told apart by their Maximum: 2100 for the year and 4 for the
                // quarter.
                NumericUpDown[] values = quarter.Controls.OfType<NumericUpDown>().ToArray();
                values.Single(v => v.Maximum == 2100).Value = 2026;
                values.Single(v => v.Maximum == 4).Value = 3;
                wizard.ClickNextButton();
                // Year 2026 and quarter 3 give the last day of the third quarter.
                Assert.Equal(new DateTime(2026, 9, 30), aws.ReportingDate);

                var form941 = Assert.IsType<Form941Report>(wizard.CurrentPage);
                // The 941 page has exactly one check box; clearing it leaves SemiweeklyDepositor
                // false.
                form941.Controls.OfType<CheckBox>().Single().Checked = false;
                wizard.ClickNextButton();
                Assert.False(aws.SemiweeklyDepositor);
                Assert.IsType<Export>(wizard.CurrentPage);
            }
        }

        [Fact]
        public void TheReportingDateFollowsTheFilingTypeAndSutaAccountsSortByState()
        {
            var aws = new AXWizardState { ReportingYear = 2026, ReportingQuarter = 1, EndingDate = new DateTime(2026, 5, 15) };
            // ReportingDate follows FilingType: Yearly gives the year's end, Quarterly the end of
            // ReportingQuarter (quarter 1 gives the end of March), and DateRange and Monthly both
            // give EndingDate as set.
            aws.FilingType = FilingTypes.Yearly;
            Assert.Equal(new DateTime(2026, 12, 31), aws.ReportingDate);
            aws.FilingType = FilingTypes.Quarterly;
            Assert.Equal(new DateTime(2026, 3, 31), aws.ReportingDate);
            aws.FilingType = FilingTypes.DateRange;
            Assert.Equal(new DateTime(2026, 5, 15), aws.ReportingDate);
            aws.FilingType = FilingTypes.Monthly;
            Assert.Equal(new DateTime(2026, 5, 15), aws.ReportingDate);

            var accounts = new List<SutaInfo> { new SutaInfo("NY", "1", 12800, 1, 1, 1), new SutaInfo("CA", "2", 7000, 1, 1, 2), new SutaInfo("MA", "3", 15000, 1, 1, 3) };
            // The order comes out alphabetical by SutaState, not by the wage figures (12800, 7000,
            // 15000).
            accounts.Sort();
            Assert.Equal(new[] { "CA", "MA", "NY" }, accounts.Select(a => a.SutaState));
        }

        [Fact]
        public void TheRegistrationIsForTheAXPackageOnlyWhenTheServiceGrantsIt()
        {
            using (var wizard = new AXEFileWizard())
            {
                wizard.SetParentCompanyID(7);
                // Before any grant, package 12 is refused even with a parent company ID set.
                Assert.False(wizard.RegistrationIsForPackage(12, "Vendor", "Dynamics AX", "0.9"));
                ServiceStandIn.StandIn.GrantedAccountingPackages = new[] { 12 };
                try
                {
                    Assert.True(wizard.RegistrationIsForPackage(12, "Vendor", "Dynamics AX", "0.9"));
                }
                finally
                {
                    // The finally resets the grants even when the assert fails, so later tests in
                    // the collection see none.
                    ServiceStandIn.StandIn.GrantedAccountingPackages = new int[0];
                }
            }
        }
    }
}
