// Stand-in for the XPBurn CD burner library (the IMAPI CD recorder, a device), which can't be had
// here. It has one recorder drive whose "disc" is the folder that the application setting
// CDBurnerFolder names (a relative one from the folder the program starts in): the disc is
// writable when that folder exists, and recording copies the added files into it.
using System;
using System.Collections;
using System.Configuration;
using System.IO;

namespace XPBurn
{
	public delegate void NotifyCDProgress(int nCompletedSteps, int nTotalSteps);

	public delegate void NotifyCompletionStatus(uint status);

	public class MediaInfo
	{
		public bool isWritable;
	}

	public class XPBurnCD
	{
		private readonly string disc;

		public XPBurnCD()
		{
			string folder = ConfigurationManager.AppSettings["CDBurnerFolder"];
			disc = string.IsNullOrEmpty(folder) ? null : Path.GetFullPath(folder);
		}

		/// <summary>The files to record: the name on the disc, and the file (from the current folder).</summary>
		public readonly Hashtable FilesToBrun = new Hashtable();

		public event NotifyCDProgress BlockProgress;

		public event NotifyCompletionStatus BurnComplete;

		public string BurnerDrive { get; set; }

		public ArrayList RecorderDrives
		{
			get { return disc == null ? new ArrayList() : new ArrayList { disc }; }
		}

		public MediaInfo MediaInfo
		{
			get { return new MediaInfo { isWritable = disc != null && Directory.Exists(disc) }; }
		}

		public void AddFile(string fileName, string destinationPath)
		{
			FilesToBrun[destinationPath] = Path.GetFullPath(fileName);
		}

		/// <summary>
		/// Copies the files onto the disc, telling the progress after each, then the completion.
		/// </summary>
		public void RecordDisc(bool simulate, bool ejectAfterBurn)
		{
			int done = 0;
			foreach (DictionaryEntry file in FilesToBrun)
			{
				if (!simulate)
				{
					File.Copy((string)file.Value, Path.Combine(disc, (string)file.Key), true);
				}
				if (BlockProgress != null)
				{
					BlockProgress(++done, FilesToBrun.Count);
				}
			}
			if (BurnComplete != null)
			{
				BurnComplete(0);
			}
		}
	}
}
