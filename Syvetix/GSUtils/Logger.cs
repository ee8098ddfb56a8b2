using System;
using System.IO;

namespace Syvetix.GSUtils
{
	/// <summary>
	/// Appends time-stamped lines to one log file per process. Nothing is written until
	/// StartLoggingIfNot names the file, and a failure to write never reaches the caller.
	/// </summary>
	public class Logger
	{
		private static string logFile;
		private static readonly object padlock = new object();

		public static void StartLoggingIfNot(string file)
		{
			if (logFile == null)
			{
				logFile = file;
			}
		}

		public static void WriteToLog(string message)
		{
			if (logFile == null)
			{
				return;
			}
			try
			{
				lock (padlock)
				{
					File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + message + Environment.NewLine);
				}
			}
			catch
			{
			}
		}

		public static void WriteToLog(string message, Exception err)
		{
			WriteToLog(message + Environment.NewLine + err);
		}

		public static void WriteToLog(Exception err, string message)
		{
			WriteToLog(message, err);
		}
	}
}
