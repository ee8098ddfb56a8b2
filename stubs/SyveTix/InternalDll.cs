// Stand-in for the maker's native e-file engine (SyveTix.InternalDll), which can't be had. It
// builds in a plain format of its own: the merged file is the payroll XML with a <Totals> element
// added; the e-file has one line per employee, "EMP~id~name=value~..."; log.tmp holds an entry
// (three lines: where, severity~field~text, a separator) for each employee without an SSN;
// tot.tmp holds the totals (employees, and the sum of each numeric value) overall and per company.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SyveTix
{
	public delegate void ProgressDelegate(string phase, long ticks, long total);

	/// <summary>
	/// The engine that builds the filings the EFP engine does not build.
	/// </summary>
	public class InternalDll
	{
		/// <summary>
		/// Builds the e-file of the input XML into outputDir, with the log and totals; answers the
		/// e-file's name.
		/// </summary>
		public string ProduceMM(string key, string product, string inputXml, int specID, string outputDir, string logFile, ProgressDelegate progress)
		{
			byte[] merged = ProduceMerged(key, product, inputXml, outputDir, specID, progress);
			return Extract(merged, product, key, outputDir, logFile, progress);
		}

		/// <summary>
		/// The merged file of the input XML for the spec, with its totals.
		/// </summary>
		public byte[] ProduceMerged(string key, string company, string inputXml, string outputDir, int specID, ProgressDelegate progress)
		{
			Report(progress, "Initializing");
			XElement data = XElement.Load(inputXml);
			data.SetAttributeValue("SpecId", specID);
			Report(progress, "Merging Data");
			return ReTotal(Bytes(data), company, key, outputDir);
		}

		/// <summary>
		/// Computes the merged file's totals again (after it was edited), writes them to tot.tmp in
		/// outputDir and answers the merged file with them.
		/// </summary>
		public byte[] ReTotal(byte[] merged, string company, string key, string outputDir)
		{
			XElement data = XElement.Parse(Encoding.UTF8.GetString(merged));
			data.Elements("Totals").Remove();
			XElement totals = new XElement("Totals");
			AddTotals(totals, "", data.Descendants("Employee"));
			foreach (XElement c in data.Elements("Company"))
			{
				AddTotals(totals, "(" + Value(c, "CompanyName") + ") ", c.Descendants("Employee"));
			}
			data.Add(totals);
			new XDocument(new XElement(totals)).Save(Path.Combine(outputDir, "tot.tmp"));
			return Bytes(data);
		}

		/// <summary>
		/// Writes the merged file's e-file and log into outputDir; answers the e-file's name.
		/// </summary>
		public string Extract(byte[] merged, string company, string key, string outputDir, string logFile, ProgressDelegate progress)
		{
			Report(progress, "Performing Calculations on Data");
			XElement data = XElement.Parse(Encoding.UTF8.GetString(ReTotal(merged, company, key, outputDir)));
			Report(progress, "Extracting Data");
			StringBuilder file = new StringBuilder();
			StringBuilder log = new StringBuilder();
			foreach (XElement c in data.Elements("Company"))
			{
				foreach (XElement e in c.Descendants("Employee"))
				{
					file.AppendLine(string.Join("~", new[] { "EMP", (string)e.Attribute("EmployeeID") }
						.Concat(Values(e).Select(v => v.Item1 + "=" + v.Item2))));
					if (string.IsNullOrEmpty(Value(e, "SSN")))
					{
						log.AppendLine("Company [Name:,CompanyName:" + Value(c, "CompanyName") + ",]~Employee [Name:,EmployeeName:"
							+ Value(e, "FirstName") + " " + Value(e, "LastName") + ",]");
						log.AppendLine("ERROR~SSN~No value or default value");
						log.AppendLine("--");
					}
				}
			}
			string name = "MM" + (string)data.Attribute("SpecId") + ".txt";
			File.WriteAllText(Path.Combine(outputDir, name), file.ToString());
			File.WriteAllText(Path.Combine(outputDir, logFile), log.ToString());
			Report(progress, "Cleaning Up");
			return name;
		}

		private static void AddTotals(XElement totals, string prefix, System.Collections.Generic.IEnumerable<XElement> employees)
		{
			totals.Add(new XElement("Total", new XAttribute("Name", prefix + "Total Employees"), new XAttribute("Value", employees.Count())));
			foreach (var sum in employees.SelectMany(Values).Where(v => IsNumber(v.Item2))
				.GroupBy(v => v.Item1).Select(g => new { g.Key, Sum = g.Sum(v => decimal.Parse(v.Item2, CultureInfo.InvariantCulture)) }))
			{
				totals.Add(new XElement("Total", new XAttribute("Name", prefix + sum.Key), new XAttribute("Value", sum.Sum.ToString(CultureInfo.InvariantCulture))));
			}
		}

		/// <summary>
		/// An employee's values: its children with a Value attribute, those inside a group named
		/// after the group and its first attribute (StateW2.SC.AnnualStateWages).
		/// </summary>
		private static System.Collections.Generic.IEnumerable<Tuple<string, string>> Values(XElement employee)
		{
			return employee.Descendants().Where(d => d.Attribute("Value") != null).Select(d => Tuple.Create(
				d.Parent == employee ? d.Name.LocalName : d.Parent.Name.LocalName + "." + (string)d.Parent.Attributes().FirstOrDefault() + "." + d.Name.LocalName,
				(string)d.Attribute("Value")));
		}

		private static string Value(XElement record, string name)
		{
			XElement e = record.Element(name);
			return e != null ? (string)e.Attribute("Value") : (string)record.Attribute(name);
		}

		private static bool IsNumber(string value)
		{
			decimal d;
			return value.Contains(".") && decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
		}

		private static byte[] Bytes(XElement data)
		{
			return Encoding.UTF8.GetBytes(data.ToString());
		}

		private static void Report(ProgressDelegate progress, string phase)
		{
			if (progress != null)
			{
				progress(phase, 1, 1);
			}
		}
	}
}
