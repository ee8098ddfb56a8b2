namespace Syvetix.GSUtils
{
	/// <summary>
	/// The names a reseller's install shows in place of the maker's.
	/// </summary>
	public class ThemeInfo
	{
		public string ProductName { get; set; }
	}
}
