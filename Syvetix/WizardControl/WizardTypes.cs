using System;

namespace Syvetix.WizardControl
{
	/// <summary>
	/// Which way the wizard is moving. A page being left by the Back button (or by Cancel) is
	/// told Back; a page shown again by the Back button is set up with Previous; every other
	/// move is Next.
	/// </summary>
	public enum NavigationDirection
	{
		Next,
		Previous,
		Back
	}

	/// <summary>
	/// The buttons of the wizard's button bar. The lower-case names are older spellings of the
	/// same buttons.
	/// </summary>
	public enum WizardButton
	{
		Back,
		Next,
		Help,
		Finish,
		Cancel,
		backButton = Back,
		nextButton = Next,
		cancelButton = Cancel
	}

	/// <summary>
	/// Description shows the header with the page's title and description; Blank leaves the
	/// whole area above the button bar to the page.
	/// </summary>
	public enum WizardPageLayout
	{
		Description,
		Blank
	}

	/// <summary>
	/// Where the header's thumbnail sits: at the right (TopRight) or at the left (Horizontal).
	/// </summary>
	public enum Orientation
	{
		TopRight,
		Horizontal
	}

	public static class WizardButtonSets
	{
		/// <summary>
		/// The standard buttons (Back, Next, Help) plus Finish. A new array on every call.
		/// </summary>
		public static WizardButton[] StandardButtonsWithFinish
		{
			get { return new WizardButton[] { WizardButton.Back, WizardButton.Next, WizardButton.Finish, WizardButton.Help }; }
		}
	}

	/// <summary>
	/// Raised when the wizard ends; lastbutton is the button that ended it (Next, Finish or Cancel).
	/// </summary>
	public delegate void WizardFinishDelegate(object sender, WizardButton lastbutton);

	/// <summary>
	/// Raised by WizardControl.SuccessfulSubmissionCompleted, with the arguments passed to it.
	/// </summary>
	public delegate void SuccessfulSubmissionDelegate(object sender, string atlasJurisdiction, string atlasType,
		DateTime periodBegin, DateTime periodEnd, string submissionType, bool flag);
}

// Named only in using directives of the pages (WizardGeneral is the framework's old name);
// they hold no types.
namespace Syvetix.WizardControl.Pages
{
}

namespace Syvetix.WizardControl.WizardPages
{
}

namespace Syvetix.WizardGeneral
{
}
