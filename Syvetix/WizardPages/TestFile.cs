/*
 * Lets the test registration choose whether the file goes as a test submission; the box starts
 * checked. ws is taken in WizSetupPage, and the answer is written to SendTest when the page is
 * left in any direction.
 */
using System;
using System.Windows.Forms;

using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	/// <summary>
	/// Shown to the test registration only: whether the file goes as a test submission.
	/// </summary>
	public class TestFile : WizardPage
	{
		private InternetSubmitterWizardState ws;
		private System.Windows.Forms.CheckBox chkSendTest;

		public TestFile()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.chkSendTest = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// chkSendTest
			// 
			this.chkSendTest.Checked = true;
			this.chkSendTest.Location = new System.Drawing.Point(8, 8);
			this.chkSendTest.Name = "chkSendTest";
			this.chkSendTest.Size = new System.Drawing.Size(480, 24);
			this.chkSendTest.TabIndex = 0;
			this.chkSendTest.Text = "Send this file as a test submission";
			// 
			// TestFile
			// 
			this.Controls.Add(this.chkSendTest);
			this.Name = "TestFile";
			this.Size = new System.Drawing.Size(500, 375);
			this.StateName = "InternetSubmitterWizardState";
			this.WizDescription = "A test submission is checked by the agency but not filed.";
			this.WizTitle = "Test Submission";
			this.ResumeLayout(false);
		}
		#endregion

		public override void WizSetupPage(NavigationDirection nd)
		{
			ws = (InternetSubmitterWizardState)State;
		}

		public override bool WizLeavingPage(NavigationDirection nd)
		{
			ws.SendTest = chkSendTest.Checked;
			return true;
		}
	}
}
