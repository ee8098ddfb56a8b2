using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// Asks for the information that a build found missing, listed in the filing's
	/// completelist.xml as &lt;Field Name=".." Description=".." Value=".."/&gt;; OK writes the
	/// answers back for the next build.
	/// </summary>
	public class CompleteForm : Form
	{
		private readonly string file;
		private readonly XElement list;

		public CompleteForm(string file)
		{
			this.file = file;
			this.list = XElement.Load(file);
			TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
			foreach (XElement field in list.Elements("Field"))
			{
				fields.Controls.Add(new Label { Text = (string)field.Attribute("Description") ?? (string)field.Attribute("Name"), AutoSize = true });
				TextBox answer = new TextBox { Text = (string)field.Attribute("Value"), Width = 240, Tag = field };
				fields.Controls.Add(answer);
			}
			Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			ok.Click += delegate
			{
				foreach (TextBox answer in fields.Controls.OfType<TextBox>())
				{
					((XElement)answer.Tag).SetAttributeValue("Value", answer.Text);
				}
				list.Save(this.file);
			};
			this.Controls.Add(fields);
			this.Controls.Add(ok);
			this.AcceptButton = ok;
			this.ClientSize = new Size(460, 320);
			this.Text = "Complete the Information";
		}

		/// <summary>
		/// True when the list asks for anything.
		/// </summary>
		public bool CanBeShown
		{
			get { return list.Elements("Field").Any(); }
		}
	}
}
