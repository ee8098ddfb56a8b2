/*
 * Drives the stand-alone filer's e-file wizard and its parts without a user. The listing and
 * submission pages are loaded, set up and left in the order the wizard would call them, and
 * StandAloneFilerWizardState carries the filings between pages. Other tests check how the factory
 * chooses the first and next pages and how SpecGroupFilters merges tax-type filters. They also
 * check which creator claims a filing before FileBuilder runs it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syvetix.GSUtils;
using Syvetix.Registration;
using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;
using Syvetix.WizardControl.WizardFactories;
using Syvetix.WizardPages;
using Xunit;

namespace Syvetix.Tests.StandAloneFiler
{
    /// <summary>
    /// The e-file wizard from a payroll XML, its pages driven from the test, over the service
    /// stand-in's spec catalogue (company 7) and EFP atlas; the Center is registered in the
    /// registry that MONO_REGISTRY_PATH points at.
    /// </summary>
    [Collection("stand-in")]
    public class EFileWizardTests
    {
        private static readonly string payroll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "efile-payroll.xml");
        private static readonly RegistrationInfo registration = new RegistrationInfo { RegistrationKey = "TESTS", CompanyName = "Acme Tools", TheirCompanyName = "Acme Tools", ParentCompanyID = 7 };
        private readonly StandInFixture service;

        public EFileWizardTests(StandInFixture service)
        {
            this.service = service;
            // The Center folder sits under the fixture's data folder, with its data path in a
            // GSDATA subfolder.
            string center = Path.Combine(service.DataFolder, "center");
            Directory.CreateDirectory(center);
            var key = GeneralProperties.SyvetixRegistryKey.CreateSubKey("SyvetixCenter");
            key.SetValue("InstallPath", center);
            key.SetValue("DataPath", Path.Combine(center, "GSDATA"));
        }

        private static FilingInfo Filing(string taxType, string subType, string jurisdiction)
        {
            return new FilingInfo { SpecGroup = new SpecGroup(taxType, subType, jurisdiction), InputXML = payroll, RepDate = new DateTime(2026, 12, 31), ActualCompanyName = "Acme Tools", RegistrationInfo = registration };
        }

        [Fact]
        public void EFileJobListsTheFilingsBuildsTheCheckedOneAndOffersItForSubmission()
        {
            var saf = new Syvetix.StandAloneFiler.StandAloneFiler();
            // Reading the payroll lists one FilingInfo per filing found, and sorting by name makes
            // the check independent of order.
            WizardPage listing = saf.InitFromEFile(payroll, null, new DateTime(2026, 12, 31), "Acme Tools", registration);
            var state = (StandAloneFilerWizardState)saf.GetState();
            Assert.IsType<FileListing>(listing);
            Assert.Equal(new[] { "LocalW2 US-PA-Berkheimer", "Suta NY" }, state.FilingInfos.Cast<FilingInfo>().Select(f => f.TaxType + " " + f.JurisdictionAbbr).OrderBy(n => n));

            // Checking the LocalW2 pill box between set-up and leaving selects that filing alone
            // for building.
            listing.WizLoadState(state);
            listing.WizSetupPage(NavigationDirection.Next);
            listing.Controls.OfType<PillBoxHolder>().Single().SetHolderCheckState(true, "LocalW2");
            // Leaving with Next builds the checked filing and moves it into CompletedFilingInfos.
            Assert.True(listing.WizLeavingPage(NavigationDirection.Next));

            FilingInfo built = state.CompletedFilingInfos.Cast<FilingInfo>().Single();
            Assert.Equal(FilingStatus.Complete, built.Status);
            Assert.Equal(2, built.TotalEmployees);
            Assert.Contains("RW222334444Diaz                Bo             5101010000080000000000008000", File.ReadAllLines(built.OutputFile));
            // The factory picks the next page from the name of the current one.
            WizardPage submission = saf.StandAloneFilerFactory.GetNext("FileListing");
            Assert.IsType<FileSubmission>(submission);
            submission.WizLoadState(state);
            submission.WizSetupPage(NavigationDirection.Next);
            // Only the one built filing is offered, so the page shows a single pill box control.
            Assert.Single(submission.Controls.OfType<PillBoxHolder>().Single().Controls.OfType<PillBoxControl2>());
            // After the submission page the factory has no further page.
            Assert.Null(saf.StandAloneFilerFactory.GetNext("FileSubmission"));
        }

        [Fact]
        public void FactoryOffersSSNVerificationOnlyWhenTheServiceAllowsIt()
        {
            var factory = new StandAloneFilerFactory();
            var state = (StandAloneFilerWizardState)factory.GetState();
            // The state is seeded directly; with NewWizard false and one filing queued, the first
            // page is the listing.
            state.NewWizard = false;
            state.NeverAskAgain = false;
            state.RegistrationInfo = registration;
            state.FilingInfos.Clear();
            state.FilingInfos.Add(Filing("LocalW2", "Quarterly", "US-PA-Berkheimer"));

            Assert.IsType<FileListing>(factory.GetFirst());
            // The flag is on a static instance that other tests see, so it is reset in finally
            // even when an assertion fails.
            ServiceStandIn.StandIn.SSNVerificationPermitted = true;
            try
            {
                Assert.IsType<SSNVOption>(factory.GetFirst());
                // Declining verification sends the wizard from the option page on to the listing.
                state.DefaultVerificationChoice = false;
                Assert.IsType<FileListing>(factory.GetNext("SSNVOption"));
            }
            finally
            {
                ServiceStandIn.StandIn.SSNVerificationPermitted = false;
            }
            state.NewWizard = true;
            // A new wizard starts by building instead of listing.
            Assert.IsType<ProcessingBuild>(factory.GetFirst());
        }

        [Fact]
        public void MonthlySutaFilterReplacesTheQuarterlyOneOfItsState()
        {
            var filters = new SpecGroupFilters();
            // Filters compare case-insensitively. MonthlySuta NY replaces the SUTA ny added before
            // it, and the SUTA NY added afterwards does not bring it back.
            filters.AddFilter("SUTA", "ny");
            filters.AddFilter("MonthlySuta", "NY");
            filters.AddFilter("SUTA", "NY");
            filters.AddFilter("LocalW2", "US-PA-Berkheimer");

            Assert.False(filters.Exists("Suta", "NY"));
            Assert.True(filters.Exists("MONTHLYSUTA", "ny"));
            Assert.True(filters.Exists("localw2", "us-pa-berkheimer"));
            // Asked with a tax type alone, a type never added reports absent.
            Assert.False(filters.Exists("W2"));
        }

        [Fact]
        public void EachFilingIsBuiltByTheCreatorThatClaimsItAndA94xOfNoKnownFormByNone()
        {
            var local = Filing("LocalW2", "Quarterly", "US-PA-Berkheimer");
            var suta = Filing("Suta", "Quarterly", "NY");
            // EFPCreator and intDLLCreator split LocalW2 and Suta between them, and intDLLCreator
            // also refuses the Canadian wage filing.
            Assert.True(new EFPCreator().ClaimResponsibility(local));
            Assert.False(new intDLLCreator().ClaimResponsibility(local));
            Assert.False(new EFPCreator().ClaimResponsibility(suta));
            Assert.True(new intDLLCreator().ClaimResponsibility(suta));
            Assert.False(new intDLLCreator().ClaimResponsibility(Filing("CanadaWageReporting", "Annual", "CAN")));
            // A tax type that no creator claims, here padded with spaces, makes Build throw a
            // UserFriendlyException instead of writing a file.
            var unclaimed = Assert.Throws<UserFriendlyException>(() => new FileBuilder(Filing(" 94x ", "Quarterly", "US")).Build(null));
            Assert.Contains("No module", unclaimed.Message);
        }
    }
}
