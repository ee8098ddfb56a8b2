/*
 * Builds a wizard page that lists the transmittal forms to be mailed with the E-File.
 * TransForm.WizSetupPage disposes the previous TransControl children, then adds one per
 * TransmittalFormInfo in the wizard state. Each control gets the shared ws.ts screen (which may be
 * null), the spec ID and the input XML. A TransControl shows the form's name, its description and
 * its web links, which open in iexplore. When the screen reports HaveForm, it also shows a
 * "Partially Completed Form" link that opens the TransmittalScreen dialog. A control disposes the
 * screen only if it created that screen itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syvetix.WizardControl;
using Syvetix.WizardControl.Pages;

using Syvetix.StandAloneFiler;

namespace Syvetix.Diskette
{
	public class TransControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label labName;
		private System.Windows.Forms.LinkLabel linkSite;
		private System.Windows.Forms.Label labDesc;
		private TransmittalScreen ts;
        private System.Windows.Forms.LinkLabel linkGreen;
		/// <summary>
		/// True only when the constructor built its own TransmittalScreen. Dispose checks it, so a
		/// screen shared through the wizard state is not disposed by every control that shows it.
		/// </summary>
		private bool ownsScreen;

		private System.ComponentModel.Container components;

		public TransControl(TransmittalFormInfo tfi, TransmittalScreen newts, int SpecID, string InputXML)
		{
			InitializeComponent();
			this.ts = newts;
			this.labName.Text = tfi.Name;
			this.labDesc.Text = tfi.Description;
			// A null or blank Link hides linkSite, and LinkName is then never read.
			if(tfi.Link != null && tfi.Link.Trim() != String.Empty)
			{
				// Link and LinkName are parallel '~'-separated lists, and LinkName needs at least
				// as many entries as Link. For example, "u1~u2" with "Form A~" gives "Form A" and
				// "Official Form".
				string[] links = tfi.Link.Split(new char[]{'~'});
				string[] linknames = tfi.LinkName.Split(new char[]{'~'});

				// Clearing both the text and the link collection drops the designer placeholder
				// "linkSite" and its default link, so only the parsed entries remain clickable.
				this.linkSite.Text = String.Empty;
				this.linkSite.Links.Clear();
				for(int i = 0; i < links.Length; i++)
				{
					// Blank entries are skipped, so they add no empty lines.
					if(links[i] != null && links[i].Trim() != string.Empty)
					{
						// Each link area starts where the text ended and covers only the name, not
						// the CRLF. After "Form A\r\n", the next area starts at 8.
						int insertpoint = this.linkSite.Text.Length;
						if(linknames[i] == null || linknames[i].Trim() == String.Empty)
						{
							linknames[i] = "Official Form";
						}
						this.linkSite.Text += linknames[i] + "\r\n";
						this.linkSite.Links.Add(insertpoint, linknames[i].Length, links[i]);
					}
				}

				this.linkSite.Visible = true;
			}
			else
			{
				this.linkSite.Visible = false;
			}
            // When the state has no shared screen, each control builds its own from SpecID and
            // InputXML.
            if (ts == null)
            {
                ts = new TransmittalScreen(SpecID, InputXML);
                ownsScreen = true;
            }
            if (ts.HaveForm)
            {
                this.linkGreen.Visible = true;
                this.linkGreen.Text = "Partially Completed Form";
                // The designer's LinkArea (42, 45) only fits the placeholder sentence, so the area
                // is reset to span the whole new 24-character text.
                this.linkGreen.LinkArea = new System.Windows.Forms.LinkArea(0, this.linkGreen.Text.Length);
            }
            else
            {
                this.linkGreen.Visible = false;
            }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// A screen passed in from the wizard state is left alone here, because other
				// controls and the page's own link may still use it.
				if (ownsScreen && ts != null)
				{
					ts.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labName = new System.Windows.Forms.Label();
            this.linkSite = new System.Windows.Forms.LinkLabel();
            this.labDesc = new System.Windows.Forms.Label();
            this.linkGreen = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // labName
            // 
            this.labName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labName.Location = new System.Drawing.Point(8, 0);
            this.labName.Name = "labName";
            this.labName.Size = new System.Drawing.Size(456, 40);
            this.labName.TabIndex = 0;
            this.labName.Text = "labName";
            // 
            // linkSite
            // 
            this.linkSite.Location = new System.Drawing.Point(8, 80);
            this.linkSite.Name = "linkSite";
            this.linkSite.Size = new System.Drawing.Size(456, 40);
            this.linkSite.TabIndex = 1;
            this.linkSite.TabStop = true;
            this.linkSite.Text = "linkSite";
            this.linkSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSite_LinkClicked);
            // 
            // labDesc
            // 
            this.labDesc.Location = new System.Drawing.Point(8, 40);
            this.labDesc.Name = "labDesc";
            this.labDesc.Size = new System.Drawing.Size(456, 40);
            this.labDesc.TabIndex = 2;
            this.labDesc.Text = "labDesc";
            // 
            // linkGreen
            // 
            this.linkGreen.LinkArea = new System.Windows.Forms.LinkArea(42, 45);
            this.linkGreen.Location = new System.Drawing.Point(8, 120);
            this.linkGreen.Name = "linkGreen";
            this.linkGreen.Size = new System.Drawing.Size(240, 23);
            this.linkGreen.TabIndex = 4;
            this.linkGreen.TabStop = true;
            this.linkGreen.Text = "To use an online verson of the form click here.";
            this.linkGreen.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkGreen_LinkClicked);
            // 
            // TransControl
            // 
            this.Controls.Add(this.linkGreen);
            this.Controls.Add(this.labDesc);
            this.Controls.Add(this.linkSite);
            this.Controls.Add(this.labName);
            this.Name = "TransControl";
            this.Size = new System.Drawing.Size(472, 144);
            this.ResumeLayout(false);

		}
		#endregion

		private void linkSite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// LinkData holds the URL for the clicked entry. Launch failures are ignored.
				System.Diagnostics.Process.Start("iexplore", e.Link.LinkData.ToString());
			}
			catch
			{}
		}

		private void linkGreen_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Opens the screen as a modal dialog, so the page waits until the user closes it.
			this.ts.ShowDialog();
		}
	}
    /// <summary>
    /// Wizard page that stacks one TransControl per transmittal form in a scrolling panel.
    /// </summary>
    public class TransForm : WizardPage
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labDesc;
		private System.Windows.Forms.LinkLabel linkSite;
		private System.Windows.Forms.Label labName;
		private System.Windows.Forms.Label litGreen;
		private System.Windows.Forms.LinkLabel linkGreen;
		private System.Windows.Forms.Panel pTransForms;
		private DisktetteSubmitterWizState ws;

		public TransForm()
		{
			InitializeComponent();
		}

		public override void WizSetupPage(Syvetix.WizardControl.NavigationDirection nd)
		{
			this.ws = (DisktetteSubmitterWizState)this.State;

			this.SuspendLayout();	
			// Disposing a child control removes it from the panel's Controls collection, so index
			// 0 always holds the next one and the loop ends when the panel is empty. Without the
			// dispose, revisiting the page would stack new controls over the old ones.
			while(this.pTransForms.Controls.Count > 0)
			{
				this.pTransForms.Controls[0].Dispose();
			}
			for(int i = 0; i < this.ws.FilingInfo.TransmittalFormInfos.Count; i++)
			{
				TransmittalFormInfo tfi = (TransmittalFormInfo)this.ws.FilingInfo.TransmittalFormInfos[i];
				// Every control gets the same ws.ts. When ws.ts is null, each control creates and
				// owns its own screen.
				TransControl tc = new TransControl(tfi, this.ws.ts, this.ws.FilingInfo.SelectedEFileOption.SpecID,this.ws.FilingInfo.InputXML);
				// Each TransControl is 144 pixels tall, so the third one sits at y = 296.
				tc.Location = new Point(8, 144 * i + 8);
				this.pTransForms.Controls.Add(tc);
			}
			this.ResumeLayout();
		}
	
    
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.labDesc = new System.Windows.Forms.Label();
			this.linkSite = new System.Windows.Forms.LinkLabel();
			this.labName = new System.Windows.Forms.Label();
			this.litGreen = new System.Windows.Forms.Label();
			this.linkGreen = new System.Windows.Forms.LinkLabel();
			this.pTransForms = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(480, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "When sending your E-File through the mail, you must also include a form inside your envelope.  Information about this form can be found below.";
			// 
			// labDesc
			// 
			this.labDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labDesc.Location = new System.Drawing.Point(16, 80);
			this.labDesc.Name = "labDesc";
			this.labDesc.Size = new System.Drawing.Size(472, 48);
			this.labDesc.TabIndex = 2;
			// 
			// linkSite
			// 
			this.linkSite.Location = new System.Drawing.Point(16, 128);
			this.linkSite.Name = "linkSite";
			this.linkSite.Size = new System.Drawing.Size(472, 23);
			this.linkSite.TabIndex = 4;
			this.linkSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSite_LinkClicked);
			// 
			// labName
			// 
			this.labName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labName.Location = new System.Drawing.Point(16, 56);
			this.labName.Name = "labName";
			this.labName.Size = new System.Drawing.Size(472, 23);
			this.labName.TabIndex = 1;
			// 
			// litGreen
			// 
			this.litGreen.Location = new System.Drawing.Point(16, 168);
			this.litGreen.Name = "litGreen";
			this.litGreen.Size = new System.Drawing.Size(408, 23);
			this.litGreen.TabIndex = 5;
			this.litGreen.Text = "To work with partially completed version of the form, click below:";
			// 
			// linkGreen
			// 
			this.linkGreen.Location = new System.Drawing.Point(16, 184);
			this.linkGreen.Name = "linkGreen";
			this.linkGreen.Size = new System.Drawing.Size(472, 23);
			this.linkGreen.TabIndex = 6;
			this.linkGreen.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkGreen_LinkClicked);
			// 
			// pTransForms
			// 
			this.pTransForms.AutoScroll = true;
			this.pTransForms.Location = new System.Drawing.Point(8, 40);
			this.pTransForms.Name = "pTransForms";
			this.pTransForms.Size = new System.Drawing.Size(488, 200);
			this.pTransForms.TabIndex = 7;
			// 
			// TransForm
			// 
			this.Controls.Add(this.pTransForms);
			this.Controls.Add(this.linkGreen);
			this.Controls.Add(this.litGreen);
			this.Controls.Add(this.linkSite);
			this.Controls.Add(this.labDesc);
			this.Controls.Add(this.labName);
			this.Controls.Add(this.label1);
			this.Name = "TransForm";
			this.Size = new System.Drawing.Size(504, 280);
			this.WizDescription = "Print out forms that must be included in the envelope along with your E-File";
			this.WizTitle = "Transmittal Forms";
			this.ResumeLayout(false);
		}

	

		private void linkSite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start("iexplore", (string)linkSite.Tag);
			}
			catch
			{}
		}
		private void linkGreen_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.ws.ts.ShowDialog();
		}
	
	}
}
