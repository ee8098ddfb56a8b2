/*
 * Builds one input control for each wizard parameter the user must supply, and copies the typed
 * values back into the shared wizard state when the user leaves. WizSetupPage rebuilds the
 * controls from state.waAllParms on every visit. WizLeavingPage relies on that list, writes the
 * values, and blocks navigation until every value is filled in.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syvetix.GSUtils;

using Syvetix.WizardControl;
using Syvetix.StandAloneFiler;

namespace Syvetix.WizardPages{
	/// <summary>
	/// Summary description for LoginInfoSUTA.
	/// </summary>
	public class LoginInfoSUTA : WizardPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Holds the LoginParameter controls from the most recent WizSetupPage call, in display
		/// order. It is null until the first setup.
		/// </summary>
		private ArrayList paramControls;
		
		
		public LoginInfoSUTA()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			InternetSubmitterWizardState state = (InternetSubmitterWizardState)State;
			// Controls left from an earlier visit are disposed first, so that revisiting the page
			// does not add a second set.
			if(paramControls != null)
			{
				foreach(LoginParameter old in paramControls)
				{
					old.Dispose();
				}
			}
			paramControls = new ArrayList(state.waAllParms.Count);
			SuspendLayout();
			for(int i = 0, j = 0; i < state.waAllParms.Count; i++)
			{
				WebAutomater.Parameter p = (WebAutomater.Parameter)state.waAllParms[i];
				// Parameters named "@Filename" and parameters already in waXmlParms get no
				// control.
				if(p.Variable != "@Filename" && state.waXmlParms.IndexOf(p) == -1)
				{
					LoginParameter cp = new LoginParameter(p.Description, p.Variable, false);
					paramControls.Add(cp);
					// j counts only the controls that are shown, so skipped parameters leave no
					// gap. With a control height of 24, the rows sit at y = 20, 52 and 84.
					cp.Location = new Point(8, 20 + (8 + cp.Size.Height) * j);
					Controls.Add(cp);
					j++;
				}
			}
			ResumeLayout();
			base.WizSetupPage (nd);
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			try
			{
				InternetSubmitterWizardState state = (InternetSubmitterWizardState)State;
				int filledIn = 0;
				for(int i = 0; i < paramControls.Count; i++)
				{
					LoginParameter lp =
						(LoginParameter)paramControls[i];
					if(lp.Value != null && lp.Value != string.Empty)filledIn++;
					// The value is stored even when it is empty, so state is written before the
					// completeness check runs.
					state.WebAutomaterParams[lp.Parameter] = lp.Value;
				}
				if(filledIn < paramControls.Count)
				{
					MessageBox.Show("You must fill in all information on this page before continuing.", "Missing Login Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				return base.WizLeavingPage (nd);
			}
			catch(Exception ex)
			{
				// Any failure is rethrown inside a user-facing message, with the original
				// exception as the inner exception.
				throw new GSUtils.UserFriendlyException("An error has occured in the wizard.  If the problem persists contact Support.", ex);
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScroll = true;
			this.Name = "LoginInfoSUTA";
			this.Size = new System.Drawing.Size(496, 232);
			this.WizDescription = "To automatically upload your file we need to collect some information from you that will be needed to upload your file.";
			this.WizTitle = "Automatic Upload Information";
		}
		#endregion
	}
}
