/*
 * Describes three products the updater can be pointed at: the GO Connector client and its two
 * Windows services. Each class reads its install folder from the registry once, in its
 * constructor, and every other member answers from that folder or from constants. DalvoBex asks
 * GetNeededUpdates for the list, closes or stops what GetAppsToClose names, writes files into
 * GetUpdateDirs, records each install under ID, and afterwards starts StartOnFinish when that file
 * exists.
 */
using Syvetix.GSUtils;

namespace Syvetix.DalvoBex
{
	/// <summary>
	/// Describes the GO Connector client, installed under the "GOConnector" registry key.
	/// </summary>
	public class GOConnectorInfo : ISupportedProductInfo
	{
		/// <summary>
		/// Null when the registry key exists but has no InstallPath value, since casting a null
		/// object to string gives null.
		/// </summary>
		string installPath;
		public GOConnectorInfo()
		{
			// Throws during construction if the "GOConnector" subkey is missing.
			installPath = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey("GOConnector").GetValue("InstallPath");
		}

		#region ISupportedProductInfo Members
		/// <summary>
		/// Application makes DalvoBex close these programs by process name instead of stopping
		/// services, and never restart them.
		/// </summary>
		public SupportedProductType ProductType { get { return SupportedProductType.Application; } }
		/// <summary>
		/// Sends one request, for the install folder checked under the update key, and lets the
		/// update service say which files there need updating; dbname is passed through as given.
		/// </summary>
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			Transmit.FileInfoRequestCollection fileRequest = new Transmit.FileInfoRequestCollection();
			fileRequest.AddFileRequest(installPath, @"GOConnector\Client");
			return Transmit.GetNeededUpdates2(fileRequest, dbname);
		}

		/// <summary>
		/// The key under which each installed update is recorded in the update history.
		/// </summary>
		public string ID { get { return "GOConnector"; } }
		public string ProductName { get { return "GO Connector"; } }
		/// <summary>
		/// DalvoBex starts this only if the file exists, so a missing executable is skipped rather
		/// than raising an error.
		/// </summary>
		public string StartOnFinish { get { return installPath + @"\GOConnector.exe"; } }
		/// <summary>
		/// A bare name with no extension: DalvoBex strips any extension and closes every running
		/// process called "GOConnector", killing it if it does not exit within five seconds.
		/// </summary>
		public string[] GetAppsToClose() { return new string[] { "GOConnector" }; }
		/// <summary>
		/// DalvoBex drops null folders, so with no InstallPath an update goes only to the folder
		/// the update itself names.
		/// </summary>
		public string[] GetUpdateDirs() { return new string[] { installPath }; }
		/// <summary>
		/// Read together with the next value: a count of 36 in the unit Hours.
		/// </summary>
		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks { get { return Transmit.UpdateHistoryCollection.TimeInterval.Hours; } }
		public int IntervalToWaitBetweenSilentUpdateChecks { get { return 36; } }
		#endregion
	}

	/// <summary>
	/// Describes the GO Connector sync service, a Windows service installed under the
	/// "GOConnector\SyncService" registry key; it is updated in Silent mode only.
	/// </summary>
	public class GOConnectorSyncServiceInfo : ISupportedProductInfo
	{
		string installPath;
		public GOConnectorSyncServiceInfo()
		{
			// The same registry lookup as the client, one level deeper; a missing subkey throws
			// here too.
			installPath = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"GOConnector\SyncService").GetValue("InstallPath");
		}

		#region ISupportedProductInfo Members
		public SupportedProductType ProductType { get { return SupportedProductType.Service; } }
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			Transmit.FileInfoRequestCollection fileRequest = new Transmit.FileInfoRequestCollection();
			fileRequest.AddFileRequest(installPath, @"GOConnector\SyncService");
			return Transmit.GetNeededUpdates2(fileRequest, dbname);
		}

		public string ID { get { return "GOConnectorSyncService"; } }
		public string ProductName { get { return "GO Connector Sync Service"; } }
		/// <summary>
		/// Null, so DalvoBex starts nothing afterwards; the service is restarted from
		/// GetAppsToClose.
		/// </summary>
		public string StartOnFinish { get { return null; } }
		// The service, stopped before the update and started after it.
		public string[] GetAppsToClose() { return new string[] { "GOConnectorSyncService" }; }
		public string[] GetUpdateDirs() { return new string[] { installPath }; }
		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks { get { return Transmit.UpdateHistoryCollection.TimeInterval.Hours; } }
		public int IntervalToWaitBetweenSilentUpdateChecks { get { return 36; } }
		#endregion
	}

	/// <summary>
	/// Describes the GO Connector remote-control service, a Windows service installed under the
	/// "GOConnector\RCService" registry key; it is updated in Silent mode only.
	/// </summary>
	public class GOConnectorRCServiceInfo : ISupportedProductInfo
	{
		string installPath;
		public GOConnectorRCServiceInfo()
		{
			// A missing RCService subkey throws here, before any update is looked for.
			installPath = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"GOConnector\RCService").GetValue("InstallPath");
		}

		#region ISupportedProductInfo Members
		public SupportedProductType ProductType { get { return SupportedProductType.Service; } }
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			Transmit.FileInfoRequestCollection fileRequest = new Transmit.FileInfoRequestCollection();
			fileRequest.AddFileRequest(installPath, @"GOConnector\RCService");
			return Transmit.GetNeededUpdates2(fileRequest, dbname);
		}

		public string ID { get { return "GOConnectorRCService"; } }
		public string ProductName { get { return "GO Connector Remote Control Service"; } }
		public string StartOnFinish { get { return null; } }
		/// <summary>
		/// A service name, not a process name, because ProductType is Service: it is stopped with a
		/// 30-second wait, then started again.
		/// </summary>
		public string[] GetAppsToClose() { return new string[] { "GOConnectorRCService" }; }
		public string[] GetUpdateDirs() { return new string[] { installPath }; }
		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks { get { return Transmit.UpdateHistoryCollection.TimeInterval.Hours; } }
		public int IntervalToWaitBetweenSilentUpdateChecks { get { return 36; } }
		#endregion
	}
}
