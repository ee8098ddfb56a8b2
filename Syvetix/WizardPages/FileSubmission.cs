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
			// A submitted filing's history is kept (a page shown outside a wizard keeps none).
			if (WizardControl != null)
			{
				WizardControl.OnSuccessfulSubmission -= SaveHistory;
				WizardControl.OnSuccessfulSubmission += SaveHistory;
			}
			holder.Init((FilingInfo[])ws.CompletedFilingInfos.ToArray(typeof(FilingInfo)), ws.RegistrationInfo, true);
			WizButtonsEnableFinish();
		}

		/// <summary>
		/// A submitted filing's output folder becomes its history: the filing (fi.dat) and its
		/// input, compressed (xml.tmp), which StandAloneFiler.RebuildFrom and
		/// DisplaySubmissionWizardFrom read.
		/// </summary>
		private void SaveHistory(object sender, string atlasJurisdiction, string atlasType, DateTime periodBegin, DateTime periodEnd, string submissionType, bool flag)
		{
			FilingInfo fi = ((PillBoxControl2)sender).FilingInfo;
			try
			{
				using (System.IO.FileStream file = System.IO.File.Create(fi.OutputDirectory + "fi.dat"))
				{
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, fi);
				}
				Syvetix.GSUtils.Crypto.CompRess(fi.InputXML, fi.OutputDirectory + "xml.tmp");
			}
			catch (Exception ex)
			{
				Syvetix.GSUtils.Logger.WriteToLog(ex, "Unable to keep the history of " + fi.Name);
			}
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
