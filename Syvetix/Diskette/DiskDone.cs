/*
 * Holds the closing wizard page and the submitter that sequences the disk-based filing wizard.
 * DisketteSubmitter owns one DisktetteSubmitterWizState and hands it out through GetState. GetNext
 * maps the id of the page just shown to a new instance of the page that follows, and pages cast
 * State back to this type to share the media choice, the selected option and the transmittal data.
 * IsSupported decides which formats this submitter accepts, and DiskDone reports completion to the
 * filing info when it is left.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syvetix.StandAloneFiler;

namespace Syvetix.Diskette
{
	/// <summary>
	/// Summary description for DiskDone.
	/// </summary>
	public class DiskDone : WizardControl.WizardPage
    {
        private Label label1;
        private DisktetteSubmitterWizState ws;
		public DiskDone()
		{
			InitializeComponent();
		}

		public override void WizSetupPage(WizardControl.NavigationDirection nd)
		{
			ws = (DisktetteSubmitterWizState)this.State;
			// Shows Finish on this last page.
			DisplayButtons = Syvetix.WizardControl.WizardButtonSets.StandardButtonsWithFinish;
		}

		public override bool WizLeavingPage(WizardControl.NavigationDirection nd)
		{
			// nd is not checked, so the submission is reported complete whichever way the user
			// leaves.
			ws.FilingInfo.OnSubmissionComplete(true);

			return true;
		}

		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(432, 120);
            this.label1.TabIndex = 0;
            this.label1.Text = "Congratulations!  You\'ve now completed all of the necessary steps to submit your" +
                " E-File to the government.  Simply send all of the materials into your reportin" +
                "g agency.  Pressing \'Finish\' will take you back to the screen with all of your " +
                "completed builds.";
            // 
            // DiskDone
            // 
            this.Controls.Add(this.label1);
            this.Name = "DiskDone";
            this.Size = new System.Drawing.Size(504, 280);
            this.WizDescription = " ";
            this.WizTitle = "Submission Completed";
            this.ResumeLayout(false);

		}

		public override string WizGetHelp()
		{
			return "FinishedSubmitter";
		}
	}

	/// <summary>
	/// Page order: ViewFilingInfo, then ChooseMedia (only with more than one option) or SaveMedia,
	/// then LabelPage, then TransForm (only if transmittal forms exist), then DiskDone.
	/// </summary>
	[Serializable]
	public class DisketteSubmitter : ISubmitter
	{
		private DisktetteSubmitterWizState  ws;
		private bool spunthread = true;
		
		public DisketteSubmitter()
		{
			ws = new DisktetteSubmitterWizState ();
		}

		private void GetTFIThread()
		{
			// Any failure is swallowed and leaves ws.ts null. An existing ts is never rebuilt.
			try
			{
				if(ws.ts != null)return;
                Syvetix.StandAloneFiler.com.syvetix.www2.PeldaRel pogServices = new Syvetix.StandAloneFiler.com.syvetix.www2.PeldaRel();
				// Built from the selected option's SpecID and the filing's input XML, so
				// SelectedEFileOption must already be set.
				ws.ts = new TransmittalScreen(ws.FilingInfo.SelectedEFileOption.SpecID,
					ws.FilingInfo.InputXML);
			}
			catch{}
		}

		#region IPlugin Members

		public WizardControl.WizardState GetState()
		{
			return ws;
		}

		public bool IsSupported(EFileOption efo)
		{
			if(efo==null  || efo.Format==null)return false;

			// Trimmed and compared case-insensitively, so " cd " is supported.
			switch(efo.Format.ToUpper().Trim())
			{
                case "DISKETTE":
                case "CD":
                case "MULTIPLE DISKETTES":
                case "TAPE":
                    return true;
                default:
					return false;
			}
		}

		public WizardControl.WizardPage GetNext (string id)
		{
			if(id=="ViewFilingInfo")
			{
				try
				{
					if(!spunthread)
					{
						spunthread=true;
						System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(GetTFIThread));
						t.Start();
					}
				}
				catch{}
				// With more than one option the user goes to ChooseMedia, which sets mediatype
				// itself. With zero or one option SelectedEFileOption is read directly here and
				// must be non-null.
				if(ws.FilingInfo.EFileOptions!=null && ws.FilingInfo.EFileOptions.Length > 1)
				{
					return new ChooseMedia();
				}
				else if(ws.FilingInfo.SelectedEFileOption.Format.ToUpper().IndexOf("DISKETTE")!=-1 || ws.FilingInfo.SelectedEFileOption.Format.ToUpper().IndexOf("TAPE")!=-1)
				{
					ws.mediatype = ws.FilingInfo.SelectedEFileOption.Format;
					ws.mediatext = "Diskette";
				}
				else if(ws.FilingInfo.SelectedEFileOption.Format.Trim().ToUpper() == "CD")
				{
					ws.mediatype = "CD";
					ws.mediatext = "Recordable CD";
				}
				return new SaveMedia();
			}
			else if(id=="ChooseMedia")
			{
				return new SaveMedia();
			}
			else if(id=="SaveMedia")
			{
				return new LabelPage();
			}
			else if(id=="LabelPage")
			{
				// A null or empty list skips TransForm and goes straight to DiskDone.
				if((ws.FilingInfo.TransmittalFormInfos!=null) && 
					(ws.FilingInfo.TransmittalFormInfos.Count > 0))
				{
					return new TransForm();
				}
				return new DiskDone();
			}
			else if(id=="TransForm")
			{
				return new DiskDone();
			}

			// An unknown id ends the page sequence.
			return null;
		}

		#endregion
	}

	/// <summary>
	/// State shared by every page of this wizard. mediatype and mediatext describe the chosen
	/// media, and ts holds the transmittal screen that GetTFIThread builds.
	/// </summary>
	public class DisktetteSubmitterWizState:SubmitterWizardState
	{
		public string mediatype;
		public string mediatext;
		public TransmittalScreen ts;
		public DisktetteSubmitterWizState():base()
		{

		}
	}
}
