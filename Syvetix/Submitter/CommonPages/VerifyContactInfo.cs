/*
 * A wizard page where the user confirms contact name, phone, extension and email before
 * submitting. On setup it fills the boxes from the shared state's contact info. It then overwrites
 * them from the filing's input XML file when that file exists. On leaving, it checks each field
 * and collects every failure message in lbError. Only when there are none does it write the
 * trimmed values back to the state and allow navigation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Syvetix.WizardControl;
using System.Xml;
using System.IO;

namespace Syvetix.Submitter.CommonPages
{
    /// <summary>
    /// Summary description for VerifyContactInfo.
    /// </summary>
    public class VerifyContactInfo : Syvetix.WizardControl.WizardPage
    {
        /// <summary>
        /// Set in WizSetupPage and read by WizLeavingPage and loadContactInfo, so setup must run
        /// before either of them.
        /// </summary>
        private CommonSubmitterWizardState ws;
        private TextBox tbPhone;
        private TextBox tbPhoneExt;
        private TextBox tbEmail;
        private TextBox tbName;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label lbDesc;
        private Label lbError;
        private System.Windows.Forms.Label lbNextDir;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public VerifyContactInfo()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VerifyContactInfo));
            this.tbPhone = new System.Windows.Forms.TextBox();
            this.tbPhoneExt = new System.Windows.Forms.TextBox();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lbDesc = new System.Windows.Forms.Label();
            this.lbError = new System.Windows.Forms.Label();
            this.lbNextDir = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbPhone
            // 
            this.tbPhone.Location = new System.Drawing.Point(72, 96);
            this.tbPhone.MaxLength = 14;
            this.tbPhone.Name = "tbPhone";
            this.tbPhone.Size = new System.Drawing.Size(100, 20);
            this.tbPhone.TabIndex = 5;
            // 
            // tbPhoneExt
            // 
            this.tbPhoneExt.Location = new System.Drawing.Point(208, 96);
            this.tbPhoneExt.MaxLength = 6;
            this.tbPhoneExt.Name = "tbPhoneExt";
            this.tbPhoneExt.Size = new System.Drawing.Size(72, 20);
            this.tbPhoneExt.TabIndex = 10;
            // 
            // tbEmail
            // 
            this.tbEmail.Location = new System.Drawing.Point(72, 128);
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(208, 20);
            this.tbEmail.TabIndex = 15;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(72, 64);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(208, 20);
            this.tbName.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 67);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 99);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Phone";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(178, 99);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(22, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Ext";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 131);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Email";
            // 
            // lbDesc
            // 
            this.lbDesc.Location = new System.Drawing.Point(8, 8);
            this.lbDesc.Name = "lbDesc";
            this.lbDesc.Size = new System.Drawing.Size(488, 40);
            this.lbDesc.TabIndex = 11;
            this.lbDesc.Text = resources.GetString("lbDesc.Text");
            // 
            // lbError
            // 
            this.lbError.ForeColor = System.Drawing.Color.Red;
            this.lbError.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lbError.Location = new System.Drawing.Point(24, 160);
            this.lbError.Name = "lbError";
            this.lbError.Size = new System.Drawing.Size(456, 40);
            this.lbError.TabIndex = 12;
            this.lbError.Text = "Error Text";
            // 
            // lbNextDir
            // 
            this.lbNextDir.Location = new System.Drawing.Point(24, 208);
            this.lbNextDir.Name = "lbNextDir";
            this.lbNextDir.Size = new System.Drawing.Size(456, 23);
            this.lbNextDir.TabIndex = 16;
            this.lbNextDir.Text = "Click Next to submit your electronic return.";
            // 
            // VerifyContactInfo
            // 
            this.Controls.Add(this.lbNextDir);
            this.Controls.Add(this.lbError);
            this.Controls.Add(this.lbDesc);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.tbEmail);
            this.Controls.Add(this.tbPhoneExt);
            this.Controls.Add(this.tbPhone);
            this.Name = "VerifyContactInfo";
            this.Size = new System.Drawing.Size(500, 375);
            this.StateName = "InternetSubmitterWizardState";
            this.WizDescription = "Is the contact information below correct?";
            this.WizTitle = "Verify Contact Information";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        public override string WizGetHelp()
        {
            return "VerifyContactInfo";
        }

        public override void WizSetupPage(NavigationDirection nd)
        {
            ws = (CommonSubmitterWizardState)this.State;
            lbError.Visible = false;
            tbEmail.Text = ws.FilingInfo.ContactInfo.Email;
            tbName.Text = ws.FilingInfo.ContactInfo.Name;
            tbPhone.Text = ws.FilingInfo.ContactInfo.Phone;
            tbPhoneExt.Text = ws.FilingInfo.ContactInfo.PhoneExt;
            // Runs after the state values are copied, so values found in the XML replace them.
            loadContactInfo();

            lbNextDir.Text = "Click 'Next' to submit your " + ws.FilingInfo.SelectedEFileOption.SubType + " return.";
        }

        public override bool WizLeavingPage(NavigationDirection nd)
        {
            lbError.Text = string.Empty;
            if (tbName.Text.Trim() == string.Empty) lbError.Text += "* The name is a required field.\r\n";
            // Accepts ten digits with an optional parenthesised area code and optional space, dot
            // or dash separators. For example, "(555) 123-4567", "555.123.4567" and "5551234567"
            // match, while "555-1234" fails.
            System.Text.RegularExpressions.Match validPhoneMatch = System.Text.RegularExpressions.Regex.Match(tbPhone.Text.Trim(), @"^((\(\d{3}\))|\d{3})[ .-]?\d{3}[ .-]?\d{4}$");
            if (!validPhoneMatch.Success)
            {
                if (tbPhone.Text.Trim() == string.Empty)
                    lbError.Text += "* The phone number is a required field.\r\n";
                else
                    lbError.Text += "* Please specify a valid phone number.\r\n";
            }

            // Allows zero to six letters or digits, so an empty extension passes and the field is
            // optional.
            System.Text.RegularExpressions.Match phoneExt = System.Text.RegularExpressions.Regex.Match(tbPhoneExt.Text.Trim(), @"^[A-Za-z0-9]{0,6}$");
            if (!phoneExt.Success)
            {
                lbError.Text += "* Please specify a valid extension.\r\n";
            }
      

            if ((tbEmail.Text == null) || (tbEmail.Text.Trim() == string.Empty))
            {
                lbError.Text += "* The email address is a required field.\r\n";
            }
            else
            {
                // The trimmed email is written back into the box so the index checks below work on
                // the trimmed text.
                tbEmail.Text = tbEmail.Text == null ? string.Empty : tbEmail.Text.Trim();
                int atsign = tbEmail.Text.IndexOf("@");
                int lastPeriod = atsign > -1 ? tbEmail.Text.LastIndexOf(".") : -1;
                if ((atsign < 1) || (lastPeriod == -1) || (lastPeriod - 1 <= atsign) || (lastPeriod == tbEmail.Text.Length - 1))
                    lbError.Text += "* Please specify a valid email address.\r\n";

                

            }

            // The visible state doubles as the success flag: any accumulated message blocks
            // navigation and the state update.
            lbError.Visible = lbError.Text.Trim() != string.Empty;
            if (!lbError.Visible)
            {
                ws.FilingInfo.ContactInfo.Name = tbName.Text.Trim();
                ws.FilingInfo.ContactInfo.Phone = tbPhone.Text.Trim();
                ws.FilingInfo.ContactInfo.PhoneExt = tbPhoneExt.Text.Trim();
                ws.FilingInfo.ContactInfo.Email = tbEmail.Text.Trim();
            }

            return !lbError.Visible;
        }

        /// <summary>
        /// Reads the file at InputXML if it exists. The first element whose name contains "FORMSET"
        /// in any case supplies the contact attributes and ends the read. A "Contact" element
        /// instead has its ContactName, ContactPhone, ContactPhoneExt and ContactEmail children
        /// read from their Value attributes until its end tag, after which scanning continues.
        /// </summary>
        private void loadContactInfo()
        {
            if (!File.Exists(ws.FilingInfo.InputXML)) return;
            System.Xml.XmlTextReader xr = new XmlTextReader(ws.FilingInfo.InputXML);
            // With no resolver, external references in the document are not fetched.
            xr.XmlResolver = null;
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    if (xr.Name.ToUpper().IndexOf("FORMSET") != -1)
                    {
                        tbName.Text = xr.GetAttribute("ContactName");
                        tbPhone.Text = xr.GetAttribute("ContactPhone");
                        tbPhoneExt.Text = xr.GetAttribute("ContactPhoneExt");
                        tbEmail.Text = xr.GetAttribute("ContactEmail");
                        break;
                    }

                    if (xr.Name == "Contact")
                    {
                        while (xr.Read())
                        {
                            // Skips whitespace and comments, so only element nodes and the closing
                            // Contact tag are examined inside the block.
                            if (xr.NodeType != XmlNodeType.Whitespace && xr.NodeType != XmlNodeType.Comment)
                            {
                                if (xr.Name == "Contact" && xr.NodeType == XmlNodeType.EndElement) break;
                                if (xr.Name == "ContactName") tbName.Text = xr.GetAttribute("Value");
                                if (xr.Name == "ContactPhone") tbPhone.Text = xr.GetAttribute("Value");
                                if (xr.Name == "ContactPhoneExt") tbPhoneExt.Text = xr.GetAttribute("Value");
                                if (xr.Name == "ContactEmail") tbEmail.Text = xr.GetAttribute("Value");
                            }
                        }
                    }
                }
            }
            xr.Close();
        }
    }
}
