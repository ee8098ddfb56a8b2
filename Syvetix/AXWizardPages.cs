/*
 * These wizard pages gather a Dynamics AX filing's period, reports and deposit schedule into the
 * shared AXWizardState, and then read the payroll. Each page writes its controls into the state in
 * WizLeavingPage. The year pages share one year control through inheritance: each subclass stores
 * its own value first and then calls the base, so the year is always stored as well. Export does
 * its work only when moving forward. It extracts the payroll through AXIntegration and writes it
 * as XML under the company's data folder; if any step fails it returns false.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syvetix.GSUtils;
using Syvetix.WizardControl;

namespace Syvetix
{
	/// <summary>
	/// The Dynamics AX filing wizard's first page: the period to file for and the reports to file.
	/// </summary>
	public class Intro : WizardPage
	{
		/// <summary>
		/// One radio button per period. Their order must match FilingTypes, because the index of
		/// the checked button is cast to that enum.
		/// </summary>
		private readonly RadioButton[] periods = new RadioButton[4];
		private readonly CheckBox[] reports = new CheckBox[10];
		private static readonly string[] reportNames = { "Federal W-2s", "State W-2s", "Local W-2s (annual)", "Form 940", "Forms 1099",
			"401(k)", "State unemployment (SUTA)", "Form 941", "Local W-2s (quarterly)", "New hires" };

		public Intro()
		{
			WizTitle = "Dynamics AX Filing Wizard";
			WizDescription = "Choose the period you are filing for and the reports to file.";
			string[] names = { "Year", "Quarter", "Month", "Date range" };
			for (int i = 0; i < periods.Length; i++)
			{
				// Year starts checked, so one button is always checked and FindIndex never returns
				// -1.
				periods[i] = new RadioButton { Text = names[i], Location = new Point(20 + i * 110, 10), Size = new Size(100, 24), Checked = i == 0 };
				Controls.Add(periods[i]);
			}
			for (int i = 0; i < reports.Length; i++)
			{
				// The reports are laid out in two columns of five. For example, i = 7 gives column
				// 7 / 5 = 1 (x = 260) and row 7 % 5 = 2 (y = 102).
				reports[i] = new CheckBox { Text = reportNames[i], Location = new Point(20 + (i / 5) * 240, 50 + (i % 5) * 26), Size = new Size(230, 24) };
				Controls.Add(reports[i]);
			}
			Size = new Size(540, 264);
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			AXWizardState aws = (AXWizardState)State;
			// FilingType is set before AnnualFiling and QuarterlyFiling are read on the next line.
			aws.FilingType = (FilingTypes)Array.FindIndex(periods, p => p.Checked);
			bool yearly = aws.AnnualFiling, quarterly = aws.QuarterlyFiling;
			// Each flag is true only when its box is checked and the period suits it; a checked
			// box for another period is stored as false. The indexes follow the order of
			// reportNames.
			aws.ReportFedW2 = yearly && reports[0].Checked;
			aws.ReportStateW2 = yearly && reports[1].Checked;
			aws.ReportYearlyLocalW2 = yearly && reports[2].Checked;
			aws.Report940 = yearly && reports[3].Checked;
			aws.Report1099 = yearly && reports[4].Checked;
			aws.Report401k = yearly && reports[5].Checked;
			aws.ReportSUTA = quarterly && reports[6].Checked;
			aws.ReportQuarterly941 = quarterly && reports[7].Checked;
			aws.ReportQuarterlyLocalW2 = quarterly && reports[8].Checked;
			// New hires are filed only for a monthly or a date-range period.
			aws.ReportNewHire = !yearly && !quarterly && reports[9].Checked;
			return true;
		}
	}

	/// <summary>The year of a yearly filing.</summary>
	public class PickFilingYear : WizardPage
	{
		/// <summary>
		/// The field is protected so that subclasses can change its default. A yearly filing
		/// defaults to last year.
		/// </summary>
		protected readonly NumericUpDown year = new NumericUpDown { Minimum = 2000, Maximum = 2100, Location = new Point(20, 20), Value = DateTime.Today.Year - 1 };

		public PickFilingYear()
		{
			WizTitle = "Filing Year";
			WizDescription = "Choose the year you are filing for.";
			Controls.Add(year);
			Size = new Size(540, 264);
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			((AXWizardState)State).ReportingYear = (int)year.Value;
			return true;
		}
	}

	/// <summary>The year and quarter of a quarterly filing.</summary>
	public class PickFilingQuarterYear : PickFilingYear
	{
		/// <summary>
		/// The default is the current quarter: month 5 gives (5 + 2) / 3 = 2, and month 12 gives 14
		/// / 3 = 4.
		/// </summary>
		private readonly NumericUpDown quarter = new NumericUpDown { Minimum = 1, Maximum = 4, Location = new Point(160, 20), Value = (DateTime.Today.Month + 2) / 3 };

		public PickFilingQuarterYear()
		{
			// Quarterly and monthly filings default to the current year, not last year.
			year.Value = DateTime.Today.Year;
			WizTitle = "Filing Quarter";
			WizDescription = "Choose the year and the quarter you are filing for.";
			Controls.Add(quarter);
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			((AXWizardState)State).ReportingQuarter = (int)quarter.Value;
			// The base call stores the year after the quarter.
			return base.WizLeavingPage(nd);
		}
	}

	/// <summary>The month of a monthly filing: its first and last day.</summary>
	public class PickFilingMonthYear : PickFilingYear
	{
		private readonly NumericUpDown month = new NumericUpDown { Minimum = 1, Maximum = 12, Location = new Point(160, 20), Value = DateTime.Today.Month };

		public PickFilingMonthYear()
		{
			year.Value = DateTime.Today.Year;
			WizTitle = "Filing Month";
			WizDescription = "Choose the year and the month you are filing for.";
			Controls.Add(month);
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			AXWizardState aws = (AXWizardState)State;
			aws.BeginningDate = new DateTime((int)year.Value, (int)month.Value, 1);
			// The last day is the first of the next month minus one day. For February 2024 that is
			// 1 March minus one day, which is 29 February.
			aws.EndingDate = aws.BeginningDate.AddMonths(1).AddDays(-1);
			return base.WizLeavingPage(nd);
		}
	}

	/// <summary>The 941's deposit schedule.</summary>
	public class Form941Report : WizardPage
	{
		private readonly CheckBox semiweekly = new CheckBox { Text = "The company is a semiweekly depositor", Location = new Point(20, 20), Size = new Size(400, 24) };

		public Form941Report()
		{
			WizTitle = "Form 941";
			WizDescription = "Tell us how the company deposits its federal taxes.";
			Controls.Add(semiweekly);
			Size = new Size(540, 264);
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			// The checkbox is reloaded from the state, so coming back to this page shows the
			// stored answer.
			semiweekly.Checked = ((AXWizardState)State).SemiweeklyDepositor;
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			((AXWizardState)State).SemiweeklyDepositor = semiweekly.Checked;
			return true;
		}
	}

	/// <summary>
	/// Reads the chosen reports' payroll from the AX database into the payroll XML that the
	/// e-file wizard then builds (ExportXML).
	/// </summary>
	public class Export : WizardPage
	{
		private readonly ProgressBar current = new ProgressBar { Location = new Point(20, 50), Size = new Size(480, 20) };
		private readonly ProgressBar total = new ProgressBar { Location = new Point(20, 80), Size = new Size(480, 20) };
		private readonly Label step = new Label { Location = new Point(20, 20), Size = new Size(480, 24), Text = "Press Next to read your payroll from Dynamics AX." };

		public Export()
		{
			WizTitle = "Build Data";
			WizDescription = "Your payroll is read from Dynamics AX for the reports you chose.";
			Controls.Add(step);
			Controls.Add(current);
			Controls.Add(total);
			Size = new Size(540, 264);
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			// Going back leaves the page without reading the payroll.
			if (nd != NavigationDirection.Next)
			{
				return true;
			}
			AXWizardState aws = (AXWizardState)State;
			try
			{
				aws.SetGSHash();
				AXIntegration integration = new AXIntegration();
				// Init takes the connection values in this order: server, user, password, catalog,
				// company, partition.
				integration.Init(new string[] { aws.ServerName, aws.Username, aws.Password, aws.Catalog, aws.CompanyID, aws.Partition.ToString() });
				// The progress bars and the label are passed in so that the extraction can update
				// them.
				MagDataSet mds = integration.Extract(current, total, step);
				// Each company and reporting date gets its own folder, named with the date as
				// yyyyMMdd.
				string folder = Path.Combine(GeneralProperties.GSCDataDirectory, aws.CompanyID, aws.ReportingDate.ToString("yyyyMMdd"));
				Directory.CreateDirectory(folder);
				aws.ExportXML = aws.ExportXMLPath = Path.Combine(folder, "out.xml");
				mds.XMLExport(aws.ExportXML);
				return true;
			}
			catch (Exception ex)
			{
				// Every failure in the try block, including creating the folder, is logged and
				// shown to the user.
				Logger.WriteToLog(ex, "Unable to read the payroll from Dynamics AX.");
				VisualUtils.ShowError("Your payroll could not be read from Dynamics AX: " + ex.Message, "Build Data");
				return false;
			}
		}
	}
}
