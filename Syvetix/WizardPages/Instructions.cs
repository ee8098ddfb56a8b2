/*
 * Shows the manual-filing instructions for the selected submission option and asks the user to
 * save a copy of the electronic file before finishing. WizSetupPage collects the option's five
 * instruction strings and takes one of two paths: for spec groups whose jurisdiction starts with
 * US-PA- and whose subtype is Monthly or Quarterly it writes them as HTML into a WebBrowser.
 * Otherwise it numbers them in a RichTextBoxEx, where GetInstructionLinks finds {...} link tags
 * and WriteInstructionToScreen splices them between the plain text. The saved flag, set only by a
 * successful copy in generic_LinkClicked, decides whether WizLeavingPage asks before closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Diagnostics;

using Syvetix.GSUtils;
using Syvetix.WizardControl;
using Syvetix.StandAloneFiler;

namespace Syvetix.WizardPages
{
    public class Instructions : Syvetix.WizardControl.WizardPage
    {
        /// <summary>
        /// Set in WizSetupPage and read later by the leave and link handlers.
        /// </summary>
        private Syvetix.StandAloneFiler.InternetSubmitterWizardState wizardstate;

        private System.Windows.Forms.LinkLabel lkDesc;
        private SaveFileDialog sfd;
        private System.ComponentModel.IContainer components;
        private WebBrowser wbHtmlInstructions;
        private RichTextBoxEx rtbInstruction;

        /// <summary>
        /// Stays false until a copy succeeds and is never reset, so one save covers the rest of the
        /// page's life.
        /// </summary>
        bool saved = false;

        public Instructions()
        {
            // Call designer generated code.
            InitializeComponent();

            lkDesc.Links.Clear();
            string strLink = "Save a Copy";
            lkDesc.Text = string.Format("Before submitting your return manually via the Internet, you must {0} of your electronic file.  After you've saved a copy of your file, please follow the instructions below.  Once finished, click Finish to exit the wizard.",
                strLink);
            // The save link is added without LinkData, which is how generic_LinkClicked tells it
            // apart from URL links.
            lkDesc.Links.Add(lkDesc.Text.IndexOf(strLink), strLink.Length);
            DisplayButtons = WizardButtonSets.StandardButtonsWithFinish;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lkDesc = new System.Windows.Forms.LinkLabel();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.wbHtmlInstructions = new System.Windows.Forms.WebBrowser();
            this.rtbInstruction = new RichTextBoxEx();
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
            // wbHtmlInstructions
            // 
            this.wbHtmlInstructions.IsWebBrowserContextMenuEnabled = false;
            this.wbHtmlInstructions.Location = new System.Drawing.Point(24, 69);
            this.wbHtmlInstructions.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbHtmlInstructions.Name = "wbHtmlInstructions";
            this.wbHtmlInstructions.Size = new System.Drawing.Size(441, 167);
            this.wbHtmlInstructions.TabIndex = 1;
            this.wbHtmlInstructions.Visible = false;
            this.wbHtmlInstructions.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.wbHtmlInstructions_Navigated);
            this.wbHtmlInstructions.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.wbHtmlInstructions_Navigating);
            this.wbHtmlInstructions.NewWindow += new System.ComponentModel.CancelEventHandler(this.wbHtmlInstructions_NewWindow);
            // 
            // rtbInstruction
            // 
            this.rtbInstruction.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.rtbInstruction.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbInstruction.BulletNumberStart = 1;
            this.rtbInstruction.BulletStyle = RichTextBoxEx.AdvRichTextBulletStyle.Plain;
            this.rtbInstruction.BulletType = RichTextBoxEx.AdvRichTextBulletType.Normal;
            this.rtbInstruction.Location = new System.Drawing.Point(16, 64);
            this.rtbInstruction.Name = "rtbInstruction";
            this.rtbInstruction.ReadOnly = true;
            this.rtbInstruction.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtbInstruction.Size = new System.Drawing.Size(441, 191);
            this.rtbInstruction.TabIndex = 2;
            this.rtbInstruction.Text = "";
            this.rtbInstruction.Visible = false;
            this.rtbInstruction.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbInstruction_LinkClicked);
            // 
            // Instructions
            // 
            this.Controls.Add(this.rtbInstruction);
            this.Controls.Add(this.wbHtmlInstructions);
            this.Controls.Add(this.lkDesc);
            this.Name = "Instructions";
            this.Size = new System.Drawing.Size(500, 375);
            this.WizDescription = "Please follow the directions below to submit your electronic file.";
            this.WizTitle = "Manual Filing Instructions";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Retrieves the help for this page
        /// </summary>
        public override string WizGetHelp()
        {
            return "ManualInternet";
        }

        // 'WizSetupPage' is called to prepare the wizard page. 

        public override void WizSetupPage(NavigationDirection nd)
        {
            //传入共享数据状态
            this.wizardstate = (InternetSubmitterWizardState)State;

            // Null or blank entries are kept here and skipped by both display paths, so numbering
            // in the rich-text path counts only non-empty instructions.
            ArrayList instructions = new ArrayList();
            instructions.Add(wizardstate.FilingInfo.SelectedEFileOption.Instructions1);
            instructions.Add(wizardstate.FilingInfo.SelectedEFileOption.Instructions2);
            instructions.Add(wizardstate.FilingInfo.SelectedEFileOption.Instructions3);
            instructions.Add(wizardstate.FilingInfo.SelectedEFileOption.Instructions4);
            instructions.Add(wizardstate.FilingInfo.SelectedEFileOption.Instructions5);

            //handle PA spec group for EFW-1, UCTs
            if (wizardstate.FilingInfo.SpecGroup.JurisdictionAbbr.StartsWith("US-PA-") &&
                (wizardstate.FilingInfo.SpecGroup.SubType == "Monthly" || wizardstate.FilingInfo.SpecGroup.SubType == "Quarterly"))
            {
                //clear text just to make sure...
                wbHtmlInstructions.Navigate("about:blank");

                //now display instructions in the web browser
                foreach (string s in instructions)
                {
                    if (string.IsNullOrWhiteSpace(s))
                        continue;

                    string instr = s;

                    //add HTML tags to instruction if missing
                    if (!s.Trim().StartsWith("<HTML>"))
                        instr = string.Format("<HTML>{0}</HTML>", s);

                    // The @@ReportingDate token becomes RepDate in the current culture's short
                    // date format.
                    instr = instr.Replace("@@ReportingDate", wizardstate.FilingInfo.RepDate.ToShortDateString());

                    // Each instruction is appended in order as its own <HTML> block in the same
                    // document.
                    wbHtmlInstructions.Document.Write(instr);
                }

                // Taken to mean no instruction text was written. A notice is then sent through
                // PeldaRel, and a generic paragraph naming the jurisdiction is shown.
                if (wbHtmlInstructions.DocumentText.StartsWith("<HTML></HTML>"))
                {
                    var e = new Syvetix.StandAloneFiler.com.syvetix.www2.PeldaRel();
                    e.Send(
                        "YOUR_SERVICE_KEY",
                        false,
                        "missing-instructions@mail.example",
                        "staff1@mail.example", "staff2@mail.example", "staff3@mail.example",
                        "Missing PA Act 32 Instructions",
                        string.Format("Need Submission Instructions for the following:\r\n{0} ({1})",
                            wizardstate.FilingInfo.JurisdictionAbbr, wizardstate.FilingInfo.SpecGroup.SubType));

                    // The fallback text names the jurisdiction, so the browser view is not left
                    // empty.
                    wbHtmlInstructions.Document.Write(
                        "<HTML><P>Submit this file to the " + wizardstate.FilingInfo.JurisdictionName + " website.</P></HTML>");
                }

                wbHtmlInstructions.Visible = true;
                wbHtmlInstructions.BringToFront();

                // Lets pending window messages be processed so the browser can render the written
                // HTML before setup returns.
                Application.DoEvents();

                // Returning here leaves rtbInstruction hidden, so only the browser view is shown.
                return;
            }

            int _instrCount = 1;

            foreach (string instruction in instructions)
            {
                if (instruction == null || instruction.Trim() == string.Empty)
                    continue;

                // Links are parsed from the trimmed text, the same string that is written, so
                // their indexes line up.
                List<DisplayLink> _instructionLinks = GetInstructionLinks(instruction.Trim());

                WriteInstructionToScreen(_instrCount, instruction.Trim(), _instructionLinks);

                _instrCount++;
            }

            rtbInstruction.Visible = true;
        }

        /// <summary>
        /// One {...} tag found in an instruction: the text to show, the target URL, and the raw tag
        /// exactly as it appears so it can be located and skipped.
        /// </summary>
        public class DisplayLink
        {
            public string DisplayText;
            public string URL;
            public string RawDisplayText;
        }

        /// <summary>
        /// Appends one numbered instruction at the current selection of rtbInstruction, replacing
        /// each link tag with a live link. It first finds where each raw tag starts, searching from
        /// just past the previous tag so repeated identical tags map to successive positions, then
        /// writes text and links in order. It drops the one character after each tag and writes its
        /// own space instead. Example: "Go to {url="abc"} now" has its tag at 6 with length 11,
        /// giving "1) Go to abc now" because the trailing text starts at 6+11+1=18.
        /// </summary>
        private void WriteInstructionToScreen(int instructionCount, string instruction, List<DisplayLink> instructionLinks)
        {
            // Without links the instruction is written as is, so tags lacking a url attribute stay
            // visible as literal text.
            if (instructionLinks.Count == 0)
            {
                rtbInstruction.SelectedText = string.Format("{0}) {1}\r\n\r\n", instructionCount.ToString(), instruction);
                return;
            }

            List<int> _startOfLinks = new List<int>();
            for (int i = 0; i < instructionLinks.Count; i++)
            {
                DisplayLink _displayLink = instructionLinks[i];
                int _start = instruction.IndexOf(_displayLink.RawDisplayText,
                    i == 0 ? 0 : _startOfLinks[i - 1] + instructionLinks[i - 1].RawDisplayText.Length);
                _startOfLinks.Add(_start);
            }

            rtbInstruction.SelectedText = string.Format("{0}) ", instructionCount.ToString());

            for (int i = 0; i < _startOfLinks.Count; i++)
            {
                int linkStart = _startOfLinks[i];
                DisplayLink _dl = instructionLinks[i];

                //write the text preceding the link
                if (linkStart == 0)
                {
                    //literally no text to write, so just insert the link
                    rtbInstruction.InsertLink(_dl.DisplayText, _dl.URL);

                    //add trailing space if necessary
                    if (instruction.Length > _dl.RawDisplayText.Length)
                    {
                        // A trailing space is written only when there is text beyond the tag.
                        rtbInstruction.SelectedText = " ";
                    }
                }
                else if (i == 0)
                {
                    //first link is not at start of instruction, so write text before
                    //  beginning of link
                    rtbInstruction.SelectedText = string.Format("{0}", instruction.Substring(0, linkStart));

                    rtbInstruction.InsertLink(_dl.DisplayText, _dl.URL);
                    rtbInstruction.SelectedText = " ";
                }
                else
                {
                    //not the first link, so write everything between the last link and
                    //  this one

                    //first, get the end of the previous link
                    //  we can simply use the raw location because we write units sequentially;
                    //  so,just take the location where this link was, add length of the previous
                    //  link to get the end, then add the length of the spaces around the link
                    DisplayLink _prevDisplayLink = instructionLinks[i - 1];
                    // The +1 skips the single character after the previous tag, since a space was
                    // already written after that link.
                    int prevLinkEnd = _startOfLinks[i - 1] + _prevDisplayLink.RawDisplayText.Length + 1;
                    rtbInstruction.SelectedText = instruction.Substring(prevLinkEnd, linkStart - prevLinkEnd);

                    //now, write the link
                    rtbInstruction.InsertLink(_dl.DisplayText, _dl.URL);
                    rtbInstruction.SelectedText = " ";
                }

                //now, if this is the last link, write whatever text is after it to the screen;
                //  otherwise, do nothing
                if (i + 1 == _startOfLinks.Count)
                {
                    // Same +1 skip; if the instruction ends at the tag or one character after it,
                    // nothing more is written.
                    int _thisLinkEnd = linkStart + _dl.RawDisplayText.Length + 1;

                    if (instruction.Length > _thisLinkEnd)
                    {
                        rtbInstruction.SelectedText = instruction.Substring(_thisLinkEnd);
                    }
                }
            }

            // A blank line separates instructions, matching the no-link format.
            rtbInstruction.SelectedText = "\r\n\r\n";
        }

        /// <summary>
        /// Finds every {...} tag, matched lazily so each ends at its first closing brace, and reads
        /// display="..." and url="..." attributes from it case-insensitively. Tags without a url
        /// are dropped, and a missing or blank display falls back to the trimmed URL. For
        /// {display="Site" url="abc"} the result shows Site and links to abc.
        /// </summary>
        private List<DisplayLink> GetInstructionLinks(string instruction)
        {
            List<DisplayLink> _links = new List<DisplayLink>();

            MatchCollection _tags = Regex.Matches(instruction, @"(?<all>\{.*?\})");

            foreach (Match _match in _tags)
            {
                string _toDisplay = null;
                Match _displayMatch = Regex.Match(_match.Groups["all"].Value, "display\\s*?=\\s*?\"(?<display>.*?)\"", RegexOptions.IgnoreCase);
                if (_displayMatch.Success)
                {
                    _toDisplay = _displayMatch.Groups["display"].Value;
                }

                string _toGo = null;
                Match _urlMatch = Regex.Match(_match.Groups["all"].Value, "url\\s*?=\\s*?\"(?<url>.*?)\"", RegexOptions.IgnoreCase);
                if (_urlMatch.Success)
                {
                    _toGo = _urlMatch.Groups["url"].Value;
                }

                if (_toGo != null)
                {
                    _toDisplay = (_toDisplay == null || _toDisplay.Trim() == string.Empty ?
                        _toGo.Trim() : _toDisplay.Trim());

                    _links.Add(new DisplayLink()
                    {
                        DisplayText = _toDisplay,
                        URL = _toGo,
                        RawDisplayText = _match.Groups["all"].Value
                    });
                }
            }

            return _links;
        }

        /// <summary>
        /// Decides if this page should be left or not
        /// </summary>
        public override bool WizLeavingPage(NavigationDirection nd)
        {
            // Asked on every leave attempt until a copy has been saved; answering No keeps the
            // wizard on this page, and Yes continues without a copy.
            if (!saved && MessageBox.Show("Are you sure you wish to close the wizard without saving a copy of your electronic file?", "Quit Without Saving?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return false;
            }

            // Only reached when leaving is allowed, so completion is not reported for a cancelled
            // close.
            wizardstate.FilingInfo.OnSubmissionComplete(true);

            return true;
        }

        private void generic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Links with no LinkData are the save link; any other link's data is passed to
            // Process.Start.
            if (e.Link.LinkData == null)
            {
                sfd.FileName = Path.GetFileName(wizardstate.FilingInfo.OutputFileName);

                if (sfd.ShowDialog() == DialogResult.OK)
                {

                    try
                    {
                        // The dialog's suggested name comes from OutputFileName, while the copy
                        // reads from OutputFile.
                        var _outFile = wizardstate.FilingInfo.OutputFile;

                        File.Copy(_outFile, sfd.FileName, true);
                        // Set only after File.Copy returns, so a failed copy still triggers the
                        // warning on leaving.
                        saved = true;
                    }
                    catch (Exception exc)
                    {
                        Logger.WriteToLog(exc, "Error saving electronic file");
                        MessageBox.Show("Unable to save a copy of your electronic file due to the following error: " + exc.Message, "Error Saving File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                try
                {
                    Process.Start(e.Link.LinkData.ToString());
                }
                catch (Exception exc)
                {
                    Logger.WriteToLog(exc, "Error launching URL");
                    MessageBox.Show(string.Format("Unable to open the following link: {0}.", e.Link.LinkData.ToString()), "Error Opening Link", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void wbHtmlInstructions_NewWindow(object sender, CancelEventArgs e)
        {
        }

        private void wbHtmlInstructions_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
        }

        private void wbHtmlInstructions_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // about:blank has the path "blank", so the initial clearing navigation goes ahead; any
            // other target is opened in iexplore and cancelled in the embedded browser.
            if (e.Url.AbsolutePath != "blank")
            {
                Process.Start("iexplore", e.Url.ToString());
                e.Cancel = true;
            }
        }

        private void rtbInstruction_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Only the text after the first '#' is used as the address; both branches pass that
            // same text, and a link with no '#' does nothing.
            string[] _allLinkText = e.LinkText.Split(new char[] { '#' });

            if (_allLinkText.Length == 2)
            {
                Process.Start("iexplore.exe", _allLinkText[1]);
            }
            else if (_allLinkText.Length > 2)
            {
                Process.Start("iexplore.exe", e.LinkText.Substring(e.LinkText.IndexOf('#') + 1));
            }
        }
    }
}
