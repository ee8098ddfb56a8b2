/*
 * Opens a text file for hand editing in a monospace box. Save writes the box back over the file,
 * calls the retotal delegate, and closes the form with OK; Cancel closes it without writing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// Recomputes a file's totals after it was edited.
	/// </summary>
	public delegate void TotalDelegate(string file, string company, string key);

	/// <summary>
	/// Advanced mode's editor of a file to be built: the user corrects the data by hand and
	/// saves it, and the totals are computed again.
	/// </summary>
	public class Editor : Form
	{
		private readonly string file;
		private readonly string company;
		private readonly string key;
		private readonly TotalDelegate retotal;
		private TextBox text;
		private Button save;
		private Button cancel;

		public Editor(string file, string key, string company, TotalDelegate retotal, Color backColor, Color alternateColor, Color controlColor, Color textColor)
		{
			this.file = file;
			this.key = key;
			this.company = company;
			this.retotal = retotal;
			this.text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, BackColor = backColor, ForeColor = textColor, Font = new Font(FontFamily.GenericMonospace, 9F) };
			this.save = new Button { Text = "Save", Dock = DockStyle.Right, BackColor = controlColor };
			this.cancel = new Button { Text = "Cancel", Dock = DockStyle.Right, BackColor = controlColor, DialogResult = DialogResult.Cancel };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28, BackColor = alternateColor };
			buttons.Controls.Add(this.save);
			buttons.Controls.Add(this.cancel);
			this.save.Click += new EventHandler(this.save_Click);
			this.Controls.Add(this.text);
			// The text box goes in before the panel so that the panel docks first and the filled
			// box takes the remaining space.
			this.Controls.Add(buttons);
			this.CancelButton = this.cancel;
			this.ClientSize = new Size(640, 480);
			this.Text = "Edit " + Path.GetFileName(file) + " - " + company;
			// The file is read only once, here; a missing or unreadable file throws from the
			// constructor.
			this.text.Text = File.ReadAllText(file);
		}

		private void save_Click(object sender, EventArgs e)
		{
			File.WriteAllText(file, text.Text);
			if (retotal != null)
			{
				// The delegate takes company before key, the reverse of the constructor's order.
				retotal(file, company, key);
			}
			// Setting DialogResult closes a form shown with ShowDialog and reports OK.
			DialogResult = DialogResult.OK;
		}
	}
}
