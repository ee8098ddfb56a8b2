/*
 * Shows the verification's counts: employees checked, major problems and minor problems. It also
 * asks whether the user will pay to see the flagged employees. WizLoadState keeps the state,
 * WizSetupPage reads the counts and the earlier answer from it, and WizLeavingPage writes the
 * answer back to willPay.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// What the SSN verification found, in counts: the major problems (SSN invalid or not the
	/// employee's) and the minor ones (birth date or gender); the user may pay to see who they are.
	/// </summary>
	public class SSNGenResults : WizardPage
	{
		private StandAloneFilerWizardState ws;
		private Label summary;
		private CheckBox showDetail;

		public SSNGenResults()
		{
			StateName = "StandAloneFilerWizardState";
			WizTitle = "Verification Results";
			WizDescription = "The Social Security Administration has checked your employees' information.";
			this.summary = new Label();
			this.showDetail = new CheckBox();
			this.summary.Location = new Point(20, 20);
			this.summary.Size = new Size(480, 80);
			this.showDetail.Location = new Point(20, 110);
			this.showDetail.Size = new Size(480, 24);
			this.showDetail.Text = "Show me the employees with problems (charged per employee verified)";
			this.Controls.Add(this.summary);
			this.Controls.Add(this.showDetail);
			this.Size = new Size(540, 264);
		}

		public override void WizLoadState(WizardState state)
		{
			base.WizLoadState(state);
			ws = (StandAloneFilerWizardState)state;
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			// A null list counts as zero problems.
			int major = ws.ssvMajorProblems == null ? 0 : ws.ssvMajorProblems.Count;
			int minor = ws.ssvMinorProblems == null ? 0 : ws.ssvMinorProblems.Count;
			summary.Text = ws.ssvNumberVerified + " employees were verified.\r\n\r\n" +
				major + " have major problems: their SSN is invalid or does not match their name.\r\n" +
				minor + " have minor problems: their birth date or gender does not match.";
			// The offer appears only when there is at least one problem. For example, 0 major and
			// 2 minor shows it, while 0 and 0 hides it.
			showDetail.Visible = major + minor > 0;
			showDetail.Checked = ws.willPay;
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			// A hidden box can still be checked from an earlier visit, so willPay is set only when
			// the offer was shown. With no problems it is false.
			ws.willPay = showDetail.Visible && showDetail.Checked;
			return true;
		}

		public override string WizGetHelp()
		{
			return "SSNGenResults";
		}
	}
}
