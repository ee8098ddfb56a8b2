/*
 * Lists every employee the SSN verification flagged in one table, major problems first and minor
 * after, and gives each list a button that saves it as a workbook. WizLoadState casts and keeps
 * the wizard state. WizSetupPage then rebuilds the table from the state's two lists each time the
 * page is shown, so it depends on the state having been loaded first. The save handlers read the
 * state only when clicked.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.StandAloneFiler;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// The employees whose information the SSN verification found wrong, and what is wrong; both
	/// lists can be saved as Excel workbooks.
	/// </summary>
	public class SSNDetResults : WizardPage
	{
		private StandAloneFilerWizardState ws;
		private ListView problems;
		private Button saveMajor;
		private Button saveMinor;

		public SSNDetResults()
		{
			StateName = "StandAloneFilerWizardState";
			WizTitle = "Employees with Problems";
			WizDescription = "Correct these employees' information before you file.";
			this.problems = new ListView();
			this.saveMajor = new Button();
			this.saveMinor = new Button();
			this.problems.View = View.Details;
			this.problems.FullRowSelect = true;
			this.problems.Columns.Add("Problem", 190);
			this.problems.Columns.Add("Employee", 90);
			this.problems.Columns.Add("SSN", 90);
			this.problems.Columns.Add("Name", 150);
			this.problems.Location = new Point(10, 10);
			this.problems.Size = new Size(520, 200);
			this.saveMajor.Location = new Point(10, 220);
			this.saveMajor.Size = new Size(160, 25);
			this.saveMajor.Text = "Save Major Problems";
			// The handler reads ws when clicked, not when it is wired here, so it sees the list as
			// it is at that moment. ws is still null while the constructor runs.
			this.saveMajor.Click += delegate { StandAloneFilerFactory.WriteEmpsToExcel(ws.ssvMajorProblems, "SSN Major Problems", "Employees whose SSN is invalid or not theirs"); };
			this.saveMinor.Location = new Point(180, 220);
			this.saveMinor.Size = new Size(160, 25);
			this.saveMinor.Text = "Save Minor Problems";
			this.saveMinor.Click += delegate { StandAloneFilerFactory.WriteEmpsToExcel(ws.ssvMinorProblems, "SSN Minor Problems", "Employees whose birth date or gender does not match"); };
			this.Controls.Add(this.problems);
			this.Controls.Add(this.saveMajor);
			this.Controls.Add(this.saveMinor);
			this.Size = new Size(540, 264);
		}

		public override void WizLoadState(WizardState state)
		{
			base.WizLoadState(state);
			ws = (StandAloneFilerWizardState)state;
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			// Clearing first keeps rows from being added twice when the user goes back and forth.
			problems.Items.Clear();
			foreach (ArrayList list in new ArrayList[] { ws.ssvMajorProblems, ws.ssvMinorProblems })
			{
				// A null list counts as empty, so a kind of problem with no entries adds no rows.
				// Each entry is cast to WSBriefObdefenEmployee as it is read.
				foreach (WSBriefObdefenEmployee emp in list ?? new ArrayList())
				{
					// The cells follow the column order: error code, employee ID, SSN, then first
					// and last name joined by a space.
					problems.Items.Add(new ListViewItem(new string[] { emp.errCode.ToString(), emp.EmployeeID, emp.SSN, emp.FirstName + " " + emp.LastName }));
				}
			}
		}

		public override string WizGetHelp()
		{
			return "SSNDetResults";
		}
	}
}
