/*
 * Acts as the entry point of an updater that reads a product ID and a silent-mode word from the
 * command line and picks the matching ISupportedProductInfo class. It builds a DalvoBex form from
 * that class and then decides whether to show the form, skip the run, or run the form hidden. Each
 * info class in this file pairs local directories with server update keys in a request collection
 * and sends it to Transmit, and GetUpdateDirs reports the directories involved.
 * MainClass.ExtraArgs is shared state that Main fills before GSCInfo.GetNeededUpdates reads it. In
 * the classes that keep allpaths, GetNeededUpdates must run before GetUpdateDirs, because the list
 * is null until then.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Web;
using Syvetix.GSUtils;
using System.Security.Principal;
using System.Security.Permissions;
using System.Security;

namespace Syvetix.DalvoBex
{
	/// <summary>
	/// Holds the process entry point and the launch state, which Main sets once and the info
	/// classes read later.
	/// </summary>
	public class MainClass
	{
		/// <summary>
		/// Holds every argument from index 4 onward, so six arguments give it args[4] and args[5].
		/// Main sets it to an empty array before the dispatch, so readers never see null once Main
		/// has passed that point.
		/// </summary>
		public static string[] ExtraArgs;
		/// <summary>
		/// Holds the product chosen by args[0]. It stays null until the dispatch and stays null if
		/// the ID is unknown.
		/// </summary>
		public static ISupportedProductInfo info = null;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			// Every failure below reaches the outer catch, which logs it and calls
			// Application.Exit, so Main itself never throws.
			try
			{
				// Logging starts first so that each later step, including a failed permission
				// setup, is recorded in the log in the startup directory.
				Logger.StartLoggingIfNot(Application.StartupPath + "\\Update.log");
				Logger.WriteToLog("Starting to set up permissions");
				// Where the system has no Program Files folder (Mono on Linux) the paths below are
				// relative and the permissions throw; that is logged like a failed Assert.
				try
				{
				// Grants full access to the startup directory, plus separate read and write
				// permissions on the vendor folder under Program Files.
				FileIOPermission fi = new FileIOPermission(FileIOPermissionAccess.AllAccess, Application.StartupPath);
				FileIOPermission fr = new FileIOPermission(FileIOPermissionAccess.Read, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Syvetix Software"));
				FileIOPermission fw = new FileIOPermission(FileIOPermissionAccess.Write, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Syvetix Software"));
				PermissionSet ps = new PermissionSet(PermissionState.Unrestricted);
				ps.AddPermission(fi);
				ps.AddPermission(fr);
				ps.AddPermission(fw);
					Logger.WriteToLog("Calling get permission access");
					// Assert stops the permission stack walk at this frame for the added
					// permissions, which covers the file work done by callees later on.
					ps.Assert();
				}
				catch (Exception due)
				{
					Logger.WriteToLog("Exception when applying permissions", due);
				}
				// The arguments are joined with commas for the log. When GeneralProperties.AtParks
				// is false, that text is passed through Crypto.CryptIt before it is written.
				string banner = string.Join(",", args);
				if (!GeneralProperties.AtParks)
				{
					banner = Crypto.CryptIt(banner);
				}
				Logger.WriteToLog("args:\r\n" + banner);
				Application.EnableVisualStyles();
				// Processes any pending window messages before the argument handling starts.
				Application.DoEvents();
				DalvoBex instance = null;
				// With no arguments and AtParks set, a fixed five-element set is used instead.
				// Traced through the code below, the fifth element becomes the only entry of
				// ExtraArgs, and args[1..3] go to the four-argument DalvoBex constructor.
				if (args.Length == 0 && GeneralProperties.AtParks)
				{
					Logger.WriteToLog("NO ARGS");
					args = new string[]{ "GSC", "SEMISILENT", "TEST-APP", "SLDemoApp60", "Solomon" };
				}
				// A lone product ID gets NOTSILENT appended, so it passes the length check below
				// with that silent-mode word.
				if (args.Length == 1)
				{
					args = new string[]{ args[0], "NOTSILENT" };
				}
				// Because of the two substitutions above, the only case that reaches here is zero
				// arguments with AtParks false. It is logged and Main returns without building a
				// form.
				if (args.Length < 2)
				{
					if (args.Length > 1 && args[1] == "NOTSILENT")
					{
						VisualUtils.ShowError("This product is not intended to be started directly.", "Illegal Launch");
					}
					Logger.WriteToLog("Improper args passed to the updater.  args were " + args.Length + " long and were :" + string.Join(",", args));
					return;
				}
				// The ID match ignores case because of ToUpper. Each known ID creates exactly one
				// info class. An unknown ID is logged and Main returns before ExtraArgs or
				// DalvoBex are touched.
				if (args[0].ToUpper() == "PROPTO")
				{
					info = new ProPTOInfo();
				}
				else
					if (args[0].ToUpper() == "CRM3")
				{
					info = new CRM3Info();
				}
				else
					if (args[0].ToUpper() == "CRM4")
				{
					info = new CRM4Info();
				}
				else
					if (args[0].ToUpper() == "FORM8846")
				{
					info = new Form8846Info();
				}
				else
					if (args[0].ToUpper() == "OBDEFEN")
				{
					info = new ObdefenInfo();
				}
				else
					if (args[0].ToUpper() == "DRALALIO")
				{
					info = new DralaLioInfo();
				}
				else
					if (args[0].ToUpper() == "GARNISHMENTS")
				{
					info = new GarnishmentsInfo();
				}
				else
					if (args[0].ToUpper() == "SOLHIST")
				{
					info = new SolomonHistoryExtensionInfo();
				}
				else
					if (args[0].ToUpper() == "GSC")
				{
					info = new GSCInfo();
				}
				else
					if (args[0].ToUpper() == "LOCALTAXMANAGER")
				{
					info = new LocalTaxInfo();
				}
				else
					if (args[0].ToUpper() == "DOLPAYGROUP")
				{
					info = new DOLPayGroupInfo();
				}
				else
					if (args[0].ToUpper() == "GARNISHMENTCONFIGURE")
				{
					info = new GarnishmentsConfigure();
				}
				else
					if (args[0].ToUpper() == "BUSINESSPORTALSYNC")
				{
					info = new BusinessPortalSyncInfo();
				}
				else
					if (args[0].ToUpper() == "SPECAPEDIA")
				{
					info = new SpecApedia();
				}
				else
					if (args[0].ToUpper() == "GOCONNECTORSYNCSERVICE")
				{
					info = new GOConnectorSyncServiceInfo();
				}
				else
					if (args[0].ToUpper() == "GOCONNECTOR")
				{
					info = new GOConnectorInfo();
				}
				else
					if (args[0].ToUpper() == "GOCONNECTORRCSERVICE")
				{
					info = new GOConnectorRCServiceInfo();
				}
				else
				{
					Logger.WriteToLog("Product ID '" + args[0] + "' didn't match any known product IDs!");
					return;
				}
				// From here on, info is non-null, because every branch that leaves it null has
				// already returned.
				Logger.WriteToLog("Product to update is: " + info.ID);
				if (info.ProductType == SupportedProductType.Service)
				{
					Logger.WriteToLog("I'm updating a service.");
				}
				// Reset to empty so that GSCInfo.GetNeededUpdates can loop over it even when four
				// or fewer arguments were given.
				ExtraArgs = new string[0];
				if (args.Length > 4)
				{
					ExtraArgs = new string[args.Length - 4];
					for (int i = 4; i < args.Length; i ++)
					{
						ExtraArgs[i - 4] = args[i];
					}
				}
				// With 4 or more args, args[2] and args[3] go to DalvoBex as well; with only 2 or
				// 3, args[2] is dropped and just the silent-mode word is passed.
				if (args.Length >= 4)
				{
					instance = new DalvoBex(info, args[1], args[2], args[3]);
				}
				else
				{
					instance = new DalvoBex(info, args[1]);
				}
				// Products of the Service type run only in Silent mode. The ArgumentException goes
				// to the outer catch, where it is logged and the process exits.
				if (instance.info.ProductType == SupportedProductType.Service && instance.silentMode != SilentModes.Silent)
				{
					throw new ArgumentException("Non-silent updates are not supported for service-based products.");
				}
				// The check throttle applies only in Silent mode, while SemiSilent always goes on
				// to check.
				if (instance.silentMode == SilentModes.Silent)
				{
					Logger.WriteToLog("Requested silent updates-- should i really bother checking with GS?");
					// Passes the product ID and the interval count and unit from the info class;
					// every class in this file uses 36 hours. A false result ends the run without
					// contacting the server.
					if (!Transmit.UpdateHistoryCollection.ShouldICheck(info.ID, info.IntervalToWaitBetweenSilentUpdateChecks, info.TimeIntervalForSilentUpdateChecks))
					{
						return;
					}
				}
				// A proxy failure is logged and the run continues, because losing it should not
				// stop the update check.
				try
				{
					InternetUtils.LoadProxy();
				}
				catch (Exception err)
				{
					Logger.WriteToLog("Error while setting up proxy.", err);
				}
				// In Normal mode the form runs visibly, and Main calls no CheckForUpdates itself
				// before returning.
				if (instance.silentMode == SilentModes.Normal)
				{
					Application.Run(instance);
					return;
				}
				Logger.WriteToLog("I'm still invisible but will be checking for updates.");
				// In the remaining modes the check runs before any window exists, so its result
				// decides whether a window appears at all.
				instance.CheckForUpdates();
				// When nothing is needed, Main returns and no form is ever created on screen.
				if (instance.neededUpdates.Count == 0)
				{
					Logger.WriteToLog("There are no updates for me to do");
					return;
				}
				Logger.WriteToLog("I'm invisible and found "+instance.neededUpdates.Count+" updates.  AllTransparent?"+instance.neededUpdates.AllUpdatesTransparent+"; sql? "+instance.neededUpdates.HasSQL+"; cnk?"+instance.neededUpdates.HasCNK);
				// In Silent mode with any non-transparent update, an Application product stops
				// here, while a Service product goes on to the hidden run below.
				if (!instance.neededUpdates.AllUpdatesTransparent && instance.silentMode == SilentModes.Silent)
				{
					if (info.ProductType != SupportedProductType.Service)
					{
						Logger.WriteToLog("There are non-transparent updates to perform but i'm in silent mode.  I'll do nothing.");
						return;
					}
					Logger.WriteToLog("There are non-transparent updates to perform but i'm in silent mode. Since I'm a service I'm going to install these things anyway (you better not have tried to install sql or cnk files).");
				}
				// In SemiSilent mode, non-transparent updates bring up the visible form, which
				// then carries out the install.
				if (!instance.neededUpdates.AllUpdatesTransparent && instance.silentMode == SilentModes.SemiSilent)
				{
					Logger.WriteToLog("I'm showing the update form now; i'm in semi-silent and there's non transparent updates.");
					Application.Run(instance);
					return;
				}
				Logger.WriteToLog("Still invisible, but will be app.run() so that i can finalize the updates.");
				// These four settings keep the form invisible, so that Application.Run can provide
				// a message loop to finalize transparent updates without showing a window or
				// taskbar button.
				instance.FormBorderStyle = FormBorderStyle.None;
				instance.Size = new Size(0,0);
				instance.Opacity = 0;
				instance.ShowInTaskbar = false;
				Application.Run(instance);
			}
			catch (Exception err)
			{
				// Application.Exit sits in its own try with an empty catch, so a failure during
				// shutdown cannot escape Main.
				Logger.WriteToLog("Overall problem with the ixlevex.", err);
				try
				{
					Application.Exit();
				}
				catch
				{}
			}
		}
	}
	/// <summary>
	/// Describes an Application product whose core directory and registry-listed components each
	/// get their own request, all under the "SolHist\" key prefix.
	/// </summary>
	public class SolomonHistoryExtensionInfo : ISupportedProductInfo
	{
		/// <summary>
		/// Filled by GetNeededUpdates with every directory it requests. GetUpdateDirs returns this
		/// list, so GetNeededUpdates has to be called first. It is rebuilt on each call, so
		/// repeated calls do not add duplicates.
		/// </summary>
		ArrayList allpaths;
		public SupportedProductType ProductType
		{
			get
			{
				return SupportedProductType.Application;
			}
		}

		public string ID
		{
			get
			{
				return "SOLHIST";
			}
		}

		public string ProductName
		{
			get
			{
				return "Solomon History Extension";
			}
		}

		public string StartOnFinish
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The core directory is requested under "SolHist\Core". Each component subkey is then read
		/// for its Path and UpdateKey values, so an UpdateKey of "X" becomes "SolHist\X". If either
		/// value is missing, ToString throws and the component is logged and skipped; because both
		/// reads come before the Add calls, such a component is left out of allpaths as well.
		/// </summary>
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			allpaths = new ArrayList();
			// A null configured path falls back to the directory the updater was started from.
			string clientpath = GeneralProperties.SolomonHistoryExtensionPath;
			if (clientpath == null)
			{
				clientpath = Application.StartupPath;
			}
			allpaths.Add(clientpath);
			Transmit.FileInfoRequestCollection frc = new Transmit.FileInfoRequestCollection();
			frc.AddFileRequest(clientpath, @"SolHist\Core");
			// OpenSubKey returns null when the Components key is absent, and that case leaves only
			// the core request.
			Microsoft.Win32.RegistryKey compKey = GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"SolomonHistoryExtension\Components");
			if (compKey == null)
			{
				Logger.WriteToLog("No Solomon History Extension Components installed to update.");
			}
			else
			{
				foreach (string subkey in compKey.GetSubKeyNames())
				{
					try
					{
						Microsoft.Win32.RegistryKey subKey = compKey.OpenSubKey(subkey);
						string path = subKey.GetValue("Path").ToString();
						string updatekey = subKey.GetValue("UpdateKey").ToString();
						allpaths.Add(path);
						frc.AddFileRequest(path, @"SolHist\" + updatekey);
					}
					catch (Exception err)
					{
						Logger.WriteToLog(err, "Error while getting updates for " + subkey);
					}
				}
			}
			// All requests go to the server in one call, together with the database name passed
			// through from the caller.
			return Transmit.GetNeededUpdates2(frc, dbname);
		}

		public SolomonHistoryExtensionInfo()
		{
		}

		public string[] GetAppsToClose()
		{
			return new string[]{ "SolHistory", "Syvetix" };
		}
		public string[] GetUpdateDirs()
		{
			return (string[])allpaths.ToArray(typeof(string));
		}

		/// <summary>
		/// This unit and the 36 from IntervalToWaitBetweenSilentUpdateChecks are passed together to
		/// UpdateHistoryCollection.ShouldICheck in Main. The same pair appears in every class
		/// below.
		/// </summary>
		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
		{
			get
			{
				return Transmit.UpdateHistoryCollection.TimeInterval.Hours;
			}
		}

		public int IntervalToWaitBetweenSilentUpdateChecks
		{
			get
			{
				return 36; // over a day and a half
			}
		}
	}
	/// <summary>
	/// Describes an Application product with a single install directory, read from the InstallPath
	/// value under the DOLPAYGROUP registry key.
	/// </summary>
	public class DOLPayGroupInfo : ISupportedProductInfo
	{
		public SupportedProductType ProductType
		{
			get
			{
				return SupportedProductType.Application;
			}
		}

		public DOLPayGroupInfo()
		{
		}

		public string ID
		{
			get
			{
				return "DOLPAYGROUP";
			}
		}

		public string[] GetAppsToClose()
		{
			return new string[]{ "DOLPayGroupReport" };
		}

		public string StartOnFinish
		{
			get
			{
				return null;
			}//we don't want to use the client to start when we're done because the client doesn't do anything different in the way reports are run (at this point anyway)
		}

		/// <summary>
		/// A missing DOLPAYGROUP key makes OpenSubKey return null, and the GetValue call then
		/// throws. That is logged, and path stays null and falls back to the startup directory.
		/// This class uses the single-directory Transmit.GetNeededUpdates instead of a request
		/// collection.
		/// </summary>
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			string path = null;
			try
			{
				path = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"DOLPAYGROUP").GetValue("InstallPath");
			}
			catch (Exception err)
			{
				Logger.WriteToLog(err, "Could not determine DOL Pay Group Report install directory so that we could perform updates.");
			}
			if (path == null)
			{
				path = Application.StartupPath; //hopefully we're just where we're supposed to be if the reg key is borked or obliterated
			}
			UpdateCollection c = Transmit.GetNeededUpdates(path, @"CustomApps\DOLPayGroup", dbname);
			return c;
		}

		public string ProductName
		{
			get
			{
				return "DOL Pay Group Report";
			}
		}

		/// <summary>
		/// Reads the registry again instead of sharing state with GetNeededUpdates. On failure it
		/// returns an empty array rather than the startup-directory fallback, so the two methods
		/// can report different directories.
		/// </summary>
		public string[] GetUpdateDirs()
		{
			string path;
			try
			{
				path = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"DOLPAYGROUP").GetValue("InstallPath");
				return new string[]{path};
			}
			catch (Exception err)
			{
				Logger.WriteToLog(err, "Could not determine DOL Pay Group Report install directory so that we could perform updates.");
			}
			return new string[0];
		}

		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
		{
			get
			{
				return Transmit.UpdateHistoryCollection.TimeInterval.Hours;
			}
		}

		public int IntervalToWaitBetweenSilentUpdateChecks
		{
			get
			{
				return 36; // over a day and a half
			}
		}
	}
	/// <summary>
	/// Follows the same pattern as SolomonHistoryExtensionInfo, using GarnishmentClientPath, the
	/// Garnishments\Components registry key, and the "Garnishments\" key prefix. GetNeededUpdates
	/// must run before GetUpdateDirs so that allpaths is filled.
	/// </summary>
	public class GarnishmentsInfo : ISupportedProductInfo
	{
		ArrayList allpaths;
		public SupportedProductType ProductType
		{
			get
			{
				return SupportedProductType.Application;
			}
		}

		public string ID
		{
			get
			{
				return "GARNISHMENTS";
			}
		}

		public string ProductName
		{
			get
			{
				return "Syvetix Garnishments";
			}
		}

		public string StartOnFinish
		{
			get
			{
				return null;
			}
		}

		public UpdateCollection GetNeededUpdates(string dbname)
		{
			allpaths = new ArrayList();
			string clientpath = GeneralProperties.GarnishmentClientPath;
			if (clientpath == null)
			{
				clientpath = Application.StartupPath;
			}
			allpaths.Add(clientpath);
			Transmit.FileInfoRequestCollection frc = new Transmit.FileInfoRequestCollection();
			frc.AddFileRequest(clientpath, @"Garnishments\Core");
			Microsoft.Win32.RegistryKey compKey = GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"Garnishments\Components");
			if (compKey == null)
			{
				Logger.WriteToLog("No Garnishments Components installed to update.");
			}
			else
			{
				foreach (string subkey in compKey.GetSubKeyNames())
				{
					try
					{
						Microsoft.Win32.RegistryKey subKey = compKey.OpenSubKey(subkey);
						string path = subKey.GetValue("Path").ToString();
						string updatekey = subKey.GetValue("UpdateKey").ToString();
						allpaths.Add(path);
						frc.AddFileRequest(path, @"Garnishments\" + updatekey);
					}
					catch (Exception err)
					{
						Logger.WriteToLog(err, "Error while getting updates for " + subkey);
					}
				}
			}
			return Transmit.GetNeededUpdates2(frc, dbname);
		}

		public GarnishmentsInfo()
		{
		}

		public string[] GetAppsToClose()
		{
			return new string[]{ "Garnishments", "Syvetix Garnishments" };
		}
		public string[] GetUpdateDirs()
		{
			return (string[])allpaths.ToArray(typeof(string));
		}

		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
		{
			get
			{
				return Transmit.UpdateHistoryCollection.TimeInterval.Hours;
			}
		}

		public int IntervalToWaitBetweenSilentUpdateChecks
		{
			get
			{
				return 36; // over a day and a half
			}
		}
	}
	/// <summary>
	/// Describes an Application product whose single directory comes from the InstallPath value
	/// under the "CQ PAYROLL UTILITIES" registry key.
	/// </summary>
	public class DralaLioInfo : ISupportedProductInfo
	{
		public SupportedProductType ProductType
		{
			get
			{
				return SupportedProductType.Application;
			}
		}

		public DralaLioInfo()
		{
		}

		public string ID
		{
			get
			{
				return "DRALALIO";
			}
		}

		public string[] GetAppsToClose()
		{
			return new string[]{ "DralaLio" };
		}

		public string StartOnFinish
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// A failed registry read is logged and falls back to the startup directory. One request
		/// under "CustomApps\DralaLio" is then sent through GetNeededUpdates2.
		/// </summary>
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			string path = null;
			try
			{
				path = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"CQ PAYROLL UTILITIES").GetValue("InstallPath");
			}
			catch (Exception err)
			{
				Logger.WriteToLog(err, "Could not determine DralaLio install directory so that we could perform updates.");
			}
			if (path == null)
			{
				path = Application.StartupPath; //hopefully we're just where we're supposed to be if the reg key is borked or obliterated
			}
			Transmit.FileInfoRequestCollection frc = new Transmit.FileInfoRequestCollection();
			frc.AddFileRequest(path, @"CustomApps\DralaLio");
			return Transmit.GetNeededUpdates2(frc, dbname);
		}

		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
		{
			get
			{
				return Transmit.UpdateHistoryCollection.TimeInterval.Hours;
			}
		}

		public int IntervalToWaitBetweenSilentUpdateChecks
		{
			get
			{
				return 36; // over a day and a half
			}
		}

		public string ProductName
		{
			get
			{
				return "DralaLio Payroll Utilities";
			}
		}

		/// <summary>
		/// Reads the same registry value on its own. On failure it returns no directories, while
		/// GetNeededUpdates would have used the startup directory.
		/// </summary>
		public string[] GetUpdateDirs()
		{
			string path;
			try
			{
				path = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"CQ PAYROLL UTILITIES").GetValue("InstallPath");
				return new string[]{path};
			}
			catch (Exception err)
			{
				Logger.WriteToLog(err, "Could not determine DralaLio install directory so that we could perform updates.");
			}
			return new string[0];
		}
	}
	/// <summary>
	/// Describes an Application product made of a client directory, a web directory, and one
	/// directory for each installed package.
	/// </summary>
	public class ProPTOInfo : ISupportedProductInfo
	{
		public SupportedProductType ProductType
		{
			get
			{
				return SupportedProductType.Application;
			}
		}

		public ProPTOInfo()
		{
		}

		public string ID
		{
			get
			{
				return "PROPTO";
			}
		}

		public string[] GetAppsToClose()
		{
			return new string[]{ "PTOClient" };
		}

		public string StartOnFinish
		{
			get
			{
				return null;
			}
		}

		public string ProductName
		{
			get
			{
				return "Professional PTO";
			}
		}

		/// <summary>
		/// Builds its list fresh on each call, so it does not depend on GetNeededUpdates having
		/// run. The client path falls back to the startup directory, but PTOWebPath and the package
		/// paths are added as they are.
		/// </summary>
		public string[] GetUpdateDirs()
		{
			ArrayList dirs = new ArrayList();
			string clientpath = GeneralProperties.PTOClientPath;
			if (clientpath == null)
			{
				clientpath = Application.StartupPath;
			}
			dirs.Add(clientpath);
			dirs.Add(GeneralProperties.PTOWebPath);
			foreach (InstallPackage pack in GeneralProperties.PTOPackages)
			{
				dirs.Add(pack.Path);
			}
			return (string[])dirs.ToArray(typeof(string));
		}

		/// <summary>
		/// Requests the client, each package, and then the web directory. The order differs from
		/// GetUpdateDirs, but the set of directories is the same.
		/// </summary>
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			string path = GeneralProperties.PTOClientPath;
			if (path == null)
			{
				path = Application.StartupPath;
			}
			Transmit.FileInfoRequestCollection frc = new Transmit.FileInfoRequestCollection();
			frc.AddFileRequest(path, @"PTO\Client");
			foreach (InstallPackage installpack in GeneralProperties.PTOPackages)
			{
				try
				{
					// Each package's update key takes the major part (before the first '.') of its
					// version string. For example, Version 10.0 gives "PTO\GP10". A
					// package that throws here is logged and skipped.
					frc.AddFileRequest(installpack.Path, @"PTO\GP"+installpack.Version.ToString().Split('.')[0]);
				}
				catch (Exception err)
				{
					Logger.WriteToLog(err, "Error while trying to get updates for a specific PTO package: " + installpack.LongString);
				}
			}
			frc.AddFileRequest(GeneralProperties.PTOWebPath, @"PTO\WebPortal");
			return Transmit.GetNeededUpdates2(frc, dbname);
		}

		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
		{
			get
			{
				return Transmit.UpdateHistoryCollection.TimeInterval.Hours;
			}
		}

		public int IntervalToWaitBetweenSilentUpdateChecks
		{
			get
			{
				return 36; // over a day and a half
			}
		}
	}

	/// <summary>
	/// Describes an Application product whose component requests use the registry UpdateKey exactly
	/// as stored, with no prefix added.
	/// </summary>
	public class LocalTaxInfo : ISupportedProductInfo
	{
		public SupportedProductType ProductType
		{
			get
			{
				return SupportedProductType.Application;
			}
		}

		public LocalTaxInfo()
		{
		}

		public string ID
		{
			get
			{
				return "LOCALTAXMANAGER";
			}
		}

		public string[] GetAppsToClose()
		{
			return new string[]{ "LocalTaxManager", "LocalTaxUpdater", "LocalTaxManager.exe", "LocalTaxUpdater.exe" };
		}

		public string StartOnFinish
		{
			get
			{
				return null;
			}
		}

		public string ProductName
		{
			get
			{
				return "Local Tax Manager";
			}
		}

		/// <summary>
		/// Returns only the core directory, so component directories requested in GetNeededUpdates
		/// are not part of this list.
		/// </summary>
		public string[] GetUpdateDirs()
		{
			ArrayList dirs = new ArrayList();
			string clientpath = GeneralProperties.LocalTaxManagerPath;
			if (clientpath == null)
			{
				clientpath = Application.StartupPath;
			}
			dirs.Add(clientpath);
			return (string[])dirs.ToArray(typeof(string));
		}

		/// <summary>
		/// Failures in the registry walk or in any single component are ignored without logging.
		/// The core request is always added before the walk, so it is sent whatever happens to the
		/// components.
		/// </summary>
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			string path = GeneralProperties.LocalTaxManagerPath;
			if (path == null)
			{
				path = Application.StartupPath;
			}
			Transmit.FileInfoRequestCollection frc = new Transmit.FileInfoRequestCollection();
			frc.AddFileRequest(path, @"LocalTaxManager\Core");
			try
			{
				Microsoft.Win32.RegistryKey compkey = GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"LocalTaxManager\Components");
				if (compkey == null)
				{
					Logger.WriteToLog("Updater could not find any accounting packages installed; package updates will not be downloaded.");
				}
				else
				{
					foreach (string subname in compkey.GetSubKeyNames())
					{
						try
						{
							Microsoft.Win32.RegistryKey subkey = compkey.OpenSubKey(subname);
							frc.AddFileRequest((string)subkey.GetValue(@"Path"), (string)subkey.GetValue(@"UpdateKey"));
						}
						catch {}
					}
				}
			}
			catch {}
			return Transmit.GetNeededUpdates2(frc, dbname);
		}

		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
		{
			get
			{
				return Transmit.UpdateHistoryCollection.TimeInterval.Hours;
			}
		}

		public int IntervalToWaitBetweenSilentUpdateChecks
		{
			get
			{
				return 36; // over a day and a half
			}
		}
	}
/// <summary>
/// Describes an Application product whose name comes from the theme settings. Its components come
/// from ComponentsInfo.xml in the core directory when that file exists, and from registry subkeys
/// only when it does not.
/// </summary>
public class GSCInfo : ISupportedProductInfo
	{
		public SupportedProductType ProductType
		{
			get
			{
				return SupportedProductType.Application;
			}
		}

		public GSCInfo()
		{
		}

		public string ID
		{
			get
			{
				return "GSC";
			}
		}

		public string[] GetAppsToClose()
		{
			return new string[]{ "SyvetixCenter", "UpdatePro" };
		}

		public string StartOnFinish
		{
			get
			{
				return null;
			}
		}

		public string ProductName
		{
			get
			{
				return GeneralProperties.GlobalThemeInfo.ProductName;
			}
		}

		/// <summary>
		/// Always lists the core path and NewFormsLitePath first. When the XML file exists, its
		/// path is used, or Solomon.GetSolomonCompsPath replaces it if the key contains "solomon"
		/// in any case, and it is added only if non-empty. Any exception is logged, and the
		/// directories gathered so far are still returned.
		/// </summary>
		public string[] GetUpdateDirs()
		{
			ArrayList dirs = new ArrayList();
			dirs.Add(GeneralProperties.GSCCorePath);

			// for solomon badge mgmt  
			dirs.Add(GeneralProperties.NewFormsLitePath);

			try
			{
				// Get the components path so we can get updates for selectd products.
				string filepath = GeneralProperties.GSCCorePath+"\\ComponentsInfo.xml";
				if (File.Exists(filepath))
				{
					string compsPath = GeneralProperties.GetXmlValue(filepath, "Path");
					string updateKey = GeneralProperties.GetXmlValue(filepath, "UpdateKey");
					// make sure we have the right path if we're on solomon
					if (updateKey.ToLower().Contains("solomon"))
					{
						compsPath = Solomon.GetSolomonCompsPath();
					}
					if (compsPath.Length > 0)
					{
						Logger.WriteToLog(String.Format("Found update dir in GetUpdateDirs().  Adding to list path:{0}", compsPath));
						dirs.Add(compsPath);
					}
				}
				else
				{
					Microsoft.Win32.RegistryKey compkey = GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"SyvetixCenter\Components");
					if (compkey != null)
					{
						Microsoft.Win32.RegistryKey subkey;
						foreach (string name in compkey.GetSubKeyNames())
						{
							subkey = compkey.OpenSubKey(name);
							dirs.Add(subkey.GetValue("Path"));
							subkey.Close();
						}
					}
				}
			}
			catch (Exception err)
			{
				Logger.WriteToLog("Error while getting Update Directories for updatepro from gu for gsc", err);
			}
			return (string[])dirs.ToArray(typeof(string));
		}

		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
		{
			get
			{
				return Transmit.UpdateHistoryCollection.TimeInterval.Hours;
			}
		}

		public int IntervalToWaitBetweenSilentUpdateChecks
		{
			get
			{
				return 36; // over a day and a half
			}
		}

		/// <summary>
		/// Adds a core request, then one request against the core path for each ExtraArgs entry, so
		/// a launch with extra arguments K1 and K2 also requests K1 and K2. The XML read here is
		/// not inside a try, so its exceptions reach the caller.
		/// </summary>
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			Transmit.FileInfoRequestCollection frc = new Transmit.FileInfoRequestCollection();
			frc.AddFileRequest(GeneralProperties.GSCCorePath, @"SyvetixCenter\Core");
			foreach (string updatekey in MainClass.ExtraArgs)
			{
				frc.AddFileRequest(GeneralProperties.GSCCorePath, updatekey);
				Logger.WriteToLog(string.Format("Adding file request for update key found in MainClass.ExtraArgs: " + updatekey));
			}
			// Get the directory were installing tthe updates to.
			string filepath = GeneralProperties.GSCCorePath+"\\ComponentsInfo.xml";
			if (File.Exists(filepath))
			{
				string compsPath = GeneralProperties.GetXmlValue(filepath, "Path");
				string updateKey = GeneralProperties.GetXmlValue(filepath, "UpdateKey");
				// make sure we have the right path if we're on solomon
				if (updateKey.ToLower().Contains("solomon"))
				{
					compsPath = Solomon.GetSolomonCompsPath();
				}
				// The XML component is requested only when both the path and the key are
				// non-empty. Its key is used without the "SyvetixCenter\" prefix that registry
				// components get.
				if (compsPath.Length > 0 && updateKey.Length > 0)
				{
					Logger.WriteToLog(String.Format("Found component for file request in GetNeededUpdates().  Adding to list compsPath:{0}...updateKey{1}", compsPath, updateKey));
					frc.AddFileRequest(compsPath, updateKey);
				}
			}
			else
			{
				// Used only when ComponentsInfo.xml is absent. Each registry component is
				// requested under "SyvetixCenter\" plus its UpdateKey, and one missing either
				// value is logged and skipped.
				Microsoft.Win32.RegistryKey compKey = GeneralProperties.SyvetixRegistryKey.OpenSubKey(@"SyvetixCenter\Components");
				if (compKey == null)
				{
					Logger.WriteToLog("No Accounting Package Components found in the registry.  No files in AP directories will be checked for updates (GPComps).");
				}
				else
				{
					foreach (string subkey in compKey.GetSubKeyNames())
					{
						try
						{
							Microsoft.Win32.RegistryKey subKey = compKey.OpenSubKey(subkey);
							string path = subKey.GetValue("Path").ToString();
							string updatekey = subKey.GetValue("UpdateKey").ToString();
							frc.AddFileRequest(path, @"SyvetixCenter\" + updatekey);
						}
						catch (Exception err)
						{
							Logger.WriteToLog(err, "Error while getting updates for " + subkey);
						}
					}
				}
			}
			return Transmit.GetNeededUpdates2(frc, dbname);
		}
	}
	/// <summary>
	/// Reads its install path once, in the constructor, so GetUpdateDirs and GetNeededUpdates
	/// always use the same directory.
	/// </summary>
	public class CRM3Info : ISupportedProductInfo
	{
		string clientpath;
		public SupportedProductType ProductType
		{
			get
			{
				return SupportedProductType.Application;
			}
		}

		/// <summary>
		/// Runs during Main's dispatch. If the CRM3 subkey is missing, OpenSubKey returns null and
		/// the GetValue call throws, and that exception reaches Main's outer catch, where the run
		/// ends.
		/// </summary>
		public CRM3Info()
		{
			clientpath = (string)GeneralProperties.SyvetixRegistryKey.OpenSubKey("CRM3").GetValue("InstallPath");
		}

		public string ID
		{
			get
			{
				return "CRM3";
			}
		}

		public string[] GetAppsToClose()
		{
			return new string[]{ "CRM3" };
		}

		public string ProductName
		{
			get
			{
				return "Syvetix CRM3";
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
				return null;
			}
		}

		public Transmit.UpdateHistoryCollection.TimeInterval TimeIntervalForSilentUpdateChecks
		{
			get
			{
				return Transmit.UpdateHistoryCollection.TimeInterval.Hours;
			}
		}

		public int IntervalToWaitBetweenSilentUpdateChecks
		{
			get
			{
				return 36; // over a day and a half
			}
		}
		/// <summary>
		/// Sends one request for the install path under the "CRM3" key.
		/// </summary>
		public UpdateCollection GetNeededUpdates(string dbname)
		{
			Transmit.FileInfoRequestCollection frc = new Transmit.FileInfoRequestCollection();
			frc.AddFileRequest(clientpath, @"CRM3");
			return Transmit.GetNeededUpdates2(frc, dbname);
		}
	}
}
