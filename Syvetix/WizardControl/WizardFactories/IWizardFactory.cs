namespace Syvetix.WizardControl.WizardFactories
{
	/// <summary>
	/// Gives a WizardControl its pages and their state.
	/// </summary>
	public interface IWizardFactory
	{
		WizardState GetState();

		WizardPage GetFirst();

		/// <summary>
		/// The page after the page with this id (its class name); null ends the wizard.
		/// </summary>
		WizardPage GetNext(string currentPageId);
	}
}
