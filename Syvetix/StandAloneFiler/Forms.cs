using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using Syvetix.GSUtils;
using Syvetix.WizardControl;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// Summary description for ManualInternetSubmitter.
	/// </summary>
	public class InternetSubmitter : System.Windows.Forms.Form, ISubmitter
	{
		private InternetSubmitterWizardState wizardState;
		private Syvetix.WizardPages.LoginInformation li=null;
		private Syvetix.WizardPages.LoginInfoSUTA liSUTA=null;
		
		/// <summary>
		/// Both login pages are created once and reused, so going back and forward shows the same
		/// page with the values already typed.
		/// </summary>
		public InternetSubmitter()
		{
			wizardState = new InternetSubmitterWizardState();
		}

		/// <summary>
		/// Overridden function to get the internet submitter's
		/// wizard state value.
		/// </summary>
		/// <returns>Wizardstate containing </returns>
		public WizardState GetState()
		{
			return wizardState;
		}
				
		/// <summary>
		/// Tells whether or not this submitter supports the EFileOption object provided to it.
		/// </summary>
		/// <param name="efo">EFileOption object</param>
		/// <returns>true or false based on if the EFileOption can be submitted by this submitter</returns>
		public bool IsSupported(EFileOption efo)
		{
			// A missing option or format is declined here, because the checks below call
			// Format.ToUpper without testing it again.
			if (efo == null || efo.Format == null)
				return false;

			// Any tax type containing "94" is declined, whatever its format.
			if (efo.TaxType != null && efo.TaxType.IndexOf("94") != -1)
				return false;

			if (efo.SpecID == 1 || efo.SpecID == 356)
				return false;

			if (efo.SpecID == 836 || efo.SpecID == 837)
				return false;

			// California SUTA and new-hire automated formats are declined. Tax type and format
			// compare case-insensitively, but the jurisdiction must be exactly "CA".
			if (efo.JurisdictionAbbr == "CA")
				if (efo.TaxType.ToUpper() == "SUTA" || efo.TaxType.ToUpper() == "NEWHIRE")
					if (efo.Format.ToUpper().IndexOf("AUTOMAT") != -1)
						return false;

			if (efo.JurisdictionAbbr == "US")
				if (efo.TaxType == "1099" || efo.TaxType == "8027" || efo.TaxType == "1042S")
					return false;

			// Any format beginning with "WEBSITE UPLOAD" is accepted, suffixes included. The
			// switch below covers exact names after trimming, so " Website Upload" still matches
			// there.
			if(efo.Format.ToUpper().StartsWith("WEBSITE UPLOAD")) {
				return true;
			}

			switch(efo.Format.ToUpper().Trim()) {			
				case "WEBSITE UPLOAD":
				case "EMAIL":
				case "EEO EMAIL":
				case "FTP":
					return true;
			}
			// Formats not listed above, automated ones included, are declined.
			return false;
		}
		
		/// <summary>
		/// gets the next page based on a pageID
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public WizardPage GetNext(string id)
		{
			// if the id is null or empty, we have a problem: This function is required 
			// to provide a class / WizardInterface.  There's no way of letting the user know
			// what to do about this, so we'll let them know that something bad has happened.

			if(id==null || id.Trim()==string.Empty) {
				MessageBox.Show(
							"Unable to display the next page of the Submission Wizard because a valid " +
							"PageID was not specified.  The wizard will now exit.",
							"Error Display Next Page",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
				// Callers get null after the message. Unknown ids also fall through the switch to
				// null.
				return null;
			}

			// in this method, we need to figure out what the next page will be.  This
			// item has very simplistic logic, only requiring the next page based on just the
			// current page, but we'll still piggy-back this code on top of the basic architecture
			// that is already there in case we want to get fancier later.

			WizardPage wp=null;
			
			
			// Ids compare trimmed and upper-cased, so "filingoption " matches FILINGOPTION.
			switch(id.Trim().ToUpper()) {
				case "FILINGOPTION":
					// if we have been called like this, then we already know the
					// selected filing option, so we can determine the format/jurisdiction
					// correctly.
					wp=GetSelectedOptionPage();
					break;
				case "LOGININFORMATION":
				case "LOGININFOSUTA":
					wp=new Syvetix.Submitter.CommonPages.VerifyContactInfo();
					break;
				case "VIEWFILINGINFO":
					//1. Build list of distinct formats
					Hashtable h=new Hashtable();
					if(wizardState.FilingInfo.EFileOptions!=null)
						foreach(EFileOption efo in wizardState.FilingInfo.EFileOptions) {
							if(!h.Contains(efo.Format)) h.Add(efo.Format,null);
						}
					// A filing reopened from history with an auto format goes straight to the
					// status check. This needs EditFile to be exactly empty; a null EditFile does
					// not take this branch.
					if(wizardState.FilingInfo.FromHistory && wizardState.FilingInfo.EditFile == string.Empty && wizardState.FilingInfo.SelectedEFileOption.Format.ToUpper().IndexOf("AUTO") != -1) {
						//this is an Auto, get the status of the Submission.
						wp=new Syvetix.WizardPages.CheckStatus();
					} else {
						//2. If there is more than one distinct format, let the user choose one
						if(h.Count>1) {
							//show the standard filing option page
							wp=new Syvetix.WizardPages.FilingOption();
						} else {
							//Otherwise, show the generic page with instructions on how to continue.
							wp=new Syvetix.WizardPages.Instructions();
							//If there was an Auto option
							foreach(string s in h.Keys) {
								// On this path the table holds at most one key, so only that
								// single format is tested.
								if(s.ToUpper().IndexOf("AUTO")!=-1) {
									//Set the format type to "AUTO" so down the line the correct code paths are followed.
									wizardState.FilingInfo.SelectedEFileOption.Format="AUTO";
									wp=GetSelectedOptionPage();
									break;
								}
							}
						}
					}
					break;
				case "VERIFYCONTACTINFO":
					// Only an exact match on the test registration key inserts the TestFile page.
					// Every other key goes straight to SubmitFile.
					if(wizardState.FilingInfo.RegistrationInfo.RegistrationKey=="YOUR-TEST-REGISTRATION-KEY") {
						wp=new Syvetix.WizardPages.TestFile();
					} else {
						wp=new Syvetix.WizardPages.SubmitFile();
					}
					break;
				case "TESTFILE": 
					wp=new Syvetix.WizardPages.SubmitFile();					
					break;
				case "SUBMITFILE": 
					wp=new Syvetix.WizardPages.ConfirmationAutomatic();
					break;
			}

			return wp;
		}

		/// <summary>
		/// gets the page to show for the currently selected filing option
		/// </summary>
		private WizardPage GetSelectedOptionPage() {
			// Only formats containing "AUTO" reach the status or login pages; everything else gets
			// Instructions.
			if(wizardState.FilingInfo.SelectedEFileOption!=null && wizardState.FilingInfo.SelectedEFileOption.Format.ToUpper().IndexOf("AUTO")!=-1) {
				// A history filing that already has an EFileID only needs its status checked, not
				// a new submission.
				if(wizardState.FilingInfo.FromHistory && wizardState.FilingInfo.EFileID != null && wizardState.FilingInfo.EFileID.Trim().Length != 0) {
					return new Syvetix.WizardPages.CheckStatus();
				}
				// Tax types compare case-sensitively: "NewHire" and "Suta" only.
				if (wizardState.FilingInfo.TaxType=="NewHire") {
					if (li==null) li=new Syvetix.WizardPages.LoginInformation();
					return li;
				} else if (wizardState.FilingInfo.TaxType=="Suta") {
					// The SUTA login page appears only while some script parameter still lacks a
					// value. Otherwise control falls through to VerifyContactInfo.
					if (GetSutaParameters()) {
						if (liSUTA==null) liSUTA=new Syvetix.WizardPages.LoginInfoSUTA();
						return liSUTA;
					}
				}
				//All parameters are already known: treat as a regular automatic.
				return new Syvetix.Submitter.CommonPages.VerifyContactInfo();
			}
			return new Syvetix.WizardPages.Instructions();
		}

		/// <summary>
		/// Downloads the automation script for the selected option's spec and writes it to the output
		/// directory. It then reads values saved earlier in WebAutomater.xml and fills
		/// WebAutomaterParams with every value already known. Returns true when user input is still
		/// needed.
		/// </summary>
		private bool GetSutaParameters() {
			InternetSubmitterWizardState ws=(InternetSubmitterWizardState)wizardState;			
			com.syvetix.www2.PeldaRel gss=new Syvetix.StandAloneFiler.com.syvetix.www2.PeldaRel();
			// This uses the selected option's spec.
			byte[] b=gss.GetSutaAutoSpec("YOUR-SERVICE-PASSWORD",ws.FilingInfo.SelectedEFileOption.SpecID);

			// OutputDirectory is concatenated directly, so it must end with a path separator.
			string instructionsFileName=ws.FilingInfo.OutputDirectory+"WebAutomaterScript.xml";
			//Save it as  WebAutomater XML
			try {
				// FileMode.Create replaces any script written on an earlier pass.
				FileStream fs=new FileStream(instructionsFileName,FileMode.Create);
				fs.Write(b,0,b.Length);
				fs.Close();
			} catch(Exception e) {
				throw new UserFriendlyException("Error saving Automation Instructions.",e); 
			}
			//Get parameters
			WebAutomater.Parameter[] paramList=WebAutomater.GetParameters(instructionsFileName);
			
			string parameterFileName=ws.FilingInfo.OutputDirectory+"WebAutomater.xml";
			ArrayList xmlParams=new ArrayList();
			//Determine previously set parameters
			if(File.Exists(parameterFileName)) {
				System.Xml.XmlDocument doc=new XmlDocument();
				doc.XmlResolver=null;
				FileStream fs=new FileStream(parameterFileName,FileMode.Open,FileAccess.Read,FileShare.Read);
				System.Xml.XmlTextReader stReader=new System.Xml.XmlTextReader(fs);
				stReader.XmlResolver=null;
				doc.Load(stReader);
				System.Xml.XmlNode root=doc.DocumentElement;
				stReader.Close();
				fs.Close();
				
				// Expected layout is root, then a first child, then one element per parameter
				// carrying both Variable and Value attributes. The saved value goes in the third
				// constructor argument, read back below as TestValue.
				if (root.ChildNodes.Count>0) {
					XmlNode parentNode=root.ChildNodes[0];
					WebAutomater.Parameter wap;
					foreach (XmlNode xn in parentNode.ChildNodes) {
						wap=new WebAutomater.Parameter(xn.Attributes["Variable"].Value,"",xn.Attributes["Value"].Value);
						xmlParams.Add(wap);
					}
				}
			}
			ws.waAllParms=new ArrayList(paramList);
			ws.waXmlParms=xmlParams;
			ws.waInstructionsXML=instructionsFileName;
			ws.waParameterXML=parameterFileName;
			if (ws.WebAutomaterParams==null) ws.WebAutomaterParams=new Hashtable();
			bool alldone=true;
			foreach (WebAutomater.Parameter wap in ws.waAllParms) {
				// Matching goes through ArrayList.IndexOf, which uses Parameter.Equals. @Filename
				// always takes the output file name and never a saved value.
				if (ws.waXmlParms.IndexOf(wap)==-1 && wap.Variable!="@Filename") {
					alldone=false;
				} else if(wap.Variable=="@Filename") {
					ws.WebAutomaterParams[wap.Variable]=ws.FilingInfo.OutputFileName;
				}
				else {
					ws.WebAutomaterParams[wap.Variable]=((WebAutomater.Parameter)ws.waXmlParms[ws.waXmlParms.IndexOf(wap)]).TestValue;
				}
			}
			// Example: the script needs @Filename, user and pin, and the saved file holds only
			// user. Pin is unmatched, so this returns true and the login page is shown.
			return !alldone;
		}
		
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(492, 348);
			this.Name = "ManualInternetSubmitter";
		}
	}

	/// <summary>
	/// Wizard State class for internet submitter.
	/// </summary>
	public class InternetSubmitterWizardState : SubmitterWizardState
	{
		public bool PerformAutomaticUpload=false;
		public bool SendTest=false;
		public string EFileID;
		//these values are NH specific.
		public Hashtable NhInputValues;
		public Syvetix.StandAloneFiler.com.syvetix.www2.AutoSubURL[] NhURLs;
		public Syvetix.StandAloneFiler.com.syvetix.www2.NHInstructions NhInstructions;
		//These values are web automater specific.
		public Hashtable WebAutomaterParams;
		/// <summary>
		/// The wa fields are set by GetSutaParameters: all script parameters, the saved ones, and
		/// the two XML paths.
		/// </summary>
		public ArrayList waAllParms;
		public ArrayList waXmlParms;
		public string waParameterXML;
		public string waInstructionsXML;
		
		public InternetSubmitterWizardState()
		{
			
		}		
	}

	public class LoginParameter:UserControl {
		private System.Windows.Forms.TextBox tbValue;
		private System.Windows.Forms.Label DisplayLabel;
		private System.Windows.Forms.Button bBrowse;
		private System.Windows.Forms.OpenFileDialog ofdBrowse;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ComboBox cbValue;
		private string parameter=null;
		/// <summary>
		/// A DisplayName without "~" gives a text box with optional Browse. "Label~DDL~Yes;No"
		/// gives a drop-down labelled "Label" with Yes and No. A second "~" must follow the first,
		/// or Substring throws.
		/// </summary>
		public LoginParameter(string DisplayName,string ParamName,bool needsBrowse) {
			this.InitializeComponent();
			this.parameter=ParamName;
			if (DisplayName.IndexOf("~")==-1) {
				this.DisplayLabel.Text=DisplayName;
				this.bBrowse.Visible=needsBrowse;
				this.cbValue.Visible=false;
			} else {
				tbValue.Visible=false;
				bBrowse.Visible=false;
				int idx0=DisplayName.IndexOf("~");
				int idx1=DisplayName.IndexOf("~",idx0+1);
				string dispName=DisplayName.Substring(0,idx0);
				string controlType=DisplayName.Substring(idx0+1,idx1-idx0-1);
				switch(controlType) {
					case "DDL":
						//Set the display area.
						if (dispName.Trim()==String.Empty) {
							this.cbValue.Location=new Point(8,4);
							this.cbValue.Size=new Size(376,21);
						} else {
							this.cbValue.Location=new Point(152,4);
							this.cbValue.Size=new Size(232,21);
							this.DisplayLabel.Text=dispName;
						}
						cbValue.Items.Clear();		
						string[] values = DisplayName.Substring(idx1+1).Split(";".ToCharArray());
						for (int i=0;i<values.Length;i++) {
							cbValue.Items.Add(values[i]);
						}
						// Split always yields at least one item, so index 0 exists and the first
						// entry is preselected.
						this.cbValue.SelectedItem=this.cbValue.Items[0];
						break;
					default:
						throw new UserFriendlyException("Unknown Parameter Type in input list for SUTA web Automater.");
				}
			}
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
			this.tbValue = new System.Windows.Forms.TextBox();
			this.DisplayLabel = new System.Windows.Forms.Label();
			this.bBrowse = new System.Windows.Forms.Button();
			this.ofdBrowse = new System.Windows.Forms.OpenFileDialog();
			this.cbValue = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// tbValue
			// 
			this.tbValue.Location = new System.Drawing.Point(152, 4);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(232, 20);
			this.tbValue.TabIndex = 0;
			this.tbValue.Text = "";
			// 
			// DisplayLabel
			// 
			this.DisplayLabel.Location = new System.Drawing.Point(4, 1);
			this.DisplayLabel.Name = "DisplayLabel";
			this.DisplayLabel.Size = new System.Drawing.Size(148, 31);
			this.DisplayLabel.TabIndex = 1;
			// 
			// bBrowse
			//
			this.bBrowse.Location = new System.Drawing.Point(384, 4);
			this.bBrowse.Name = "bBrowse";
			this.bBrowse.TabIndex = 2;
			this.bBrowse.Text = "Browse";
			this.bBrowse.Click += new System.EventHandler(this.bBrowse_Click);
			// 
			// cbValue
			// 
			this.cbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbValue.Location = new System.Drawing.Point(152, 4);
			this.cbValue.Name = "cbValue";
			this.cbValue.Size = new System.Drawing.Size(232, 21);
			this.cbValue.TabIndex = 3;
			// 
			// LoginParameter
			// 
			this.Controls.Add(this.cbValue);
			this.Controls.Add(this.bBrowse);
			this.Controls.Add(this.DisplayLabel);
			this.Controls.Add(this.tbValue);
			this.Name = "LoginParameter";
			this.Size = new System.Drawing.Size(464, 32);
			this.ResumeLayout(false);
		}
		#endregion

		private void bBrowse_Click(object sender, System.EventArgs e) {
			this.ofdBrowse.ShowDialog();
			this.tbValue.Text=this.ofdBrowse.FileName;
		}

		public string Value {
			get {
				if (tbValue.Visible) {
					return this.tbValue.Text;
				} else {
					// The drop-down yields the selected index as text, not the item. Picking "No"
					// from "Yes;No" returns "1".
					return this.cbValue.SelectedIndex.ToString();
				}
			}
		}
		public string Parameter {
			get {
				return this.parameter;
			}
		}
	}
	public class intDLLCreator:ICreator {
		private const string BuildKey="YOUR-BUILD-KEY";
		private const string AdvModeKey="YOUR-ADVANCED-MODE-KEY";
		private const string AdvModeCompany="Example Filing Software, Inc.";
		private FilingInfo fiToBuild=null;
		private FileBuilder.FilingInfoDelegate senditback;
		private static SyveTix.InternalDll intdll;		
		/// <summary>
		/// Declines local W-2s for jurisdictions starting with US-PA- or US-OH-, Canada wage
		/// reporting, and "94X" (trimmed, any case). Everything else is claimed.
		/// </summary>
		public bool ClaimResponsibility(FilingInfo fiToBuild) {
			if(fiToBuild.TaxType=="LocalW2") 
			{
				if(fiToBuild.JurisdictionAbbr.StartsWith("US-PA-") || fiToBuild.JurisdictionAbbr.StartsWith("US-OH-"))
				{
					return false;
				}
			}
			if(fiToBuild.TaxType=="CanadaWageReporting") {
				return false;
			}
			return fiToBuild.TaxType.Trim().ToUpper() != "94X";
		}
		public intDLLCreator() {
			// intdll is static and replaced on every construction, so all instances share the
			// newest one.
			intDLLCreator.intdll=new SyveTix.InternalDll();
		}
		public void Build(FilingInfo fi,FileBuilder.FilingInfoDelegate callback,out string OutputName) {
			// A null callback is replaced by a no-op, so IntDllFeedback can always call
			// senditback.
			if (callback!=null) {
				this.senditback=callback;
			}else {
				this.senditback=new FileBuilder.FilingInfoDelegate(this.BogusFeedback);
			}
			fiToBuild=fi;
			// An edit file is reused only for history filings whose edit file still exists on
			// disk.
			bool useEditFile=fiToBuild.FromHistory && File.Exists(fiToBuild.EditFile);
			OutputName=null;
			if(fiToBuild.AdvancedMode) {
				try {
					Syvetix.GSUtils.Logger.WriteToLog("Attempting to produce file from advanced mode to "+fiToBuild.OutputDirectory);
					OutputName=fiToBuild.OutputDirectory+produceFromAdvancedMode(useEditFile);
				} catch(Exception e) {
					Syvetix.GSUtils.Logger.WriteToLog(e,"Error running Advanced Mode.");
					throw new Syvetix.GSUtils.UserFriendlyException("An error occurred building your electronic file from Advanced Mode.",e);
				}
			} else {
				try {
					Syvetix.GSUtils.Logger.WriteToLog("Attempting to have intdll build normal file to "+fiToBuild.OutputDirectory);
					// The normal build uses the first option's spec. The advanced path below uses
					// the selected option's spec.
					fiToBuild.OutputFile=fiToBuild.OutputDirectory+intdll.ProduceMM(BuildKey,"FormsLite",fiToBuild.InputXML,fiToBuild.EFileOptions[0].SpecID,fiToBuild.OutputDirectory,"log.tmp",null);
					OutputName=fiToBuild.OutputFileName;
				} catch(Exception e) {
					Syvetix.GSUtils.Logger.WriteToLog(e,"Error building magnetic media file for specid #"+fiToBuild.EFileOptions[0].SpecID+".");
					throw new Syvetix.GSUtils.UserFriendlyException("An error occurred building your electronic file.",e);
				}
			}
		}
		/// <summary>
		/// Maps each phase onto a slice of 0–100: 0–4, 4–10, 10–40, 40–65, 65–95 and 95–100.
		/// Example: Merging Data at 50 of 100 ticks reports 10+50*30/100 = 25. Total must be
		/// non-zero; unknown phases report nothing.
		/// </summary>
		private void IntDllFeedback(string phase, long ticks, long total) {
			switch(phase) {
				case "Initializing":                    
				senditback((int)(ticks*(4)/total),100);
					break;
				case "Downloading":
					senditback((int)(4+ticks*(6)/total),100);
					break;
				case "Merging Data":
					senditback((int)(10+ticks*(30)/total),100);
					break;
				case "Performing Calculations on Data":
					senditback((int)(40+ticks*(25)/total),100);
					break;
				case "Extracting Data":
					senditback((int)(65+ticks*(30)/total),100);

					break;
				case "Cleaning Up":
					senditback((int)(95+ticks*(5)/total),100);

					break;
			}
		}
		private void BogusFeedback(int ticks,int total) {
			
		}
		private string produceFromAdvancedMode(bool useEditFile) {
			string whichFile=(useEditFile?fiToBuild.EditFile:fiToBuild.OutputDirectory+"merged.mgd");

			// A fresh start writes merged.mgd from the input XML. A reopened edit file is edited
			// in place.
			if (!useEditFile) {//if we're starting fresh, then we have ONE file added. make it merged just like Advanced Mode does.
				try {
					using (System.IO.FileStream fs = new System.IO.FileStream(whichFile, System.IO.FileMode.Create))
					{
						byte[] b=intdll.ProduceMerged(AdvModeKey,AdvModeCompany,fiToBuild.InputXML,fiToBuild.OutputDirectory,fiToBuild.SelectedEFileOption.SpecID,new SyveTix.ProgressDelegate(this.IntDllFeedback));
						fs.Write(b,0,b.Length);
					}
				} catch(Exception e) {
					Syvetix.GSUtils.Logger.WriteToLog(e,"Error writing out merged file for advanced mode.");
					throw new Exception("An error occurred creating the necessary temporary files in order to allow you to edit your data.",e);
				}
			}
				
			
			Editor ed=null;
			try {
				ed = new Editor(whichFile, fiToBuild.RegistrationInfo.RegistrationKey, fiToBuild.RegistrationInfo.CompanyName, new TotalDelegate(retotalDelegate), Color.LemonChiffon, Color.PowderBlue, Color.FromKnownColor(KnownColor.Control), Color.Black);
				ed.ShowDialog();
			} catch (System.Runtime.InteropServices.COMException comex) {
				if (comex.Message.ToUpper().IndexOf("NOT REGISTERED")!=-1) {
					//try to re-register
					try {
						string gscCoreDir=Syvetix.GSUtils.GeneralProperties.GSCCorePath;
						// A trailing backslash is added so the OCX file name can be appended.
						if (gscCoreDir!=null && !gscCoreDir.Trim().EndsWith("\\")) {
							gscCoreDir=gscCoreDir.Trim()+"\\";
						}
						// regsvr32 runs silently from whichever folder holds the OCX, checking the
						// core path before the system directory.
						ProcessStartInfo psi=new ProcessStartInfo("regsvr32","/s msflxgrd.ocx");
						psi.WorkingDirectory=File.Exists(gscCoreDir+"msflxgrd.ocx")?gscCoreDir:File.Exists(Environment.SystemDirectory+"\\msflxgrd.ocx")?Environment.SystemDirectory:null;
						if (psi.WorkingDirectory==null) {
							throw new Exception("Unable to register the file msflxgrd.ocx.  The file could not be found.");
						}
						Process.Start(psi);
					} catch(Exception e) {
						Syvetix.GSUtils.Logger.WriteToLog("Could not manually register OCX.",e);
						// If registration cannot be started, the original COM error is rethrown,
						// not the registration error.
						throw comex;
					}
					//if you can, then try to re-show the editor.
					try {
						ed.ShowDialog();
					} catch(Exception e) {
						Syvetix.GSUtils.Logger.WriteToLog(e,"Error using the Advanced Mode Editor after registering OCX.");
						throw new Exception("An error occurred while using the Advanced Mode Editor.",e);
					}
				} else {
					Syvetix.GSUtils.Logger.WriteToLog(comex,"Error using the Advanced Mode Editor.");
					throw new Exception("An error occurred while using the Advanced Mode Editor.",comex);
				}
			} catch (Exception e) {
				Syvetix.GSUtils.Logger.WriteToLog(e,"Error using the Advanced Mode Editor.");
				throw new Exception("An error occurred while using the Advanced Mode Editor.",e);
			}
			try {
				//Check to see if that file is encoded:
				byte[] tester=new byte[2];
				using (FileStream fs=new FileStream(whichFile,FileMode.Open)) {
					fs.Read(tester,0,2);
				}
				if (tester[0]!=0x3c) {//if it's encoded:
					System.IO.File.Move(whichFile,whichFile+".enc");
					try {
						SyveTix.Utils.Decrypt64(whichFile+".enc",AdvModeKey,whichFile);
						System.IO.File.Delete(whichFile+".enc");
					} catch (Exception e) {
						// A decrypt failure is only logged, and processing continues.
						Syvetix.GSUtils.Logger.WriteToLog(e,"Trouble decrypting advanced mode file.");
					}
				}
				// The data is re-totaled once more after the editor closes, so extraction sees
				// totals for the final edits.
				retotalDelegate(whichFile,AdvModeCompany,AdvModeKey);
				byte[] b=System.IO.File.ReadAllBytes(whichFile);
				//EXTRACT TO FILE
				return intdll.Extract(b,fiToBuild.RegistrationInfo.CompanyName,AdvModeKey,fiToBuild.OutputDirectory,"log.tmp",new SyveTix.ProgressDelegate(IntDllFeedback));
			} catch(Exception e) {
				Syvetix.GSUtils.Logger.WriteToLog(e,"Error re-totaling data from Advanced Mode.");
				throw new Exception("An error occurred re-totaling edits made using the Advanced Mode Editor.",e);
			}
		}
		/// <summary>
		/// Re-totals first with this filing's company and the advanced-mode key, then with the
		/// caller's company and key. The result overwrites the file.
		/// </summary>
		private void retotalDelegate(string filename,string company,string regkey) {
			byte[] b=null;
			//READ A MERGED FILE
			try {
				using (System.IO.FileStream fs=new System.IO.FileStream(filename,System.IO.FileMode.Open)) {
					b=new byte[fs.Length];
					fs.Read(b,0,(int)fs.Length);
				}
			} catch(Exception e) {
				Syvetix.GSUtils.Logger.WriteToLog(e,"Error reading merged file from Advanced Mode.");
				throw new Exception("An error occurred reading the temporary files necessary to allow you to edit your data.",e);
			}
			
			//WRITE BACK AFTER RETOTALLING
			try {			
				b=intdll.ReTotal(b,fiToBuild.RegistrationInfo.CompanyName,AdvModeKey,fiToBuild.OutputDirectory);
			} catch (Exception e){
				Syvetix.GSUtils.Logger.WriteToLog("Advanced mode had a error retotalling; going to try with other company info.",e);
				try {
					b=intdll.ReTotal(b,company,regkey,fiToBuild.OutputDirectory);
				}
					catch (Exception e1) {
					Syvetix.GSUtils.Logger.WriteToLog(e1,"Error re-totaling data from Advanced Mode.");
					throw new Exception("An error occurred re-totaling edits made using the Advanced Mode Editor.",e);
				}
				
			}
			try {
				// FileMode.Create truncates first, so a failed write leaves the previous contents
				// gone.
				using (System.IO.FileStream fs=new System.IO.FileStream(filename,System.IO.FileMode.Create)) {
					fs.Write(b,0,b.Length);
				}
			} catch(Exception e) {
				Syvetix.GSUtils.Logger.WriteToLog(e,"Error saving updated merged file from the Advanced Mode Editor.");
				throw new Exception("An error occurred saving the current user edits to disk.",e);
			}
		}
	}
}
