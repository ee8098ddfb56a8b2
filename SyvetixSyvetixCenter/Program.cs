/*
 * Starts logging to Center.log beside the executable, reads the first argument as a command word,
 * and hands the job to StandAloneFiler, a submission wizard window, or the Dynamics AX wizard or
 * core. Every command takes an exact number of arguments and reads its registration from an XML
 * file through ReadRegistration. Main returns 0 when the command has run, 1 after printing the
 * usage for an unknown word or a wrong argument count, and 2 when any exception escapes, after
 * logging it and printing it to standard error.
 */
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
		/// <summary>
		/// Printed to standard error when the command word is unknown or its argument count is
		/// wrong; the counts that Main checks include the command word itself.
		/// </summary>
		private const string Usage =
			"SyvetixSyvetixCenter.exe COMMAND ...\n" +
			"  efile PAYROLL_XML REGISTRATION              build and submit the filings of a payroll XML\n" +
			"  rebuild HISTORY_FOLDER REGISTRATION         build a submitted filing again from its history\n" +
			"  history HISTORY_FOLDER REGISTRATION         open the submission wizard on a submitted filing\n" +
			"  editfile EDIT_FILE REGISTRATION             build a filing from an advanced mode edit file\n" +
			"  forms TAX_TYPE SUB_TYPE REPORTING_DATE FORMSET_XML REGISTRATION\n" +
			"                                              build the filing of a forms product's FORMSET\n" +
			"  newbuild XML ATLAS_ID SUBMISSION_TYPE JURISDICTION TYPE RETURN_NAME AGENCY DUE_DATE BEGIN END COMPANY REGISTRATION\n" +
			"                                              build a return through EFPCore beside its XML\n" +
			"  submitbuild FOLDER ATLAS_ID SUBMISSION_TYPE JURISDICTION TYPE RETURN_NAME AGENCY REPORTING_DATE REGISTRATION\n" +
			"                                              submit a new build's return from its folder\n" +
			"  axwizard REGISTRATION SERVER DATABASE USER PASSWORD COMPANY PARTITION\n" +
			"                                              file from Dynamics AX with the AX e-file wizard\n" +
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
				// With no arguments the word is "", which matches no case and falls through to the
				// usage; ToLower makes "EFile" and "efile" the same command.
				switch (args.Length > 0 ? args[0].ToLower() : "")
				{
					case "efile":
						// Three means the command word plus two operands; break leaves the switch,
						// so the usage is printed and 1 returned.
						if (args.Length != 3) break;
						StandAloneFiler.StandAloneFiler.ReBuildFromXML(args[1], ReadRegistration(args[2]));
						return 0;
					case "rebuild":
						if (args.Length != 3) break;
						StandAloneFiler.StandAloneFiler.RebuildFrom(args[1], ReadRegistration(args[2]));
						return 0;
					case "history":
						if (args.Length != 3) break;
						StandAloneFiler.StandAloneFiler.DisplaySubmissionWizardFrom(args[1], ReadRegistration(args[2]));
						return 0;
					case "editfile":
						if (args.Length != 3) break;
						StandAloneFiler.StandAloneFiler.BuildEditFile(args[1], ReadRegistration(args[2]));
						return 0;
					case "forms":
						// Six is the command word plus five operands; args[3] must parse as a
						// date, or the FormatException reaches the catch and Main returns 2.
						if (args.Length != 6) break;
						// Both usings wrap ShowDialog, so the formset stream stays open until the
						// dialog closes.
						using (StandAloneFiler.StandAloneFiler saf = new StandAloneFiler.StandAloneFiler())
						using (FileStream formset = File.OpenRead(args[4]))
						{
							saf.InitFromForms(args[1], args[2], DateTime.Parse(args[3]), formset, ReadRegistration(args[5]));
							saf.ShowDialog();
						}
						return 0;
					case "newbuild":
						// Thirteen arguments: args[2] must be an integer, and args[8], args[9] and
						// args[10] (due date, begin, end in the usage) must parse as dates.
						if (args.Length != 13) break;
						using (StandAloneFiler.StandAloneFiler saf = new StandAloneFiler.StandAloneFiler())
						{
							saf.InitForNewBuild(Path.GetFullPath(args[1]), int.Parse(args[2]), args[3], args[4], args[5], args[6], args[7], DateTime.Parse(args[8]),
								DateTime.Parse(args[9]), DateTime.Parse(args[10]), args[11], ReadRegistration(args[12]));
							saf.ShowDialog();
						}
						return 0;
					case "submitbuild":
						if (args.Length != 10) break;
						// The constructor takes the operands in another order than the command
						// line: in the usage's terms, TYPE, JURISDICTION, the absolute FOLDER, the
						// registration, REPORTING_DATE, SUBMISSION_TYPE, ATLAS_ID, RETURN_NAME and
						// AGENCY.
						SubmitterWizardFactory factory = new SubmitterWizardFactory(args[5], args[4], Path.GetFullPath(args[1]), ReadRegistration(args[9]), DateTime.Parse(args[8]),
							args[3], int.Parse(args[2]), args[6], args[7]);
						using (Form window = new Form { Text = "Submission Wizard - " + args[6], ClientSize = new System.Drawing.Size(542, 386) })
						{
							Syvetix.WizardControl.WizardControl wizard = new Syvetix.WizardControl.WizardControl { Dock = DockStyle.Fill };
							// Closing the window when the wizard quits ends ShowDialog below, so
							// the statuses can be printed.
							wizard.OnWizardQuit += delegate { window.Close(); };
							window.Controls.Add(wizard);
							wizard.Init(factory);
							window.ShowDialog();
						}
						// Both statuses are read from the factory after the window has closed.
						Console.WriteLine("Filing made: " + factory.GetSubmissionStatus());
						Console.WriteLine("Finish clicked: " + factory.GetClickedFinishedStatus());
						return 0;
					case "axwizard":
						if (args.Length != 8) break;
						RegistrationInfo registration = ReadRegistration(args[1]);
						AXEFileWizard ax = new AXEFileWizard();
						ax.SetRegistration(registration);
						ax.SetParentCompanyID(registration.ParentCompanyID);
						// Eight values: "DYNAX", "true", then SERVER, DATABASE, USER, PASSWORD,
						// COMPANY and PARTITION from args[2] to args[7].
						ax.Init(new string[] { "DYNAX", "true", args[2], args[3], args[4], args[5], args[6], args[7] });
						ax.ShowWizard();
						using (Stream xml = ax.GetFinalXML())
						{
							// No final XML writes nothing, and the command still returns 0.
							if (xml != null)
							{
								// Copies the raw bytes to the standard output stream rather than
								// through Console.Out's text writer.
								xml.CopyTo(Console.OpenStandardOutput());
							}
						}
						return 0;
					case "axcore":
						// Six arguments: the command word, then REGISTRATION, ID, COMPANY, SERVER
						// and DB, which AxCore reads by position.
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
						// args[6] is YEAR; files and names come back as parallel lists, so
						// names[i] is the file name for the bytes in files[i].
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
				// A UserFriendlyException shows only its message; any other exception shows its
				// full text with the stack trace.
				Console.Error.WriteLine(err is UserFriendlyException ? err.Message : err.ToString());
				return 2;
			}
		}

		private static RegistrationInfo ReadRegistration(string file)
		{
			using (FileStream stream = File.OpenRead(file))
			{
				// A missing file or XML that is not a RegistrationInfo throws here, and the
				// command ends in Main's catch with 2.
				return (RegistrationInfo)new XmlSerializer(typeof(RegistrationInfo)).Deserialize(stream);
			}
		}

		/// <summary>
		/// Shared by axcore and axupload, which both put REGISTRATION at args[1] and ID, COMPANY,
		/// SERVER and DB at args[2] to args[5].
		/// </summary>
		private static AxCenterCore AxCore(string[] args)
		{
			AxCenterCore core = new AxCenterCore();
			core.SetRegistration(ReadRegistration(args[1]));
			core.Init(new string[] { args[2], args[3], args[4], args[5] });
			return core;
		}
	}
}
