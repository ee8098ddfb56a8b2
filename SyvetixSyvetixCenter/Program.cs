using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Syvetix.GSUtils;
using Syvetix.Registration;
using Syvetix.StandAloneFiler;

namespace Syvetix.SyvetixCenter
{
	/// <summary>
	/// The Center's start: one command word per part that the Center hands a job to. The
	/// registration is read from the saved registration file that a command names.
	/// </summary>
	public static class Program
	{
		private const string Usage =
			"SyvetixSyvetixCenter.exe COMMAND ...\n" +
			"  efile PAYROLL_XML REGISTRATION              build and submit the filings of a payroll XML\n" +
			"  axcore REGISTRATION ID COMPANY SERVER DB    show the Dynamics AX company the AX core reads\n" +
			"  axupload REGISTRATION ID COMPANY SERVER DB YEAR FOLDER\n" +
			"                                              write the AX core's support files into FOLDER";

		[STAThread]
		public static int Main(string[] args)
		{
			Logger.StartLoggingIfNot(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Center.log"));
			Application.EnableVisualStyles();
			try
			{
				switch (args.Length > 0 ? args[0].ToLower() : "")
				{
					case "efile":
						if (args.Length != 3) break;
						StandAloneFiler.StandAloneFiler.ReBuildFromXML(args[1], ReadRegistration(args[2]));
						return 0;
					case "axcore":
						if (args.Length != 6) break;
						AxCenterCore core = AxCore(args);
						Console.WriteLine("Company ID: " + core.CompanyID);
						Console.WriteLine("Company name: " + core.CompanyName);
						Console.WriteLine("Zip code: " + core.ZipCode);
						Console.WriteLine(core.ExtraInformation);
						return 0;
					case "axupload":
						if (args.Length != 8) break;
						ArrayList files, names;
						AxCore(args).GetUploadFiles(args[6], out files, out names, null);
						Directory.CreateDirectory(args[7]);
						for (int i = 0; i < files.Count; i++)
						{
							File.WriteAllBytes(Path.Combine(args[7], (string)names[i]), (byte[])files[i]);
						}
						Console.WriteLine(files.Count + " support files written to " + args[7]);
						return 0;
				}
				Console.Error.WriteLine(Usage);
				return 1;
			}
			catch (Exception err)
			{
				Logger.WriteToLog(err, "The Center's command " + string.Join(" ", args) + " failed.");
				Console.Error.WriteLine(err is UserFriendlyException ? err.Message : err.ToString());
				return 2;
			}
		}

		private static RegistrationInfo ReadRegistration(string file)
		{
			using (FileStream stream = File.OpenRead(file))
			{
				return (RegistrationInfo)new XmlSerializer(typeof(RegistrationInfo)).Deserialize(stream);
			}
		}

		private static AxCenterCore AxCore(string[] args)
		{
			AxCenterCore core = new AxCenterCore();
			core.SetRegistration(ReadRegistration(args[1]));
			core.Init(new string[] { args[2], args[3], args[4], args[5] });
			return core;
		}
	}
}
