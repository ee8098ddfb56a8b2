using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Win32;
using Syvetix.GSUtils.UpdateServiceSpace;

namespace Syvetix.GSUtils
{
	/// <summary>
	/// The client of the maker's update service: it tells the service which files a product's
	/// folders hold, under each folder's update key, and gets back the updates and their files.
	/// </summary>
	public class Transmit
	{
		/// <summary>
		/// The folders of a product, each with the update key that the service files its updates under.
		/// </summary>
		public class FileInfoRequestCollection
		{
			internal readonly List<KeyValuePair<string, string>> PathsAndKeys = new List<KeyValuePair<string, string>>();

			/// <summary>
			/// Adds a folder; a null folder (a part that is not installed) is left out.
			/// </summary>
			public void AddFileRequest(string path, string key)
			{
				if (path == null)
				{
					Logger.WriteToLog("No folder to check for the update key " + key);
					return;
				}
				PathsAndKeys.Add(new KeyValuePair<string, string>(path, key));
			}

			internal FileInfoRequest[] ToRequests()
			{
				return PathsAndKeys.Select(p => new FileInfoRequest { UpdateKey = p.Value, Files = DescribeFiles(p.Key) }).ToArray();
			}
		}

		private static ClientFile[] DescribeFiles(string path)
		{
			if (!Directory.Exists(path))
			{
				return new ClientFile[0];
			}
			return Directory.GetFiles(path).Select(file => new ClientFile
			{
				Name = Path.GetFileName(file),
				Version = FileVersionInfo.GetVersionInfo(file).FileVersion,
				Hash = HashOf(File.ReadAllBytes(file))
			}).ToArray();
		}

		public static string HashOf(byte[] bytes)
		{
			using (MD5 md5 = MD5.Create())
			{
				return Convert.ToBase64String(md5.ComputeHash(bytes));
			}
		}

		public static UpdateCollection GetNeededUpdates(string path, string key, string dbname)
		{
			FileInfoRequestCollection frc = new FileInfoRequestCollection();
			frc.AddFileRequest(path, key);
			return GetNeededUpdates2(frc, dbname);
		}

		/// <summary>
		/// Asks the update service which files of these folders have newer copies. Each update
		/// comes back with the folder that asked under its key.
		/// </summary>
		public static UpdateCollection GetNeededUpdates2(FileInfoRequestCollection frc, string dbname)
		{
			UpdateCollection updates = new UpdateCollection();
			foreach (UpdateFile update in new UpdateService().GetNeededUpdates(frc.ToRequests(), dbname) ?? new UpdateFile[0])
			{
				update.Path = frc.PathsAndKeys.First(p => p.Value == update.UpdateKey).Key;
				updates.Add(update);
			}
			Logger.WriteToLog("The update service listed " + updates.Count + " updates.");
			return updates;
		}

		public static byte[] GetUpdateFile(UpdateFile update)
		{
			return new UpdateService().GetUpdateFile(update.UpdateKey, update.FileName);
		}

		/// <summary>
		/// When each product last asked for updates and what it installed, kept under the
		/// Syvetix registry key in UpdateHistory\&lt;product ID&gt;.
		/// </summary>
		public class UpdateHistoryCollection
		{
			public enum TimeInterval
			{
				Minutes,
				Hours,
				Days
			}

			private static RegistryKey HistoryKey(string id)
			{
				return GeneralProperties.SyvetixRegistryKey.CreateSubKey(@"UpdateHistory\" + id);
			}

			/// <summary>
			/// False while the last check for the product is less than the interval ago; otherwise
			/// the check is recorded as made now and the answer is true.
			/// </summary>
			public static bool ShouldICheck(string id, int interval, TimeInterval unit)
			{
				RegistryKey key = HistoryKey(id);
				string last = key.GetValue("LastCheck") as string;
				DateTime now = DateTime.Now;
				if (last != null)
				{
					TimeSpan wait = unit == TimeInterval.Minutes ? TimeSpan.FromMinutes(interval) : unit == TimeInterval.Hours ? TimeSpan.FromHours(interval) : TimeSpan.FromDays(interval);
					DateTime lastCheck = DateTime.Parse(last, CultureInfo.InvariantCulture);
					if (now - lastCheck < wait)
					{
						Logger.WriteToLog("The last check for " + id + " was at " + last + "; the next is due after " + (lastCheck + wait).ToString("s"));
						return false;
					}
				}
				key.SetValue("LastCheck", now.ToString("s", CultureInfo.InvariantCulture));
				return true;
			}

			public static void RecordInstall(string id, UpdateFile update)
			{
				HistoryKey(id).SetValue(update.UpdateKey + @"\" + update.FileName, update.Version + " installed " + DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
			}
		}
	}
}
