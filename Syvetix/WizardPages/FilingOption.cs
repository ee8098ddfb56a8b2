/*
 * Builds the list of submission methods at run time from the EFileOptions in the shared wizard
 * state, one radio button plus a description label per distinct, non-blank format. Each radio
 * button keeps its EFileOption in Tag, which is how WizLeavingPage writes the user's choice back
 * to SelectedEFileOption. Setup first disposes every existing child control, so re-entering the
 * page rebuilds the list instead of adding to it. It then re-checks the previously chosen option,
 * or the first one when nothing was chosen yet.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syvetix.StandAloneFiler;
using Syvetix.WizardControl;

namespace Syvetix.WizardPages
{
	public class FilingOption : Syvetix.WizardControl.WizardPage
    {
        InternetSubmitterWizardState ws;

		private System.ComponentModel.Container components = null;

		public FilingOption()
		{
            //初始化UI组件
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.Name = "FilingOption";
            this.Size = new System.Drawing.Size(500, 375);
            this.WizDescription = "Please select a submission method below.";
            this.WizTitle = "Submission Methods";
        }
		#endregion

		public override string WizGetHelp()
		{
			return "ManAuto";
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
            //传入共享数据状态
            ws = (InternetSubmitterWizardState)this.State;

            //动态创建所有submission options
            const int xIndent = 10;
			const int yIndent = 10;
			// Disposing a child also removes it from Controls, so index 0 holds the next remaining
			// control and the loop ends when the collection is empty.
			while (this.Controls.Count > 0)
			{
				this.Controls[0].Dispose();
			}
			int curY = yIndent;
			// Used only as a set of format strings already shown; a repeated format keeps the
			// first option that had it.
			Hashtable formats = new Hashtable();
			foreach (EFileOption opt in ws.FilingInfo.EFileOptions)
			{
				string format = opt.Format;
				string desc = opt.Description;
				if (format != null && format.Trim().Length > 0 && !formats.Contains(format))
				{
					formats.Add(format, null);						

					// When an automatic option is reopened from history with an EFileID already
					// present, its caption and description are replaced, but Tag still holds the
					// same option.
					if (opt != null && opt.Format.ToUpper().IndexOf("AUTO") != -1 && ws.FilingInfo.FromHistory && ws.FilingInfo.EFileID != null && ws.FilingInfo.EFileID.Trim().Length > 0)
					{
						format = "Check E-File Status";
						desc = "Choose this option if you previously selected Automatic Internet Submission to have Syvetix E-File your data and you wich to check the status of that submission.";
					}

					RadioButton rb = new RadioButton();
					rb.Location = new Point(xIndent, curY);
					rb.Size = new Size(this.Width - (2 * xIndent), 24);
					curY += rb.Size.Height;
					rb.Text = format;
					rb.Tag = opt;
					rb.FlatStyle = FlatStyle.System;
					this.Controls.Add(rb);

					Label l = new Label();
					l.Location = new Point(3 * xIndent, curY);
					l.Size = new Size(this.Width - (4 * xIndent), 40);
					l.Text = desc;
					this.Controls.Add(l);					
					curY += l.Size.Height;
					curY += yIndent;

					// Each option takes 24 + 40 + 10 pixels, so with two options curY goes 10, 84,
					// 158 and the page height becomes 168.
					this.Size = new Size(this.Size.Width, curY + yIndent);
				}
			}

            //默认选择一个submission option
            foreach (Control ctrl in this.Controls)
            {
                RadioButton rb = ctrl as RadioButton;
                if (rb != null)
                {
                    // Tags are compared by reference; if the selected option matches no button,
                    // nothing is checked.
                    if (ws.FilingInfo.SelectedEFileOption != null && (object)ws.FilingInfo.SelectedEFileOption != rb.Tag)//未选择则默认第一项
                        continue;
                    rb.Checked = true;
                    break;
                }
            }
        }

		public override bool WizLeavingPage(NavigationDirection nd)
		{
            //更新共享数据
			foreach (Control ctrl in this.Controls)
			{
				RadioButton rb = ctrl as RadioButton;
				if (rb != null && rb.Checked)
				{
					// If no button is checked, the earlier selection is left as it was.
					ws.FilingInfo.SelectedEFileOption = (EFileOption)rb.Tag;
					break;
				}
			}
			return true;
		}
	}
}
