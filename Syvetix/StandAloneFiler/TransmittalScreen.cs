using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// The transmittal that goes with a mailed filing, filled from its input XML: the employer,
	/// its identification number and address, and the number of employees the media holds. There
	/// is a form (HaveForm) when the input XML names a company.
	/// </summary>
	public class TransmittalScreen : Form
	{
		private readonly TextBox text = new TextBox();

		public TransmittalScreen(int specID, string inputXml)
		{
			XElement company = File.Exists(inputXml) ? XElement.Load(inputXml).Descendants("Company").FirstOrDefault() : null;
			HaveForm = company != null;
			text.Multiline = true;
			text.ReadOnly = true;
			text.Dock = DockStyle.Fill;
			text.Font = new Font(FontFamily.GenericMonospace, 10F);
			Controls.Add(text);
			ClientSize = new Size(480, 320);
			Text = "Transmittal Form";
			if (HaveForm)
			{
				Func<string, string> value = name => (string)company.Elements(name).Attributes("Value").FirstOrDefault() ?? "";
				text.Text = string.Join(Environment.NewLine, new string[] {
					"TRANSMITTAL OF WAGE REPORT (spec " + specID + ")", "",
					"Employer:   " + value("CompanyName"),
					"EIN:        " + value("EIN"),
					"Address:    " + value("cAddress1"),
					"            " + value("cCity") + " " + value("cState") + " " + value("cZip"),
					"Employees:  " + company.Elements("Employee").Count(),
					"Contact:    " + value("ContactName") + "  " + value("ContactPhone") });
			}
		}

		public bool HaveForm { get; private set; }
	}
}
