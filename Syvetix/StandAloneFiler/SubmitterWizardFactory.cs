/*
 * Picks and drives the module that submits an electronic filing, acting as the wizard factory
 * behind the submission wizard. The first constructor builds one instance of each ISubmitter type
 * found in this assembly. The second stores raw filing parameters and sets newSubmitter, which
 * switches GetFirst and GetNext to the PTS engine path. GetNext picks a submitter (isub) when it
 * first sees a matching page id, copies the filing and registration data into that submitter's
 * state, installs that state as the factory state, and then hands paging over to the submitter.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

using GSUtil=Syvetix.GSUtils;
using WC=Syvetix.WizardControl;
using WizPages=Syvetix.WizardPages;
using Registration=Syvetix.Registration;

namespace Syvetix.StandAloneFiler
{
	public class SubmitterWizardFactory : WC.WizardFactories.DefaultWizardFactory
	{
		#region Private
		/// <summary>
		/// Copy of the factory's current state, replaced each time a submitter's state is
		/// installed. After the second constructor it stays null until GetFirst runs, so both
		/// status methods return false until then.
		/// </summary>
		private SubmitterWizardState ws;
		/// <summary>
		/// Candidate submitters in the order GetTypes returned their types. Only the first
		/// constructor fills this list.
		/// </summary>
		private ArrayList submitters;
		/// <summary>
		/// The chosen submitter. It is set at most once per factory and reused by every later
		/// GetNext call.
		/// </summary>
		private ISubmitter isub=null;
		#endregion
		#region Public
		/// <summary>
		/// Filing parameters that GetFirst and GetNext pass on to the PTS engine state and to
		/// PTSEngineSubmitter. They are read only when newSubmitter is true.
		/// </summary>
		public string type="";
		public string jur="";
		public string datadir="";
		public string submissionType="";
		public int atlasID=-1;
		public string returnName="";
		public string agencyName="";
		public bool newSubmitter=false;
		public Registration.RegistrationInfo ri=null;
		public DateTime repDate;
		
		private WizPages.FilingOption fo = new Syvetix.WizardPages.FilingOption();
		#endregion

		/// <summary>
		/// A type qualifies when its full name contains Submitter but not PTSEngine and it
		/// implements ISubmitter; each one is created through its parameterless constructor. If any
		/// creation fails, the whole factory throws a user-facing exception, so a single failing
		/// submitter stops the others from loading.
		/// </summary>
		public SubmitterWizardFactory(FilingInfo fi,Registration.RegistrationInfo ri) : base(new SubmitterWizardState())
		{
			submitters = new ArrayList();

			string currentObjectType = string.Empty;
			try
			{
				Type[] types = Assembly.GetExecutingAssembly().GetTypes();
				
				foreach (Type t in types)
				{
					currentObjectType = t.FullName;
					if ((t.FullName.IndexOf("Submitter")!=-1)&&(t.GetInterface(typeof(ISubmitter).FullName, true)!=null) && !t.FullName.Contains("PTSEngine"))
					{
						submitters.Add(Activator.CreateInstance(t));
					}
				}
			}
			catch (Exception initException)
			{
				// When the failure comes from a submitter constructor, Activator wraps it in a
				// TargetInvocationException, so the Data entries of the inner exception carry that
				// constructor's details.
				string msg = "Error while trying to capture all available submitters.  " +
					"Failed Creating Instance " + currentObjectType + ".\r\n";
				if (initException.InnerException != null)
				{
					foreach (object o in initException.InnerException.Data.Keys)
					{
						msg = msg + "\tError Data Key: " + o.ToString() +
							" Value: " + initException.InnerException.Data[o].ToString() + "\r\n";
					}
				}
				GSUtil.Logger.WriteToLog(initException, msg);
				throw new GSUtil.UserFriendlyException("The " +
					GSUtil.GeneralProperties.GlobalThemeInfo.ProductName +
					" was unable to load any modules capable of submitting your electronic file.  Please contact " +
					GSUtil.GeneralProperties.GlobalThemeInfo.SupportName + " for assistance.");
			}

			// The base constructor created this state object; it is read back through the
			// interface so that the filing and registration data can be attached for
			// ViewFilingInfo and for the submitter search in GetNext.
			this.ws = (SubmitterWizardState)((WC.WizardFactories.IWizardFactory)this).GetState();
			this.ws.FilingInfo = fi;
			this.ws.RegistrationInfo=ri;
		}

		public SubmitterWizardFactory(string type, string jur, string datadir, Registration.RegistrationInfo ri, DateTime repDate, string submissionType, int atlasID, string returnName, string agencyName) : base(new SubmitterWizardState())
		{
			newSubmitter=true;
			this.type=type;
			this.jur=jur;
			this.datadir=datadir;
			this.ri=ri;
			this.repDate=repDate;
			this.submissionType=submissionType;
			this.atlasID=atlasID;
			this.returnName=returnName;
			this.agencyName=agencyName;
		}

		/// <summary>
		/// In PTS mode this builds a fresh PTSEngineSubmitterWizardState from the stored fields and
		/// opens on InstructionsWithSubmit. Otherwise the wizard opens on ViewFilingInfo, using the
		/// state prepared by the first constructor.
		/// </summary>
		public override WC.WizardPage GetFirst()
		{
			if (newSubmitter)
			{
				//IF A IPTS IS DOING THE SUBMARATION THEN WE SUBMIT FROM
				//ONE OF OUR PTShandling MODULES
				PTSEngineSubmitterWizardState state=new PTSEngineSubmitterWizardState();
				state.type=this.type;
				state.jur=this.jur;
				state.dataDir=this.datadir;
				state.RegistrationInfo=this.ri;
				state.repDate=this.repDate;
				state.submissiontype=this.submissionType;
				// The state keeps the id as text, so the default of -1 becomes "-1".
				state.atlasEFileID=this.atlasID.ToString();
				state.returnName=this.returnName;
				state.agencyName=this.agencyName;
				// The page reads the factory's state, and the statuses read ws.
				this.SetState(state);
				this.ws=state;
				return (new WizPages.InstructionsWithSubmit(state));
			}
			return (new WizPages.ViewFilingInfo());
		}

		/// <summary>
		/// True only when the current state is the PTS engine state and that state reports the
		/// filing as complete.
		/// </summary>
		public bool GetSubmissionStatus()
		{
			return ((this.ws is PTSEngineSubmitterWizardState) && (this.ws as PTSEngineSubmitterWizardState).filingComplete);
		}

		public bool GetClickedFinishedStatus()
		{
			return ((this.ws is PTSEngineSubmitterWizardState) && (this.ws as PTSEngineSubmitterWizardState).clickedFinish);
		}

		/// <summary>
		/// Ids are matched ignoring case and surrounding spaces, so " viewFilingInfo " selects the
		/// VIEWFILINGINFO branch. Every id except CHECKSTATUS is finally answered by isub.GetNext,
		/// so an earlier VIEWFILINGINFO or INSTRUCTIONSWITHSUBMIT step must have set isub;
		/// otherwise that call throws. Any exception, including the user-facing ones thrown below,
		/// ends in the catch at the bottom, which logs it, shows a generic message and returns
		/// null.
		/// </summary>
		public override WC.WizardPage GetNext(string id)
		{
			WC.WizardPage page=null;
			PTSEngineSubmitterWizardState ptess;
			SubmitterWizardState sws;

			try
			{
				if (id == null || id.Trim() == string.Empty)
				{
					MessageBox.Show("Unable to display the next page of the Submission Wizard because a valid PageID was not specified.  The wizard will now exit.",
						"Error Display Next Page", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return null;
				}
				//THEN WE ARE INSTANTIATING A NEW OBJECT THAT WILL HANDLE AN IPTS SUBMITTER
				if(this.newSubmitter)
				{
					switch(id.Trim().ToUpper())
					{
						// Creates the PTSEngineSubmitter on the first visit only. Its state is
						// then installed as both the factory state and ws, so the status methods
						// read its flags. After this break, no case in the second switch matches
						// this id, and control passes to isub.GetNext.
						case "INSTRUCTIONSWITHSUBMIT":
							//WE INSTANTIATE THE SUBMITTERS CODERIVED OBJECT
							if(this.isub==null)
							{
								try
								{
									this.isub = new PTSEngineSubmitter(this.type,this.jur,this.repDate,this.ri,this.datadir,this.submissionType,this.atlasID,this.returnName,this.agencyName);
								}
								catch(Exception ex)
								{
									GSUtil.Logger.WriteToLog(ex,"Error checking submitters to see if they support my efileoption.");
								}
								if (this.isub==null)
								{
									throw new GSUtil.UserFriendlyException("The " +
										GSUtil.GeneralProperties.GlobalThemeInfo.ProductName +
										" was unable to find a module capable of submitting your electronic file.  Please contact " +
										GSUtil.GeneralProperties.GlobalThemeInfo.SupportName + " for assistance.");
								}
							}
							//SETTING REF TO MY OBJECT
							ptess=(PTSEngineSubmitterWizardState)this.isub.GetState();
							//SETTING STATE
							this.SetState(ptess);									
							//ALSO SET MY OBJECT
							this.ws=ptess;
							break;
					}
				}
				
				//IF WE ARE DEALING WITH A FILESUBMITTER THAT DOES ALL ITS BUSINESS IN MEMORY OR
				//A PTS FILER THEN CHOOSE IT FIRST
				switch (id.Trim().ToUpper())
				{
					// Takes the first submitter whose IsSupported accepts the selected e-file
					// option. If IsSupported throws, the search stops at that point. In PTS mode
					// isub already exists, so the search is skipped and only the data copy below
					// runs.
					case "VIEWFILINGINFO":
						//CHECK TO SEE IF THE ISUB HAS ALREADY BEEN INSTANTITATED(WHEN EFILING)
						if(this.isub ==null)
						{
							try
							{
								//CHOOSE A FILER WITH YOUR STATE
								foreach (ISubmitter isubmitter in this.submitters)
								{
									if(isubmitter.IsSupported(this.ws.FilingInfo.SelectedEFileOption))
									{
										GSUtil.Logger.WriteToLog("Using Special Submitter:"+isubmitter.ToString());
										this.isub=isubmitter;
										break;
									}
								}
							}
							catch(Exception ex)
							{
								GSUtil.Logger.WriteToLog(ex,"Error checking submitters to see if they support my efileoption.");
							}
							if (this.isub==null)
							{
								throw new GSUtil.UserFriendlyException("The " +
									GSUtil.GeneralProperties.GlobalThemeInfo.ProductName +
									" was unable to find a module capable of submitting your electronic file.  Please contact " +
									GSUtil.GeneralProperties.GlobalThemeInfo.SupportName + " for assistance.");
							}
						}
						sws=(SubmitterWizardState)this.isub.GetState();
						// Gives the submitter's state the same filing and registration data the
						// current state holds, so its pages work on the same filing.
						sws.FilingInfo=ws.FilingInfo;
						sws.RegistrationInfo=ws.RegistrationInfo;
						this.SetState(sws);									
						ws=sws;
						break;


					// Returns no page for this id, without asking the submitter.
					case "CHECKSTATUS":
						return null;
				}				
				
				// If the existing filer does not support the pages below, make the wrapper handle it.
				if (page != null)
					return page;
				else 
					return isub.GetNext(id);
			}
			catch (Exception e)
			{
				GSUtil.Logger.WriteToLog(e,"Error getting next page of Submitter.");
				MessageBox.Show("The Submission Wizard has encountered a problem.  Please, quit " +
					"the wizard and try again.  If the problem persists contact " +
					GSUtil.GeneralProperties.GlobalThemeInfo.SupportName + " at " +
					GSUtil.GeneralProperties.GlobalThemeInfo.SupportContact, "Error Getting Next Wizard Page",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return null;
			}
		}
	}
}
