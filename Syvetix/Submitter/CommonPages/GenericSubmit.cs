/*
 * Wraps the electronic-filing upload in a wizard page and shows its progress. Performing the page
 * action runs the transmit handler, which resets the panels and calls SubmitFile. SubmitFile
 * builds an EFileInfo from the wizard state and picks a test or real send. For a real send it
 * first runs the deadline and repeat/past-due check, then compresses the output file and uploads
 * it through PeldaRel. Failures come back as exceptions that the handler turns into messages and a
 * re-enabled Previous button. Success reveals the completed panel and enables Finish. WizSetupPage
 * must run before the other members, since it stores the wizard state they all read.
 */
namespace Syvetix.Submitter.CommonPages
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Syvetix.StandAloneFiler;
	using Syvetix.WizardControl;
	using Syvetix.GSUtils;
	using com = Syvetix.StandAloneFiler.com;

	public class GenericSubmit : Syvetix.WizardControl.WizardPage
	{
		/// <summary>
		/// Sent with every PeldaRel call on this page and used in the test-submission decision.
		/// </summary>
		private const string VendorKey = "VENDOR_KEY_PLACEHOLDER";

		/// <summary>
		/// Cast from State in WizSetupPage and null until then; SubmitFile, WizLeavingPage and
		/// bCancel_Click all read filing and registration data through it.
		/// </summary>
		private SubmitterWizardState ws;
		/// <summary>
		/// Set to true only when the server accepts a cancel request in bCancel_Click.
		/// </summary>
		private bool submissionCancelled;

		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Panel panTransmit;
		private System.Windows.Forms.Label labTrans;
		private System.Windows.Forms.PictureBox picTransmit;
		private System.Windows.Forms.Panel panCompleted;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.Label lReceiveLabel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Label labDone;
		private System.Windows.Forms.Timer statusTimer = new Timer();
		// Required designer variable.
		private System.ComponentModel.IContainer components;

		public GenericSubmit()
		{
			InitializeComponent();
			
		}

		public override string WizGetHelp()
		{
			return "GenericSubmit";
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			ws = (SubmitterWizardState)this.State;
			// Puts the agency name in front of whatever the label currently shows, so the designer
			// text "Received E-File" gains the agency name as a prefix.
			this.lReceiveLabel.Text = ws.FilingInfo.SelectedEFileOption.AgencyInfo.Name + " " + this.lReceiveLabel.Text;
			this.DisplayButtons = WizardButtonSets.StandardButtonsWithFinish;
		}


		public override bool WizLeavingPage(NavigationDirection nd)
		{
			// The completed panel is made visible only at the end of a successful SubmitFile, so
			// its visibility marks whether the upload finished.
			if(!panCompleted.Visible)
			{
				if(DialogResult.No == MessageBox.Show("You have not yet transmitted your efile.  Are you sure you wish to quit?",
					"Confirm Finish", 
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question))
				{
					return false;
				}
			}
			// Completion is reported even when the user agreed to quit without transmitting, and
			// any exception from it is discarded so leaving the page is never blocked by it.
			try
			{
				ws.FilingInfo.OnSubmissionComplete(true);
			}
			catch{}
			return true;
		}

		/// <summary>
		/// Runs the same path as the transmit button, with null sender and arguments.
		/// </summary>
		public override void WizPerformPageAction(NavigationDirection nd)
		{
			bTransmit_Click(null,null);
		}

		/// <summary>
		/// A false result from SubmitFile means the repeat/past-due check declined. A
		/// UserFriendlyException has its own message shown as is, and any other exception gets a
		/// generic message naming the theme's support contact. Both failure branches re-enable
		/// Previous because SubmitFile disables it before uploading.
		/// </summary>
		private void bTransmit_Click(object sender, System.EventArgs e)
		{
			this.panCompleted.Visible = false;
			this.panTransmit.Visible = true;
			this.labTrans.Text = "Preparing to submit your file.";
			this.picTransmit.Enabled = true;

			try
			{
				if(!SubmitFile())
				{
					this.labTrans.Text = "Submission cancelled.";
					this.picTransmit.Visible = false;
				}
			}
			catch(UserFriendlyException ue)
			{
				GSUtils.Logger.WriteToLog(ue, "use error transmitting Electronic file.");
				this.labTrans.Text = "Submission failed";
				this.picTransmit.Visible = false;
				this.WizButtonsEnablePrev();
				VisualUtils.ShowError(ue.Message, "Submission Error");
			}
			catch(Exception ex)
			{
				GSUtils.Logger.WriteToLog(ex, "Error transmitting Electronic file.");
				this.labTrans.Text = "Submission failed";
				this.picTransmit.Visible = false;
				this.WizButtonsEnablePrev();

				VisualUtils.ShowError("An unexpected error occurred while submitting your file.  Please try again and, if the problem persists, contact " + GeneralProperties.GlobalThemeInfo.SupportName + ".", "Submission Error");

			}
			finally
			{
				// Runs on success, decline and failure alike, so the cursor is reset on every
				// path.
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Returns false only when CheckRepeatAndPastDue rejects the filing, returns true after an
		/// accepted upload, and otherwise throws.
		/// </summary>
		private bool SubmitFile()
		{
			
			com.syvetix.www2.PeldaRel server = new com.syvetix.www2.PeldaRel();
			com.syvetix.www2.EFileInfo efi = SubmitterUtils.FillEInfo(ws.FilingInfo, ws.RegistrationInfo);
			GSUtils.Logger.WriteToLog("Finished filling up EFileInfo Object."); 
												
			// Test submissions skip the deadline lookup and the repeat/past-due check entirely.
			if(SubmitterUtils.DoTestSubmission(GeneralProperties.AtParks, ws.RegistrationInfo.ParentCompanyID, VendorKey))
			{
				GSUtils.Logger.WriteToLog("Submitting a test file");
				efi.SendTest = true;
			}
			else
			{
				efi.SendTest = false;
				GSUtils.Logger.WriteToLog("Submitting a non test file");
                
				// now check to see if user is all filed up
				// first let's get the deadline
				try
				{
					DateTime deadline = server.GetEfileDeadline(VendorKey, ws.FilingInfo.RepDate, ws.FilingInfo.JurisdictionAbbr, ws.FilingInfo.TaxType, ws.FilingInfo.SubType);
					GSUtils.Logger.WriteToLog("Deadline determined. Normalizing");
					// Moves the deadline to the last day of its month and drops the time: a
					// deadline on the 10th of a 30-day month becomes the 30th, and in a leap-year
					// February it becomes the 29th.
					deadline = new DateTime(deadline.Year, deadline.Month, DateTime.DaysInMonth(deadline.Year, deadline.Month)).Date;
					GSUtils.Logger.WriteToLog("Deadline normalized");
					if(!SubmitterUtils.CheckRepeatAndPastDue(efi, ws.FilingInfo, ws.RegistrationInfo, deadline))
						return false;
				}
				catch(Exception e)
				{
					GSUtils.Logger.WriteToLog(e, "Error figuring out if they've already submitted-- i'm gonna let them through");
				}
			}
			GSUtils.Logger.WriteToLog("Compressing return file");
			efi.ReturnFile = Syvetix.GSUtils.Crypto.CompressFileToBytes(ws.FilingInfo.OutputFileName);
			GSUtils.Logger.WriteToLog("Compression successful");

			

			//send it

			try
			{
				// Shows the cancel button and disables Previous before the blocking web call;
				// DoEvents lets those changes paint first.
				bCancel.Visible = true;
				WizButtonsDisablePrev();
				Application.DoEvents();
				string returnError = string.Empty;
				// Each field is logged with "NULL" for null values, while the return file is
				// logged only as whether it is null, so its bytes never reach the log.
				string SubmissionDebugLogStatement = "Loggin Submission:\r\n----------------------------\r\n";
				SubmissionDebugLogStatement += string.Format("SendTest({0})\r\n", efi.SendTest == null ? "NULL" : efi.SendTest.ToString());
				SubmissionDebugLogStatement += string.Format("CompanyID({0})\r\n", efi.CompanyID == null ? "NULL" : efi.CompanyID.ToString());
				SubmissionDebugLogStatement += string.Format("CompanyName({0})\r\n", efi.CompanyName == null ? "NULL" : efi.CompanyName.ToString());
				SubmissionDebugLogStatement += string.Format("ReportingPeriod({0})\r\n", efi.ReportingPeriod == null ? "NULL" : efi.ReportingPeriod.ToString());
				SubmissionDebugLogStatement += string.Format("TaxType({0})\r\n", efi.TaxType == null ? "NULL" : efi.TaxType.ToString());
				SubmissionDebugLogStatement += string.Format("SubType({0})\r\n", efi.SubType == null ? "NULL" : efi.SubType.ToString());
				SubmissionDebugLogStatement += string.Format("ContactName({0})\r\n", efi.ContactName == null ? "NULL" : efi.ContactName.ToString());
				SubmissionDebugLogStatement += string.Format("ContactPhone({0})\r\n", efi.ContactPhone == null ? "NULL" : efi.ContactPhone.ToString());
				SubmissionDebugLogStatement += string.Format("ContactEmail({0})\r\n", efi.ContactEmail == null ? "NULL" : efi.ContactEmail.ToString());
				SubmissionDebugLogStatement += string.Format("ReturnFileNull({0})\r\n", efi.ReturnFile == null ? "True" : "False");
				SubmissionDebugLogStatement += string.Format("ThemeCompName({0})\r\n", GeneralProperties.GlobalThemeInfo.CompanyName == null ? "NULL" : GeneralProperties.GlobalThemeInfo.CompanyName);
				SubmissionDebugLogStatement += string.Format("ThemeSupportName({0})\r\n", GeneralProperties.GlobalThemeInfo.SupportName == null ? "NULL" : GeneralProperties.GlobalThemeInfo.SupportName);
                GSUtils.Logger.WriteToLog(SubmissionDebugLogStatement);

				// SubType is sent with " NEWAUTO" appended, while efi.SubType itself stays
				// unchanged. The returned id is stored as a string on both efi and FilingInfo,
				// where bCancel_Click later reads it.
				ws.FilingInfo.EFileID = efi.EFileID = server.UploadSubmission(
					VendorKey, 
					efi.SendTest, 
					efi.CompanyID,
					efi.CompanyName, 
					efi.ReportingPeriod,
					efi.TaxType,
                    (efi.SubType + " NEWAUTO"), 
					efi.ContactName, 
					efi.ContactEmail, 
					efi.ContactPhone, 
					efi.ReturnFile, 
					GeneralProperties.GlobalThemeInfo.CompanyName,
					GeneralProperties.GlobalThemeInfo.SupportName, 
					out returnError).ToString();

                GSUtils.Logger.WriteToLog("EFileID: " + (efi.EFileID == null ? "NULL" : efi.EFileID));

				// A non-empty returnError means the server refused the file even though the call
				// returned. The exception is caught by the general handler below, logged and
				// rethrown, so it reaches the caller still as a UserFriendlyException.
				if(!string.IsNullOrEmpty(returnError))
					throw new UserFriendlyException("Your electronic file was not accepted: " + returnError);

				this.labTrans.Text = "Your file has been transmitted.";
				this.picTransmit.Visible = true;
				GSUtils.Logger.WriteToLog("File transmitted");
				Application.DoEvents();
			}
			catch(System.Net.WebException e)
			{
				throw new UserFriendlyException("A time-out has occurred trying to upload your electronic file.  This is frequently caused by internet traffic at either Syvetix' servers or the IRS itself.  Please try your submission again in a few minutes.  If the problem persists, please contact " + GeneralProperties.GlobalThemeInfo.SupportName + ".",e);
			}
			catch(Exception x)
			{
				GSUtils.Logger.WriteToLog("Error while transmitting file",x);
				throw x;
			}
			GSUtils.Logger.WriteToLog("Setting transmission labels");
			//set the GUI
			panCompleted.Visible = true;
			this.labTrans.Text = "File Transmitted";
			this.picTransmit.Enabled = false;
			this.Cursor = Cursors.Default;
			WizButtonsEnableFinish();
			WizButtonsEnablePrev();
			GSUtils.Logger.WriteToLog("User has submitted to Syvetix.");
			bCancel.Visible = false;
			return true;
		}

		private void panCompleted_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

		}

		/// <summary>
		/// Disables the button first so a single click sends one cancel request for the stored
		/// EFileID. When the server refuses, the message depends on whether the completed panel is
		/// already showing.
		/// </summary>
		private void bCancel_Click(object sender, System.EventArgs e)
		{
			bCancel.Enabled = false;
			com.syvetix.www2.PeldaRel server = new com.syvetix.www2.PeldaRel();
            if (!server.CancelSubsmission(VendorKey, ws.FilingInfo.EFileID))
			{
				//if it was already sent, we can't cancel it.  
				if(panCompleted.Visible)
				{
					GSUtils.VisualUtils.ShowInfo("Your electronic submission could not be cancelled because it has already been transmitted.",
						ws.FilingInfo.TaxType + " could not be Cancelled.");
				}
				else //else it hasnd't been entirely sent out yet
				{
					GSUtils.VisualUtils.ShowInfo("Your electronic submission could not be cancelled because it is actively being transmitted.",
						ws.FilingInfo.TaxType + " could not be Cancelled.");
				}
			}
			else //we cancelled it successfully
			{
				this.labTrans.Text = "Your transmission has been cancelled.";
				this.picTransmit.Enabled = false;
				submissionCancelled = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not from a finalizer.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericSubmit));
			this.bCancel = new System.Windows.Forms.Button();
			this.panTransmit = new System.Windows.Forms.Panel();
			this.labTrans = new System.Windows.Forms.Label();
			this.picTransmit = new System.Windows.Forms.PictureBox();
			this.panCompleted = new System.Windows.Forms.Panel();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.lReceiveLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.labDone = new System.Windows.Forms.Label();
			this.panTransmit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picTransmit)).BeginInit();
			this.panCompleted.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bCancel.Location = new System.Drawing.Point(58, 64);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(112, 23);
			this.bCancel.TabIndex = 33;
			this.bCancel.Text = "Cancel Submission";
			this.bCancel.Visible = false;
			// 
			// panTransmit
			// 
			this.panTransmit.Controls.Add(this.labTrans);
			this.panTransmit.Controls.Add(this.picTransmit);
			this.panTransmit.Location = new System.Drawing.Point(10, 16);
			this.panTransmit.Name = "panTransmit";
			this.panTransmit.Size = new System.Drawing.Size(480, 48);
			this.panTransmit.TabIndex = 31;
			// 
			// labTrans
			// 
			this.labTrans.Location = new System.Drawing.Point(48, 16);
			this.labTrans.Name = "labTrans";
			this.labTrans.Size = new System.Drawing.Size(424, 32);
			this.labTrans.TabIndex = 20;
			this.labTrans.Text = "Your file is being transmitted.  This could take several minutes, please be patie" +
				"nt.";
			// 
			// picTransmit
			// 
			this.picTransmit.Image = ((System.Drawing.Image)(resources.GetObject("picTransmit.Image")));
			this.picTransmit.Location = new System.Drawing.Point(8, 8);
			this.picTransmit.Name = "picTransmit";
			this.picTransmit.Size = new System.Drawing.Size(32, 32);
			this.picTransmit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picTransmit.TabIndex = 19;
			this.picTransmit.TabStop = false;
			// 
			// panCompleted
			// 
			this.panCompleted.BackColor = System.Drawing.Color.White;
			this.panCompleted.Controls.Add(this.pictureBox5);
			this.panCompleted.Controls.Add(this.pictureBox4);
			this.panCompleted.Controls.Add(this.lReceiveLabel);
			this.panCompleted.Controls.Add(this.label2);
			this.panCompleted.Controls.Add(this.pictureBox1);
			this.panCompleted.Controls.Add(this.pictureBox2);
			this.panCompleted.Controls.Add(this.labDone);
			this.panCompleted.Location = new System.Drawing.Point(10, 64);
			this.panCompleted.Name = "panCompleted";
			this.panCompleted.Size = new System.Drawing.Size(480, 192);
			this.panCompleted.TabIndex = 32;
			// 
			// pictureBox5
			// 
			this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
			this.pictureBox5.Location = new System.Drawing.Point(8, 58);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(20, 20);
			this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox5.TabIndex = 26;
			this.pictureBox5.TabStop = false;
			// 
			// pictureBox4
			// 
			this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
			this.pictureBox4.Location = new System.Drawing.Point(8, 18);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(20, 20);
			this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox4.TabIndex = 25;
			this.pictureBox4.TabStop = false;
			// 
			// lReceiveLabel
			// 
			this.lReceiveLabel.Location = new System.Drawing.Point(72, 56);
			this.lReceiveLabel.Name = "lReceiveLabel";
			this.lReceiveLabel.Size = new System.Drawing.Size(201, 23);
			this.lReceiveLabel.TabIndex = 23;
			this.lReceiveLabel.Text = "Received E-File";
			this.lReceiveLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(72, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(201, 23);
			this.label2.TabIndex = 22;
			this.label2.Text = "Electronic Report Created";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(32, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 19;
			this.pictureBox1.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(32, 48);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(32, 32);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 20;
			this.pictureBox2.TabStop = false;
			// 
			// labDone
			// 
			this.labDone.Location = new System.Drawing.Point(16, 96);
			this.labDone.Name = "labDone";
			this.labDone.Size = new System.Drawing.Size(384, 48);
			this.labDone.TabIndex = 15;
			this.labDone.Text = resources.GetString("labDone.Text");
			// 
			// GenericSubmit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.panTransmit);
			this.Controls.Add(this.panCompleted);
			this.Name = "GenericSubmit";
			this.Size = new System.Drawing.Size(500, 272);
			this.WizTitle = "Efiling your Information";
			this.panTransmit.ResumeLayout(false);
			this.panTransmit.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picTransmit)).EndInit();
			this.panCompleted.ResumeLayout(false);
			this.panCompleted.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
