using Syvetix.GSUtils;

namespace Syvetix.DalvoBex
{
	/// <summary>
	/// Describes LaborCenter; its ID is "Obdefen" while the registry subkey and process names use
	/// "LaborCenter".
	/// </summary>
	public class ObdefenInfo : ISupportedProductInfo
	{
        private string clientpath;
        public SupportedProductType ProductType { get { return SupportedProductType.Application; } }
        public ObdefenInfo()
		{
			// Throws if the "LaborCenter" subkey is absent, since OpenSubKey then returns null.
			clientpath = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey("LaborCenter").GetValue("InstallPath");
		}

		public string ID
		{
			get
			{
			    return "Obdefen";
			}
		}

		public string[] GetAppsToClose()
		{
			return new string[]{"LaborCenter", "LaborCenter.exe"};

		}

		public string ProductName
		{
			get
			{
				return "Syvetix LaborCenter";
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
				// Restart path comes from GeneralProperties, not from clientpath, so the two can
				// differ.
				return GeneralProperties.LaborCenterPathAndFile;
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
            
            // The service name "OBDEFEN" differs in case from ID "Obdefen"; each is kept as written.
            fileRequest.AddFileRequest(clientpath, "OBDEFEN");

            return Transmit.GetNeededUpdates2(fileRequest, dbname);
        }

		
	}
}
