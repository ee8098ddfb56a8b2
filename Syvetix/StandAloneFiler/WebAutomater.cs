using System;
using System.Linq;
using System.Xml.Linq;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// The script that uploads a SUTA filing on the agency's website (the tax service's automatic
	/// spec): its parameters are the values the upload needs, each named by a variable
	/// (&lt;Parameter Variable="@UserID" Description="User ID" TestValue=""/&gt;).
	/// </summary>
	public class WebAutomater
	{
		/// <summary>
		/// A value the script needs; parameters are the same when their variables are.
		/// </summary>
		[Serializable]
		public class Parameter
		{
			public string Variable;
			public string Description;
			public string TestValue;

			public Parameter(string variable, string description, string testValue)
			{
				Variable = variable;
				Description = description;
				TestValue = testValue;
			}

			public override bool Equals(object obj)
			{
				Parameter other = obj as Parameter;
				return other != null && other.Variable == Variable;
			}

			public override int GetHashCode()
			{
				return Variable == null ? 0 : Variable.GetHashCode();
			}
		}

		/// <summary>
		/// The parameters of the script file, in its order.
		/// </summary>
		public static Parameter[] GetParameters(string scriptFile)
		{
			return XElement.Load(scriptFile).Descendants("Parameter")
				.Select(p => new Parameter((string)p.Attribute("Variable"), (string)p.Attribute("Description"), (string)p.Attribute("TestValue")))
				.ToArray();
		}
	}
}
