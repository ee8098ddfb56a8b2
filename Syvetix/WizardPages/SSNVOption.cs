/*
 * Asks whether to verify the SSNs now or build without verifying, and whether to stop asking. When
 * the state is loaded, the two radio buttons start from the state's saved choice. Both answers are
 * written back to the state when the page is left, in either direction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// Offers to verify the employees' SSNs with the Social Security Administration before the
	/// files are built; the answer can be kept so the question is not asked again.
	/// </summary>
	public class SSNVOption : WizardPage
	{
		private StandAloneFilerWizardState ws;
		private RadioButton verify;
		private RadioButton skip;
		private CheckBox neverAsk;

		public SSNVOption()
		{
			StateName = "StandAloneFilerWizardState";
			WizTitle = "Verify Employee SSNs";
			WizDescription = "Your employees' social security numbers can be verified before your files are built.";
			this.verify = new RadioButton();
			this.skip = new RadioButton();
			this.neverAsk = new CheckBox();
			this.verify.Location = new Point(20, 20);
			this.verify.Size = new Size(480, 24);
			this.verify.Text = "Verify my employees' SSNs now";
			this.skip.Location = new Point(20, 50);
			this.skip.Size = new Size(480, 24);
			this.skip.Text = "Build my files without verifying";
			this.neverAsk.Location = new Point(20, 90);
			this.neverAsk.Size = new Size(480, 24);
			this.neverAsk.Text = "Do not ask me again";
			this.Controls.Add(this.verify);
			this.Controls.Add(this.skip);
			this.Controls.Add(this.neverAsk);
			this.Size = new Size(540, 264);
		}

		public override void WizLoadState(WizardState state)
		{
			base.WizLoadState(state);
			ws = (StandAloneFilerWizardState)state;
			// One button is checked and the other cleared from the same value, so the choice never
			// starts with neither selected.
			verify.Checked = ws.DefaultVerificationChoice;
			skip.Checked = !ws.DefaultVerificationChoice;
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			ws.DefaultVerificationChoice = verify.Checked;
			// Unlike the radio buttons, neverAsk is not loaded from the state; only its value on
			// leaving is stored.
			ws.NeverAskAgain = neverAsk.Checked;
			return true;
		}

		public override string WizGetHelp()
		{
			return "SSNVOption";
		}
	}
}
