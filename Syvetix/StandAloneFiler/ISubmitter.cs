using System;
using Syvetix.Submitter.CommonPages;
using Syvetix.WizardControl;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// Submits a built filing: the submission wizard (SubmitterWizardFactory) asks each submitter
	/// whether it supports the filing's e-file option and takes its pages from the first that does.
	/// </summary>
	public interface ISubmitter
	{
		WizardState GetState();
		bool IsSupported(EFileOption efo);
		WizardPage GetNext(string id);
	}

	/// <summary>
	/// A submitter's state: the filing and the registration it is submitted under.
	/// </summary>
	[Serializable]
	public class SubmitterWizardState : CommonSubmitterWizardState
	{
	}
}
