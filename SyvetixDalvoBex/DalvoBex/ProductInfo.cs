/*
 * Holds three more product descriptions for the updater: Garnishment Configure, Business Portal
 * Sync and Spec-A-pedia. Each constructor reads InstallPath from its own subkey of the Syvetix
 * registry key and keeps it. GetUpdateDirs, StartOnFinish and GetNeededUpdates all build on that
 * folder. GetNeededUpdates sends Transmit one file request for the folder, tagged with a service
 * name, together with the database name. All three classes use the same silent-check unit and
 * count, Hours and 36.
 */
using Syvetix.GSUtils;

namespace Syvetix.DalvoBex
{
    public class GarnishmentsConfigure : ISupportedProductInfo
    {
        /// <summary>
        /// Set only in the constructor; every path this class returns is built from it.
        /// </summary>
        string installPath;
        public GarnishmentsConfigure()
        {
            // The subkey name contains a space; if the subkey is missing, OpenSubKey returns null
            // and GetValue throws, so construction fails.
            installPath = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey("Garnishment Configure").GetValue("InstallPath");
        }

        #region ISupportedProductInfo Members
        public SupportedProductType ProductType { get { return SupportedProductType.Application; } }
        /// <summary>
        /// A fresh request collection is built on each call, so calls share no request state.
        /// </summary>
        public UpdateCollection GetNeededUpdates(string dbname)
        {
            Transmit.FileInfoRequestCollection fileRequest = new Transmit.FileInfoRequestCollection();

            // The service name is upper case while ID returns "GarnConfig"; each string is used as
            // written.
            fileRequest.AddFileRequest(installPath, "GARNCONFIG");

            return Transmit.GetNeededUpdates2(fileRequest, dbname);
        }

        public string ID
        {
            get { return "GarnConfig"; }
        }

        public string ProductName
        {
            get { return "Garnishment Configure"; }
        }

        public string StartOnFinish
        {
            get { return installPath + @"\GarnishmentConfigure.exe"; }
        }

        public string[] GetAppsToClose()
        {
            // Covers the ID, the spaced product name, and the executable name both with and
            // without .exe.
            return new string[] { "GarnConfig", "GarnishmentConfigure.exe", "Garnishment Configure", "GarnishmentConfigure" };
        }

        public string[] GetUpdateDirs()
        {
            return new string[] { installPath };
        }

        public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
        {
            get { return Transmit.UpdateHistoryCollection.TimeInterval.Hours; }
        }

        public int IntervalToWaitBetweenSilentUpdateChecks
        {
            get { return 36; }
        }
        #endregion
    }

    public class BusinessPortalSyncInfo : ISupportedProductInfo
    {
        string installPath;
        public BusinessPortalSyncInfo()
        {
            // Reads the "BusinessPortal" subkey, whose name matches neither the ID nor the service
            // name.
            installPath = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey("BusinessPortal").GetValue("InstallPath");
        }

        #region ISupportedProductInfo Members
        public SupportedProductType ProductType { get { return SupportedProductType.Application; } }
        public UpdateCollection GetNeededUpdates(string dbname)
        {
            Transmit.FileInfoRequestCollection fileRequest = new Transmit.FileInfoRequestCollection();

            // The service name "BusinessPortalSync" is mixed case, while ID is all upper case.
            fileRequest.AddFileRequest(installPath, "BusinessPortalSync");

            return Transmit.GetNeededUpdates2(fileRequest, dbname);
        }

        public string ID
        {
            get { return "BUSINESSPORTALSYNC"; }
        }

        public string ProductName
        {
            get { return "Syvetix Business Portal Sync"; }
        }

        public string StartOnFinish
        {
            get { return installPath + @"\BPClientSyncApp.exe"; }
        }

        public string[] GetAppsToClose()
        {
            // Lists the executable started by StartOnFinish, with and without .exe, beside the
            // product's own name.
            return new string[] { "BusinessPortalSync", "BPClientSyncApp.exe", "BPClientSyncApp", "BusinessPortalSync" };
        }

        public string[] GetUpdateDirs()
        {
            return new string[] { installPath };
        }

        public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
        {
            get { return Transmit.UpdateHistoryCollection.TimeInterval.Hours; }
        }

        public int IntervalToWaitBetweenSilentUpdateChecks
        {
            get { return 36; }
        }
        #endregion
    }

    public class SpecApedia : ISupportedProductInfo
    {
        string installPath;
        public SpecApedia()
        {
            installPath = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey("SpecApedia").GetValue("InstallPath");
        }

        #region ISupportedProductInfo Members
        public SupportedProductType ProductType { get { return SupportedProductType.Application; } }
        public UpdateCollection GetNeededUpdates(string dbname)
        {
            Transmit.FileInfoRequestCollection fileRequest = new Transmit.FileInfoRequestCollection();

            // The service name "SPECAPEDIA" is the upper-case form of ID "SpecApedia".
            fileRequest.AddFileRequest(installPath, "SPECAPEDIA");

            return Transmit.GetNeededUpdates2(fileRequest, dbname);
        }

        public string ID
        {
            get { return "SpecApedia"; }
        }

        public string ProductName
        {
            get { return "Spec-A-pedia"; }
        }

        public string StartOnFinish
        {
            get { return installPath + @"\Spec-apedia.exe"; }
        }

        public string[] GetAppsToClose()
        {
            // Only the executable's base name is listed, without .exe; its hyphenated spelling
            // matches the file started by StartOnFinish.
            return new string[] { "Spec-apedia" };
        }

        public string[] GetUpdateDirs()
        {
            return new string[] { installPath };
        }

        public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
        {
            get { return Transmit.UpdateHistoryCollection.TimeInterval.Hours; }
        }

        public int IntervalToWaitBetweenSilentUpdateChecks
        {
            get { return 36; }
        }
        #endregion
    }

}
