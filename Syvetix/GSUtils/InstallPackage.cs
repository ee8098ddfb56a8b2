using System;

namespace Syvetix.GSUtils
{
	/// <summary>
	/// One installed accounting-package component of a product: its folder and version.
	/// </summary>
	public class InstallPackage
	{
		public string Path { get; set; }
		public Version Version { get; set; }

		public string LongString
		{
			get
			{
				return "version " + Version + " at " + Path;
			}
		}
	}
}
