namespace Syvetix
{
	/// <summary>
	/// The period a filing wizard files for.
	/// </summary>
	public enum FilingTypes
	{
		Yearly,
		Quarterly,
		Monthly,
		DateRange
	}
}
