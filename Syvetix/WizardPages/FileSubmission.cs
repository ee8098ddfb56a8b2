using System;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// The built filings, each with the link that starts its submission (or shows its errors).
	/// Finishing the wizard records whether every filing was submitted.
	/// </summary>
	public class FileSubmission : WizardPage
	{
		private StandAloneFilerWizardState ws;
		private PillBoxHolder holder;

		public FileSubmission()
		{
			StateName = "StandAloneFilerWizardState";
			WizTitle = "Submit Your Files";
			WizDescription = "Click a filing's link to begin filing it.  Press Finish when you are done.";
			DisplayButtons = WizardButtonSets.StandardButtonsWithFinish;
			this.holder = new PillBoxHolder();
			this.holder.Dock = DockStyle.Fill;
			this.Controls.Add(this.holder);
			this.Size = new Size(540, 264);
		}

		public override void WizLoadState(WizardState state)
		{
			base.WizLoadState(state);
			ws = (StandAloneFilerWizardState)state;
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			holder.Init((FilingInfo[])ws.CompletedFilingInfos.ToArray(typeof(FilingInfo)), ws.RegistrationInfo, true);
			WizButtonsEnableFinish();
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			if (nd == NavigationDirection.Next)
			{
				ws.SuccessfullySubmitted = holder.HaveBeenSubmitted();
				ws.ClickedFinish = true;
			}
			return true;
		}

		public override string WizGetHelp()
		{
			return "FileSubmission";
		}
	}
}
