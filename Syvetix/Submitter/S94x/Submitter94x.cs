using System;
using System.IO;
using Syvetix.StandAloneFiler;
using Syvetix.Submitter.CommonPages;
using Syvetix.WizardControl;
using XMLIntegration.Form94xServiceSpace;

namespace Syvetix.Submitter.S94x
{
	/// <summary>
	/// Submits a 941 or 940 over the internet: automatically (the companies' name control codes,
	/// the upload, its status), or by hand after the agency's instructions.
	/// </summary>
	public class Submitter94x : ISubmitter
	{
		private readonly Submitter94xWizardState wizardState = new Submitter94xWizardState();

		public WizardState GetState()
		{
			return wizardState;
		}

		public bool IsSupported(EFileOption efo)
		{
			if (efo == null || efo.Format == null || efo.TaxType == null || efo.TaxType.IndexOf("94") == -1)
			{
				return false;
			}
			string format = efo.Format.ToUpper().Trim();
			return format.IndexOf("E-FILE") != -1 || format.StartsWith("WEBSITE UPLOAD");
		}

		public WizardPage GetNext(string id)
		{
			FilingInfo fi = wizardState.FilingInfo;
			switch (id.Trim().ToUpper())
			{
				case "VIEWFILINGINFO":
					if (fi.SelectedEFileOption.Format.ToUpper().IndexOf("AUTO") == -1)
					{
						return new Syvetix.Submitter.CommonPages.Instructions(fi.SelectedEFileOption, fi);
					}
					return new NCC();
				case "NCC":
					// A return built by the Form 94x service has no e-file here until the service
					// writes it from the snapshot.
					if (Path.GetFileName(fi.OutputFileName) == string.Empty)
					{
						Form94xWebService service = new Form94xWebService();
						const string key = "YOUR_SERVICE_KEY";
						int formType = fi.SubType == "940" ? 5 : 12;
						int snapshot = service.GetExistingFilingSnapshotID(key, wizardState.RegistrationInfo.ParentCompanyID, wizardState.RegistrationInfo.TheirID, formType, fi.RepDate);
						File.WriteAllText(fi.OutputDirectory + fi.SubType + ".xml", service.GetXMLFromFilingSnapshot(key, snapshot,
							wizardState.RegistrationInfo.ParentCompanyID, wizardState.RegistrationInfo.TheirID, formType, fi.RepDate));
						fi.OutputFileName = fi.OutputDirectory + fi.SubType + ".xml";
					}
					return new GenericSubmit();
				case "GENERICSUBMIT":
					return new Status();
			}
			return null;
		}
	}

	/// <summary>
	/// The 94x submitter's state: the filing and the registration it is submitted under.
	/// </summary>
	[Serializable]
	public class Submitter94xWizardState : SubmitterWizardState
	{
	}
}
