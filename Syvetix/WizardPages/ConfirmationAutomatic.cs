/*
 * Shows the final confirmation page of an automatic submission, filling its text from the shared
 * InternetSubmitterWizardState each time the page is set up. WizSetupPage reads the tax type,
 * contact email, EFileID and test flag from that state, and hides the EFileID and test rows when
 * the tax type contains SUTA. The embedded "Save a Copy" link copies the submitted output file to
 * a location the user picks, and leaving the page reports the submission as complete. WizSetupPage
 * has to run first, since both the link handler and WizLeavingPage use the state it stores.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Syvetix.GSUtils;
using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	public class ConfirmationAutomatic : Syvetix.WizardControl.WizardPage
	{
		/// <summary>
		/// Shared wizard state, assigned in WizSetupPage; the link handler and WizLeavingPage
		/// dereference it, so they rely on setup having run.
		/// </summary>
		InternetSubmitterWizardState ws;
		private System.Windows.Forms.LinkLabel lkDesc;
		private System.Windows.Forms.Label lbEmail;
		private System.Windows.Forms.Label lbEFileID;
		private System.Windows.Forms.Label lbSentTest;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.SaveFileDialog sfd;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ConfirmationAutomatic()
		{
			//初始化UI组件
			InitializeComponent();
            DisplayButtons = WizardButtonSets.StandardButtonsWithFinish;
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
			this.lbEmail = new System.Windows.Forms.Label();
			this.lbEFileID = new System.Windows.Forms.Label();
			this.lbSentTest = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// lkDesc
			// 
			this.lkDesc.Location = new System.Drawing.Point(8, 8);
			this.lkDesc.Name = "lkDesc";
			this.lkDesc.Size = new System.Drawing.Size(488, 72);
			this.lkDesc.TabIndex = 2;
			this.lkDesc.TabStop = true;
			this.lkDesc.Text = "linkLabel1";
			this.lkDesc.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkDesc_LinkClicked);
			// 
			// lbEmail
			// 
			this.lbEmail.Location = new System.Drawing.Point(104, 88);
			this.lbEmail.Name = "lbEmail";
			this.lbEmail.Size = new System.Drawing.Size(392, 16);
			this.lbEmail.TabIndex = 3;
			// 
			// lbEFileID
			// 
			this.lbEFileID.Location = new System.Drawing.Point(104, 112);
			this.lbEFileID.Name = "lbEFileID";
			this.lbEFileID.Size = new System.Drawing.Size(392, 16);
			this.lbEFileID.TabIndex = 4;
			// 
			// lbSentTest
			// 
			this.lbSentTest.Location = new System.Drawing.Point(104, 136);
			this.lbSentTest.Name = "lbSentTest";
			this.lbSentTest.Size = new System.Drawing.Size(392, 16);
			this.lbSentTest.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 136);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "Sent Test?";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 112);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "EFileID:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 88);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Email:";
			// 
			// sfd
			// 
			this.sfd.AddExtension = false;
			this.sfd.Filter = "All Files (*.*) | *.*";
			this.sfd.Title = "Save File";
			// 
			// ConfirmationAutomatic
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lbSentTest);
			this.Controls.Add(this.lbEFileID);
			this.Controls.Add(this.lbEmail);
			this.Controls.Add(this.lkDesc);
			this.Name = "ConfirmationAutomatic";
			this.Size = new System.Drawing.Size(500, 375);
			this.StateName = "InternetSubmitterWizardState";
			this.WizDescription = "Congratulations.  You have successfully filed your return.";
			this.WizTitle = "Submission Confirmation";
			this.ResumeLayout(false);

		}
		#endregion
	
		public override string WizGetHelp()
		{
			return "AutomaticConfirmation";
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			//传入共享数据状态
			ws = (InternetSubmitterWizardState)this.State;
			SuspendLayout();

            string strLink = "Save a Copy";

            // Clearing first keeps a second link range from stacking up if the page is set up
            // again.
            lkDesc.Links.Clear();
            lkDesc.Text = "Syvetix has successfully completed an electronic submission of your return.  You will be receiving a confirmation email shortly at the address listed below.";
            // ToUpper makes the SUTA test case-insensitive, so "suta" or "Fed-Suta" both count.
            if (ws.FilingInfo.TaxType.ToUpper().IndexOf("SUTA") == -1)//NOT SUTA
            {
                lkDesc.Text += "  If you contact Syvetix regarding your submission, please refer to the EFileID found below.";
            }
            lkDesc.Text = String.Format(lkDesc.Text +
                "\r\n\r\nYou may also {0} of the submitted file for your records.",
                strLink);
            // The clickable range is found by searching the finished text, so it stays correct
            // whichever sentences were added before it; the link carries no LinkData.
            lkDesc.Links.Add(lkDesc.Text.IndexOf(strLink), strLink.Length);

            lbEmail.Text = ws.FilingInfo.ContactInfo.Email;
            if (ws.FilingInfo.TaxType.ToUpper().IndexOf("SUTA") != -1)
            {
                label1.Visible = false;
                label2.Visible = false;
                lbEFileID.Visible = false;
                lbSentTest.Visible = false;
            }
            else
            {
                label1.Visible = true;
                label2.Visible = true;
                lbEFileID.Visible = true;
                lbSentTest.Visible = true;

                // For a test run the placeholder replaces whatever EFileID the state holds.
                lbEFileID.Text = ws.SendTest ? "<Test Submission>" : ws.EFileID;
                lbSentTest.Text = ws.SendTest.ToString();
            }
            this.ResumeLayout();
            
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
            // Runs for every navigation direction and never blocks it, so going Back also reports
            // the submission as complete.
            ws.FilingInfo.OnSubmissionComplete(true);
            
			return true;
		}

        private void lkDesc_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            sfd.FileName = Path.GetFileName(ws.FilingInfo.OutputFileName);
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                
                try
                {
                    // Overwrites any existing file at the chosen path; a copy failure is logged
                    // and reported, and the page stays usable.
                    File.Copy(ws.FilingInfo.OutputFileName, sfd.FileName, true);
                }
                catch (Exception exc)
                {
                    Logger.WriteToLog(exc, "Error saving electronic file");
                    MessageBox.Show("Unable to save a copy of your electronic file due to the following error: " + exc.Message, "Error Saving File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }
	}
}
