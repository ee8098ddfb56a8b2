/*
 * Wizard page shown while instructions are being retrieved. It shows no content of its own: once
 * its delayed action runs, it enables Next and presses it itself, so the wizard moves straight on
 * to the page the factory returns for it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syvetix.WizardControl;
using Syvetix.StandAloneFiler;
using WizardGeneral = Syvetix.WizardGeneral;
using GSUtil=Syvetix.GSUtils;
using GenDataProvider=Syvetix.GridCommon;
using Syvetix.Registration;


namespace Syvetix.WizardPages
{
	public class NewSubmitterWizard : Syvetix.WizardControl.WizardPage
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.LinkLabel lkDetails;
		private System.Windows.Forms.LinkLabel lkPrint;
		private System.Windows.Forms.LinkLabel lkSave;
		private System.Windows.Forms.SaveFileDialog sfd;
		private System.Windows.Forms.LinkLabel lksaveTotals;
		private System.Windows.Forms.WebBrowser ie;

		private System.ComponentModel.IContainer components;
		private bool isError = false;
		/// <summary>
		/// Filled from the wizard's State in WizSetupPage. The cast there needs a
		/// SubmitterWizardState or a subclass of it, or it throws.
		/// </summary>
		private SubmitterWizardState ws;
		public NewSubmitterWizard(string type, string jur, string datadir, RegistrationInfo ri, DateTime repDate, string submissionType, int atlasID, string returnName, string agencyName)
		{
			InitializeComponent();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewSubmitterWizard));
			this.lkDetails = new System.Windows.Forms.LinkLabel();
			this.lkPrint = new System.Windows.Forms.LinkLabel();
			this.lkSave = new System.Windows.Forms.LinkLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lksaveTotals = new System.Windows.Forms.LinkLabel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.ie = new System.Windows.Forms.WebBrowser();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lkDetails
			// 
			this.lkDetails.Image = ((System.Drawing.Image)(resources.GetObject("lkDetails.Image")));
			this.lkDetails.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lkDetails.Location = new System.Drawing.Point(8, 8);
			this.lkDetails.Name = "lkDetails";
			this.lkDetails.Size = new System.Drawing.Size(112, 23);
			this.lkDetails.TabIndex = 0;
			this.lkDetails.TabStop = true;
			this.lkDetails.Text = "View Details";
			this.lkDetails.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lkDetails.Visible = false;
			this.lkDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkDetails_LinkClicked);
			// 
			// lkPrint
			// 
			this.lkPrint.Image = ((System.Drawing.Image)(resources.GetObject("lkPrint.Image")));
			this.lkPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lkPrint.Location = new System.Drawing.Point(128, 8);
			this.lkPrint.Name = "lkPrint";
			this.lkPrint.Size = new System.Drawing.Size(104, 23);
			this.lkPrint.TabIndex = 1;
			this.lkPrint.TabStop = true;
			this.lkPrint.Text = "Print Totals";
			this.lkPrint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lkPrint.Visible = false;
			this.lkPrint.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkPrint_LinkClicked);
			// 
			// lkSave
			// 
			this.lkSave.Image = ((System.Drawing.Image)(resources.GetObject("lkSave.Image")));
			this.lkSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lkSave.Location = new System.Drawing.Point(352, 8);
			this.lkSave.Name = "lkSave";
			this.lkSave.Size = new System.Drawing.Size(100, 23);
			this.lkSave.TabIndex = 2;
			this.lkSave.TabStop = true;
			this.lkSave.Text = "Save E-File";
			this.lkSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lkSave.Visible = false;
			this.lkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkSave_LinkClicked);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lksaveTotals);
			this.panel1.Controls.Add(this.lkSave);
			this.panel1.Controls.Add(this.lkDetails);
			this.panel1.Controls.Add(this.lkPrint);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(500, 32);
			this.panel1.TabIndex = 3;
			// 
			// lksaveTotals
			// 
			this.lksaveTotals.Image = ((System.Drawing.Image)(resources.GetObject("lksaveTotals.Image")));
			this.lksaveTotals.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lksaveTotals.Location = new System.Drawing.Point(240, 8);
			this.lksaveTotals.Name = "lksaveTotals";
			this.lksaveTotals.Size = new System.Drawing.Size(100, 23);
			this.lksaveTotals.TabIndex = 3;
			this.lksaveTotals.TabStop = true;
			this.lksaveTotals.Text = "Save Totals";
			this.lksaveTotals.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lksaveTotals.Visible = false;
			this.lksaveTotals.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lksaveTotals_LinkClicked);
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.Color.Navy;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Enabled = false;
			this.splitter1.Location = new System.Drawing.Point(0, 372);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(500, 3);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			this.splitter1.Visible = false;
			// 
			// sfd
			// 
			this.sfd.Filter = "All Files (*.*) | *.*";
			this.sfd.Title = "Save File";
			// 
			// ie
			// 
			this.ie.AllowNavigation = false;
			this.ie.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ie.Location = new System.Drawing.Point(0, 35);
			this.ie.MinimumSize = new System.Drawing.Size(20, 20);
			this.ie.Name = "ie";
			this.ie.ScriptErrorsSuppressed = true;
			this.ie.Size = new System.Drawing.Size(497, 331);
			this.ie.TabIndex = 5;
			// 
			// NewSubmitterWizard
			// 
			this.Controls.Add(this.ie);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Name = "NewSubmitterWizard";
			this.Size = new System.Drawing.Size(500, 375);
			this.StateName = "SubmitterWizardState";
			this.WizDescription = "";
			this.WizTitle = "Retrieving Instructions...";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region WizardGeneral.WizardPage Members
		/// <summary>
		/// This page offers no help topic.
		/// </summary>
		public override string WizGetHelp()
		{
			return "";
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			this.ws = (SubmitterWizardState)this.State;
		}

		/// <summary>
		/// Runs after the page is shown. Next is enabled first and then clicked in code, so the
		/// user never has to act on this page.
		/// </summary>
		public override void WizPerformDelayedAction()
		{
			base.WizPerformDelayedAction ();
			base.WizButtonsEnableNext();
			base.WizardControl.ClickNextButton();
		}

		/// <summary>
		/// Leaving is allowed in either direction.
		/// </summary>
		public override bool WizLeavingPage(NavigationDirection nd)
		{
			return true;
		}
		#endregion




		#region Link Label Handling
		private void lkDetails_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
		}

		private void lkPrint_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{

		}

		private void lkSave_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{

		}

		private void lksaveTotals_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{

		}
		#endregion
	}
}
