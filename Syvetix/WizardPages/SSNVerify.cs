/*
 * Verifies employees' SSNs against a web service in three stages. First it reads the first
 * filing's employee XML and keeps the employees that pass the filter chosen in the combo box. It
 * then submits them as one batch, and a thread-pool worker polls the server until that batch is
 * done. The worker sends every UI change back through Invoke to WaitingCallback, UpdateProgress
 * and FinishedCallback, and it sorts failures into the major and minor problem lists on the shared
 * wizard state. SSNVBatchID and the Verify button's state are shared with that worker, which stops
 * once either shows the run is no longer current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Syvetix.GSUtils;
using Syvetix.StandAloneFiler;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// Wizard page that needs WizLoadState to run before Verify is pressed, because OnVerifyClick
	/// reads filings and registration data from ws.
	/// </summary>
	public class SSNVerify : WizardPage
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar pbCollecting;
		private System.Windows.Forms.ProgressBar pbVerify;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labColETA;
		private System.Windows.Forms.Label labVerETA;
		private System.Windows.Forms.Label labVerComplete;
		private System.Windows.Forms.Panel panVer;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labUnderway;
		private System.Windows.Forms.Panel panCol;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbVerifyOptions;
		private System.Windows.Forms.DateTimePicker dtVerifyCutoff;
		private System.Windows.Forms.Button bVerify;
		private System.Windows.Forms.Button bCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Wizard state set in WizLoadState; it supplies the filings and company ID and receives
		/// the problem lists and verified count.
		/// </summary>
		private StandAloneFilerWizardState ws;
		/// <summary>
		/// Batch number returned by SubmitSSNVBatch; 0 means no batch, since cancelling resets it
		/// and WizLeavingPage only cancels when it is above 0.
		/// </summary>
		private int SSNVBatchID;

		public SSNVerify()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			pbCollecting.Value = 0;
			pbVerify.Value = 0;
			labColETA.Text = "";
			labVerETA.Text = "";
			labVerComplete.Visible = false;
			labUnderway.Visible = false;
			cbVerifyOptions.SelectedIndex = 0;
			// The default cutoff is midnight fourteen days before the page is built; the time of
			// day is dropped by .Date.
			dtVerifyCutoff.Value = DateTime.Now.AddDays(-14).Date;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SSNVerify));
			this.label1 = new System.Windows.Forms.Label();
			this.pbCollecting = new System.Windows.Forms.ProgressBar();
			this.pbVerify = new System.Windows.Forms.ProgressBar();
			this.label2 = new System.Windows.Forms.Label();
			this.labColETA = new System.Windows.Forms.Label();
			this.labVerETA = new System.Windows.Forms.Label();
			this.labVerComplete = new System.Windows.Forms.Label();
			this.panVer = new System.Windows.Forms.Panel();
			this.labUnderway = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panCol = new System.Windows.Forms.Panel();
			this.bVerify = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.cbVerifyOptions = new System.Windows.Forms.ComboBox();
			this.dtVerifyCutoff = new System.Windows.Forms.DateTimePicker();
			this.bCancel = new System.Windows.Forms.Button();
			this.panVer.SuspendLayout();
			this.panCol.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(360, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Collecting Employee Information...";
			// 
			// pbCollecting
			// 
			this.pbCollecting.Location = new System.Drawing.Point(8, 24);
			this.pbCollecting.Name = "pbCollecting";
			this.pbCollecting.Size = new System.Drawing.Size(328, 24);
			this.pbCollecting.TabIndex = 1;
			// 
			// pbVerify
			// 
			this.pbVerify.Location = new System.Drawing.Point(8, 24);
			this.pbVerify.Name = "pbVerify";
			this.pbVerify.Size = new System.Drawing.Size(328, 24);
			this.pbVerify.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(360, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Verifying Employees...";
			// 
			// labColETA
			// 
			this.labColETA.Location = new System.Drawing.Point(8, 48);
			this.labColETA.Name = "labColETA";
			this.labColETA.Size = new System.Drawing.Size(344, 23);
			this.labColETA.TabIndex = 4;
			// 
			// labVerETA
			// 
			this.labVerETA.Location = new System.Drawing.Point(8, 48);
			this.labVerETA.Name = "labVerETA";
			this.labVerETA.Size = new System.Drawing.Size(344, 23);
			this.labVerETA.TabIndex = 5;
			// 
			// labVerComplete
			// 
			this.labVerComplete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labVerComplete.Location = new System.Drawing.Point(24, 248);
			this.labVerComplete.Name = "labVerComplete";
			this.labVerComplete.Size = new System.Drawing.Size(360, 23);
			this.labVerComplete.TabIndex = 6;
			this.labVerComplete.Text = "Verification Complete.  Please press Next to continue.";
			this.labVerComplete.Visible = false;
			// 
			// panVer
			// 
			this.panVer.Controls.Add(this.pbVerify);
			this.panVer.Controls.Add(this.label2);
			this.panVer.Controls.Add(this.labVerETA);
			this.panVer.Location = new System.Drawing.Point(16, 176);
			this.panVer.Name = "panVer";
			this.panVer.Size = new System.Drawing.Size(384, 72);
			this.panVer.TabIndex = 7;
			// 
			// labUnderway
			// 
			this.labUnderway.Location = new System.Drawing.Point(16, 72);
			this.labUnderway.Name = "labUnderway";
			this.labUnderway.Size = new System.Drawing.Size(400, 32);
			this.labUnderway.TabIndex = 8;
			this.labUnderway.Text = "The verification process is currently underway.  Depending on the size of your co" +
				"mpany, verification normally takes under 15 minutes to complete.";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(432, 72);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(97, 179);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 9;
			this.pictureBox1.TabStop = false;
			// 
			// panCol
			// 
			this.panCol.Controls.Add(this.pbCollecting);
			this.panCol.Controls.Add(this.label1);
			this.panCol.Controls.Add(this.labColETA);
			this.panCol.Location = new System.Drawing.Point(16, 104);
			this.panCol.Name = "panCol";
			this.panCol.Size = new System.Drawing.Size(384, 72);
			this.panCol.TabIndex = 10;
			// 
			// bVerify
			// 
			this.bVerify.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bVerify.Location = new System.Drawing.Point(16, 32);
			this.bVerify.Name = "bVerify";
			this.bVerify.TabIndex = 11;
			this.bVerify.Text = "Verify";
			this.bVerify.Click += new System.EventHandler(this.OnVerifyClick);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(208, 23);
			this.label3.TabIndex = 12;
			this.label3.Text = "I wish to verify employee information for:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbVerifyOptions
			// 
			this.cbVerifyOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbVerifyOptions.Items.AddRange(new object[] {
																 "All Active Employees",
																 "All Employees Hired After"});
			this.cbVerifyOptions.Location = new System.Drawing.Point(216, 8);
			this.cbVerifyOptions.Name = "cbVerifyOptions";
			this.cbVerifyOptions.Size = new System.Drawing.Size(208, 21);
			this.cbVerifyOptions.TabIndex = 13;
			this.cbVerifyOptions.SelectedIndexChanged += new System.EventHandler(this.cbVerifyOptions_SelectedIndexChanged);
			// 
			// dtVerifyCutoff
			// 
			this.dtVerifyCutoff.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtVerifyCutoff.Location = new System.Drawing.Point(432, 8);
			this.dtVerifyCutoff.Name = "dtVerifyCutoff";
			this.dtVerifyCutoff.Size = new System.Drawing.Size(96, 20);
			this.dtVerifyCutoff.TabIndex = 14;
			this.dtVerifyCutoff.Visible = false;
			// 
			// bCancel
			// 
			this.bCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bCancel.Location = new System.Drawing.Point(20, 32);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(101, 23);
			this.bCancel.TabIndex = 15;
			this.bCancel.Text = "Cancel Verification";
			this.bCancel.Visible = false;
			this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
			// 
			// SSNVerify
			// 
			this.Controls.Add(this.labVerComplete);
			this.Controls.Add(this.dtVerifyCutoff);
			this.Controls.Add(this.cbVerifyOptions);
			this.Controls.Add(this.bVerify);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.panCol);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.labUnderway);
			this.Controls.Add(this.panVer);
			this.Controls.Add(this.bCancel);
			this.Name = "SSNVerify";
			this.Size = new System.Drawing.Size(544, 312);
			this.StateName = "StandAloneFilerWizardState";
			this.WizDescription = "Your employee information is now being verified";
			this.WizTitle = "Verifying Employees";
			this.Load += new System.EventHandler(this.SSNVerify_Load);
			this.panVer.ResumeLayout(false);
			this.panCol.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region overrides
		public override string WizGetHelp()
		{
			// Help topic key for this page.
			return "VerifyingEmployees";
		}

		/// <summary>
		/// Adds extra filter options for the tax types found among the filings; any error is logged
		/// and the page stays usable with the two built-in options.
		/// </summary>
		public override void WizLoadState(WizardState state)
		{
			try
			{
				base.WizLoadState(state);
				ws = (StandAloneFilerWizardState)state;
				bool FoundSUTAFiler = false;
				bool FoundW2Filer = false;
				// Each flag lets its option be added at most once however many matching filings
				// exist; the option added last becomes the selection.
				foreach(FilingInfo fi in ws.FilingInfos)
				{
					// ToUpper makes the tax type match case-insensitive, so "suta" and "SUTA" are
					// treated the same.
					if(!FoundSUTAFiler && fi.TaxType.ToUpper() == "SUTA")
					{
						FoundSUTAFiler = true;
						cbVerifyOptions.Items.Add("Employees with Quarterly Suta Wages");
						cbVerifyOptions.SelectedIndex = cbVerifyOptions.Items.Count-1;
					}
					if(!FoundW2Filer && fi.TaxType.ToUpper() == "W2")
					{
						FoundW2Filer = true;
						cbVerifyOptions.Items.Add("Employees with W2 Wages");
						cbVerifyOptions.SelectedIndex = cbVerifyOptions.Items.Count-1;
					}

				}
			}
			catch(Exception exc)
			{
				Syvetix.GSUtils.Logger.WriteToLog(exc, "Error in WizLoadState of StandaloneFiler SSNVerify");
			}
		}

		/// <summary>
		/// No page action is needed; all work happens on the Verify button.
		/// </summary>
		public override void WizPerformPageAction(NavigationDirection nd)
		{
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			// Coming back from a later page leaves the buttons as they are.
			if(nd==NavigationDirection.Previous)
				return;
			// Next is enabled only once a run has filled the verify bar; a bar at zero keeps Next
			// disabled.
			if(pbVerify.Value > 0 && pbVerify.Value==pbVerify.Maximum)
				WizButtonsEnableNext();
			else
				WizButtonsDisableNext();
			Application.DoEvents();
		}
		#endregion

		#region etc
		/// <summary>
		/// Collects eligible employees from the XML on the UI thread, checks server capacity,
		/// submits the batch and starts the poller; each early exit restores the Verify button and
		/// cursor.
		/// </summary>
		public void OnVerifyClick(object sender, EventArgs ea)
		{
			// Swapping Verify for Cancel also tells CheckSSNVStatus the run is live, since it
			// stops once Verify is shown and enabled again.
			bVerify.Enabled = false;
			bVerify.Visible = bVerify.Enabled;
			bCancel.Visible = !bVerify.Visible;
			this.Cursor = Cursors.WaitCursor;

			PeldaRel wsgs = new PeldaRel();

			// Server capacity is checked before any file work and again after collecting, because
			// reading a large file can take a while.
			if(!wsgs.CanIProcessSSNV(ws.RegistrationInfo.ParentCompanyID))
			{
				VisualUtils.ShowError(GeneralProperties.GlobalThemeInfo.CompanyName+"'s servers are currently too busy with verification requests to accept any more employees at this time.  Please try back later or go back one screen and choose to continue without verifying your employees.", "Server Too Busy");
				bVerify.Enabled = true;
				bVerify.Visible = bVerify.Enabled;
				bCancel.Visible = !bVerify.Visible;
				this.Cursor = Cursors.Default;
				return;
			}

			pbCollecting.Value = 0;
			pbVerify.Value = 0;
			labColETA.Text = "";
			labVerETA.Text = "";
			labVerComplete.Visible = false;
			labUnderway.Visible = true;

			ArrayList AllSSNVEmpsToVer = new ArrayList();
			string EIN = null;

			//find the correct xml file to send
			FilingInfo fi = (FilingInfo)ws.FilingInfos[0];
			// InputXML holds the path of the employee XML file to read.
			string typeToSearchFor = fi.InputXML;

		
			string line = null;
			try
			{
				using(FileStream f = new System.IO.FileStream(typeToSearchFor, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
				{
					// The bar counts kilobytes, so a file of 2,500,000 bytes gives a maximum of
					// 2500, and progress is later taken from the stream position.
					pbCollecting.Maximum = (int)f.Length / 1000;
					pbCollecting.Value = 0;

					//find and note the employees' ids
					System.DateTime start = System.DateTime.Now;
					XmlTextReader xtr = new XmlTextReader(f);
					// A null resolver stops the reader from fetching external resources referenced
					// by the file.
					xtr.XmlResolver = null;

					WSBriefObdefenEmployee emp = null;
					System.DateTime empTermDate = System.DateTime.MinValue;
					System.DateTime empHireDate = System.DateTime.MinValue;
					System.DateTime empRehireDate = System.DateTime.MinValue;
					bool HasQuarterlyWages = false;
					bool hasFederalWages = false;

					//work through the file
					TimingUtils.StartTiming();
					string companyIDWithinEIN = "";
					int pbCollectCount = 0;
					// Every node is visited, and each GetXMLValue call below matches only on an
					// element of its own name, so at most one field is taken per node.
					while(xtr.Read())
					{
						pbCollectCount++;
						//only do these things every 2500 lines
						try
						{
							// The bar and ETA are refreshed only once more than 2500 nodes have
							// been read; a failed update is ignored so reading continues.
							if(pbCollectCount >2500)
							{
								pbCollecting.Value = (int)f.Position/1000;
								labColETA.Text = TimingUtils.GetETAText((double)pbCollecting.Value, (double)pbCollecting.Maximum);
								pbCollectCount = 0;
							}
						}
						catch(Exception)
						{}

						//get the company id
						if(xtr.Name == "Company" && !xtr.IsEmptyElement)
						{
							// The company ID is kept so that each later employee ID carries it,
							// e.g. company "7" and employee "42" give "[7]42".
							companyIDWithinEIN = xtr.GetAttribute("CompanyID");
						}

						//set the EIN as you run across it
						Application.DoEvents();
						line = GetXMLValue(xtr, "EIN");
						if(line!=null)
						{
							// When several EIN elements occur, the last one read is the one
							// submitted.
							EIN = line;
						}
						//when you see a new employee, allocate a new empinfo array and start setting their elems
						if(xtr.NodeType == XmlNodeType.Element		&& !xtr.IsEmptyElement		&& xtr.Name == "Employee")
						{
							emp = new WSBriefObdefenEmployee();
							emp.EmployeeID = "[" + companyIDWithinEIN + "]" + xtr.GetAttribute("EmployeeID");
							empTermDate = System.DateTime.MinValue;
							empHireDate = System.DateTime.MinValue;
							HasQuarterlyWages= false;
							hasFederalWages = false;
							empRehireDate = System.DateTime.MinValue;
						}
						//ssn
						line = GetXMLValue(xtr, "SSN");
						if(line!=null)
						{
							emp.SSN = line;
						}
						//first+last name
						line = GetXMLValue(xtr, "FirstName");
						if(line!=null)
						{
							emp.FirstName = line;
						}
						line = GetXMLValue(xtr, "LastName");
						if(line!=null)
						{
							emp.LastName = line;
						}
						line = GetXMLValue(xtr, "HireDate");
						if(line!=null)
						{
							try
							{
								MathUtils.TryDate(line, ref empHireDate);
							}
							catch{}
						}
						line = GetXMLValue(xtr, "RehireDate");
						if(line!=null)
						{
							try
							{
								MathUtils.TryDate(line, ref empRehireDate);
							}
							catch{}
						}
						line = GetXMLValue(xtr, "TerminationDate");
						if(line!=null)
						{
							try
							{
								MathUtils.TryDate(line, ref empTermDate);
							}
							catch{}
						}
						line = GetXMLValue(xtr, "BirthDate");
						if(line!=null && line.Length > 0)
						{
							try
							{
								System.DateTime bday = System.DateTime.MinValue;
								MathUtils.TryDate(line, ref bday);
								emp.BirthDate = bday;
								
							}
							catch(Exception){}
						}
						line = GetXMLValue(xtr, "QuarterlySutaWages");
						if(line!=null && line.Length > 0)
						{
							HasQuarterlyWages = true;
						}
						line = GetXMLValue(xtr, "Gender");
						if(line!=null)
						{
							// Any gender value starting with "m" in any case counts as male; every
							// other value sets IsMale to false.
							emp.IsMale = line.ToLower().StartsWith("m");
								
						}
						line = GetXMLValue(xtr, "FederalWages");
						if(line!=null && line.Length > 0)
						{
							hasFederalWages = true;
						}

						//see if this was the end of an employee
						if(xtr.NodeType == XmlNodeType.EndElement	&& xtr.Name == "Employee")
						{
							bool doExclude = false;
							if(emp == null)
								doExclude = true;
							else if(emp.LastName != null && emp.LastName.ToUpper().IndexOf("CHECKLINKS") != -1 && cbVerifyOptions.Text.ToUpper().IndexOf("ACTIVE") != -1)
							{
								doExclude  = true;
							}
							else if(cbVerifyOptions.Text.ToUpper().IndexOf("ACTIVE") != -1 // it's an ALL ACTIVE emps search
								&& (empTermDate != System.DateTime.MinValue	// and they do have a terminaiton date
								&& empTermDate != SqlUtils.DateMinValue	// and they do have a terminaiton date
								 && empTermDate <= System.DateTime.Now // and their termination date is before today
								 && empTermDate >= empHireDate //and their termination date is after or equal to their hire date
								 && empTermDate >= empRehireDate))//and their term date is after or equal to their rehire date
							{
								doExclude = true;
							}
							else
							{
								// The cutoff applies only while the date picker is visible, which
								// is the "Hired After" option. A missing hire date stays at
								// MinValue and so is always excluded.
								if(dtVerifyCutoff.Visible && empHireDate < dtVerifyCutoff.Value.Date)
								{
									doExclude=true;
								}
								//SKIP/Exclude if no money paid.
								else if(cbVerifyOptions.Text.ToUpper().IndexOf("QUARTERLY") != -1
									&& !HasQuarterlyWages)
									doExclude=true;
								else if(cbVerifyOptions.Text.IndexOf("W2") != -1 && !hasFederalWages)
									doExclude = true;
							}
							if(!doExclude)
							{
								AllSSNVEmpsToVer.Add(emp);
							}
						}
					}
					//close the file
					xtr.Close();
				}
				
				//done collecting
				labColETA.Text = "";
				// The collect bar is shown as full even when the last progress refresh fell short
				// of the end.
				pbCollecting.Value = pbCollecting.Maximum;

				//make sure we have an EIN
				if(EIN==null || EIN.Trim().Length==0)
				{
					// Thrown inside the try so that its message reaches the user unchanged through
					// the UserFriendlyException handler.
					throw new UserFriendlyException(GeneralProperties.GlobalThemeInfo.CompanyName+" was unable to find a valid EIN within your inforamtion.  Without an EIN, the SSA will not be able to verify your employees.");
				}

			}
			catch(UserFriendlyException ex)
			{
				//we found an error while collecting the information
				Syvetix.GSUtils.Logger.WriteToLog(ex, "Error while collecting employee information.");
				// This error's own text is shown; any other exception type gets the generic
				// message below.
				VisualUtils.ShowError(ex.Message, "Unable to Verify Information");
				this.Cursor = Cursors.Default;
				bVerify.Enabled = true;
				bVerify.Visible = bVerify.Enabled;
				bCancel.Visible = !bVerify.Visible;
				return;
			}
			catch(Exception ex)
			{
				//we found an error while collecting the information
				Syvetix.GSUtils.Logger.WriteToLog(ex, "Error while collecting employee information.");
				VisualUtils.ShowError(GeneralProperties.GlobalThemeInfo.CompanyName+" was unable to collect your empolyee information.  The verification process can not continue.  Please try again and, if the error persists, contact Syvetix support or go back and choose to continue e-filing without verifying your employee information.", "Unable to Collect Information");
				this.Cursor = Cursors.Default;
				bVerify.Enabled = true;
				bVerify.Visible = bVerify.Enabled;
				bCancel.Visible = !bVerify.Visible;
				return;
			}

			// An empty result is reported as information rather than an error, and the filters and
			// cutoff are logged to help explain it.
			if(AllSSNVEmpsToVer.Count==0)
			{
				Syvetix.GSUtils.Logger.WriteToLog("User found no active employees with cb of "+cbVerifyOptions.Text+" and dt of "+dtVerifyCutoff.Value.ToShortDateString());
				VisualUtils.ShowInfo("There are no employees found that are eligible for verification.  Please adjust your options above or press 'Back' and skip the verification process.", "No Employees to Verify");
				this.Cursor = Cursors.Default;
				bVerify.Enabled = true;
				bVerify.Visible = bVerify.Enabled;
				bCancel.Visible = !bVerify.Visible;
				return;
			}

			if(!wsgs.CanIProcessSSNV(ws.RegistrationInfo.ParentCompanyID))
			{
				VisualUtils.ShowError(GeneralProperties.GlobalThemeInfo.CompanyName+"'s servers are currently too busy with verification requests to accept any more employees at this time.  Please try back later or go back one screen and choose to continue without verifying your employees.", "Server Too Busy");
				labVerETA.Text = "";
				labColETA.Text = "";
				pbVerify.Value = 0;
				pbCollecting.Value = 0;
				bVerify.Enabled = true;
				bVerify.Visible = bVerify.Enabled;
				bCancel.Visible = !bVerify.Visible;
				this.Cursor = Cursors.Default;
				return;
			}
			wsgs.Timeout = 300000; //5 mins, I don't like to jack it up this high, but client doesn't allow a per-call timeout (trial and error) and ssnv takes a long time.

			// The problem lists are replaced before submitting so results from an earlier run
			// aren't mixed with this one.
			ws.ssvMajorProblems = new ArrayList();
			ws.ssvMinorProblems = new ArrayList();
			ws.ssvNumberVerified = AllSSNVEmpsToVer.Count;

			try
			{
				labVerETA.Text = "Estimating time remaining...";
				// The bar's maximum equals the number submitted, so the server's completed count
				// can be set directly as its value.
				pbVerify.Maximum = AllSSNVEmpsToVer.Count;
				label2.Text = "Verifying "+AllSSNVEmpsToVer.Count+" employees...";
				Application.DoEvents();
				this.Refresh();
				Application.DoEvents();
				Application.DoEvents();
				Syvetix.GSUtils.Logger.WriteToLog("Submitting employees to the WS to process.");
				
				// ToArray with the element type builds the typed array that the web service proxy
				// needs.
				SSNVBatchID = wsgs.SubmitSSNVBatch(ws.RegistrationInfo.ParentCompanyID, StandAloneFilerFactory.FactoryWebKey, EIN, (Syvetix.StandAloneFiler.com.syvetix.www2.WSBriefObdefenEmployee[])AllSSNVEmpsToVer.ToArray(typeof(WSBriefObdefenEmployee)));

				Syvetix.GSUtils.Logger.WriteToLog("Have submitted SSNV employees; batch #"+SSNVBatchID);
				// The worker is handed its own batch number so it can tell when a newer batch or a
				// cancel has replaced it.
				ThreadPool.QueueUserWorkItem(new WaitCallback(CheckSSNVStatus), SSNVBatchID);
			}
			catch(Exception ex)
			{
				Syvetix.GSUtils.Logger.WriteToLog(ex, "Error while verifying employee information outside of submit");
				VisualUtils.ShowError("We were unable to verify your empolyee information.  Please try again and, if the error persists, contact support or go back and choose to continue e-filing without verifying your employee information.", "Unable to Collect Information");
				this.Cursor = Cursors.Default;
				WizButtonsEnableNext();
				bVerify.Enabled = true;
				bVerify.Visible = bVerify.Enabled;
				bCancel.Visible = !bVerify.Visible;
				return;
			}
		}

		/// <summary>
		/// Runs on the UI thread through Invoke while the batch waits in the server's queue.
		/// </summary>
		private void WaitingCallback(int compsahead, int empsahead)
		{
			label2.Text = "Waiting in line on the SSA server in position "+compsahead+"...";
			labVerETA.Text = "The companies ahead of you have "+empsahead+" employees left to verify.";
			Syvetix.GSUtils.Logger.WriteToLog("I'm waiting in line; "+compsahead+"/"+empsahead);
			Application.DoEvents();
		}
		/// <summary>
		/// Runs on the UI thread through Invoke. Below 10 completed a generic line is shown instead
		/// of the count.
		/// </summary>
		private void UpdateProgress(int completedCount)
		{
			pbVerify.Value = completedCount;
			if(completedCount >= 10)
				label2.Text = "Verified "+completedCount+" out of "+pbVerify.Maximum+" employees...";
			else
				label2.Text = "Verifying employees...";

			//update the approximate time remainng
			//time remaining = time to do one employee(1.1s) * number of emps left
			double SecsRemaining = System.Math.Ceiling((1.1f * (pbVerify.Maximum - pbVerify.Value)));
			int mins = (int)SecsRemaining /60;
			int secs = (int)SecsRemaining %60;
			labVerETA.Text = "Approximately "+mins+":"+secs.ToString("00")+" remaining.";
			
			//output to log and do all events
			Syvetix.GSUtils.Logger.WriteToLog("I've verified "+completedCount+" out of "+pbVerify.Maximum);
			Application.DoEvents();
			Application.DoEvents();
		}
		/// <summary>
		/// Runs on the UI thread through Invoke. Both outcomes enable Next and show Verify again,
		/// and showing Verify also ends the polling loop.
		/// </summary>
		private void FinishedCallback(bool succeeded)
		{
			if(succeeded)
			{
				Syvetix.GSUtils.Logger.WriteToLog("Successfully finished SSNV employees.");
				this.Cursor = Cursors.Default;
				labVerETA.Text = "";
				labVerComplete.Visible = true;
			}
			else
			{
				Syvetix.GSUtils.Logger.WriteToLog("failure in finished callback");
				// The wording depends on whether any progress was shown: nothing done reads
				// "verify", partial progress reads "finish verifying".
				VisualUtils.ShowError("We were unable to " + (pbVerify.Value==0?"verify":"finish verifying") + " your employee information.  These failures are often caused by internet congestion or from too many companies using this service at once.  Please try again and, if the error persists, contact support or go back and choose to continue e-filing without verifying your employee information.", "Unable to Collect Information");
			}
			WizButtonsEnableNext();
			bVerify.Enabled = true;
			bVerify.Visible = bVerify.Enabled;
			bCancel.Visible = !bVerify.Visible;
			this.Cursor = Cursors.Default;
			Application.DoEvents();
			Application.DoEvents();
		}
		private delegate void FinishedDelegate(bool succeeded);
		private delegate void UpdateDelegate(int completed);
		private delegate void WaitingDelegate(int compsahead, int empsahead);
		/// <summary>
		/// Thread-pool loop that asks the server about one batch, pauses between checks and hands
		/// every UI change to the UI thread.
		/// </summary>
		private void CheckSSNVStatus(object o)
		{
			//wait at least 5 seconds before checking; it looks janky that it goes from not-done to 99% in 2 seconds, and it'll be more acurate
			try
			{
				System.Threading.Thread.Sleep(5000);
			}
			catch{}

			bool alreadyFailedOnce = false;

			while(true)
			{
				try
				{
					// The state object is the batch number passed to QueueUserWorkItem.
					int batchId = (int)o;

					//if the batch was cancelled or replaced by a newer one, stop
					if(batchId != SSNVBatchID)
					{
						break;
					}

					//if this show buttons, the user cancelled; stop
					if(bVerify.Enabled && bVerify.Visible)
					{
						break;
					}

					PeldaRel wsgs = new PeldaRel();
					// A count of 0 means the batch is still queued, -1 means the server hit a
					// critical error, and any other value is the number of employees done.
					int batchProgress = wsgs.SSNVBatchCompletedCount(batchId);
						
					//if it's making you cue up, just keep track of how many emps left for the company over you...
					if(batchProgress==0)
					{
						int empsahead;
						int compsahead = wsgs.SSNVGetPlaceInLine(batchId, out empsahead);
						// The waiting text is shown only when other companies still have employees
						// ahead of this batch.
						if(empsahead > 0)
						{
							SSNVerify.WaitingDelegate wd = new WaitingDelegate(WaitingCallback);
							this.Invoke(wd, new object[]{compsahead, empsahead});
						}
					}
					else
					{
						//if the ws couldn't match something to its format...
						if(batchProgress==-1)
						{

							Syvetix.GSUtils.Logger.WriteToLog("WS found an emp with a critical error status.");
							SSNVerify.FinishedDelegate fg = new FinishedDelegate(FinishedCallback);
							this.Invoke(fg, new object[]{false});
							break;
						}
						
						//update the progress bar
						SSNVerify.UpdateDelegate ud = new UpdateDelegate(UpdateProgress);
						this.Invoke(ud, new object[]{batchProgress});

						//if we're done, stop checking
						if(pbVerify.Maximum == pbVerify.Value)
						{
							//set up problem containers.
							foreach(WSBriefObdefenEmployee emp in wsgs.GetSSNVFailuresFromBatch(Syvetix.StandAloneFiler.StandAloneFilerFactory.FactoryWebKey, batchId))
							{
								// Name, SSN and unknown mismatches are major problems, birth date
								// and gender mismatches are minor, and any other code is put in
								// neither list.
								if(emp.errCode == SSAVerificationResults.NameIncorrect 
									|| emp.errCode == SSAVerificationResults.SSNInvalid
									|| emp.errCode == SSAVerificationResults.UnknownMismatch)
									ws.ssvMajorProblems.Add(emp);
								else if(emp.errCode == SSAVerificationResults.DOBAndGenderIncorrect
									|| emp.errCode == SSAVerificationResults.DOBIncorrect
									|| emp.errCode == SSAVerificationResults.GenderIncorrect)
									ws.ssvMinorProblems.Add(emp);
							}
							Syvetix.GSUtils.Logger.WriteToLog("Finished SSNV successfully.");
							SSNVerify.FinishedDelegate fg = new FinishedDelegate(FinishedCallback);
							this.Invoke(fg, new object[]{true});
							break;
						}
					}

					//this check went through, so reset the failure flag
					alreadyFailedOnce=false;


					//it's usually about 15 seconds per 1000 people(in the little queue), so if it's under 50 left, speed it up to checking every 15 seconds from 30
					int SSANgapBetweenChecks = 30;
					int empsleft = pbVerify.Maximum - pbVerify.Value;
					if(empsleft < 50)
					{
						SSANgapBetweenChecks = 15;
						Syvetix.GSUtils.Logger.WriteToLog("almost done, only "+empsleft+" left.");
					}
					System.Threading.Thread.Sleep(SSANgapBetweenChecks*1000);
				}
				catch(Exception ex)
				{
					// A single error is treated as transient: wait 2 s and retry. A second error
					// in a row, with no successful pass between, reports failure and ends the
					// loop.
					if(!alreadyFailedOnce)
					{
						Syvetix.GSUtils.Logger.WriteToLog(ex, "Got an error in CheckSSNV Status; going to assume it's an intermittant thing and try again, though.");
						System.Threading.Thread.Sleep(2*1000);
						alreadyFailedOnce=true;
						continue;
					}

					Syvetix.GSUtils.Logger.WriteToLog(ex, "Error while verifying employee information in loop.");
						FinishedDelegate fg = new FinishedDelegate(FinishedCallback);
						this.Invoke(fg, new object[]{false});
						break;
				}
			}
		}
		private void ReleaseWSLock(object o)
		{
			try
			{
				Syvetix.GSUtils.Logger.WriteToLog("Verified one or more batches; Going to release the lock.");
				PeldaRel wsgs = new PeldaRel();
				wsgs.FinishedProcessingSSNV();
				Syvetix.GSUtils.Logger.WriteToLog("SSNV Lock Released Successfully..");
			}
			catch(Exception ex)
			{
				Syvetix.GSUtils.Logger.WriteToLog(ex, "Error while releasing SSNV lock.");
			}
		}

		/// <summary>
		/// Returns the Value attribute only when the reader is on a start tag with that name; any
		/// other node, or a missing attribute, gives null, which callers treat as absent.
		/// </summary>
		private string GetXMLValue(XmlTextReader xtr, string nodeName)
		{
			if(xtr.NodeType == XmlNodeType.Element		&& xtr.Name == nodeName)
			{
				return xtr.GetAttribute("Value");
			}
			return null;
		}

		/// <summary>
		/// Leaving by any direction other than Next while a batch exists cancels it on the server.
		/// Errors are only logged and navigation is always allowed.
		/// </summary>
		public override bool WizLeavingPage(NavigationDirection nd)
		{
			if(nd != NavigationDirection.Next && SSNVBatchID > 0)
			{
				try
				{
					PeldaRel wsgs = new PeldaRel();
					wsgs.SSNVCancelBatch(StandAloneFilerFactory.FactoryWebKey, SSNVBatchID);
					Syvetix.GSUtils.Logger.WriteToLog("user went back cancelled ssnv batch# "+SSNVBatchID);
				}
				catch(Exception ex)
				{
					Syvetix.GSUtils.Logger.WriteToLog("Error cancelling my ssnv batch.", ex);
				}
			}
			return true;
		}

		private void cbVerifyOptions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The picker is shown only for the option containing "After", and its visibility is
			// what turns on the hire-date cutoff during collection.
			dtVerifyCutoff.Visible = cbVerifyOptions.Text.IndexOf("After") != -1;
			
		}

		private void SSNVerify_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Cancels the current batch on the server and clears SSNVBatchID so the poller's batch
		/// check stops it. If the service call throws, nothing is reset and the error is only
		/// logged.
		/// </summary>
		private void bCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				PeldaRel wsgs = new PeldaRel();
				wsgs.SSNVCancelBatch(StandAloneFilerFactory.FactoryWebKey, SSNVBatchID);
				Syvetix.GSUtils.Logger.WriteToLog("user manually cancelled ssnv batch# "+SSNVBatchID);
				SSNVBatchID = 0;
			
				//reset the window
				this.Cursor = Cursors.Default;
				bVerify.Enabled = true;
				bVerify.Visible = bVerify.Enabled;
				bCancel.Visible = !bVerify.Visible;
				// Next stays disabled after a cancel until a new run finishes.
				WizButtonsDisableNext();
				VisualUtils.ShowInfo("Employee verification has been cancelled.  You may press 'Verify' to restart or 'Back' to continue your filing without verifying your employees.", "Verification Cancelled.");
			}
			catch(Exception ex)
			{
				Syvetix.GSUtils.Logger.WriteToLog("Error cancelling my ssnv batch.", ex);
			}
		}
		#endregion
	}
}
