using Syvetix.GSUtils;

namespace Syvetix.DalvoBex
{
	/// <summary>
	/// How the updater was asked to run: Normal shows the window and lets the user choose,
	/// Silent installs only updates that need no asking, SemiSilent shows the window only when
	/// an update needs asking.
	/// </summary>
	public enum SilentModes
	{
		Normal,
		Silent,
		SemiSilent
	}

	public enum SupportedProductType
	{
		Application,
		Service
	}

	/// <summary>
	/// What the updater must know of a product: where it lives, which update keys its folders
	/// are checked under, which programs to close and which to start when it is done.
	/// </summary>
	public interface ISupportedProductInfo
	{
		SupportedProductType ProductType { get; }
		string ID { get; }
		string ProductName { get; }
		string StartOnFinish { get; }
		UpdateCollection GetNeededUpdates(string dbname);
		string[] GetAppsToClose();
		string[] GetUpdateDirs();
		Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks { get; }
		int IntervalToWaitBetweenSilentUpdateChecks { get; }
	}
}
