namespace Syvetix.EFP.Common
{
	/// <summary>
	/// A tax type in a jurisdiction ("US-SC", "US-PA-Berkheimer"), and the jurisdiction's name as
	/// the instructions show it.
	/// </summary>
	public class TypeJur
	{
		public string Type;
		public string Jurisdiction;

		public TypeJur(string type, string jurisdiction)
		{
			Type = type;
			Jurisdiction = jurisdiction;
		}

		public string JurisdictionName
		{
			get { return Jurisdiction != null && Jurisdiction.StartsWith("US-") ? Jurisdiction.Substring(3) : Jurisdiction; }
		}
	}
}
