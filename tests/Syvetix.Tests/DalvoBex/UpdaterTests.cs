/*
 * Each test builds a registered product folder holding an "old" file and a package holding a "new"
 * file plus a catalog.xml that lists it, under the fixture's DataFolder. Then it runs the updater,
 * either through its non-public Main or through the DalvoBex form, and reads the product file
 * back. Every Product call rewrites catalog.xml, so each test's catalogue lists only its own
 * update. The constructor clears the UpdateHistory key first, so installs recorded by earlier
 * tests can't hide this test's update.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Syvetix.DalvoBex;
using Syvetix.GSUtils;
using Xunit;

namespace Syvetix.Tests.DalvoBex
{
    /// <summary>
    /// Products are registered in the registry that MONO_REGISTRY_PATH points at; the stand-in
    /// serves the catalogue that each test writes.
    /// </summary>
    [Collection("stand-in")]
    public class UpdaterTests
    {
        /// <summary>
        /// The fixture comes in through the constructor and gives the DataFolder that the served
        /// catalogue and packages are read from.
        /// </summary>
        private readonly StandInFixture service;

        public UpdaterTests(StandInFixture service)
        {
            this.service = service;
            // Passing false means no error when the key is already absent.
            GeneralProperties.SyvetixRegistryKey.DeleteSubKeyTree("UpdateHistory", false);
        }

        // Registers a product folder holding an old file, and a newer package for it.
        private string Product(string registryKey, string updateKey, string file, bool transparent, string kind = "File")
        {
            string folder = Path.Combine(service.DataFolder, "products", registryKey);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, file), "old");
            GeneralProperties.SyvetixRegistryKey.CreateSubKey(registryKey).SetValue("InstallPath", folder);
            string packages = Path.Combine(service.DataFolder, "updates");
            Directory.CreateDirectory(Path.Combine(packages, updateKey));
            File.WriteAllText(Path.Combine(packages, updateKey, file), "new");
            // ToLower turns the bool into "true" or "false" for the XML attribute; for example
            // Product("CRM4", "CRM4", "CRMSettings.xml", true) lists one File update with
            // Transparent="true".
            File.WriteAllText(Path.Combine(packages, "catalog.xml"), "<Updates><Update Key=\"" + updateKey + "\" File=\"" + file + "\" Kind=\"" + kind + "\" Transparent=\"" + transparent.ToString().ToLower() + "\" /></Updates>");
            return Path.Combine(folder, file);
        }

        private static void RunUpdater(params string[] args)
        {
            // The args array is wrapped in an object array so that Invoke passes it as Main's
            // single string[] argument rather than spreading it.
            typeof(MainClass).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }

        [Fact]
        public void SilentRunInstallsTransparentUpdateOnceThenWaitsForTheInterval()
        {
            string file = Product("CRM4", "CRM4", "CRMSettings.xml", true);

            RunUpdater("CRM4", "SILENT");

            Assert.Equal("new", File.ReadAllText(file));
            // The install keeps the replaced content beside the file with a .bak suffix.
            Assert.Equal("old", File.ReadAllText(file + ".bak"));
            File.WriteAllText(file, "old");
            // With the file reset to "old", a second silent run straight after leaves it
            // untouched, so the update isn't installed twice.
            RunUpdater("CRM4", "SILENT");
            Assert.Equal("old", File.ReadAllText(file));
        }

        [Fact]
        public void SilentRunLeavesNonTransparentUpdateForTheUser()
        {
            string file = Product("Form8846", "Form8846", "Report.cnk", false, "CNK");

            RunUpdater("FORM8846", "SILENT");

            // A silent run leaves a non-transparent CNK update uninstalled.
            Assert.Equal("old", File.ReadAllText(file));
        }

        [Fact]
        public void FormListsAndInstallsWhatTheUserAccepts()
        {
            string file = Product("LaborCenter", "OBDEFEN", "Rules.cnk", false, "CNK");
            var form = new Syvetix.DalvoBex.DalvoBex(new ObdefenInfo(), "NOTSILENT");

            form.CheckForUpdates();
            // The form lists the one catalogue entry and flags it as CNK and not transparent.
            Assert.Equal(1, form.neededUpdates.Count);
            Assert.True(form.neededUpdates.HasCNK);
            Assert.False(form.neededUpdates.AllUpdatesTransparent);
            // InstallUpdates returns 0 here, where the install works, and 1 in the SQL test below,
            // where it fails.
            Assert.Equal(0, form.InstallUpdates());

            Assert.Equal("new", File.ReadAllText(file));
            form.CheckForUpdates();
            // Once the file is installed, a fresh check finds nothing left to do.
            Assert.Equal(0, form.neededUpdates.Count);
        }

        [Fact]
        public void ExtraArgumentsAreCheckedAsUpdateKeysOfTheCenter()
        {
            string file = Product("SyvetixCenter", @"SyvetixCenter\AXCenter", "AxCenterCore.cfg", true);

            RunUpdater("GSC", "SEMISILENT", "server", "db", @"SyvetixCenter\AXCenter");

            // Of the five arguments, only those after product, mode, server and database end up in
            // ExtraArgs.
            Assert.Equal(new[] { @"SyvetixCenter\AXCenter" }, MainClass.ExtraArgs);
            Assert.Equal("new", File.ReadAllText(file));
        }

        [Fact]
        public void SqlUpdateWithoutADatabaseFailsAndIsNotRecorded()
        {
            Product("DOLPAYGROUP", @"CustomApps\DOLPayGroup", "Upgrade.sql", false, "SQL");
            var form = new Syvetix.DalvoBex.DalvoBex(new DOLPayGroupInfo(), "NOTSILENT", "localhost,1", "Payroll");

            form.CheckForUpdates();

            Assert.True(form.neededUpdates.HasSQL);
            // No database answers at the given server, so the SQL update fails.
            Assert.Equal(1, form.InstallUpdates());
            // GetValue returns null when no history value was written, showing the failed install
            // left no record.
            Assert.Null(GeneralProperties.SyvetixRegistryKey.CreateSubKey(@"UpdateHistory\DOLPAYGROUP").GetValue(@"CustomApps\DOLPayGroup\Upgrade.sql"));
        }

        [Theory]
        [InlineData("SILENT", SilentModes.Silent)]
        [InlineData("semisilent", SilentModes.SemiSilent)]
        [InlineData("NOTSILENT", SilentModes.Normal)]
        [InlineData("LOUD", SilentModes.Normal)]
        public void ModeWords(string word, SilentModes mode)
        {
            // The word is matched without regard to case ("semisilent" gives SemiSilent), and an
            // unknown word such as "LOUD" falls back to Normal.
            Assert.Equal(mode, Syvetix.DalvoBex.DalvoBex.ModeFromWord(word));
        }
    }
}
