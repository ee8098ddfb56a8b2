/*
 * After a build, reads Errors.txt beside the payroll XML if it exists, else Totals.txt, and shows
 * the tab-separated lines in a table under fixed headings. WizSetupPage redoes this each time the
 * page is shown. It also sets the title, the description and ShowsErrors, then enables Finish.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// What a new build left beside its payroll XML: its errors (Errors.txt) when there are any,
	/// else its totals (Totals.txt).
	/// </summary>
	public class ViewTotalsOrErrors : WizardPage
	{
		private StandAloneFilerWizardState ws;
		private ListView table;

		public ViewTotalsOrErrors()
		{
			StateName = "StandAloneFilerWizardState";
			DisplayButtons = WizardButtonSets.StandardButtonsWithFinish;
			this.table = new ListView();
			this.table.View = View.Details;
			this.table.FullRowSelect = true;
			this.table.Dock = DockStyle.Fill;
			this.Controls.Add(this.table);
			this.Size = new Size(540, 264);
		}

		public override void WizLoadState(WizardState state)
		{
			base.WizLoadState(state);
			ws = (StandAloneFilerWizardState)state;
		}

		/// <summary>Whether the page shows the build's errors.</summary>
		public bool ShowsErrors { get; private set; }

		public override void WizSetupPage(NavigationDirection nd)
		{
			// Both files are looked up in the folder that holds ws.XmlFile.
			string folder = Path.GetDirectoryName(ws.XmlFile);
			string errors = Path.Combine(folder, "Errors.txt");
			// Errors take precedence: when Errors.txt exists, Totals.txt is not read even if it is
			// present.
			ShowsErrors = File.Exists(errors);
			WizTitle = ShowsErrors ? "Build Errors" : "Totals";
			WizDescription = ShowsErrors ? "Correct these errors in your data and build the return again." : "Please check the accuracy of the totals found below.";
			// A missing totals file gives an empty table rather than an exception.
			string[] lines = File.Exists(ShowsErrors ? errors : Path.Combine(folder, "Totals.txt")) ? File.ReadAllLines(ShowsErrors ? errors : Path.Combine(folder, "Totals.txt")) : new string[0];
			// Clear removes the columns as well as the items, so the headings below are added
			// fresh each time.
			table.Clear();
			// The errors of an unexpected failure come without their heading line.
			string[] header = ShowsErrors ? new[] { "Severity", "ErrorType", "ErrorID", "Message", "CompanyID", "EmployeeID", "DataColumn", "AgencyErrorID" } : new[] { "TotalName", "FormattedString", "UnformattedString" };
			foreach (string column in header)
			{
				// The Message and TotalName columns are 240 pixels wide; all others are 90.
				table.Columns.Add(column, column == "Message" || column == "TotalName" ? 240 : 90);
			}
			// Empty lines and a heading line are skipped, so a file shows the same rows with or
			// without its heading. For example, a line starting "Severity" followed by a tab is
			// dropped.
			foreach (string line in lines.Where(l => l.Length > 0 && !l.StartsWith(header[0] + "\t")))
			{
				table.Items.Add(new ListViewItem(line.Split('\t')));
			}
			WizButtonsEnableFinish();
		}
	}
}
