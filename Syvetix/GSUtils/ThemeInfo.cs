namespace Syvetix.GSUtils
{
	/// <summary>
	/// The names a reseller's install shows in place of the maker's.
	/// </summary>
	public class ThemeInfo
	{
		public string ProductName { get; set; }
		public string CompanyName { get; set; }
		public string SupportName { get; set; }
		public string SupportContact { get; set; }
		/// <summary>The image shown in the wizards' corner; null or empty for none.</summary>
		public string ThumbnailLocation { get; set; }
		/// <summary>The image behind the wizards' top bar; null or empty for none.</summary>
		public string BackgroundImage { get; set; }
	}
}
