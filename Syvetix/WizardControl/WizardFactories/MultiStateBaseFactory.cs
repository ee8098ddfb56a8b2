using System.Collections.Generic;

namespace Syvetix.WizardControl.WizardFactories
{
	/// <summary>
	/// A factory with a main state and others, for wizards that also show pages of other
	/// wizards: each page gets the state its StateName names, else the main state.
	/// </summary>
	public abstract class MultiStateBaseFactory : BaseWizardFactory
	{
		private readonly WizardState main;
		private readonly WizardState[] others;

		protected MultiStateBaseFactory(WizardState main, WizardState[] others)
		{
			this.main = main;
			this.others = others ?? new WizardState[0];
		}

		public override WizardState GetState()
		{
			return main;
		}

		public override WizardState[] GetStates()
		{
			List<WizardState> states = new List<WizardState>();
			states.Add(main);
			foreach (WizardState other in others)
			{
				if (other != null)
				{
					states.Add(other);
				}
			}
			return states.ToArray();
		}
	}
}
