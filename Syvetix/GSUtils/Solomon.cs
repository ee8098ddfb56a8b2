namespace Syvetix.GSUtils
{
	public class Solomon
	{
		/// <summary>
		/// The folder that the Solomon accounting package loads Syvetix components from, as saved
		/// under the Syvetix registry key; "" when it is not saved.
		/// </summary>
		public static string GetSolomonCompsPath()
		{
			return GeneralProperties.GetInstallPath(@"Solomon") ?? "";
		}
	}
}
