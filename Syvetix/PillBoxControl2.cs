/*
 * Shows one filing as a single row: a title, a status icon, a build checkbox, a submission-type
 * list and a submit link. The constructor wraps the filing in a FileBuilder, fills the submission
 * list when the control is not in submission mode, and sets the title and the first status. Build
 * runs the builder with a progress callback and records the result in the filing's status.
 * SetStatus turns that status into icons, link text and which controls are visible. The submit
 * link opens a completion form or the submitter wizard, whose completion event reports a
 * successful submission to the wizard page that contains this control.
 */
namespace Syvetix
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.IO;
	using System.Reflection;
	using System.Windows.Forms;

	using Syvetix.GSUtils;

	using GS = Syvetix;
	using SF = Syvetix.StandAloneFiler;


	/// <summary>
	/// Summary description for PillBoxControl.
	/// </summary>
	public class PillBoxControl2 : System.Windows.Forms.UserControl, IComparable
	{
		/// <summary>
		/// The spec group, the filing and its builder are fixed when the control is constructed and
		/// shared by every handler below.
		/// </summary>
		SF.SpecGroup specGroup = null;
		SF.FilingInfo fi = null;
		
		/// <summary>
		/// Option arrays copied from the spec group only when not in submission mode;
		/// cbOptions_SelectedIndexChanged hands one of them to the filing.
		/// </summary>
		SF.EFileOption[] diskette = null;
		SF.EFileOption[] internet = null;

		

		private System.Windows.Forms.Panel toppanel;
		private System.Windows.Forms.Label specname;
		private System.Windows.Forms.ProgressBar prog;
		private System.Windows.Forms.CheckBox build;
		private System.Windows.Forms.ToolTip statustooltip;
		private System.Windows.Forms.SaveFileDialog sfd;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox efileicon;
		
		GS.Registration.RegistrationInfo regInfo = null;

		public bool forsubmission = true;

		/// <summary>
		/// Status images are loaded from embedded resources, so each control instance holds its own
		/// copies.
		/// </summary>
		System.Drawing.Bitmap complete = System.Drawing.Image.FromStream(
								Assembly.GetExecutingAssembly().GetManifestResourceStream("Syvetix.StandAloneFiler.Images.check.gif")) as Bitmap;						

		System.Drawing.Bitmap pending = System.Drawing.Image.FromStream(
								Assembly.GetExecutingAssembly().GetManifestResourceStream("Syvetix.StandAloneFiler.Images.pending.gif")) as Bitmap;

		System.Drawing.Bitmap error = System.Drawing.Image.FromStream(
								Assembly.GetExecutingAssembly().GetManifestResourceStream("Syvetix.StandAloneFiler.Images.x.gif")) as Bitmap;

		/// <summary>
		/// End colours of the gradient drawn across the right part of the background.
		/// </summary>
		System.Drawing.Color leftwing = System.Drawing.Color.White;
		System.Drawing.Color rightwing = System.Drawing.Color.FromArgb(0xc7, 0xd4, 0xf7);

		System.Drawing.Color expandedcolor = System.Drawing.Color.FromArgb(0xd6, 0xdf, 0xf7);

		private System.Windows.Forms.PictureBox statuspic;
		
		private System.Windows.Forms.Label statuslab;
		private System.Windows.Forms.ComboBox cbOptions;

		
		private System.Windows.Forms.LinkLabel submit;
		private System.Windows.Forms.ToolTip ttInternet;
		private System.Windows.Forms.ToolTip ttDiskette;


		SF.FileBuilder fb;

		/// <summary>
		/// Submitter wizard window; it is reused while open and recreated once disposed.
		/// </summary>
		SF.SubmitterWizard subwiz = null;

		public PillBoxControl2(SF.FilingInfo fi, GS.Registration.RegistrationInfo ri, bool forsubmission)
		{
			this.forsubmission = forsubmission;
			this.fi = fi;
			this.specGroup = fi.SpecGroup;

			try
			{
				SyveTix.InternalDll id = new SyveTix.InternalDll();
				
				fb = new SF.FileBuilder(fi);
			}
			catch(Exception ex)
			{
				ex.ToString();
				throw;
			}

			if(ri != null)
			{
				fb.CompanyName = ri.CompanyName;
				fb.RegistrationKey = ri.RegistrationKey;

				regInfo = ri;
			}

			// The builder is created before the controls, and InitializeComponent must run before
			// the list is filled so that setting SelectedIndex reaches the change handler.
			InitializeComponent();

			// Internet is added before Media, so index 0 prefers Internet whenever both are
			// offered.
			if(this.forsubmission == false)
			{
				cbOptions.Items.Clear();

				ArrayList submissiontypes = new ArrayList();
				if(specGroup != null && specGroup.InternetOptions != null && specGroup.InternetOptions.Length > 0)
				{
					cbOptions.Items.Add(GS.StandAloneFiler.EFileSubmissionType.Internet.ToString());
					submissiontypes.Add(GS.StandAloneFiler.EFileSubmissionType.Internet);
					internet = specGroup.InternetOptions;
				}

				if(specGroup != null &&specGroup.MediaOptions != null && specGroup.MediaOptions.Length > 0)
				{
					cbOptions.Items.Add(GS.StandAloneFiler.EFileSubmissionType.Media.ToString());
					submissiontypes.Add(GS.StandAloneFiler.EFileSubmissionType.Media);
					diskette = specGroup.MediaOptions;
				}

				if(submissiontypes.Count > 0)
				{
					fi.SupportedSubmissionMethods = submissiontypes.ToArray(typeof(GS.StandAloneFiler.EFileSubmissionType)) as GS.StandAloneFiler.EFileSubmissionType [];
				}

				if(cbOptions.Items.Count > 0)
				{
					// Restores an earlier choice; IndexOf returns -1 when that type is not listed,
					// and the next check then falls back to the first entry.
					if(fi.SelectedSubmmissionType != GS.StandAloneFiler.EFileSubmissionType.None)
						cbOptions.SelectedIndex = cbOptions.Items.IndexOf(fi.SelectedSubmmissionType.ToString());
					
					if(cbOptions.SelectedIndex == -1)
						cbOptions.SelectedIndex = 0;
				}
			}

			// Falls back to the filing's own name when there is no spec group or its name is
			// blank.
			specname.Text = specGroup != null && specGroup.Name.Trim().Length > 0 ? specGroup.Name : fb.FilingInfo.Name;

            // Length > 5 guards Substring(0, 6); matching local W2 groups get a title built from
            // the jurisdiction name and period.
            if (this.fi.SpecGroup != null && this.fi.SpecGroup.JurisdictionAbbr.Length > 5 &&
                this.fi.SpecGroup.JurisdictionAbbr.Substring(0, 6) == "US-PA-" &&
                this.fi.SpecGroup.TaxType == "LocalW2")
            {
                if (this.fi.SpecGroup.SubType == "Quarterly" || this.fi.SubType == "Monthly")
                {
                    specname.Text = string.Format("{0} {1} Withholding Report", this.fi.SpecGroup.JurisdictionName, this.fi.SpecGroup.SubType);
                }
            }
			
			
			statuslab.Text = fb.FilingInfo.StatusString;			
			SetStatus();
		}

        public SF.FilingInfo FilingInfo
        {
            get { return this.fi; }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            // With a width of 512 the gradient covers x from 358.4 to 512, the rightmost 30%.
            float widthPer = 0.30f;

            RectangleF rectangle = new RectangleF(this.Width * (1.0f - widthPer), 0, this.Width * widthPer, this.Height);
            LinearGradientBrush brush = new LinearGradientBrush(rectangle, 
                this.leftwing, this.rightwing, LinearGradientMode.Horizontal);

            pevent.Graphics.FillRectangle(brush, rectangle);
            brush.Dispose();

            Pen p = new Pen(System.Drawing.Color.Navy, 1);
            pevent.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
            p.Dispose();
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PillBoxControl2));
			this.toppanel = new System.Windows.Forms.Panel();
			this.statuslab = new System.Windows.Forms.Label();
			this.submit = new System.Windows.Forms.LinkLabel();
			this.cbOptions = new System.Windows.Forms.ComboBox();
			this.build = new System.Windows.Forms.CheckBox();
			this.efileicon = new System.Windows.Forms.PictureBox();
			this.specname = new System.Windows.Forms.Label();
			this.prog = new System.Windows.Forms.ProgressBar();
			this.statuspic = new System.Windows.Forms.PictureBox();
			this.statustooltip = new System.Windows.Forms.ToolTip(this.components);
			this.sfd = new System.Windows.Forms.SaveFileDialog();
			this.ttInternet = new System.Windows.Forms.ToolTip(this.components);
			this.ttDiskette = new System.Windows.Forms.ToolTip(this.components);
			this.toppanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.efileicon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statuspic)).BeginInit();
			this.SuspendLayout();
			// 
			// toppanel
			// 
			this.toppanel.BackColor = System.Drawing.Color.Transparent;
			this.toppanel.Controls.Add(this.submit);
			this.toppanel.Controls.Add(this.statuslab);
			this.toppanel.Controls.Add(this.cbOptions);
			this.toppanel.Controls.Add(this.build);
			this.toppanel.Controls.Add(this.efileicon);
			this.toppanel.Controls.Add(this.specname);
			this.toppanel.Controls.Add(this.prog);
			this.toppanel.Controls.Add(this.statuspic);
			this.toppanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toppanel.Location = new System.Drawing.Point(0, 0);
			this.toppanel.Name = "toppanel";
			this.toppanel.Size = new System.Drawing.Size(512, 32);
			this.toppanel.TabIndex = 5;
			this.toppanel.Paint += new System.Windows.Forms.PaintEventHandler(this.toppanel_Paint);
			// 
			// statuslab
			// 
			this.statuslab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.statuslab.ForeColor = System.Drawing.Color.Navy;
			this.statuslab.Location = new System.Drawing.Point(261, 2);
			this.statuslab.Name = "statuslab";
			this.statuslab.Size = new System.Drawing.Size(120, 30);
			this.statuslab.TabIndex = 14;
			this.statuslab.Text = "Total Employees: 9999";
			this.statuslab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// submit
			// 
			this.submit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.submit.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.submit.LinkColor = System.Drawing.Color.Navy;
			this.submit.Location = new System.Drawing.Point(377, 4);
			this.submit.Name = "submit";
			this.submit.Size = new System.Drawing.Size(130, 24);
			this.submit.TabIndex = 13;
			this.submit.TabStop = true;
			this.submit.Text = "Click to Begin Filing";
			this.submit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.submit.VisitedLinkColor = System.Drawing.Color.Navy;
			this.submit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.submit_LinkClicked);
			// 
			// cbOptions
			// 
			this.cbOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbOptions.Items.AddRange(new object[] {
            "Multiple Diskettes"});
			this.cbOptions.Location = new System.Drawing.Point(400, 4);
			this.cbOptions.Name = "cbOptions";
			this.cbOptions.Size = new System.Drawing.Size(80, 21);
			this.cbOptions.TabIndex = 14;
			this.ttInternet.SetToolTip(this.cbOptions, "The Internet options lets you to submit via an agency website, e-mail, FTP, or oth" +
        "er supported methods.");
			this.ttDiskette.SetToolTip(this.cbOptions, "The Media option allows you to submit via Diskette, CD, or other supported media." +
        "");
			this.cbOptions.SelectedIndexChanged += new System.EventHandler(this.cbOptions_SelectedIndexChanged);
			// 
			// build
			// 
			this.build.BackColor = System.Drawing.Color.Transparent;
			this.build.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.build.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.build.Location = new System.Drawing.Point(488, 8);
			this.build.Name = "build";
			this.build.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.build.Size = new System.Drawing.Size(13, 13);
			this.build.TabIndex = 8;
			this.build.UseVisualStyleBackColor = false;
			this.build.CheckedChanged += new System.EventHandler(this.build_CheckedChanged);
			// 
			// efileicon
			// 
			this.efileicon.Image = ((System.Drawing.Image)(resources.GetObject("efileicon.Image")));
			this.efileicon.Location = new System.Drawing.Point(5, 4);
			this.efileicon.Name = "efileicon";
			this.efileicon.Size = new System.Drawing.Size(24, 20);
			this.efileicon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.efileicon.TabIndex = 11;
			this.efileicon.TabStop = false;
			// 
			// specname
			// 
			this.specname.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.specname.ForeColor = System.Drawing.Color.Navy;
			this.specname.Location = new System.Drawing.Point(40, 1);
			this.specname.Name = "specname";
			this.specname.Size = new System.Drawing.Size(188, 31);
			this.specname.TabIndex = 6;
			this.specname.Text = "US - 1099 (MISC)";
			this.specname.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// prog
			// 
			this.prog.Location = new System.Drawing.Point(340, 6);
			this.prog.Name = "prog";
			this.prog.Size = new System.Drawing.Size(148, 16);
			this.prog.TabIndex = 4;
			this.prog.Visible = false;
			// 
			// statuspic
			// 
			this.statuspic.BackColor = System.Drawing.Color.Transparent;
			this.statuspic.Location = new System.Drawing.Point(234, 5);
			this.statuspic.Name = "statuspic";
			this.statuspic.Size = new System.Drawing.Size(18, 18);
			this.statuspic.TabIndex = 13;
			this.statuspic.TabStop = false;
			// 
			// sfd
			// 
			this.sfd.Filter = "All Files (*.*) | *.*";
			this.sfd.Title = "Save File";
			// 
			// ttInternet
			// 
			this.ttInternet.AutomaticDelay = 250;
			this.ttInternet.AutoPopDelay = 60000;
			this.ttInternet.InitialDelay = 250;
			this.ttInternet.ReshowDelay = 50;
			// 
			// ttDiskette
			// 
			this.ttDiskette.AutomaticDelay = 250;
			this.ttDiskette.AutoPopDelay = 60000;
			this.ttDiskette.InitialDelay = 250;
			this.ttDiskette.ReshowDelay = 50;
			// 
			// PillBoxControl2
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.toppanel);
			this.Name = "PillBoxControl2";
			this.Size = new System.Drawing.Size(512, 32);
			this.toppanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.efileicon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statuspic)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		
		/// <summary>
		/// Progress callback passed to FileBuilder.Build; a tick count beyond the total wraps, so
		/// 250 of 100 shows 50, while ticks equal to the total show a full bar.
		/// </summary>
		private void FilingInfoFeedback(int ticks, int total)
		{
			prog.Maximum = total;
			prog.Value = ticks > total ? ticks % total : ticks;
		}


		bool beensubmitted = false;
		public bool BeenSubmitted
		{
			get{ return beensubmitted; }
		}

		#region build
		/// <summary>
		/// Returns the filing without rebuilding when the box is unchecked, or null if the filing
		/// is still pending.
		/// </summary>
		public SF.FilingInfo Build()
		{
			if(build.Checked == false)
			{
				return fb.FilingInfo.Status == SF.FilingStatus.Pending ? null : fb.FilingInfo;
			}

			// An open wizard is closed so it does not keep working with a filing that is about to
			// be rebuilt.
			if (subwiz != null && subwiz.IsDisposed == false)
			{
				subwiz.Close();
			}

			// visability
			build.Visible = false;
			cbOptions.Visible = false;
			statuslab.Visible = true;
			statuslab.Text = "Building . . .";
			statuspic.Visible = true;
			statuspic.Image = pending;


			prog.Value = 0;
			prog.Visible = true;
			prog.BringToFront();
			// Lets the form repaint the "Building" state before the build runs on the UI thread.
			Application.DoEvents();

			try
			{
				// Removes the failure log left by an earlier build; any error while deleting is
				// ignored.
				if(File.Exists(fb.FilingInfo.OutputDirectory + "\\fail.log")) File.Delete(fb.FilingInfo.OutputDirectory + "\\fail.log");
			}
			catch
			{
			}

			try
			{
				// Turns on advanced mode for 94X filings only when the registered accounting
				// package has one particular name.
				if (this.FilingInfo.TaxType.Trim().ToUpper() == "94X" && this.regInfo != null && this.regInfo.AccountingPackage.Name == "Dynamics AX")
				{
					this.FilingInfo.AdvancedMode = true;
				}

				// build the file
				fb.Build(new SF.FileBuilder.FilingInfoDelegate(FilingInfoFeedback));

                GS.StandAloneFiler.FileBuilder.FillMediaLabel(this.FilingInfo);
				GS.StandAloneFiler.FileBuilder.FillTransmittalInfos(this.FilingInfo);

				// Any counted error leaves the filing InComplete; otherwise it becomes Complete.
				fb.FilingInfo.Status = fb.FilingInfo.ErrorCount > 0 ? SF.FilingStatus.InComplete : SF.FilingStatus.Complete;
			}
			catch(Exception ex)
			{
				try
				{
					GSUtils.Logger.WriteToLog(ex,"A critical error occured trying to create an efile.");
					GSUtils.Logger.WriteToLog("Spec that errored was " + fb.FilingInfo.SpecGroup.Name);
				}
				catch(Exception)
				{
				}
				// A thrown build counts as a critical error with a single error, which
				// submit_LinkClicked reports instead of opening the wizard.
				fb.FilingInfo.Status = SF.FilingStatus.CriticalError;
				fb.FilingInfo.ErrorCount = 1;
			}		

			// resetting SetStatus
			SetStatus();

			// Set visibility
			build.Visible = true;
			statuslab.Visible = true;
			statuspic.Visible = true;

			prog.Value = prog.Maximum;
			prog.Visible = false;
			Application.DoEvents();
			return fb.FilingInfo;			
		}
		#endregion

		/// <summary>
		/// Maps the filing status to the row's look; a completion form counts only if
		/// completelist.xml exists in the output directory and loads.
		/// </summary>
		private void SetStatus()
		{
			// Test to see if the completion form needs to be shown.
			GS.StandAloneFiler.CompleteForm completeform = null;
			try
			{
				if(File.Exists(fb.FilingInfo.OutputDirectory + "\\completelist.xml"))
				{
					completeform = new GS.StandAloneFiler.CompleteForm(fb.FilingInfo.OutputDirectory + "\\completelist.xml");
				}
			}
			catch
			{
                // This happens when the form could not be rendered (Xml completioninfo could not be found)
			}

			if(fb.FilingInfo.Status == SF.FilingStatus.Complete)
			{
				statuspic.Image = complete;
				statustooltip.SetToolTip(statuspic, "Status: Complete");

				build.Text = "Rebuild?";
				build.Checked = false;

				submit.Text = "Click to Begin Filing";
				build.Visible = !this.forsubmission;
				cbOptions.Visible = !this.forsubmission;
				submit.Visible = this.forsubmission;
			}
			else if(fb.FilingInfo.Status == SF.FilingStatus.InComplete && completeform != null && completeform.CanBeShown)
			{
				statuspic.Image = pending;
				statustooltip.SetToolTip(statuspic, "Status: Incomplete");

				build.Text = "Rebuild?";
				build.Checked = false;

				submit.Text = "Click to provide information";
				build.Visible = !this.forsubmission;
				cbOptions.Visible = !this.forsubmission;
				submit.Visible = this.forsubmission;
			}
			else if(fb.FilingInfo.Status == SF.FilingStatus.InComplete || fb.FilingInfo.Status == SF.FilingStatus.CriticalError)
			{
				statuspic.Image = error;
				statustooltip.SetToolTip(statuspic, "Status: Error");

				build.Text = "Rebuild?";
				// Errors leave the build box checked so the next Build call rebuilds this filing.
				build.Checked = true;
	
				submit.Text = "Click to View Errors";
				build.Visible = !this.forsubmission;
				cbOptions.Visible = !this.forsubmission;
				submit.Visible = this.forsubmission;
			}
			else
			{
				statuspic.Image = pending;
				statustooltip.SetToolTip(statuspic, "Status: Pending");

				build.Text = "Build?";
				build.Checked = false;

				// A pending filing always shows the build box and list, even in submission mode,
				// and has no submit link.
				build.Visible = true;
				cbOptions.Visible = true;
				submit.Visible = false;
			}

			// and the status string
			statuslab.Text = fb.FilingInfo.StatusString;
            // Show "Found" instead of "Occured" at the end of the error count text
            if (statuslab.Text.EndsWith("Occured"))
            {
                // For example, "3 Errors Occured" is shown as "3 Errors Found".
                statuslab.Text = statuslab.Text.Substring(0, statuslab.Text.Length - "Occured".Length) + "Found";
            }
			// A leading "Total " is dropped, so "Total Employees: 9999" becomes "Employees: 9999".
			if(statuslab.Text.StartsWith("Total "))
			{
				statuslab.Text = statuslab.Text.Substring("Total ".Length);
			}
		}


		private void submit_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(fb.FilingInfo.Status == SF.FilingStatus.CriticalError)
			{				
				VisualUtils.ShowError("A critical error has occured while attempting to build this file.  Please contact " 
									+ GeneralProperties.GlobalThemeInfo.SupportName 
									+ ".", "Critical Error");
				return;
			}
			else if(fb.FilingInfo.Status == SF.FilingStatus.InComplete && submit.Text.ToLower().IndexOf("information") != -1)
			{
				try
				{
					GS.StandAloneFiler.CompleteForm cf = new GS.StandAloneFiler.CompleteForm(fb.FilingInfo.OutputDirectory + @"\completelist.xml");
															
					if(cf.CanBeShown)
					{
						if(DialogResult.OK == cf.ShowDialog())
						{
							submit.Visible = false;	
							build.Checked = true;
							// After the user supplies the missing data, the filing is rebuilt at
							// once.
							this.Build();
							build.Visible = false;
						}
						return;
					}
				}
				catch(Exception ex)
				{
					Logger.WriteToLog(ex, "Error completing");
					VisualUtils.ShowError("The completion form could not be shown.  You will need to correct the errors in your accounting package and rerun this process.", "Can not complete");
				}
				
			}

			if(subwiz == null)
			{
				subwiz = new GS.StandAloneFiler.SubmitterWizard(fb.FilingInfo, regInfo);
				subwiz.LookLikeDynamics2013();
                // Removing the handler before adding it keeps a single subscription when a new
                // wizard is made for the same filing.
                this.fb.FilingInfo.SubmissionCompleteEvent -= new SF.SubmissionCompleteDelegate(submissionCompleteCallBack); 
                this.fb.FilingInfo.SubmissionCompleteEvent += new SF.SubmissionCompleteDelegate(submissionCompleteCallBack); 
				subwiz.Show();
			}
			else if(subwiz.IsDisposed == true)
			{
				subwiz = new GS.StandAloneFiler.SubmitterWizard(fb.FilingInfo, regInfo);
				subwiz.LookLikeDynamics2013();
                this.fb.FilingInfo.SubmissionCompleteEvent -= new SF.SubmissionCompleteDelegate(submissionCompleteCallBack); 
                this.fb.FilingInfo.SubmissionCompleteEvent += new SF.SubmissionCompleteDelegate(submissionCompleteCallBack); 
				subwiz.Show();
			}
			else
			{
				subwiz.BringToFront();
			}
            SetStatus();
		}

        /// <summary>
        /// Receives the wizard's result, records it for BeenSubmitted and refreshes the status.
        /// </summary>
        private void submissionCompleteCallBack(bool success)
        {
            this.beensubmitted = success;
                        
            if (this.beensubmitted == true)
            {               
                JurType jt = new JurType(fi.JurisdictionAbbr, fi.TaxType, fi.SubType);
                
                DateTime startDate;
                // If the state is a Annual (Annual Withholding, Annual Reconciliation, etc.
                if(jt.AtlasType == "AnnualWithholding")
                {
                    // Annual filings start one year before the day after the report date, so the
                    // period covers a full year.
                    startDate = fi.RepDate.AddDays(1).AddYears(-1);
                }
                else
                {
                    // Other filings start three months before the day after the report date, so a
                    // quarter-end report date gives the first day of that quarter.
                    startDate = fi.RepDate.AddDays(1).AddMonths(-3);
                }

                (this.Parent.Parent as Syvetix.WizardPages.FileSubmission).WizardControl.SuccessfulSubmissionCompleted(this, jt.AtlasJurisdiction, jt.AtlasType,
                    startDate, fi.RepDate, "Filing", false);
            }
            SetStatus();
        }


		#region event BuildCheckChanged
		/// <summary>
		/// Raised with null event data on every change of the build box, including changes made by
		/// SetStatus and CheckedForBuild.
		/// </summary>
		public event EventHandler BuildCheckChanged;
		#endregion


		
		#region BuildCheckedChanged
		private void build_CheckedChanged(object sender, System.EventArgs e)
		{
			if(BuildCheckChanged != null)
				BuildCheckChanged(this, null);
		}
		#endregion

		#region toppanel_Paint
		private void toppanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
		#endregion

		#region cbOptions_SelectedIndexChanged
		private void cbOptions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Entries that do not parse as a submission type, or an empty selection, leave the
			// type as None.
			StandAloneFiler.EFileSubmissionType toselect = SF.EFileSubmissionType.None;

			try
			{
				toselect = (StandAloneFiler.EFileSubmissionType)Enum.Parse(typeof(StandAloneFiler.EFileSubmissionType), cbOptions.SelectedItem.ToString());
			}
			catch{}

			fi.SelectedSubmmissionType = toselect;

			switch(toselect)
			{
				case StandAloneFiler.EFileSubmissionType.Internet:
					// The matching options go to the filing and only that type's tooltip is shown.
					fi.EFileOptions = internet;
					ttInternet.Active = true;
					ttDiskette.Active = false;
					break;

				case StandAloneFiler.EFileSubmissionType.Media:
					fi.EFileOptions = diskette;
					ttInternet.Active = false;
					ttDiskette.Active = true;
					break;

				default:
					fi.EFileOptions = null;
					break;
			}

			if(fi.EFileOptions != null && fi.EFileOptions.Length > 0)
			{
				// The first option becomes the default choice.
				fi.SelectedEFileOption = fi.EFileOptions[0];	
			}
		}
		#endregion


		#region CheckedForBuild
		public bool CheckedForBuild
		{
			get{ return build.Checked;}
			set{ build.Checked = value;}
		}
		#endregion


		#region IComparable Members
		/// <summary>
		/// Orders rows by their filings; any object that is not a PillBoxControl2 raises
		/// ArgumentOutOfRangeException.
		/// </summary>
		public int CompareTo(object obj)
		{
			PillBoxControl2 tocompare = obj as PillBoxControl2;
			if(tocompare == null)
				throw new ArgumentOutOfRangeException("obj", "object was of type: " + obj.GetType().Name
					+ " function requires type: " + this.GetType().Name);

			return fi.CompareTo(tocompare.fi);
		}
		#endregion
	}
}
