using System;
using System.Collections;
using System.Windows.Forms;
using Syvetix;

namespace IIntegration
{
	/// <summary>
	/// A source of payroll data (an accounting package's database, an XML file) that the filing
	/// wizards read into a MagDataSet: Init with the arguments GetArgDescriptions names, then
	/// Extract.
	/// </summary>
	public interface IIntegration
	{
		MagDataSet Extract(ProgressBar curbar, ProgressBar totbar, Label curlab);
		ArrayList GetArgDescriptions();
		string PackNum { get; }
		string name { get; }
		void Init(string[] args);
	}
}

namespace Syvetix
{
	/// <summary>
	/// One argument of an integration's Init: its name, type and what it is.
	/// </summary>
	public class ArgDescription
	{
		public readonly string Name;
		public readonly Type Type;
		public readonly string Description;

		public ArgDescription(string name, Type type, string description)
		{
			Name = name;
			Type = type;
			Description = description;
		}
	}
}
