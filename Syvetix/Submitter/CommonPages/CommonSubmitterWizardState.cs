using System;
using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;

namespace Syvetix.Submitter.CommonPages
{
	/// <summary>
	/// What every submitter's pages share: the filing being submitted.
	/// </summary>
	[Serializable]
	public class CommonSubmitterWizardState : WizardState
	{
		public FilingInfo FilingInfo;
	}
}
