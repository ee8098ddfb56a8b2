/*
 * Holds the serializable state shared by the filing wizard pages and StandAloneFilerFactory: the
 * filings to submit, registration details, SSN verification choices and results, and the current
 * return's details. The constructor turns persistence on, and BeforePersist removes the SSN
 * verification results before the base class persists the rest.
 */
using System;
using Syvetix.WizardControl;
using Syvetix.WizardControl.WizardFactories;
using Syvetix.StandAloneFiler;
using System.Collections;
using Syvetix.Registration;

namespace Syvetix.StandAloneFiler
{
	[Serializable]
	public class StandAloneFilerWizardState : WizardState
	{
		//webkey for SA acivities
		public const string WebKey = "YOUR_WEB_KEY";

		//Constants for form 2 export types
		public const int Form2CICSpecID = 355;
		public const int Form2W2EFileSpecID = 356;		
		public const int Form21099CICSpecID = 358;
		public const int Form21099EFileSpecID = 357;
		public const int Form2941EFileSpecID = 404;
		
		//CALLED FROM FORM2W2DLL
		public bool FromForm;

		//Current
		public FilingInfo Current = null;


		public RegistrationInfo RegistrationInfo = null;
		public bool DefaultVerificationChoice;
		public bool NeverAskAgain;
		public object [] OtherSubmissionInfo;

		public ArrayList ssvMinorProblems;
		public ArrayList ssvMajorProblems;
		public int ssvNumberVerified;
		public bool willPay;

		public ArrayList FilingInfos = new ArrayList();
		public ArrayList CompletedFilingInfos = new ArrayList();
		public bool ForReal = true;

		/// <summary>
		/// Marked NonSerialized, so a deserialized state has NewWizard false and follows the normal
		/// page flow.
		/// </summary>
		[NonSerialized]
		public bool NewWizard = false;
		public int AtlasID;
		public string SubmissionType;
		public string Jurisdiction;
		public string Type;
		public string ReturnName;
		public string AgencyName;
		public DateTime DueDate;
		public DateTime ReportingPeriodBeginDate;
		public DateTime ReportingPeriodEndDate;
		public string CompanyName;
		public string XmlFile;
		public bool SuccessfullySubmitted;
		public bool ClickedFinish;

		public StandAloneFilerWizardState() 
		{
			FilingInfos = new ArrayList();
			this.Persist = true;
		}

		public override void BeforePersist()
		{
			//Don't persist SSN employee results
			ssvMinorProblems = null;
			// Only the problem lists and willPay are cleared; ssvNumberVerified and the user's
			// verification choices are still saved.
			ssvMajorProblems = null;
			willPay = false;
			base.BeforePersist ();
		}
	}
}
