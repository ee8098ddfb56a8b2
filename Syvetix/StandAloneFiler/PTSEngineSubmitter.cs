using System;
using Syvetix.Registration;
using Syvetix.WizardControl;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// What the payroll tax engine's submission shows and records: the built return's folder and
	/// its atlas, and whether the user made the filing (filingComplete) and pressed Finish.
	/// </summary>
	[Serializable]
	public class PTSEngineSubmitterWizardState : SubmitterWizardState
	{
		public string type;
		public string jur;
		public string dataDir;
		public string submissiontype;
		public string atlasEFileID;
		public string returnName;
		public string agencyName;
		public DateTime repDate;
		public bool filingComplete;
		public bool clickedFinish;
	}

	/// <summary>
	/// Submits a return that the payroll tax engine built: its one page is InstructionsWithSubmit,
	/// which the factory shows first.
	/// </summary>
	public class PTSEngineSubmitter : ISubmitter
	{
		private readonly PTSEngineSubmitterWizardState state = new PTSEngineSubmitterWizardState();

		public PTSEngineSubmitter(string type, string jur, DateTime repDate, RegistrationInfo ri, string dataDir, string submissionType, int atlasID, string returnName, string agencyName)
		{
			state.type = type;
			state.jur = jur;
			state.repDate = repDate;
			state.RegistrationInfo = ri;
			state.dataDir = dataDir;
			state.submissiontype = submissionType;
			state.atlasEFileID = atlasID.ToString();
			state.returnName = returnName;
			state.agencyName = agencyName;
		}

		public WizardState GetState()
		{
			return state;
		}

		public bool IsSupported(EFileOption efo)
		{
			return false;
		}

		public WizardPage GetNext(string id)
		{
			return null;
		}
	}
}
