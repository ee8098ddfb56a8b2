using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Syvetix.GSUtils;
using Syvetix.GSUtils.UpdateServiceSpace;

namespace Syvetix.DalvoBex
{
	/// <summary>
	/// The updater's window. Shown, it lists the updates that the product needs and installs them
	/// when the user says so; run hidden, it installs them at once and closes.
	/// </summary>
	public partial class DalvoBex : Form
	{
		public ISupportedProductInfo info;
		public SilentModes silentMode;
		public UpdateCollection neededUpdates;
		private string server;
		private string db;

		public DalvoBex(ISupportedProductInfo info, string mode)
			: this(info, mode, null, null)
		{
		}

		/// <summary>
		/// server and db name the database that SQL updates run against; db is also the name the
		/// update service is asked about.
		/// </summary>
		public DalvoBex(ISupportedProductInfo info, string mode, string server, string db)
		{
			InitializeComponent();
			this.info = info;
			this.server = server;
			this.db = db;
			silentMode = ModeFromWord(mode);
			Text = info.ProductName + " Updates";
		}

		/// <summary>
		/// SILENT and SEMISILENT, in any case, name those modes; every other word is Normal.
		/// </summary>
		public static SilentModes ModeFromWord(string mode)
		{
			switch (mode.ToUpper())
			{
				case "SILENT":
					return SilentModes.Silent;
				case "SEMISILENT":
					return SilentModes.SemiSilent;
				default:
					return SilentModes.Normal;
			}
		}

		public void CheckForUpdates()
		{
			neededUpdates = info.GetNeededUpdates(db);
		}

		/// <summary>
		/// True when the updates go in without the user: not in Normal mode, and either all of
		/// them are transparent or the mode is Silent (which Main allows only for services).
		/// </summary>
		private bool InstallsUnseen
		{
			get { return silentMode != SilentModes.Normal && (neededUpdates.AllUpdatesTransparent || silentMode == SilentModes.Silent); }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (neededUpdates == null)
			{
				try
				{
					CheckForUpdates();
				}
				catch (Exception err)
				{
					Logger.WriteToLog(err, "Error while checking for updates.");
					lblStatus.Text = "The update service could not be reached. Please try again later.";
					btnInstall.Visible = false;
					btnCancel.Text = "Close";
					return;
				}
			}
			if (InstallsUnseen)
			{
				BeginInvoke(new MethodInvoker(delegate { InstallUpdates(); Close(); }));
				return;
			}
			foreach (UpdateFile update in neededUpdates)
			{
				lvUpdates.Items.Add(new ListViewItem(new string[] { update.FileName, update.Version ?? "", update.Description ?? "" }));
			}
			if (neededUpdates.Count == 0)
			{
				lblStatus.Text = info.ProductName + " is up to date.";
				btnInstall.Visible = false;
				btnCancel.Text = "Close";
			}
			else
			{
				lblStatus.Text = neededUpdates.Count + " updates are ready for " + info.ProductName + ". Its programs will be closed while they are installed.";
			}
		}

		private void btnInstall_Click(object sender, EventArgs e)
		{
			btnInstall.Enabled = false;
			btnCancel.Enabled = false;
			int failed = InstallUpdates();
			if (failed > 0)
			{
				VisualUtils.ShowError(failed + " of the updates could not be installed. The details are in the update log.", "Updates");
			}
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Closes the product's programs (stops its services), installs each update and records
		/// it, restarts the services and starts StartOnFinish. Returns how many updates failed.
		/// </summary>
		public int InstallUpdates()
		{
			int failed = 0;
			CloseApps();
			progress.Maximum = neededUpdates.Count;
			foreach (UpdateFile update in neededUpdates)
			{
				try
				{
					lblStatus.Text = "Installing " + update.FileName + "...";
					Application.DoEvents();
					Install(update);
					Transmit.UpdateHistoryCollection.RecordInstall(info.ID, update);
					Logger.WriteToLog("Installed " + update.UpdateKey + " " + update.FileName + " " + update.Version);
				}
				catch (Exception err)
				{
					failed++;
					Logger.WriteToLog(err, "Error while installing the update " + update.UpdateKey + " " + update.FileName);
				}
				progress.Value++;
			}
			if (info.ProductType == SupportedProductType.Service)
			{
				foreach (string service in info.GetAppsToClose())
				{
					try
					{
						new ServiceController(service).Start();
					}
					catch (Exception err)
					{
						Logger.WriteToLog(err, "Could not start the service " + service);
					}
				}
			}
			if (info.StartOnFinish != null && File.Exists(info.StartOnFinish))
			{
				Process.Start(info.StartOnFinish);
			}
			return failed;
		}

		private void CloseApps()
		{
			foreach (string app in info.GetAppsToClose())
			{
				try
				{
					if (info.ProductType == SupportedProductType.Service)
					{
						ServiceController service = new ServiceController(app);
						service.Stop();
						service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
						continue;
					}
					foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(app)))
					{
						Logger.WriteToLog("Closing " + process.ProcessName);
						if (!process.CloseMainWindow() || !process.WaitForExit(5000))
						{
							process.Kill();
						}
					}
				}
				catch (Exception err)
				{
					Logger.WriteToLog(err, "Could not close " + app);
				}
			}
		}

		/// <summary>
		/// Runs a SQL update against the database, then puts its file beside the product's others;
		/// any other update replaces the file wherever the product's folders hold it, keeping the
		/// old copy as FILE.bak, or goes into the folder that asked for it.
		/// </summary>
		private void Install(UpdateFile update)
		{
			byte[] bytes = Transmit.GetUpdateFile(update);
			if (update.Kind == "SQL")
			{
				RunSql(Encoding.UTF8.GetString(bytes));
			}
			List<string> targets = info.GetUpdateDirs().Where(d => d != null).Select(d => Path.Combine(d, update.FileName)).Where(File.Exists).ToList();
			if (targets.Count == 0)
			{
				targets.Add(Path.Combine(update.Path, update.FileName));
			}
			foreach (string target in targets)
			{
				if (File.Exists(target))
				{
					File.Copy(target, target + ".bak", true);
				}
				File.WriteAllBytes(target, bytes);
			}
		}

		private void RunSql(string script)
		{
			using (SqlConnection connection = SqlUtils.GetNewConnection("Data Source=" + server + ";Initial Catalog=" + db + ";Integrated Security=SSPI"))
			{
				foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Where(b => b.Trim().Length > 0))
				{
					new SqlCommand(batch, connection).ExecuteNonQuery();
				}
			}
		}
	}
}
