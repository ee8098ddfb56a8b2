namespace Syvetix.GSUtils
{
	/// <summary>
	/// A filing's jurisdiction and type (the e-file wizard's JurisdictionAbbr, TaxType and
	/// SubType) in the names of the filing calendar: US, US-CA, CA (Canada), US-PA-...; and
	/// AnnualWithholding, Withholding, Unemployment, NewHire, 1099-MISC....
	/// </summary>
	public class JurType
	{
		public JurType(string jurisdictionAbbr, string taxType, string subType)
		{
			AtlasJurisdiction = jurisdictionAbbr == "CAN" ? "CA" : jurisdictionAbbr != null && jurisdictionAbbr.Length == 2 && jurisdictionAbbr != "US" ? "US-" + jurisdictionAbbr : jurisdictionAbbr;
			switch (taxType)
			{
				case "W2":
					AtlasType = "AnnualWithholding";
					break;
				case "LocalW2":
					AtlasType = subType != null && subType.ToLower().Contains("annual") ? "AnnualWithholding" : "Withholding";
					break;
				case "Suta":
					AtlasType = "Unemployment";
					break;
				case "1099":
					AtlasType = "1099-" + subType;
					break;
				default:
					AtlasType = taxType;
					break;
			}
		}

		public string AtlasJurisdiction { get; private set; }
		public string AtlasType { get; private set; }
	}
}
