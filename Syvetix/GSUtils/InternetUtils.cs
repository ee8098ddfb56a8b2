using System.Net;

namespace Syvetix.GSUtils
{
	public class InternetUtils
	{
		/// <summary>
		/// Points web requests at the proxy saved under the Syvetix registry key (ProxyAddress,
		/// with ProxyUser and ProxyPassword when it needs a login); with none saved, the system's
		/// own proxy settings stay.
		/// </summary>
		public static void LoadProxy()
		{
			string address = GeneralProperties.SyvetixRegistryKey.GetValue("ProxyAddress") as string;
			if (string.IsNullOrEmpty(address))
			{
				return;
			}
			WebProxy proxy = new WebProxy(address, true);
			string user = GeneralProperties.SyvetixRegistryKey.GetValue("ProxyUser") as string;
			if (!string.IsNullOrEmpty(user))
			{
				proxy.Credentials = new NetworkCredential(user, GeneralProperties.SyvetixRegistryKey.GetValue("ProxyPassword") as string);
			}
			WebRequest.DefaultWebProxy = proxy;
			Logger.WriteToLog("Using the proxy " + address);
		}
	}
}
