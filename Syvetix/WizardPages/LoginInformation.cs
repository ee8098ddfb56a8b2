/*
 * Collects the login details that a jurisdiction's upload site needs and ties each detail to the
 * web input it fills. WizLoadState picks the jurisdiction's instruction record, and WizSetupPage
 * then calls Reset. Reset fetches the upload URL list and stores the value of each input that can
 * be derived from the extract XML, the copied output file or the browser page. Each input that
 * cannot be derived gets one of four fixed label/text box pairs. The join table links each pair to
 * its input, so WizLeavingPage can store the typed values in ws.NhInputValues. Errors replace the
 * page with a red message through SetError, and ClearError restores it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Microsoft.Win32;

using Syvetix.WizardControl;
using Syvetix.InternetFilers;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.StandAloneFiler;
using Syvetix.GSUtils;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// Summary description for LoginInformation.
	/// </summary>
	public class LoginInformation : WizardPage
    {
        private System.Windows.Forms.Label lbField4;
        private System.Windows.Forms.TextBox tbField4;
        private System.Windows.Forms.Label lbField3;
        private System.Windows.Forms.TextBox tbField3;
        private System.Windows.Forms.Label lbField2;
        private System.Windows.Forms.Label lbField1;
        private System.Windows.Forms.TextBox tbField2;
        private System.Windows.Forms.TextBox tbField1;
        private System.Windows.Forms.RichTextBox rtbError;
        private System.Windows.Forms.LinkLabel llbInstructions;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Service proxy used to fetch both the instruction records and the upload URL lists.
        /// </summary>
        private PeldaRel gs;
        /// <summary>
        /// Set in WizLoadState. WizSetupPage, Reset and all the data helpers read it, so they
        /// depend on state having been loaded first.
        /// </summary>
        InternetSubmitterWizardState ws;
        private bool hasSubmited;
        private  AutoSubURLinput SessionID;
        /// <summary>
        /// Equals the number of label/text box pairs built in the constructor.
        /// </summary>
        const int maxfields = 4;
        /// <summary>
        /// The four UserInfo pairs in screen order. fieldsUsed counts how many of them, starting
        /// from the front, are assigned to inputs.
        /// </summary>
        ArrayList fields;
        int fieldsUsed;

        /// <summary>
        /// Maps each assigned UserInfo to the AutoSubURLinput it supplies. It is cleared on every
        /// setup.
        /// </summary>
        Hashtable join;

        /// <summary>
        /// Browser wrapper that supplies the page's view state and, for findSessionFormData, the
        /// page's elements.
        /// </summary>
        private InternetExplorer ie;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.llbInstructions = new System.Windows.Forms.LinkLabel();
            this.lbField4 = new System.Windows.Forms.Label();
            this.tbField4 = new System.Windows.Forms.TextBox();
            this.lbField3 = new System.Windows.Forms.Label();
            this.tbField3 = new System.Windows.Forms.TextBox();
            this.lbField2 = new System.Windows.Forms.Label();
            this.lbField1 = new System.Windows.Forms.Label();
            this.tbField2 = new System.Windows.Forms.TextBox();
            this.tbField1 = new System.Windows.Forms.TextBox();
            this.rtbError = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // llbInstructions
            // 
            this.llbInstructions.Location = new System.Drawing.Point(10, 8);
            this.llbInstructions.Name = "llbInstructions";
            this.llbInstructions.Size = new System.Drawing.Size(464, 32);
            this.llbInstructions.TabIndex = 26;
            this.llbInstructions.TabStop = true;
            this.llbInstructions.Text = "linkLabel1";
            this.llbInstructions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // lbField4
            // 
            this.lbField4.Location = new System.Drawing.Point(10, 176);
            this.lbField4.Name = "lbField4";
            this.lbField4.Size = new System.Drawing.Size(160, 23);
            this.lbField4.TabIndex = 25;
            this.lbField4.Text = "Text In Code";
            this.lbField4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbField4
            // 
            this.tbField4.Location = new System.Drawing.Point(178, 176);
            this.tbField4.Name = "tbField4";
            this.tbField4.PasswordChar = '*';
            this.tbField4.Size = new System.Drawing.Size(208, 20);
            this.tbField4.TabIndex = 24;
            this.tbField4.Text = "";
            // 
            // lbField3
            // 
            this.lbField3.Location = new System.Drawing.Point(10, 144);
            this.lbField3.Name = "lbField3";
            this.lbField3.Size = new System.Drawing.Size(160, 23);
            this.lbField3.TabIndex = 23;
            this.lbField3.Text = "Text In Code";
            this.lbField3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbField3
            // 
            this.tbField3.Location = new System.Drawing.Point(178, 144);
            this.tbField3.Name = "tbField3";
            this.tbField3.Size = new System.Drawing.Size(208, 20);
            this.tbField3.TabIndex = 22;
            this.tbField3.Text = "";
            // 
            // lbField2
            // 
            this.lbField2.Location = new System.Drawing.Point(10, 112);
            this.lbField2.Name = "lbField2";
            this.lbField2.Size = new System.Drawing.Size(160, 23);
            this.lbField2.TabIndex = 21;
            this.lbField2.Text = "Text In Code";
            this.lbField2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbField1
            // 
            this.lbField1.Location = new System.Drawing.Point(10, 80);
            this.lbField1.Name = "lbField1";
            this.lbField1.Size = new System.Drawing.Size(160, 23);
            this.lbField1.TabIndex = 20;
            this.lbField1.Text = "Text In Code";
            this.lbField1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbField2
            // 
            this.tbField2.Location = new System.Drawing.Point(178, 112);
            this.tbField2.Name = "tbField2";
            this.tbField2.PasswordChar = '*';
            this.tbField2.Size = new System.Drawing.Size(208, 20);
            this.tbField2.TabIndex = 19;
            this.tbField2.Text = "";
            // 
            // tbField1
            // 
            this.tbField1.Location = new System.Drawing.Point(178, 80);
            this.tbField1.Name = "tbField1";
            this.tbField1.Size = new System.Drawing.Size(208, 20);
            this.tbField1.TabIndex = 18;
            this.tbField1.Text = "";
            // 
            // rtbError
            // 
            this.rtbError.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.rtbError.ForeColor = System.Drawing.Color.Red;
            this.rtbError.Location = new System.Drawing.Point(18, 200);
            this.rtbError.Name = "rtbError";
            this.rtbError.ReadOnly = true;
            this.rtbError.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtbError.Size = new System.Drawing.Size(448, 56);
            this.rtbError.TabIndex = 17;
            this.rtbError.Text = "Text in Code";
            this.rtbError.Visible = false;
            // 
            // LoginInformation
            // 
            this.Controls.Add(this.llbInstructions);
            this.Controls.Add(this.lbField4);
            this.Controls.Add(this.tbField4);
            this.Controls.Add(this.lbField3);
            this.Controls.Add(this.tbField3);
            this.Controls.Add(this.lbField2);
            this.Controls.Add(this.lbField1);
            this.Controls.Add(this.tbField2);
            this.Controls.Add(this.tbField1);
            this.Controls.Add(this.rtbError);
            this.Name = "LoginInformation";
            this.Size = new System.Drawing.Size(500, 375);
            this.StateName = "SubmitterWizardState";
            this.WizDescription = "Please enter the required login information for your state\'s web portal.";
            this.WizTitle = "Enter Login Information";
            this.ResumeLayout(false);

        }
		#endregion

        public LoginInformation() : base()
        {
            InitializeComponent();
            
            fields = new ArrayList();
            // The order matters: Reset assigns inputs from index 0 upward, and ClearError hides
            // every pair from index fieldsUsed onward.
            fields.Add(new UserInfo(lbField1, tbField1));
            fields.Add(new UserInfo(lbField2, tbField2));
            fields.Add(new UserInfo(lbField3, tbField3));
            fields.Add(new UserInfo(lbField4, tbField4));

            fieldsUsed = 0;
            gs = new PeldaRel();
            ie = new InternetExplorer();
            join = new Hashtable();
        }

        public override void WizLoadState(WizardState state)
        {
            base.WizLoadState(state);
            ws = (InternetSubmitterWizardState)State;
            ws.NhInstructions = null;
            NHInstructions[] Instr =
                gs.GetNewHireInstructionsFromAbbrev("YOUR_SERVICE_KEY", ws.FilingInfo.JurisdictionAbbr);
            // If several records have ID 1, the last one wins. If none does, NhInstructions stays
            // null, and Reset's link setup then fails into its SystemException handler.
            foreach(NHInstructions x in Instr)
            {
                if(x.ID == 1)
                {
                    ws.NhInstructions = x;
                }
            }
			
        }
       
        public override void WizSetupPage(NavigationDirection nd)
        {
            // Each visit starts with an empty value table and no assigned pairs, so Reset rebuilds
            // everything from the current filing option.
            ws.NhInputValues = new Hashtable();
            fieldsUsed = 0;
            join.Clear();
            Reset();
        }
		
        public override bool WizLeavingPage(NavigationDirection nd)
        {
            ClearError();
            // Only the assigned pairs are checked. The first empty pair stops navigation with a
            // warning that names its label.
            for(int i = 0; i < fieldsUsed; i++)
            {
                UserInfo ui = (UserInfo)fields[i];
                //check for zero length field.
                if(((UserInfo)fields[i]).Value == string.Empty)
                {
                    MessageBox.Show("You have not filled in a value for " + ((UserInfo)fields[i]).Label +
                        ". Please fill in this value before continuing.", "Missing Required Information",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Cursor = Cursors.Default;
                    return false;
                }
                // join turns the pair back into its web input, which becomes the key for the typed
                // value.
                ws.NhInputValues[(AutoSubURLinput)join[((UserInfo)fields[i])]] = ui.Value;
            }           
            return true;
        }
		
        public bool ControlError
        {
            get
            {
                // True while the error message is showing or while hasSubmited is false.
                return rtbError.Visible || !hasSubmited;
            }
        }
        
        public void Reset()
        {
            try
            {
                llbInstructions.Text = "Before you submit your file automatically you must " +
					"first register with the State of " +
                    ws.FilingInfo.JurisdictionName + "'s website.";
                llbInstructions.Links.Clear();
                // The link starts at character 75, where "State of " begins. It spans the
                // jurisdiction name plus 19 characters for "State of " and "'s website", so a
                // four-letter name gives 23 characters. The link's data is the registration URL in
                // Instr1.
                llbInstructions.Links.Add(75, ws.FilingInfo.JurisdictionName.Length + 19, ws.NhInstructions.Instr1);

                ws.NhURLs = gs.GetEFileURLinfo("YOUR_SERVICE_KEY",
                    ws.FilingInfo.SelectedEFileOption.SpecID);

                for(int j = 0; j < ws.NhURLs.Length; j++)
                {
                    AutoSubURL tmpurl = ws.NhURLs[j];
                    for(int k = 0; k < tmpurl.inputs.Length; k++)
                    {
                        // If an input's value can be derived, that value is stored now. Only
                        // inputs whose derived value is an empty string take a text box.
                        if(!AlreadyGotIt(tmpurl.inputs[k]))
                        {
                            // A fifth user input stops setup with an error, and the earlier pairs
                            // stay assigned.
                            if(fieldsUsed < maxfields)
                            {
                                ((UserInfo)fields[fieldsUsed]).Label = tmpurl.inputs[k].NiceName;
                                // The pair's caption comes from NiceName, and LoginPW inputs get
                                // masked text.
                                join.Add(fields[fieldsUsed], tmpurl.inputs[k]);
                                
                                ((UserInfo)fields[fieldsUsed]).ProtectText(tmpurl.inputs[k].inputType == "LoginPW");
                                ((UserInfo)fields[fieldsUsed++]).Visible = true;
                            }
                            else
                            {
                                Logger.WriteToLog("The number of user inputs for this submission exceeds the number of available controls");
                                SetError("Unexpected error.  Contact "+ GeneralProperties.GlobalThemeInfo.SupportName  +" for help");
                                return;
                            }
                        }
                        else
                        {
                            //We already have this, build it and use it.
                            ws.NhInputValues[ws.NhURLs[j].inputs[k]] = GetInputValue(ws.NhURLs[j].inputs[k], null);
                        }

                        // The last SESSION input found across all the URLs is kept for
                        // findSessionFormData.
                        if(ws.NhURLs[j].inputs[k].inputType.ToUpper() == "SESSION")
                        {
                            SessionID = ws.NhURLs[j].inputs[k];
                        }
                    }
                }
                // Reaching this line means setup succeeded, so any earlier error is cleared and
                // the unused pairs are hidden.
                ClearError();
            }
            catch(ApplicationException exc)
            {
                // Reached when the extract file has no company name. It is logged and an error is
                // shown.
                Logger.WriteToLog(exc, "The user didn't fill in some information on the plugin page.");
                SetError("No company name was found in the extract file.  Contact " +
                    GeneralProperties.GlobalThemeInfo.SupportName + " for help");
            }
            catch(SystemException excep)
            {
                // Any other system exception, such as a failed file copy or a null returned by the
                // service, produces a generic message.
                Logger.WriteToLog(excep, "Unexpected error while setting up AutoSubmitter page");
                SetError("Unexpected error.  Contact " + GeneralProperties.GlobalThemeInfo.SupportName +
                    " for help");
            }
        }

        /// <summary>
        /// Decides by computing the value with no UserInfo. Login inputs and unknown types then
        /// come back empty and need the user. FILE, BTN and SESSION inputs, and XML values found in
        /// the extract, count as known. For FILE this copies the output file, and Reset computes
        /// the value a second time in order to store it.
        /// </summary>
        private bool AlreadyGotIt(AutoSubURLinput input)
        {
            string tmp = GetInputValue(input, null);
            if(tmp != string.Empty)
            {
                return true;
            }
            return false;
        }

        private string GetInputValue(AutoSubURLinput input, UserInfo ui)
        {
            string output;
            switch(input.inputType.ToUpper())
            {
                case "FILE": // --- the magstate file
                    string x = getXMLdata("CompanyName", null);
                    // Without a company name the copy cannot be named, so an ApplicationException
                    // is thrown, and Reset reports it.
                    if(x == string.Empty)
                    {
                        throw new ApplicationException("No Company Name found in extract file.");
                    }
                    // The copy's name is the company name with spaces removed, cut to at most
                    // eight characters, followed by the current date as yyyyMMdd and ".txt". For
                    // example, "Acme Tools Inc" becomes "AcmeTool" plus the date. The name is
                    // appended directly to OutputDirectory, so that string must carry its own
                    // trailing separator.
                    string compact = x.Replace(" ", string.Empty);
                    string filestring = ws.FilingInfo.OutputDirectory + compact.Substring(0,compact.Length < 8 ? compact.Length : 8) +
                        DateTime.Now.ToString("yyyyMMdd") + ".txt";
                    try
                    {
                        // The true argument overwrites an existing copy, so a later call on the
                        // same day replaces the earlier one.
                        File.Copy(ws.FilingInfo.OutputFileName, filestring, true);
                        output = filestring;
                    }
                    catch(Exception exc)
                    {
                        Logger.WriteToLog("Error copying MagMedia File");
                        throw exc;
                    }
                    break;
                case "FEIN":
                    string feintmp = getXMLdata("EIN", null);
                    if(feintmp == string.Empty)
                    {
                        return string.Empty;
                    }
                    return feintmp;
                case "ZIP":
                    string ziptmp = getXMLdata("cZip", null);
                    if(ziptmp == string.Empty)
                    {
                        return string.Empty;
                    }
                    return ziptmp;
                case "ZIPEXT":
                    string zipexttmp = getXMLdata("cZipExtension", null);
                    if(zipexttmp == string.Empty)
                    {
                        // A missing ZIP extension yields "0000" rather than an empty string, so
                        // this input does not take a text box when the extract lacks it.
                        return "0000";
                    }
                    return zipexttmp;
                case "LOGINID":
                    if(ui == null)
                    {
                        return string.Empty;
                    }
                    return ui.Value;
                case "LOGINPW":
                    if(ui == null)
                    {
                        return string.Empty;
                    }
                    return ui.Value;
                case "__VIEWSTATE":
                    // When the browser wrapper has no view state, a fixed string is returned, so
                    // the input still counts as known.
                    string viewState = ie.GetViewState(false);
                    if(viewState == null)
                    {
                        return "GARBAGE";
                    }
                    return viewState;
                case "BTN":
                    // Button inputs send their NiceName as the value.
                    return input.NiceName;
                case "SESSION":
                    return "GARBAGE";
                default:
                    if(ui == null)
                    {
                        return string.Empty;
                    }
                    return ui.Value;
            }

            return output;
        }
		
        /// <summary>
        /// Reads InputXML in document order and returns an attribute of the first node whose name
        /// equals nodename. It uses nodeatrb when one is given, and "Value" otherwise. A null path,
        /// a missing file or no matching node each give an empty string.
        /// </summary>
        private string getXMLdata(string nodename, string nodeatrb)
        {
            string file = ws.FilingInfo.InputXML;
            if(file == null)
            {
                return string.Empty;
            }
            if(!File.Exists(file))
            {
                return string.Empty;
            }
            XmlTextReader r = new XmlTextReader(file);
            // With no resolver, the reader does not fetch external resources that the document
            // refers to.
            r.XmlResolver = null;

            while(r.Read())
            {
                if(r.Name == nodename)
                {
                    if(nodeatrb != null && nodeatrb != string.Empty)
                    {
                        return r.GetAttribute(nodeatrb);
                    }
                    else
                    {
                        return r.GetAttribute("Value");
                    }
                }
            }
            return string.Empty;
        }
        
        private void SetError(string Msg)
        {
            SetError(Msg, false);
        }

        /// <summary>
        /// Unless showControls is true, every child control is hidden so the message stands alone;
        /// ClearError reverses this.
        /// </summary>
        private void SetError(string Msg, bool showControls)
        {
            rtbError.Text = Msg;
            if(!showControls)
            {
                foreach(Control ctl in Controls)
                {
                    ctl.Visible = false;
                }
            }
            rtbError.Visible = true;
        }
        private void ClearError()
        {
            // Every control is shown first, then the pairs from fieldsUsed onward are hidden
            // again.
            foreach(Control ctl in Controls)
            {
                ctl.Visible = true;
            }
            for(int i = fieldsUsed; i < maxfields; i++)
            {
                ((UserInfo)fields[i]).Visible = false;
            }
            rtbError.Visible = false;
        }

        /// <summary>
        /// Treats one label and one text box as a single field. Setting Visible changes both
        /// controls, while reading it returns the label's state.
        /// </summary>
        class UserInfo
        {
            Label lb;
            TextBox tb;
            public UserInfo(Label label, TextBox textbox)
            {
                lb = label;
                tb = textbox;
            }
            
            public bool Visible
            {
                set
                {
                    lb.Visible = tb.Visible = value;
                }
                get
                {
                    return lb.Visible;
                }
            }

            public string Label
            {
                set
                {
                    lb.Text = value;
                }
                get
                {
                    return lb.Text;
                }
            }

            public string Value
            {
                get
                {
                    return tb.Text;
                }
            }

            public void ProtectText(bool yn)
            {
                if(yn)
                {
                    tb.PasswordChar = '*';
                }
                else
                {
                    // A PasswordChar of zero turns masking off.
                    tb.PasswordChar = (char)0;
                }
            }
        }
          
        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                LinkLabel llsender = (LinkLabel)sender;
                // Marks the clicked link as visited. The link's data is the URL that Reset
                // attached to it.
                llsender.Links[llsender.Links.IndexOf(e.Link)].Visited = true;

                string link = e.Link.LinkData as string;

                //these two lines figure out which browser is the users default, and 
                //uses that browser to open the Url that is the data for the clicked link.
                string key = Registry.LocalMachine.
                    OpenSubKey("SOFTWARE").
                    OpenSubKey("Clients").
                    OpenSubKey("StartMenuInternet").
                    GetValue("").ToString();

                // The value read above names the default browser's registry key. That browser's
                // shell open command is then run with the URL as its argument.
                string ExePath = Registry.LocalMachine.
                    OpenSubKey("SOFTWARE").
                    OpenSubKey("Clients").
                    OpenSubKey("StartMenuInternet").
                    OpenSubKey(key).
                    OpenSubKey("Shell").
                    OpenSubKey("Open").
                    OpenSubKey("Command").
                    GetValue("").ToString();

                System.Diagnostics.Process.Start(ExePath, link);
            }
            catch(Exception ex)
            {
                // Because showControls is true, the fields stay visible beside the error, and the
                // exception is logged.
                SetError("Error Accessing your default browser", true);
                Logger.WriteToLog(ex, "Error on link click in Automatic Upload");
            }
        }

        /// <summary>
        /// Returns the value attribute of the first input element whose lowercased id equals
        /// SessionID.inputName. It returns an empty string when no element matches.
        /// </summary>
        private string findSessionFormData()
        {
            foreach(mshtml.IHTMLElement node in (ICollection)ie.Document.body.all)
            {
                if(node.tagName.ToLower() == "input" &&
                    node.id.ToLower() == SessionID.inputName)
                {
                    string sidval = (string)node.getAttribute("value", 0);
                    return sidval;
                }
            }
            return string.Empty;
        }
    }
}
