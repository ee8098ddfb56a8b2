/*
 * Drives the page order of the stand-alone filing wizard, reading its StandAloneFilerWizardState
 * through GetState. GetFirst picks the opening page, and GetNext maps the id of the page just
 * finished to the next cached page. ShouldSeeEVSOption decides whether the SSN verification pages
 * (SSNVOption, SSNVerify, SSNGenResults, SSNDetResults) are offered before FileListing.
 * WriteEmpsToExcel turns employee verification results into a spreadsheet through SqlUtils.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syvetix.GSUtils;
using Syvetix.WizardControl;
using Syvetix.WizardControl.WizardFactories;
using Syvetix.WizardControl.WizardPages;
using Syvetix.WizardPages;
using System.Data;
using System.Xml.XPath;
using Syvetix.IntDll;
using Syvetix.Submitter;
using Syvetix.StandAloneFiler.Reports;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using System.Data.SqlClient;
using Syvetix.Reports;
using Syvetix.Registration;

namespace Syvetix.StandAloneFiler
{
	public class StandAloneFilerFactory : StateSavingBaseFactory
	{
		/// <summary>
		/// Expects every element of emps to be a WSBriefObdefenEmployee; any other type throws
		/// inside the loop, which is logged and shown, and the rows added so far are still written.
		/// </summary>
		public static void WriteEmpsToExcel(ArrayList emps, string name, string desc)
		{
			string filename = null;

			DataTable dt = new DataTable();
			try
			{

				// Columns are filled by position, so this order must match the order of values in
				// each row array below.
				dt.Columns.Add("PROBLEM");
				dt.Columns.Add("Employee ID");
				dt.Columns.Add("SSN");
				dt.Columns.Add("Last Name");
				dt.Columns.Add("First Name");
				dt.Columns.Add("Birthdate");
				dt.Columns.Add("Gender");

				foreach(com.syvetix.www2.WSBriefObdefenEmployee em in emps)
				{
					// BirthDate goes through ToShortDateString, so its format follows the current
					// culture; IsMale false is written as "Female".
					dt.Rows.Add(
						new object[]{
										GetProblemFromEnum(em.errCode),
										em.EmployeeID,
										em.SSN,
										em.LastName,
										em.FirstName, 
										em.BirthDate.ToShortDateString(),
										em.IsMale ? "Male" : "Female"
						}
						);
				
				}
			}
			catch(Exception e)
			{
				Logger.WriteToLog(e, "Error while creating " + name + " report from SSNV");
				VisualUtils.ShowError("An error occurred while creating a report.  Please ensure that you have sufficient permissions and try again.  If the error persists, contact support.", "Unable to Create Report");
			}

			try
			{
				// This runs even when building the table failed, so a partial or empty table is
				// still written; filename is passed as null, and failures here are only logged,
				// with no message shown.
				SqlUtils.WriteTableToExcel(dt, filename, name, desc);
			}
			catch(Exception e)
			{
				Logger.WriteToLog("Error while creating excel file.", e);
			}
		}

		/// <summary>
		/// Gives the text for the PROBLEM column; any value not listed falls through to "Unknown
		/// error".
		/// </summary>
		private static string GetProblemFromEnum(SSAVerificationResults vr)
		{
			switch(vr)
			{
				case SSAVerificationResults.DOBAndGenderIncorrect:
					return "Both DOB and Gender are Incorrect";
				case SSAVerificationResults.DOBIncorrect:
					return "Date of Birth is Incorrect";
				case SSAVerificationResults.GenderIncorrect:
					return "Gender is Incorrect";
				case SSAVerificationResults.NameIncorrect:
					return "Name and SSN do not match";
				case SSAVerificationResults.SSNInvalid:
					return "Invalid SSN";
				case SSAVerificationResults.UnknownMismatch:
					return "Record does not match";
				default:
					return "Unknown error";
			}
		}

		public StandAloneFilerFactory() : base(typeof(StandAloneFilerWizardState))
		{
		}

		/// <summary>
		/// Checks run in order and return false at the first failure, so the web call at the end is
		/// reached only for a registered, non-blocked flow with at least one qualifying filing.
		/// overrideFormsBlock skips only the FromForm check, and any exception also yields false.
		/// </summary>
		public bool ShouldSeeEVSOption(bool overrideFormsBlock)
		{
			try
			{
				StandAloneFilerWizardState saWizState = (StandAloneFilerWizardState) GetState();

				//Don't show during batch flow or add-ons
				if (saWizState.FromForm && !overrideFormsBlock)
					return false;

				if (saWizState.NeverAskAgain)
					return false;

				if (saWizState.RegistrationInfo == null)
					return false;

				//Only show EVS if we are submitting Quarterly
				
				if(saWizState.FilingInfos.Count <= 0)
					return false;

				//Loop through all recordsets and see if any of them are quarterly payments
				bool foundQuarterlyPayment = false;

				foreach(FilingInfo fi in saWizState.FilingInfos)
				{
					// Matching is exact and case-sensitive: a filing of "W2" sets the flag, while
					// "w2" or "941" does not.
					switch(fi.TaxType)
					{
						case "Suta":
						case "W2":
						case "401K":
						case "NewHire":
						case "LocalW2":
							foundQuarterlyPayment = true;
							break;
					}
				}

				if(!foundQuarterlyPayment)
					return false;

				//Look at the reg to get the parent id, determine if we should wait in line or not
				bool eligible = StandAloneFiler.peldaRel.RequestSSNVerificationPermission(StandAloneFilerFactory.FactoryWebKey, saWizState.RegistrationInfo.ParentCompanyID);

				return eligible;
			}
			catch(Exception e)
			{
				Logger.WriteToLog(e, "error while determining if i can show the SSN pages.");
			}

			return false;
		}
		#region Implementation - WizardFactory

		public override WizardPage GetFirst() 
		{
			StandAloneFilerWizardState saWizState = (StandAloneFilerWizardState) GetState();

			//Check if we're starting up new wizard
			if(saWizState.NewWizard)
				return GetCachedPage("ProcessingBuild");

			// Passes false, so a wizard started from a form opens on FileListing rather than the
			// SSN verification option.
			if(ShouldSeeEVSOption(false))
			{
				return new SSNVOption();
			}

			return new FileListing();			
		}
		
		public override WizardPage GetNext(string id) 
		{
			StandAloneFilerWizardState saWizState = (StandAloneFilerWizardState) GetState();
			WizardPage p = null;

			try
			{
			
				//NEW WIZARD
				if(	saWizState.NewWizard)
				{
					switch(id)
					{
						case "ProcessingBuild": p = GetCachedPage("ViewTotalsOrErrors"); break;
						case "ViewTotalsOrErrors": p = null; break;
					}
				}

				switch(id)
				{
					case "SSNVOption":
						if(saWizState.DefaultVerificationChoice)
							p = GetCachedPage("SSNVerify");
						else
							p = GetCachedPage("FileListing");
						break;
					case "SSNVerify":
						p = GetCachedPage("SSNGenResults");
						break;
					case "SSNGenResults":
						// BeforePersist resets willPay to false, so a persisted state leads here
						// to FileListing.
						if(saWizState.willPay)
							p = GetCachedPage("SSNDetResults");
						else
							p = GetCachedPage("FileListing");
						break;
					case "SSNDetResults":
						p = GetCachedPage("FileListing");
						break;
					case "FileListing":
						p = GetCachedPage("FileSubmission");
						break;
					case "FileSubmission":
						p = null;
						break;
				}							

			}
			catch(Exception e)
			{
				Logger.WriteToLog(e, "Unexpected Error in StandAloneFiler GetNext implementation");
			}

			// Unknown ids and any caught exception leave p null, the same value returned after
			// FileSubmission.
			return p;
		}


		#endregion

		/// <summary>
		/// Static and not readonly; sent with the parent company id when asking for SSN
		/// verification permission.
		/// </summary>
		public static string FactoryWebKey = "YOUR_WEB_KEY";



	}
}
