using System;

namespace Syvetix.WizardControl.WizardFactories
{
	/// <summary>
	/// A factory whose one state is of the given type: the state saved at the end of the last
	/// wizard when there is one (and the type has Persist set), else a new instance.
	/// </summary>
	public abstract class StateSavingBaseFactory : BaseWizardFactory
	{
		private readonly Type stateType;
		private WizardState state;

		protected StateSavingBaseFactory(Type stateType)
		{
			if (stateType == null || !typeof(WizardState).IsAssignableFrom(stateType))
			{
				throw new ArgumentException("The state type must derive from WizardState.", "stateType");
			}
			this.stateType = stateType;
		}

		public override WizardState GetState()
		{
			if (state == null)
			{
				state = WizardStateStore.Load(stateType) ?? (WizardState)Activator.CreateInstance(stateType);
			}
			return state;
		}
	}
}
