/*
 * Wizard page where the user picks one media format for submitting the e-file. Each setup refills
 * a drop-down with every distinct format from the filing's options and rebuilds a format-to-option
 * table. The selection handler looks the chosen text up in that table and writes the option and
 * format into the shared wizard state that later pages read.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Syvetix.WizardControl;
using Syvetix.StandAloneFiler;


namespace Syvetix.Diskette
{
	/// <summary>
	/// Summary description for ChooseMedia.
	/// </summary>
	public class ChooseMedia : WizardControl.WizardPage
	{
		private System.Windows.Forms.Label labIntro;
		/// <summary>
		/// Maps each format string to the first EFileOption with that format; the combo items are
		/// these same keys.
		/// </summary>
		private System.Collections.Hashtable lookup;
		private System.Windows.Forms.ComboBox comboMedia;
		private DisktetteSubmitterWizState ws;

		public ChooseMedia()
		{
			InitializeComponent();
			lookup = new Hashtable();
		}

		public override string WizGetHelp()
		{
			return "ChooseMedia";
		}

		public override void WizSetupPage(NavigationDirection nd)
		{
			ws= (DisktetteSubmitterWizState)this.State;
			labIntro.Text = "The " +  ws.FilingInfo.JurisdictionName + " government will accept your e-file submission on multiple types of media (diskette, CD, etc.).  Use the drop down box below to select your preferred method and press the next button to continue.";
			// Both are cleared on each visit, so moving Back and then forward again does not
			// append duplicate entries.
			comboMedia.Items.Clear();
			lookup.Clear();
			if(ws.FilingInfo.EFileOptions!=null)
			{
				foreach(EFileOption efo in ws.FilingInfo.EFileOptions)
				{
					// Only the first option of each format is kept, so the combo never lists a
					// format twice.
					if(!lookup.Contains(efo.Format))
					{
						comboMedia.Items.Add(efo.Format);
						lookup.Add(efo.Format,efo);
					}
				}
			}
			// Setting the index raises SelectedIndexChanged, which stores the option in the wizard
			// state. This gives a default even if the user never touches the list.
			if(comboMedia.Items.Count>0)comboMedia.SelectedIndex = 0;
			base.WizSetupPage (nd);
		}		

		private void InitializeComponent()
		{
			this.labIntro = new System.Windows.Forms.Label();
			this.comboMedia = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// labIntro
			// 
			this.labIntro.Location = new System.Drawing.Point(8, 8);
			this.labIntro.Name = "labIntro";
			this.labIntro.Size = new System.Drawing.Size(472, 72);
			this.labIntro.TabIndex = 0;
			this.labIntro.Text = "Diskette Filing Here";
			// 
			// comboMedia
			// 
			this.comboMedia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboMedia.Location = new System.Drawing.Point(16, 88);
			this.comboMedia.Name = "comboMedia";
			this.comboMedia.Size = new System.Drawing.Size(128, 21);
			this.comboMedia.TabIndex = 1;
			this.comboMedia.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// ChooseMedia
			// 
			this.Controls.Add(this.comboMedia);
			this.Controls.Add(this.labIntro);
			this.Name = "ChooseMedia";
			this.WizDescription = "Pick the type of media you wish to use to submit your e-file.";
			this.WizTitle = "Choose Media";
			this.ResumeLayout(false);

		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.ws = (DisktetteSubmitterWizState)base.State;
			// The selected item is a key of lookup, so two "CD" options always resolve to the
			// first one added.
			ws.FilingInfo.SelectedEFileOption = (EFileOption)lookup[comboMedia.SelectedItem.ToString()];
			ws.mediatype = comboMedia.Text;
			}
	}
}
