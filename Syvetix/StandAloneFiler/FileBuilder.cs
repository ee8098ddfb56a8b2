using System;
using System.Collections;
using System.IO;
using System.Linq;
using Syvetix.GSUtils;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// Builds a filing's e-file into its output folder with the creator that claims it.
	/// </summary>
	public interface ICreator
	{
		bool ClaimResponsibility(FilingInfo fiToBuild);
		void Build(FilingInfo fiToBuild, FileBuilder.FilingInfoDelegate callback, out string OutputFile);
	}

	/// <summary>
	/// Builds one filing: the creators of this assembly are asked in turn whether the filing is
	/// theirs (the native engine's intDLLCreator last, since it claims almost every filing), and
	/// the first that claims it writes the e-file and its log.tmp and tot.tmp into the filing's
	/// output folder.
	/// </summary>
	public class FileBuilder
	{
		public delegate void FilingInfoDelegate(int ticks, int total);

		public FileBuilder(FilingInfo fi)
		{
			FilingInfo = fi;
		}

		public FilingInfo FilingInfo { get; private set; }
		public string CompanyName { get; set; }
		public string RegistrationKey { get; set; }

		private static ICreator[] Creators
		{
			get
			{
				return typeof(FileBuilder).Assembly.GetTypes()
					.Where(t => typeof(ICreator).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
					.OrderBy(t => t.Name == "intDLLCreator")
					.Select(t => (ICreator)Activator.CreateInstance(t)).ToArray();
			}
		}

		/// <summary>
		/// Builds the filing and reads back the messages of its log; a filing that no creator
		/// claims throws.
		/// </summary>
		public void Build(FilingInfoDelegate callback)
		{
			ICreator creator = Creators.FirstOrDefault(c => c.ClaimResponsibility(FilingInfo));
			if (creator == null)
			{
				throw new UserFriendlyException("No module of this installation can build the " + FilingInfo.Name + " filing.");
			}
			Directory.CreateDirectory(FilingInfo.OutputDirectory);
			// A creator writes its log only when it has something to say: the last build's goes.
			File.Delete(FilingInfo.OutputDirectory + "log.tmp");
			string outputFile;
			// A creator counts the errors it finds from none, or leaves them to its log.
			FilingInfo.ErrorCount = 0;
			creator.Build(FilingInfo, callback, out outputFile);
			FilingInfo.OutputFile = outputFile == null ? null : Path.Combine(FilingInfo.OutputDirectory, outputFile);
			FilingInfo.ReadLogFile(FilingInfo.OutputDirectory + "log.tmp");
			if (FilingInfo.ErrorCount == 0)
			{
				FilingInfo.ErrorCount = FilingInfo.Errors == null ? 0 : FilingInfo.Errors.Messages.Values.Cast<ArrayList>().Sum(m => m.Count);
			}
			// A creator that counts no employees itself (the native engine) leaves them in its totals.
			if (FilingInfo.TotalEmployees == 0 && FilingInfo.GetTotalsFile() != null)
			{
				foreach (string total in (ArrayList)FilingInfo.Totals["Overall"] ?? new ArrayList())
				{
					if (total.StartsWith("Total Employees~"))
					{
						FilingInfo.TotalEmployees = (int)decimal.Parse(total.Substring("Total Employees~".Length), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
			}
		}

		/// <summary>
		/// Writes the label for the media that a filing is mailed on (company, return, period and
		/// file) into the output folder.
		/// </summary>
		public static void FillMediaLabel(FilingInfo fi)
		{
			fi.MediaLabelPath = fi.OutputDirectory + "label.txt";
			if (Directory.Exists(fi.OutputDirectory))
			{
				File.WriteAllLines(fi.MediaLabelPath, new string[] {
					fi.ActualCompanyName, fi.Name, "Reporting date: " + fi.RepDate.ToShortDateString(),
					"File: " + Path.GetFileName(fi.OutputFile ?? ""), "Employees: " + fi.TotalEmployees });
			}
		}

		/// <summary>
		/// The transmittal forms that go with a mailed filing; a filing has none until one is added.
		/// </summary>
		public static void FillTransmittalInfos(FilingInfo fi)
		{
			if (fi.TransmittalFormInfos == null)
			{
				fi.TransmittalFormInfos = new ArrayList();
			}
		}
	}
}
