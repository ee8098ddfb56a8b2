/*
 * Describes the CRM4 application to the updater: where it is installed, which processes to close,
 * what to start afterwards, how far apart silent checks are spaced, and how to ask Transmit for
 * updates to its folder under the service name "CRM4".
 */
using Syvetix.GSUtils;

namespace Syvetix.DalvoBex
{
	public class CRM4Info : ISupportedProductInfo
	{
        /// <summary>
        /// Install folder, read once in the constructor and reused by GetUpdateDirs and
        /// GetNeededUpdates.
        /// </summary>
        private string clientpath;
        public SupportedProductType ProductType { get { return SupportedProductType.Application; } }

        public CRM4Info()
		{
			Microsoft.Win32.RegistryKey rk = GeneralProperties.SyvetixRegistryKey;
			// If the CRM4 subkey is absent, OpenSubKey returns null and the next line throws, so
			// the object is never built.
			Microsoft.Win32.RegistryKey rkClient = rk.OpenSubKey("CRM4");
			clientpath = (string)rkClient.GetValue("InstallPath");

		}

		public string ID
		{
			get
			{
			    return "CRM4";
			}
		}

		public string[] GetAppsToClose()
		{
			return new string[] {"CRM", "SyvetixCRM"};
		}

		public string ProductName
		{
			get
			{
				return "Syvetix CRM4";
			}
		}

		public string[] GetUpdateDirs()
		{
			return new string[]{clientpath};

		}

		public string StartOnFinish
		{
			get
			{
				try
				{
					// Reads the registry again instead of using clientpath; any failure here, such
					// as a missing subkey or value, is caught and yields null.
					return GeneralProperties.SyvetixRegistryKey.OpenSubKey("CRM4").GetValue("InstallPath").ToString() + @"\SyvetixCRM.exe";
				}
				catch
				{
					return null;
				}
			}
		}
        
        public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
        {
            get { return Transmit.UpdateHistoryCollection.TimeInterval.Hours; }
        }

        public int IntervalToWaitBetweenSilentUpdateChecks
        {
            get { return 36; }
        }
        public UpdateCollection GetNeededUpdates(string dbname)
        {
            Transmit.FileInfoRequestCollection fileRequest = new Transmit.FileInfoRequestCollection();
            
            fileRequest.AddFileRequest(clientpath, "CRM4");

            return Transmit.GetNeededUpdates2(fileRequest, dbname);
        }

    }
}
