/*
 * Shows a fixed-size window holding one WizardControl that fills it; the control's pages come from
 * a SubmitterWizardFactory made from the given filing and registration, and quitting the wizard
 * closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.Registration;
using Syvetix.WizardControl;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// The window that submits one built filing: a wizard over SubmitterWizardFactory, which picks
	/// the submitter that supports the filing's e-file option.
	/// </summary>
	public class SubmitterWizard : Form
	{
		private Syvetix.WizardControl.WizardControl wizardControl;

		public SubmitterWizard(FilingInfo fi, RegistrationInfo ri)
		{
			this.wizardControl = new Syvetix.WizardControl.WizardControl();
			this.wizardControl.Dock = DockStyle.Fill;
			this.wizardControl.HelpAvailable = true;
			// Help is read from a "Help Files" folder beside the running executable.
			this.wizardControl.HelpPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\Help Files";
			this.wizardControl.DefaultDisplayButtons = new WizardButton[] { WizardButton.Back, WizardButton.Next, WizardButton.Help };
			this.wizardControl.OnWizardQuit += new WizardFinishDelegate(this.wizardControl_OnWizardQuit);
			this.ClientSize = new Size(542, 386);
			this.Controls.Add(this.wizardControl);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Submission Wizard - " + fi.Name;
			// Init comes after the help path, buttons and quit handler are set on the control.
			this.wizardControl.Init(new SubmitterWizardFactory(fi, ri));
		}

		public void LookLikeDynamics2013()
		{
			wizardControl.LookLikeDynamics2013();
		}

		private void wizardControl_OnWizardQuit(object sender, WizardButton lastbutton)
		{
			// The window closes whichever button ended the wizard, since lastbutton is not
			// checked.
			Close();
		}
	}
}
