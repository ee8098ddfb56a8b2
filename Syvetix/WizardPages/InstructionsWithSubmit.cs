/*
 * Shows the final page of a submission wizard, with online filing or payment instructions and a
 * checkbox confirming the submission. The constructor reads BuiltFiles.txt, a tab-separated file
 * in the state's data directory, to find the primary built file, and then lays out the page.
 * WizSetupPage fetches HTML instructions from a web service, writes them into the embedded
 * browser, and sends any link the user follows to an external browser. WizLeavingPage copies the
 * checkbox result and a finished flag into the shared wizard state. A LinkLabel path, used only
 * when hasFile is set, lets the user save a copy of the built file first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.EFP.Common;
using Syvetix.EFP.DeadlineCalculator;
using Syvetix.GSUtils;

namespace Syvetix.WizardPages
{
	public class InstructionsWithSubmit : WizardControl.WizardPage
	{
		/// <summary>
		/// One link parsed from a braced token. RawDisplayText is the whole token exactly as it
		/// appears in the instruction text and is used to find and skip it. DisplayText is the text
		/// shown, and URL is the link target.
		/// </summary>
		public class DisplayLink
		{
			public string DisplayText;
			public string URL;
			public string RawDisplayText;
		}

		private StandAloneFiler.PTSEngineSubmitterWizardState wizardstate;
		private System.Windows.Forms.LinkLabel lkDesc;
		private System.Windows.Forms.SaveFileDialog sfd;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.WebBrowser wbHtmlInstructions;
		private RichTextBoxEx rtbInstruction;
		private System.Windows.Forms.CheckBox chkIHaveSubmitted;
		private bool saved;
		private bool hasFile;
		private System.Windows.Forms.Panel panel1;
		private string builtFilePath = string.Empty;
		private string builtFileName = string.Empty;

		public InstructionsWithSubmit(StandAloneFiler.PTSEngineSubmitterWizardState ws)
			: base()
		{
			StateName = "PTSEngineSubmitterWizardState";
			wizardstate = ws;
			InitializeComponent();
			this.WizDescription = string.Format("Please follow the directions below to submit your electronic {0}.", wizardstate.submissiontype);
			this.lkDesc.Links.Clear();

			string header = "";

			//find primary file
			using (StreamReader sr = new StreamReader(wizardstate.dataDir + "\\BuiltFiles.txt"))
			{
				// The header line's tab-separated column names give the positions of IsPrimary and
				// FileName in each data row, so the file needs at least a header line.
				header = sr.ReadLine();
				List<string> headerVals = new List<string>(header.Split('\t'));
				if (headerVals.Count > 0)
				{
					while (sr.Peek() >= 0)
					{
						string curLine = sr.ReadLine();
						List<string> vals = new List<string>(curLine.Split('\t'));

						// Takes the first row whose IsPrimary column is exactly "True". For
						// example, the header "FileName\tIsPrimary" and the row "a.xml\tTrue" give
						// builtFilePath dataDir\a.xml. If no row matches, both fields stay empty.
						if (headerVals.IndexOf("IsPrimary") > -1 && vals[headerVals.IndexOf("IsPrimary")] == "True")
						{
							builtFileName = vals[headerVals.IndexOf("FileName")];
							builtFilePath = wizardstate.dataDir + "\\" + builtFileName;
							break;
						}
					}
				}
			}

			hasFile = false;

			if (hasFile)
			{
				string linkText = "Save a Copy";
				lkDesc.Text = string.Format("Before submitting your return manually via the Internet, you must {0} of your electronic file.  After you've saved a copy of your file, please follow the instructions below.  Once finished, click Finish to exit the wizard.",
					linkText);
				// Only the "Save a Copy" substring becomes a link, and it has no LinkData.
				// generic_LinkClicked uses that to tell it apart from URL links.
				this.lkDesc.Links.Add(lkDesc.Text.IndexOf(linkText), linkText.Length);
			}
			else
			{
				//modify the positioning and sizes of controls
				panel1.Anchor = AnchorStyles.None;
				// With no link label, the panel fills the page with 4-pixel margins and leaves 40
				// pixels at the bottom for the checkbox. The anchors are reapplied after the new
				// bounds so the panel keeps resizing with the page.
				panel1.Location = new Point(4, 4);
				panel1.Size = new Size(this.Width - 8, this.Height - 40);
				panel1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
				lkDesc.Visible = false;

				if (ws != null)
				{
					// For example, "FilingAndPayment" becomes "Online Filing And Payment
					// Instructions".
					WizTitle = "Online " + ws.submissiontype.Replace("And", " And ") + " Instructions";
				}
			}

			DisplayButtons = new Syvetix.WizardControl.WizardButton[] { Syvetix.WizardControl.WizardButton.Finish };
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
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
			this.wbHtmlInstructions = new System.Windows.Forms.WebBrowser();
			this.chkIHaveSubmitted = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rtbInstruction = new RichTextBoxEx();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lkDesc
			// 
			this.lkDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lkDesc.Location = new System.Drawing.Point(8, 8);
			this.lkDesc.Name = "lkDesc";
			this.lkDesc.Size = new System.Drawing.Size(451, 40);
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
			// wbHtmlInstructions
			// 
			this.wbHtmlInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.wbHtmlInstructions.IsWebBrowserContextMenuEnabled = false;
			this.wbHtmlInstructions.Location = new System.Drawing.Point(8, 0);
			this.wbHtmlInstructions.MinimumSize = new System.Drawing.Size(20, 20);
			this.wbHtmlInstructions.Name = "wbHtmlInstructions";
			this.wbHtmlInstructions.Size = new System.Drawing.Size(443, 151);
			this.wbHtmlInstructions.TabIndex = 1;
			this.wbHtmlInstructions.Visible = false;
			this.wbHtmlInstructions.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.wbHtmlInstructions_Navigated);
			this.wbHtmlInstructions.NewWindow += new System.ComponentModel.CancelEventHandler(this.wbHtmlInstructions_NewWindow);
			// 
			// chkIHaveSubmitted
			// 
			this.chkIHaveSubmitted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkIHaveSubmitted.AutoSize = true;
			this.chkIHaveSubmitted.Checked = true;
			this.chkIHaveSubmitted.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkIHaveSubmitted.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkIHaveSubmitted.Location = new System.Drawing.Point(11, 234);
			this.chkIHaveSubmitted.Name = "chkIHaveSubmitted";
			this.chkIHaveSubmitted.Size = new System.Drawing.Size(167, 20);
			this.chkIHaveSubmitted.TabIndex = 3;
			this.chkIHaveSubmitted.Text = "I have successfully filed";
			this.chkIHaveSubmitted.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.rtbInstruction);
			this.panel1.Controls.Add(this.wbHtmlInstructions);
			this.panel1.Location = new System.Drawing.Point(3, 60);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(456, 166);
			this.panel1.TabIndex = 4;
			// 
			// rtbInstruction
			// 
			this.rtbInstruction.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.rtbInstruction.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.rtbInstruction.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbInstruction.BulletNumberStart = 1;
			this.rtbInstruction.BulletStyle = RichTextBoxEx.AdvRichTextBulletStyle.Plain;
			this.rtbInstruction.BulletType = RichTextBoxEx.AdvRichTextBulletType.Normal;
			this.rtbInstruction.Location = new System.Drawing.Point(0, 0);
			this.rtbInstruction.Name = "rtbInstruction";
			this.rtbInstruction.ReadOnly = true;
			this.rtbInstruction.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.rtbInstruction.Size = new System.Drawing.Size(109, 161);
			this.rtbInstruction.TabIndex = 2;
			this.rtbInstruction.Text = "";
			this.rtbInstruction.Visible = false;
			this.rtbInstruction.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbInstruction_LinkClicked);
			// 
			// InstructionsWithSubmit
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.chkIHaveSubmitted);
			this.Controls.Add(this.lkDesc);
			this.Name = "InstructionsWithSubmit";
			this.Size = new System.Drawing.Size(463, 266);
			this.WizDescription = "Please follow the directions below to submit your electronic submission.";
			this.WizTitle = "Manual Filing Instructions";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		public override string WizGetHelp()
		{
			return "ManualInternet";
		}

		public override void WizSetupPage(WizardControl.NavigationDirection nd)
		{
			// Replaces the constructor's reference with the wizard's current State, which all
			// later reads and WizLeavingPage use.
			wizardstate = (StandAloneFiler.PTSEngineSubmitterWizardState)State;
			WizButtonsEnableFinish();
			TypeJur typeJur = new TypeJur(wizardstate.type, wizardstate.jur);
			string fileOrPay = "";

			// Any submission type containing "filing" in any case is treated as a filing, and
			// every other type as a payment.
			if (wizardstate.submissiontype.ToLower().Contains("filing"))
				fileOrPay = "filing";
			else
				fileOrPay = "payment";

			this.chkIHaveSubmitted.Text = "I have sucessfully submitted my " + fileOrPay + ".  Please update my homescreen calendar.";

			ArrayList l = new ArrayList();

			PeldaRel newServ = new PeldaRel();

			// Instructions are looked up by atlas e-file ID and submission type. A null or empty
			// result sends an alert email. A failure while sending is only logged, so the page is
			// still shown.
			string html_data = newServ.GetAtlasFilingOrPaymentInstructions("YOUR_SERVICE_KEY", wizardstate.atlasEFileID, wizardstate.submissiontype);
			if (string.IsNullOrEmpty(html_data))
			{
				try
				{
					string xml = string.Format("Missing submission instructions for AtlasID ({0}), SubType ({1}), Jur ({2}), Type ({3})",
						wizardstate.atlasEFileID, wizardstate.submissiontype, wizardstate.jur, wizardstate.type);
					newServ.Send("YOUR_SERVICE_KEY", false, "instructions-alerts@filer.example", "compliance-team@filer.example", "", "", "Missing PTS Instructions", xml);
				}
				catch (Exception ex)
				{
					Syvetix.GSUtils.Logger.WriteToLog("Error generating email to compliance about having no submission instructions", ex);
				}
			}

			// The heading is always put in front of the fetched HTML, so l[0] is never empty, and
			// a null html_data simply adds nothing.
			string instruction = string.Format("<P><b>You can submit your {0} {1} using the {2} website.</b></P>",
				typeJur.JurisdictionName,
				wizardstate.type,
				wizardstate.agencyName) + html_data;

			l.Add(instruction);

			if (l.Count == 0 || l[0].ToString().Length == 0)
			{
				l.Clear();
				l.Add("<P><b>1. Please submit your " + (wizardstate.submissiontype.ToLower().Contains("filing") ? "Filing" : "Payment") + "</b></P>");
			}

			// Navigating to about:blank gives a Document to write into. Each Document.Write call
			// then adds to that document.
			wbHtmlInstructions.Navigate("about:blank");
			foreach (string s in l)
			{
				//if there's some data
				if (s.Trim().Length > 0)
				{
					string html = s;
					// Entries that do not already start with <HTML> are wrapped in an HTML element
					// before writing.
					if (!s.Trim().StartsWith("<HTML>"))
						html = "<HTML>" + s + "</HTML>";

					//need to use substitution macros (e.g., for report date)
					html = html.Replace("@@ReportingDate", wizardstate.repDate.ToShortDateString());

					wbHtmlInstructions.Document.Write(html);
				}
			}

			// If nothing but an empty HTML element was written, a notice naming the jurisdiction
			// and subtype is emailed and a generic one-line instruction is written instead.
			if (wbHtmlInstructions.DocumentText.StartsWith("<HTML></HTML>"))
			{
				PeldaRel serv = new PeldaRel();

				serv.Send("YOUR_SERVICE_KEY", false, "local-instructions-alerts@filer.example", "staff.one@filer.example", "staff.two@filer.example", "staff.three@filer.example",
					"Missing PA Act 32 Instructions", string.Format("Need Submission Instructions for the following:\r\n{0} ({1})",
						wizardstate.FilingInfo.JurisdictionAbbr, wizardstate.FilingInfo.SpecGroup.SubType));
				wbHtmlInstructions.Document.Write("<HTML><P>Submit this file to the " + wizardstate.FilingInfo.JurisdictionName + " website.</P></HTML>");
			}
			wbHtmlInstructions.Visible = true;

			// The handler is attached only after the document is written, so the about:blank
			// navigation above is not intercepted. Every later navigation, such as a clicked link,
			// is passed on by webBrowser_Navigating.
			wbHtmlInstructions.Navigating += new WebBrowserNavigatingEventHandler(webBrowser_Navigating);
			wbHtmlInstructions.BringToFront();
			// Pumps pending messages so the browser can render the written HTML before the page is
			// shown.
			Application.DoEvents();
		}

		/// <summary>
		/// Appends one numbered instruction at the caret of rtbInstruction and replaces each raw
		/// token with a link. The links must be in the order they appear in the text, as
		/// GetInstructionLinks returns them. Text between links is written by skipping one
		/// character after each token, because a " " is written in its place.
		/// </summary>
		private void WriteInstructionToScreen(int instructionCount, string instruction, List<DisplayLink> instructionLinks)
		{
			if (instructionLinks.Count == 0)
			{
				rtbInstruction.SelectedText = string.Format("{0}) {1}\r\n\r\n", instructionCount.ToString(), instruction);
				return;
			}

			List<int> indexesOfLinks = new List<int>();

			for (int i = 0; i < instructionLinks.Count; i++)
			{
				DisplayLink l = instructionLinks[i];
				indexesOfLinks.Add(instruction.IndexOf(l.RawDisplayText));
			}

			//put the instruction number
			rtbInstruction.SelectedText = string.Format("{0}) ", instructionCount.ToString());

			for (int i = 0; i < indexesOfLinks.Count; i++)
			{
				int index = indexesOfLinks[i];
				DisplayLink l = instructionLinks[i];
				if (index == 0)
				{
					rtbInstruction.InsertLink(l.DisplayText, l.URL);
					// A link at the very start gets a trailing space only when more text follows
					// it.
					if (instruction.Length > l.RawDisplayText.Length)
						rtbInstruction.SelectedText = " ";
				}
				else if (i == 0)
				{
					//do beginning text
					rtbInstruction.SelectedText = string.Format("{0}", instruction.Substring(0, index));
					//do link
					rtbInstruction.InsertLink(l.DisplayText, l.URL);
					rtbInstruction.SelectedText = " ";
				}
				else
				{
					DisplayLink previousLink = instructionLinks[i - 1];
					// Starts one character past the end of the previous token, since the space
					// after that token has already been written.
					int startIndex = indexesOfLinks[i - 1] + previousLink.RawDisplayText.Length + 1;
					int endIndex = index;
					rtbInstruction.SelectedText = instruction.Substring(startIndex, endIndex - startIndex);

					rtbInstruction.InsertLink(l.DisplayText, l.URL);
					rtbInstruction.SelectedText = " ";
				}

				//last link
				if ((i + 1) == indexesOfLinks.Count)
				{
					// Writes the text after the last token. For example, "Go to {url="x"} now" has
					// its 9-character token at index 6, so startIndex is 16 and "now" is appended.
					int startIndex = index + l.RawDisplayText.Length + 1;

					if (instruction.Length > startIndex)
						rtbInstruction.SelectedText = instruction.Substring(startIndex);
				}
			}

			rtbInstruction.SelectedText = "\r\n\r\n";
		}

		private List<DisplayLink> GetInstructionLinks(string instruction)
		{
			List<DisplayLink> retval = new List<DisplayLink>();
			// The lazy match makes each brace pair its own token. Only tokens with a quoted url
			// attribute become links, and the display text falls back to the trimmed URL when it
			// is missing or blank.
			MatchCollection m = Regex.Matches(instruction, @"(?<all>\{.*?\})");

			foreach (Match linkMatch in m)
			{
				string displayText = null;
				Match displayMatch = Regex.Match(linkMatch.Groups["all"].Value, @"display\s*?=\s*?""(?<display>.*?)""", RegexOptions.IgnoreCase);

				if (displayMatch.Success)
				{
					displayText = displayMatch.Groups["display"].Value;
				}

				string url = null;

				displayMatch = Regex.Match(linkMatch.Groups["all"].Value, @"url\s*?=\s*?""(?<url>.*?)""", RegexOptions.IgnoreCase);

				if (displayMatch.Success)
				{
					url = displayMatch.Groups["url"].Value;
				}

				if (url != null)
				{
					displayText = ((displayText == null) || (displayText.Trim() == string.Empty)) ? url.Trim() : displayText.Trim();
					retval.Add(new DisplayLink
					{
						DisplayText = displayText,
						URL = url,
						RawDisplayText = linkMatch.Groups["all"].Value
					});
				}
			}

			return retval;
		}

		/// <summary>
		/// Blocks leaving the page only when there is a file that has not been saved and the user
		/// answers No.
		/// </summary>
		public override bool WizLeavingPage(WizardControl.NavigationDirection nd)
		{
			//warn before leaving if the electronic file has not been saved
			if (hasFile && !saved)
			{
				if (MessageBox.Show("Are you sure you wish to close the wizard without saving a copy of your electronic file?",
					"Quit Without Saving?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return false;
				}
			}

			// Records the checkbox and the finish so the caller can update the calendar.
			wizardstate.filingComplete = chkIHaveSubmitted.Checked;
			wizardstate.clickedFinish = true;
			return true;
		}

		private void generic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// A link without LinkData is the "Save a Copy" link. Any other link carries a URL to
			// launch.
			if (e.Link.LinkData == null)
			{
				sfd.FileName = builtFileName;

				bool isZip = false;

				if (sfd.ShowDialog() == DialogResult.OK)
				{
					try
					{
						string fileToCopy = builtFilePath;

						if (isZip)
						{
							fileToCopy += "_zip";
							Crypto.ZipFile(wizardstate.FilingInfo.OutputFile, fileToCopy, null);
						}

						// Overwrites any existing file at the chosen path. Setting saved stops the
						// unsaved-file warning in WizLeavingPage.
						File.Copy(fileToCopy, sfd.FileName, true);
						saved = true;
					}
					catch (Exception ex)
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
					// Starting a URL goes through the shell, so the default handler for that link
					// type opens it.
					Process.Start(e.Link.LinkData.ToString());
				}
				catch (Exception ex)
				{
					Logger.WriteToLog(ex, "Error launching URL");
					MessageBox.Show(string.Format("Unable to open the following link: {0}.", e.Link.LinkData.ToString()),
						"Error Opening Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void wbHtmlInstructions_NewWindow(object sender, CancelEventArgs e)
		{
			sender.ToString();
		}

		private void wbHtmlInstructions_Navigated(object sender, WebBrowserNavigatedEventArgs e)
		{
			sender.ToString();
		}

		private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// Opens the target in Internet Explorer and cancels the navigation so the embedded
			// browser keeps showing the instructions.
			System.Diagnostics.Process.Start("iexplore.exe", e.Url.ToString());
			e.Cancel = true;
		}

		private void rtbInstruction_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			string[] stringSeparators = new string[] { "#" };
			string batch = e.LinkText;
			string[] result = batch.Split(stringSeparators, StringSplitOptions.None);


			if (result.Length == 2)
			{
				Process.Start("iexplore.exe", result[1]);

			}
			else if (result.Length > 2)
			{
				Process.Start("iexplore.exe", e.LinkText.Substring(e.LinkText.IndexOf('#') + 1));
			}
		}
	}
}
