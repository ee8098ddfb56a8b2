namespace Syvetix.WizardControl.WizardFactories
{
	/// <summary>
	/// A factory with one state that it is given and that may be replaced while the wizard runs.
	/// </summary>
	public abstract class DefaultWizardFactory : BaseWizardFactory
	{
		private WizardState state;

		protected DefaultWizardFactory(WizardState state)
		{
			this.state = state;
		}

		public override WizardState GetState()
		{
			return state;
		}

		/// <summary>
		/// Replaces the state; pages shown from now on get the new one.
		/// </summary>
		public void SetState(WizardState state)
		{
			this.state = state;
		}
	}
}
