/*
 * Guides manual filing over the Internet: the intro text carries a "Save a Copy" link that copies
 * the generated file to a place the user picks. Up to five instruction strings from the selected
 * EFileOption become numbered link labels. Tokens written as {display="..." url="..."} are turned
 * into clickable links. One click handler serves every label: a link without data means save, and
 * a link with data is opened as a URL. Leaving the page asks for confirmation unless a copy was
 * saved, then reports the submission complete.
 */
namespace Syvetix.Submitter.CommonPages
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;

	using Syvetix.WizardControl;
	using Syvetix.StandAloneFiler;
	using Syvetix.GSUtils;
	using System.IO;

	public class Instructions : WizardPage
	{
		private System.Windows.Forms.LinkLabel lkDesc;
		private System.Windows.Forms.SaveFileDialog sfd;
		private System.ComponentModel.IContainer components;
		private bool saved;
		/// <summary>
		/// Source of the output file name for saving and of the completion callback when leaving.
		/// </summary>
		private FilingInfo FilingInfo;
		private EFileOption selectedEFileOption;
		public Instructions(EFileOption selectedEfileOption, FilingInfo fi)
		{
			FilingInfo = fi;
			InitializeComponent();
			this.lkDesc.Links.Clear();
			
			string link = "Save a Copy";

			this.lkDesc.Text = string.Format("Before submitting your return manually via the Internet, you must {0} of your electronic file.  After you've saved a copy of your file, please follow the instructions below.  Once finished, click Finish to exit the wizard.", link);
			// The link is added without link data, so its LinkData is null, which
			// generic_LinkClicked treats as the save request.
			this.lkDesc.Links.Add(this.lkDesc.Text.IndexOf(link), link.Length);
			DisplayButtons = WizardButtonSets.StandardButtonsWithFinish;
			this.selectedEFileOption = selectedEfileOption;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lkDesc = new System.Windows.Forms.LinkLabel();
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// lkDesc
			// 
			this.lkDesc.Location = new System.Drawing.Point(8, 8);
			this.lkDesc.Name = "lkDesc";
			this.lkDesc.Size = new System.Drawing.Size(488, 40);
			this.lkDesc.TabIndex = 0;
			this.lkDesc.TabStop = true;
			this.lkDesc.Text = "linkLabel1";
			this.lkDesc.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.generic_LinkClicked);
			// 
			// sfd
			// 
			this.sfd.AddExtension = false;
			this.sfd.Filter = "All Files (*.*) | *.*";
			this.sfd.Title = "Save File";
			// 
			// Instructions
			// 
			this.Controls.Add(this.lkDesc);
			this.Name = "Instructions";
			this.Size = new System.Drawing.Size(500, 375);
			this.WizDescription = "Please follow the directions below to submit your electronic file.";
			this.WizTitle = "Manual Filing Instructions";
			this.ResumeLayout(false);

		}
		#endregion

		#region WizardPage Stuff

		public override string WizGetHelp()
		{
			return "ManualInternet";
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			// Null or blank instructions are skipped and do not use up a number. Each row starts 8
			// pixels below the intro label and moves down by the link label's height of 40.
			ArrayList directions = new ArrayList();
			directions.Add(selectedEFileOption.Instructions1);
			directions.Add(selectedEFileOption.Instructions2);
			directions.Add(selectedEFileOption.Instructions3);
			directions.Add(selectedEFileOption.Instructions4);
			directions.Add(selectedEFileOption.Instructions5);
			int counter = 1;
			int v = lkDesc.Location.Y + lkDesc.Height + 8;
			foreach(string s in directions)
			{
				if(s == null || s.Trim() == string.Empty)
					continue;
				Label l = new Label();
				l.Size = new Size(16,16);
				l.Text = String.Format("{0})", counter.ToString());
				l.Location = new Point(8, v);
				this.Controls.Add(l);
				LinkLabel ll = new LinkLabel();
				ll.LinkClicked += new LinkLabelLinkClickedEventHandler(generic_LinkClicked);
				ll.Links.Clear();
				ll.Size = new Size(this.Width - l.Width - 24, 40);
				ll.Location = new Point(16 + l.Width, v);
				ll.Text = s.Trim();

				// Lazily matches each brace token. For {display="form" url="U"} the token is
				// replaced by "form", and every free occurrence of "form" becomes a link to U.
				// When display is missing or blank, the trimmed url itself is shown.
				MatchCollection mc = Regex.Matches(ll.Text, @"(?<all>\{.*?\})");
				foreach(Match match in mc)
				{
					string linktext = null;
					Match m = Regex.Match(match.Groups["all"].Value, @"display\s*?=\s*?""(?<display>.*?)""", RegexOptions.IgnoreCase);
					if(m.Success)
					{
						linktext = m.Groups["display"].Value;
					}

					string url = null;
					m = Regex.Match(match.Groups["all"].Value, @"url\s*?=\s*?""(?<url>.*?)""", RegexOptions.IgnoreCase);
					if(m.Success)
					{
						url = m.Groups["url"].Value;
					}

					if(url != null)
					{
						linktext = linktext == null || linktext.Trim() == string.Empty ? url.Trim() : linktext.Trim();
						// Replace swaps every identical copy of the token at once, so a repeated
						// token is handled fully on its first match.
						ll.Text = ll.Text.Replace(match.Groups["all"].Value, linktext);
						// Every occurrence of the display text not already inside a link gets this
						// url, including copies that were plain text. Starting at start+1 finds each
						// occurrence once.
						int start = ll.Text.IndexOf(linktext);
						do{
							if(!OverlapsLink(ll, start, linktext.Length))
								ll.Links.Add(start, linktext.Length,  url.Trim());
							start = ll.Text.IndexOf(linktext, start+1);
						}while(start != -1);
					}
				}

				this.Controls.Add(ll);
				counter++;
				v+=ll.Height;
			}
		
			
		}

		/// <summary>
		/// Half-open overlap test: a link at 10 with length 5 covers 10 to 14. A candidate at 14
		/// with length 3 overlaps it (14 &lt; 15 and 10 &lt; 17), while one at 15 does not.
		/// </summary>
		private static bool OverlapsLink(LinkLabel ll, int start, int length)
		{
			foreach(LinkLabel.Link link in ll.Links)
			{
				if(start < link.Start + link.Length && link.Start < start + length)
					return true;
			}
			return false;
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			// saved turns true only after File.Copy succeeds, so a cancelled or failed save still
			// triggers the prompt.
			if(!saved)
				if(MessageBox.Show("Are you sure you wish to close the wizard without saving a copy of your electronic file?", "Quit Without Saving?",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return false;

			FilingInfo.OnSubmissionComplete(true);
			return true;
		}

		#endregion

		#region Events

		/// <summary>
		/// Null LinkData opens the save dialog pre-filled with the output file's name, and the copy
		/// overwrites an existing target. Any other link data is passed to Process.Start. Errors
		/// from either path are logged and shown without rethrowing.
		/// </summary>
		private void generic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if(e.Link.LinkData == null)
			{
				sfd.FileName = Path.GetFileName(FilingInfo.OutputFileName);
				if(sfd.ShowDialog() == DialogResult.OK)
				{
					try
					{
						File.Copy(FilingInfo.OutputFileName, sfd.FileName, true);
						saved = true;
					}
					catch(Exception ex)
					{
						Logger.WriteToLog(ex, "Error saving electronic file");
						MessageBox.Show("Unable to save a copy of your electronic file due to the following error: " + ex.Message, 
							"Error Saving File", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			else
			{
				try
				{
					System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
				}
				catch(Exception x)
				{
					Logger.WriteToLog(x, "Error launching URL");
					MessageBox.Show(string.Format("Unable to open the following link: {0}.",
						e.Link.LinkData.ToString()), "Error Opening Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		#endregion
	}
}
