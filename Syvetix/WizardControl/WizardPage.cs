using System;
using System.Linq;
using System.Windows.Forms;

namespace Syvetix.WizardControl
{
	/// <summary>
	/// One page of a wizard. Its id, which the factories' GetNext receives, is its class name.
	/// The WizardControl that shows it calls, in order, WizLoadState, WizSetupPage,
	/// WizPerformPageAction and WizPerformDelayedAction (the last two once the page is on
	/// screen), and WizLeavingPage before it moves away.
	/// </summary>
	public class WizardPage : UserControl
	{
		private WizardControl host;
		private string title;
		private string description;
		private WizardButton[] displayButtons;

		public WizardPage()
		{
			Name = GetType().Name;
			// The page's window exists before the page adds and sets up its controls: Mono makes
			// a window early for some of them (a browser when it is made, a text box when it is
			// shown) and keeps it where the page's window then is.
			CreateHandle();
		}

		/// <summary>
		/// The name of the state type (or of one of its base types) that this page expects; when
		/// the factory holds no such state, the page gets the factory's main state.
		/// </summary>
		public string StateName { get; set; }

		public string WizTitle { get { return title; } set { title = value; NotifyHost(); } }
		public string WizDescription { get { return description; } set { description = value; NotifyHost(); } }

		/// <summary>
		/// The buttons shown with this page; null shows the control's DefaultDisplayButtons.
		/// </summary>
		public WizardButton[] DisplayButtons { get { return displayButtons; } set { displayButtons = value; NotifyHost(); } }

		/// <summary>The state given to WizLoadState.</summary>
		public WizardState State { get; private set; }

		/// <summary>
		/// The control that shows (or last showed) this page; null before it is first shown.
		/// </summary>
		public WizardControl WizardControl { get { return host; } }

		public void WizButtonsEnableNext() { SetButton(WizardButton.Next, true); }
		public void WizButtonsDisableNext() { SetButton(WizardButton.Next, false); }
		public void WizButtonsEnablePrev() { SetButton(WizardButton.Back, true); }
		public void WizButtonsDisablePrev() { SetButton(WizardButton.Back, false); }
		public void WizButtonsEnableFinish() { SetButton(WizardButton.Finish, true); }

		public virtual void WizLoadState(WizardState state) { State = state; }
		public virtual void WizSetupPage(NavigationDirection nd) { }

		/// <summary>Return false to stay on the page.</summary>
		public virtual bool WizLeavingPage(NavigationDirection nd) { return true; }

		/// <summary>
		/// The help topic of the page: a file name under the control's HelpPath, ".htm" assumed
		/// when it has no extension.
		/// </summary>
		public virtual string WizGetHelp() { return null; }

		/// <summary>Called once the page is on screen, with the direction it was reached by.</summary>
		public virtual void WizPerformPageAction(NavigationDirection nd) { }

		/// <summary>Called once the page is on screen, after WizPerformPageAction.</summary>
		public virtual void WizPerformDelayedAction() { }

		/// <summary>
		/// A control that joins the page gets its window at once, since the page has one, and Mono
		/// moves into it the windows that its visible controls made before; a hidden one (a browser
		/// makes its window when it is made) is added to it again, which moves its window in.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			TakeInWindows(e.Control);
		}

		private static void TakeInWindows(Control parent)
		{
			foreach (Control child in parent.Controls.Cast<Control>().ToArray())
			{
				if (parent.IsHandleCreated && child.IsHandleCreated && !child.Visible)
				{
					int index = parent.Controls.GetChildIndex(child);
					parent.Controls.Remove(child);
					parent.Controls.Add(child);
					parent.Controls.SetChildIndex(child, index);
				}
				TakeInWindows(child);
			}
		}

		internal void Attach(WizardControl control)
		{
			host = control;
		}

		private void SetButton(WizardButton button, bool enabled)
		{
			if (host != null)
			{
				host.SetButtonEnabled(this, button, enabled);
			}
		}

		private void NotifyHost()
		{
			if (host != null)
			{
				host.PageChanged(this);
			}
		}
	}
}
