/*
 * Shows the E-FileID of an earlier submission and, when the user clicks Get Status, asks an
 * internet filer chosen by tax type for that submission's status. WizSetupPage caches the wizard
 * state and fills the ID label, and it must run before bGo_Click, which reads that cached state.
 * The status text goes into a label. Any error text is split into lines in a list box whose group
 * is shown only when errors come back. If no status text results, a "try again later" message is
 * shown instead.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using Syvetix.GSUtils;
using Syvetix.WizardControl;
using Syvetix.InternetFilers;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// Summary description for CheckStatus.
	/// </summary>
	public class CheckStatus : Syvetix.WizardControl.WizardPage
	{
		/// <summary>
		/// Null until WizSetupPage assigns it from base.State.
		/// </summary>
		private Syvetix.StandAloneFiler.SubmitterWizardState ws=null;
		private System.Windows.Forms.Button bGo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lbEFileID;
		private System.Windows.Forms.Label lbStatus;
		private System.Windows.Forms.GroupBox gbErrors;
		private System.Windows.Forms.ListBox lbErrors;
		private System.ComponentModel.IContainer components = null;
		
		public CheckStatus()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.DisplayButtons=Syvetix.WizardControl.WizardButtonSets.StandardButtonsWithFinish;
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
			this.bGo = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lbEFileID = new System.Windows.Forms.Label();
			this.lbStatus = new System.Windows.Forms.Label();
			this.gbErrors = new System.Windows.Forms.GroupBox();
			this.lbErrors = new System.Windows.Forms.ListBox();
			this.gbErrors.SuspendLayout();
			this.SuspendLayout();
			// 
			// bGo
			// 
			this.bGo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bGo.Location = new System.Drawing.Point(8, 120);
			this.bGo.Name = "bGo";
			this.bGo.TabIndex = 0;
			this.bGo.Text = "Get Status";
			this.bGo.Click += new System.EventHandler(this.bGo_Click);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(480, 48);
			this.label1.TabIndex = 1;
			this.label1.Text = "Below you will see the E-FileID for your previously submitted return.  Please clic" +
				"k the Get Status button to check the status of the submission.  If your submissi" +
				"on has been rejected, Syvetix will contact you with more information on subm" +
				"itting a corrected return.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "E-FileID:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 88);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "Status:";
			// 
			// lbEFileID
			// 
			this.lbEFileID.Location = new System.Drawing.Point(80, 64);
			this.lbEFileID.Name = "lbEFileID";
			this.lbEFileID.Size = new System.Drawing.Size(408, 16);
			this.lbEFileID.TabIndex = 4;
			// 
			// lbStatus
			// 
			this.lbStatus.Location = new System.Drawing.Point(80, 88);
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(408, 16);
			this.lbStatus.TabIndex = 5;
			// 
			// gbErrors
			// 
			this.gbErrors.Controls.Add(this.lbErrors);
			this.gbErrors.Location = new System.Drawing.Point(8, 152);
			this.gbErrors.Name = "gbErrors";
			this.gbErrors.Size = new System.Drawing.Size(480, 152);
			this.gbErrors.TabIndex = 6;
			this.gbErrors.TabStop = false;
			this.gbErrors.Text = "Errors";
			this.gbErrors.Visible = false;
			// 
			// lbErrors
			// 
			this.lbErrors.Location = new System.Drawing.Point(8, 24);
			this.lbErrors.Name = "lbErrors";
			this.lbErrors.Size = new System.Drawing.Size(464, 121);
			this.lbErrors.TabIndex = 0;
			// 
			// CheckStatus
			// 
			this.Controls.Add(this.gbErrors);
			this.Controls.Add(this.lbStatus);
			this.Controls.Add(this.lbEFileID);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.bGo);
			this.Name = "CheckStatus";
			this.Size = new System.Drawing.Size(500, 375);
			this.StateName = "SubmitterWizardState";
			this.WizDescription = "Click the button below to check the status of your E-File submission.";
			this.WizTitle = "Check E-File Status";
			this.gbErrors.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public override void WizSetupPage(Syvetix.WizardControl.NavigationDirection nd) {
			 this.ws=(Syvetix.StandAloneFiler.SubmitterWizardState)base.State;
			if (ws.FilingInfo!=null) lbEFileID.Text=ws.FilingInfo.EFileID;
		}
		
		public override bool WizLeavingPage(Syvetix.WizardControl.NavigationDirection nd) {
			return true;
		}
		private void bGo_Click(object sender, System.EventArgs e) {
			InternetFiler ifiler=null;
			// Returns silently without filing info. The checks below run in order, so a tax type
			// containing both "1099" and "W2" gets the 1099 FIRE filer. "1099" and "94x" are
			// matched case-sensitively, "W2" and "8027" case-insensitively.
			if (ws.FilingInfo==null) return;
			//Discover Instance
			if (ws.FilingInfo.TaxType.IndexOf("1099")!=-1) {
				ifiler=new FIREInternetFiler(ws.FilingInfo.RepDate,FIREInternetFiler.Type.Form1099);
			} else if (ws.FilingInfo.TaxType.ToUpper().IndexOf("W2")!=-1) {
				ifiler=new BSOInternetFiler(ws.FilingInfo.RepDate);
			} else if (ws.FilingInfo.TaxType.ToUpper().IndexOf("8027")!=-1) {
				ifiler=new FIREInternetFiler(ws.FilingInfo.RepDate,FIREInternetFiler.Type.Irs8027);
			} else if (ws.FilingInfo.TaxType.IndexOf("94x")!=-1) {
				ifiler=new InternetFilers.InternetFiler94x(ws.FilingInfo.RepDate);
			} else {
				MessageBox.Show("Syvetix does not currently support filing "+ws.FilingInfo.TaxType+" returns automatically via the Internet.","Unsupported Tax Type",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				return;
			}
			string error=null;
			//GET THE STATUS
			try {
				this.Cursor=Cursors.WaitCursor;
				this.lbStatus.Text=ifiler.GetStatus(ws.FilingInfo.EFileID,ws.FilingInfo.RepDate,out error);
				// Error text is returned through the out parameter; each '\n'-separated piece
				// becomes one list entry.
				if(error!=null && error.Length>0) {
					string[] errorItems=error.Split("\n".ToCharArray());
					lbErrors.Items.Clear();
					lbErrors.Items.AddRange(errorItems);
					gbErrors.Visible=true;
				} else {
					gbErrors.Visible=false;
				}
			} catch(Exception f) {
				// A failure is only logged; the label keeps whatever text it had, so the check
				// below may replace it.
				Logger.WriteToLog("Error retrieving status for EFileID "+ws.FilingInfo.EFileID+".",f);
			} finally {
				this.Cursor=Cursors.Default;
			}
			if (this.lbStatus.Text==null || this.lbStatus.Text.Trim().Length==0) {
				this.lbStatus.Text="Status Unavailable.  Please try again later.";
			}
		}
	}
}
