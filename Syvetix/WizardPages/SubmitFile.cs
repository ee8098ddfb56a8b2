/*
 * Sends the built e-file to the service through the PeldaRel client when the user moves forward.
 * WizSetupPage takes the state and describes the send. WizLeavingPage runs Submit only for Next,
 * with a wait cursor, and turns any exception into a logged message that keeps the user on the
 * page. Submit decides whether the send is a test, checks for a repeat or late filing on real
 * sends only, saves the website parameters, uploads the compressed file and records the returned
 * ID. ws is set in WizSetupPage, which must therefore run before the page is left.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

using Syvetix.GSUtils;
using Syvetix.StandAloneFiler;
using Syvetix.StandAloneFiler.com.syvetix.www2;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// Sends the e-file to the tax service, which submits it to the agency: Next uploads it
	/// (after the repeat and deadline check) and keeps the EFileID the service answers.
	/// </summary>
	public class SubmitFile : WizardPage
	{
		private InternetSubmitterWizardState ws;
		private System.Windows.Forms.Label lbInfo;

		public SubmitFile()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lbInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbInfo
			// 
			this.lbInfo.Location = new System.Drawing.Point(8, 8);
			this.lbInfo.Name = "lbInfo";
			this.lbInfo.Size = new System.Drawing.Size(480, 96);
			this.lbInfo.TabIndex = 0;
			// 
			// SubmitFile
			// 
			this.Controls.Add(this.lbInfo);
			this.Name = "SubmitFile";
			this.Size = new System.Drawing.Size(500, 375);
			this.StateName = "InternetSubmitterWizardState";
			this.WizDescription = "Your electronic file is ready to be sent.";
			this.WizTitle = "Submit Your File";
			this.ResumeLayout(false);
		}
		#endregion

		public override string WizGetHelp()
		{
			return "GenericSubmit";
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			// ws is set here rather than in WizLoadState, so Submit relies on the page having been
			// set up.
			ws = (InternetSubmitterWizardState)State;
			lbInfo.Text = "Click 'Next' to send your " + ws.FilingInfo.Name + " file (" + Path.GetFileName(ws.FilingInfo.OutputFileName) +
				") to " + GeneralProperties.GlobalThemeInfo.CompanyName + ", who will submit it for you" + (ws.SendTest ? " as a test." : ".") +
				"  The confirmation goes to " + ws.FilingInfo.ContactInfo.Email + ".";
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			// Back and other moves leave the page without sending anything.
			if (nd != NavigationDirection.Next)
			{
				return true;
			}
			try
			{
				Cursor = Cursors.WaitCursor;
				// Submit returns false when the repeat and deadline check refuses the send, which
				// also keeps the user on this page.
				return Submit();
			}
			catch (Exception ex)
			{
				Logger.WriteToLog(ex, "Error submitting the electronic file.");
				MessageBox.Show("Unable to submit your electronic file: " + ex.Message, "Error Submitting File", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Returning false keeps the wizard on this page so the user can try again.
				return false;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private bool Submit()
		{
			PeldaRel server = new PeldaRel();
			string key = ws.RegistrationInfo.RegistrationKey;
			EFileInfo efi = SubmitterUtils.FillEInfo(ws.FilingInfo, ws.RegistrationInfo);
			// The send is a test if the user asked for one or if DoTestSubmission says so for this
			// registration; a test skips the deadline check below.
			efi.SendTest = ws.SendTest || SubmitterUtils.DoTestSubmission(GeneralProperties.AtParks, ws.RegistrationInfo.ParentCompanyID, key);
			if (!efi.SendTest)
			{
				DateTime deadline = server.GetEfileDeadline(key, ws.FilingInfo.RepDate, ws.FilingInfo.JurisdictionAbbr, ws.FilingInfo.TaxType, ws.FilingInfo.SubType);
				// The deadline comes from the server for this filing's date, jurisdiction and tax
				// type. A false result stops before anything is saved or uploaded.
				if (!SubmitterUtils.CheckRepeatAndPastDue(efi, ws.FilingInfo, ws.RegistrationInfo, deadline))
				{
					return false;
				}
			}
			// The values the agency's website asks for are kept for the next filing.
			if (ws.WebAutomaterParams != null && ws.waParameterXML != null)
			{
				XElement parameters = new XElement("Parameters");
				foreach (WebAutomater.Parameter p in ws.waAllParms)
				{
					// Every parameter except @Filename is saved, and a missing value is written as
					// an empty string.
					if (p.Variable != "@Filename")
					{
						parameters.Add(new XElement("Parameter", new XAttribute("Variable", p.Variable), new XAttribute("Value", ws.WebAutomaterParams[p.Variable] ?? "")));
					}
				}
				// The file at waParameterXML is replaced as a whole by the new document.
				new XElement("WebAutomater", parameters).Save(ws.waParameterXML);
			}
			efi.ReturnFile = Crypto.CompressFileToBytes(ws.FilingInfo.OutputFileName);
			string error;
			int id = server.UploadSubmission(key, efi.SendTest, efi.CompanyID, efi.CompanyName, efi.ReportingPeriod, efi.TaxType, efi.SubType,
				efi.ContactName, efi.ContactEmail, efi.ContactPhone, efi.ReturnFile,
				GeneralProperties.GlobalThemeInfo.CompanyName, GeneralProperties.GlobalThemeInfo.SupportName, out error);
			// The service reports failure through error rather than by throwing. A non-empty error
			// becomes a UserFriendlyException, which WizLeavingPage logs and shows.
			if (!string.IsNullOrEmpty(error))
			{
				throw new UserFriendlyException(error);
			}
			// The state is changed only after a successful upload, so a failed send leaves the
			// earlier values in place.
			ws.SendTest = efi.SendTest;
			ws.PerformAutomaticUpload = true;
			// The returned ID is kept both in the state and in FilingInfo.
			ws.EFileID = ws.FilingInfo.EFileID = id.ToString();
			return true;
		}
	}
}
