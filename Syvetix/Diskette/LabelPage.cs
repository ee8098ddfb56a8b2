/*
 * A wizard page that shows two read-only label texts, one for the media and one for the mailing
 * envelope, for the user to copy into a label program. On setup it casts the shared wizard state
 * and substitutes the media text into the instructions. It builds the mailing label from the
 * selected e-file option's agency address and reads the media label line by line from the file at
 * MediaLabelPath. Either box shows "[NOT AVAILABLE]" when nothing usable results.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Syvetix.WizardControl;
using Syvetix.GSUtils;

namespace Syvetix.Diskette
{
	/// <summary>
	/// Summary description for LabelPage.
	/// </summary>
	public class LabelPage : Syvetix.WizardControl.WizardPage
	{
		private System.Windows.Forms.RichTextBox richMedia;
		private System.Windows.Forms.Label labelMedia;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labinst;
		private System.Windows.Forms.RichTextBox richMailing;
		private DisktetteSubmitterWizState ws;

		public LabelPage()
		{
			InitializeComponent();
		}

		public override string WizGetHelp()
		{
			return "LabelInfo";
		}


		public override void WizSetupPage(WizardControl.NavigationDirection nd)
		{
			ws = (DisktetteSubmitterWizState)State;
			// The replacement works on the label's current text, so once "MEDIA" has been
			// replaced, later visits to the page keep the first substitution.
			this.labinst.Text = this.labinst.Text.Replace("MEDIA", ws.mediatext);			
			this.labelMedia.Text = ws.mediatext + " Label";
			this.richMailing.Text = null;
			this.richMailing.Text += ws.FilingInfo.SelectedEFileOption.AgencyInfo.Name + "\r\n";
			this.richMailing.Text += ws.FilingInfo.SelectedEFileOption.AgencyInfo.Address1 + "\r\n";
			// Address2 is added only when it has non-blank content, so the label gets no empty
			// line.
			if(ws.FilingInfo.SelectedEFileOption.AgencyInfo.Address2!=null &&
				ws.FilingInfo.SelectedEFileOption.AgencyInfo.Address2.Trim().Length>0)
			{
				this.richMailing.Text += ws.FilingInfo.SelectedEFileOption.AgencyInfo.Address2 + "\r\n";
			}
			this.richMailing.Text += String.Format("{0}, {1} {2}",ws.FilingInfo.SelectedEFileOption.AgencyInfo.City,
				ws.FilingInfo.SelectedEFileOption.AgencyInfo.State,
				ws.FilingInfo.SelectedEFileOption.AgencyInfo.ZipCode);
			// When name, address and city, state and zip are all empty or null, the text is
			// "\r\n\r\n,  ", which trims to ",", so that case shows the placeholder.
			if(this.richMailing.Text !=null && this.richMailing.Text.Trim() == ",")
				this.richMailing.Text = "[NOT AVAILABLE]";
			this.richMedia.Text = null;
			if(File.Exists(ws.FilingInfo.MediaLabelPath))
			{
				using(StreamReader media = new StreamReader(ws.FilingInfo.MediaLabelPath))
				{
					string sl = null;
					while((sl = media.ReadLine()) != null) 
					{
						// Blank lines from the label file are dropped, and each kept line ends
						// with CRLF.
						if(sl.Trim()!=string.Empty)
							this.richMedia.Text += sl + "\r\n";
					}
				}
			}
			else
			{
				Logger.WriteToLog("Could not find Media Label File:" + ws.FilingInfo.MediaLabelPath);
			}
			// Covers both a missing file and a file with only blank lines.
			if(this.richMedia.Text != null && this.richMedia.Text.Trim().Length == 0)
				this.richMedia.Text = "[NOT AVAILABLE]";
		}


		private void InitializeComponent()
		{
			this.labinst = new System.Windows.Forms.Label();
			this.richMedia = new System.Windows.Forms.RichTextBox();
			this.labelMedia = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.richMailing = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// labinst
			// 
			this.labinst.Location = new System.Drawing.Point(8, 8);
			this.labinst.Name = "labinst";
			this.labinst.Size = new System.Drawing.Size(488, 80);
			this.labinst.TabIndex = 0;
			this.labinst.Text = "Below is the label for your MEDIA as well as a label for your mailing envelope.  " +
				"You may copy the text from the boxes below into a program that can print diskett" +
				"e labels (such as Microsoft Word).  ";
			// 
			// richMedia
			// 
			this.richMedia.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.richMedia.Location = new System.Drawing.Point(8, 112);
			this.richMedia.Name = "richMedia";
			this.richMedia.ReadOnly = true;
			this.richMedia.Size = new System.Drawing.Size(224, 120);
			this.richMedia.TabIndex = 1;
			this.richMedia.Text = "richTextBox1";
			// 
			// labelMedia
			// 
			this.labelMedia.Location = new System.Drawing.Point(8, 96);
			this.labelMedia.Name = "labelMedia";
			this.labelMedia.Size = new System.Drawing.Size(152, 23);
			this.labelMedia.TabIndex = 2;
			this.labelMedia.Text = "Media Label";
			// 
			// label3
			// 
			this.label3.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.label3.Location = new System.Drawing.Point(264, 96);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(121, 23);
			this.label3.TabIndex = 4;
			this.label3.Text = "Mailing Label";
			// 
			// richMailing
			// 
			this.richMailing.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right);
			this.richMailing.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.richMailing.Location = new System.Drawing.Point(264, 112);
			this.richMailing.Name = "richMailing";
			this.richMailing.ReadOnly = true;
			this.richMailing.Size = new System.Drawing.Size(224, 120);
			this.richMailing.TabIndex = 3;
			this.richMailing.Text = "richTextBox1";
			// 
			// LabelPage
			// 
			this.Controls.Add(this.richMailing);
			this.Controls.Add(this.richMedia);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelMedia);
			this.Controls.Add(this.labinst);
			this.Name = "LabelPage";
			this.Size = new System.Drawing.Size(504, 280);
			this.WizDescription = "Print the labels for your file and envelope.";
			this.WizTitle = "Print Labels";
			this.ResumeLayout(false);

		}
	}
}
