/*
 * Describes the Form 8846 reporter to the updater in the same shape as the other product infos:
 * the install folder from the Form8846 registry subkey, the processes to close, the program to
 * start afterwards, a silent-check spacing of 36 in the Hours unit, and a Transmit update query
 * for that folder.
 */
using Syvetix.GSUtils;

namespace Syvetix.DalvoBex
{
	public class Form8846Info : ISupportedProductInfo
	{
        private string clientpath;
        public SupportedProductType ProductType { get { return SupportedProductType.Application; } }
        public Form8846Info()
		{
			clientpath = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey("Form8846").GetValue("InstallPath");
		}

		public string ID
		{
			get
			{
			    return "Form8846";
			}
		}

		public string[] GetAppsToClose()
		{
			return new string[]{"Form8846Report", "Form8846Report.exe"};
		}

		public string ProductName
		{
			get
			{
				return "Syvetix Form 8846 Reporter";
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
				// Unlike CRM4Info, this path is built from the cached clientpath, and no exception
				// is caught here.
				return clientpath + @"\Form8846Report.exe";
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
            
            fileRequest.AddFileRequest(clientpath, "Form8846");

            return Transmit.GetNeededUpdates2(fileRequest, dbname);
        }
		
	}
}
