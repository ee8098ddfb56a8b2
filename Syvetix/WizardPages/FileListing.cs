/*
 * Lists the filings from the shared StandAloneFilerWizardState in a PillBoxHolder, where the user
 * checks which to build. A combo box filters the list by tax type, and a check box checks or
 * unchecks the filings shown. Next stays enabled only while at least one filing is checked.
 * Leaving with Next builds the checked filings, and the built ones become CompletedFilingInfos,
 * which the submission page reads.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syvetix.GSUtils;
using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// The filings found in the payroll data: the user checks the ones to build (a filter shows
	/// one tax type at a time), and Next builds them; the built ones go on to the submission page.
	/// </summary>
	public class FileListing : WizardPage
	{
		private StandAloneFilerWizardState ws;
		private PillBoxHolder holder;
		private ComboBox filter;
		private CheckBox selectAll;
		private Label filterLabel;

		public FileListing()
		{
			// WizLoadState casts the state it is given, so the factory must hold a state of this
			// name.
			StateName = "StandAloneFilerWizardState";
			WizTitle = "Build Your Files";
			WizDescription = "Check the filings you want to build, then press Next to build them.";
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.filterLabel = new Label();
			this.filter = new ComboBox();
			this.selectAll = new CheckBox();
			this.holder = new PillBoxHolder();
			this.SuspendLayout();
			this.filterLabel.Location = new Point(8, 10);
			this.filterLabel.Size = new Size(40, 20);
			this.filterLabel.Text = "Show:";
			this.filter.DropDownStyle = ComboBoxStyle.DropDownList;
			this.filter.Location = new Point(50, 6);
			this.filter.Size = new Size(180, 21);
			this.filter.SelectedIndexChanged += new EventHandler(this.filter_SelectedIndexChanged);
			this.selectAll.Location = new Point(250, 6);
			this.selectAll.Size = new Size(200, 22);
			this.selectAll.Text = "Check all shown filings";
			this.selectAll.CheckedChanged += new EventHandler(this.selectAll_CheckedChanged);
			this.holder.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.holder.Location = new Point(0, 34);
			this.holder.Size = new Size(540, 230);
			this.holder.PillBoxCheckChanged += new PillBoxHolder.PillBoxDelegate(this.holder_PillBoxCheckChanged);
			this.Controls.Add(this.filterLabel);
			this.Controls.Add(this.filter);
			this.Controls.Add(this.selectAll);
			this.Controls.Add(this.holder);
			this.Size = new Size(540, 264);
			this.ResumeLayout(false);
		}

		public override void WizLoadState(WizardState state)
		{
			base.WizLoadState(state);
			ws = (StandAloneFilerWizardState)state;
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			// The list is rebuilt only on a forward arrival, so coming back with Previous keeps
			// the user's checks and filter.
			if (nd == NavigationDirection.Next)
			{
				FilingInfo[] fis = (FilingInfo[])ws.FilingInfos.ToArray(typeof(FilingInfo));
				holder.Init(fis, ws.RegistrationInfo, false);
				filter.Items.Clear();
				filter.Items.Add("All");
				// Filings with tax types A, B, A give the items All, A, B, Selected.
				filter.Items.AddRange(fis.Select(f => f.TaxType).Distinct().ToArray());
				filter.Items.Add("Selected");
				filter.SelectedIndex = 0;
			}
			if (holder.Buildable)
			{
				WizButtonsEnableNext();
			}
			else
			{
				WizButtonsDisableNext();
			}
		}

		/// <summary>
		/// Builds the checked filings; the wizard moves on once at least one was built.
		/// </summary>
		public override bool WizLeavingPage(NavigationDirection nd)
		{
			if (nd != NavigationDirection.Next)
			{
				return true;
			}
			FilingInfo[] built = holder.Build();
			if (built.Length == 0)
			{
				VisualUtils.ShowInfo("No files were built.  Check the filings you want to build and press Next.", "Nothing Built");
				// Returning false keeps the wizard on this page.
				return false;
			}
			ws.CompletedFilingInfos = new ArrayList(built);
			return true;
		}

		public override string WizGetHelp()
		{
			return "FileListing";
		}

		private void filter_SelectedIndexChanged(object sender, EventArgs e)
		{
			holder.Filter((string)filter.SelectedItem);
		}

		private void selectAll_CheckedChanged(object sender, EventArgs e)
		{
			// Only the filings that the current filter item shows are checked or unchecked.
			holder.SetHolderCheckState(selectAll.Checked, (string)filter.SelectedItem);
		}

		private void holder_PillBoxCheckChanged(PillBoxHolder sender, bool isChecked, bool allChecked, bool allUnchecked)
		{
			if (allUnchecked)
			{
				WizButtonsDisableNext();
			}
			else
			{
				WizButtonsEnableNext();
			}
		}
	}
}
