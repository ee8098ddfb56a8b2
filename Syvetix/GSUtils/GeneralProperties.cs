using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Win32;

namespace Syvetix.GSUtils
{
	/// <summary>
	/// Settings shared by every Syvetix product, kept under HKLM\SOFTWARE\Syvetix Software: a
	/// subkey per product with its InstallPath, and the suite-wide values.
	/// </summary>
	public class GeneralProperties
	{
		public static RegistryKey SyvetixRegistryKey
		{
			get
			{
				return Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syvetix Software");
			}
		}

		/// <summary>
		/// True on the maker's own machines, which carry AtParks=1 under the Syvetix key.
		/// </summary>
		public static bool AtParks
		{
			get
			{
				return (SyvetixRegistryKey.GetValue("AtParks") as string) == "1";
			}
		}

		/// <summary>
		/// The InstallPath value of a product's subkey; null when the product is not installed.
		/// </summary>
		public static string GetInstallPath(string product)
		{
			RegistryKey key = SyvetixRegistryKey.OpenSubKey(product);
			return key == null ? null : key.GetValue("InstallPath") as string;
		}

		public static string SolomonHistoryExtensionPath { get { return GetInstallPath("SolomonHistoryExtension"); } }
		public static string GarnishmentClientPath { get { return GetInstallPath("Garnishments"); } }
		public static string PTOClientPath { get { return GetInstallPath("PTO"); } }
		public static string LocalTaxManagerPath { get { return GetInstallPath("LocalTaxManager"); } }
		public static string GSCCorePath { get { return GetInstallPath("SyvetixCenter"); } }
		public static string NewFormsLitePath { get { return GetInstallPath("NewFormsLite"); } }

		/// <summary>
		/// Where the Center keeps each company's filings: the DataPath of its key, else GSDATA in
		/// its folder.
		/// </summary>
		public static string GSCDataDirectory
		{
			get
			{
				RegistryKey key = SyvetixRegistryKey.OpenSubKey("SyvetixCenter");
				string path = key == null ? null : key.GetValue("DataPath") as string;
				return path ?? (GSCCorePath == null ? null : GSCCorePath + @"\GSDATA");
			}
		}

		public static string PTOWebPath
		{
			get
			{
				RegistryKey key = SyvetixRegistryKey.OpenSubKey("PTO");
				return key == null ? null : key.GetValue("WebPath") as string;
			}
		}

		public static string LaborCenterPathAndFile
		{
			get
			{
				string path = GetInstallPath("LaborCenter");
				return path == null ? null : path + @"\LaborCenter.exe";
			}
		}

		/// <summary>
		/// The PTO packages installed into accounting packages: a subkey each under PTO\Packages
		/// with Path and Version.
		/// </summary>
		public static IEnumerable<InstallPackage> PTOPackages
		{
			get
			{
				List<InstallPackage> packages = new List<InstallPackage>();
				RegistryKey key = SyvetixRegistryKey.OpenSubKey(@"PTO\Packages");
				if (key != null)
				{
					foreach (string name in key.GetSubKeyNames())
					{
						RegistryKey package = key.OpenSubKey(name);
						packages.Add(new InstallPackage { Path = package.GetValue("Path") as string, Version = new Version(package.GetValue("Version") as string) });
					}
				}
				return packages;
			}
		}

		public static ThemeInfo GlobalThemeInfo
		{
			get
			{
				RegistryKey key = SyvetixRegistryKey.OpenSubKey("Theme");
				Func<string, string> value = name => key == null ? null : key.GetValue(name) as string;
				return new ThemeInfo
				{
					ProductName = value("ProductName") ?? "Syvetix Center",
					CompanyName = value("CompanyName") ?? "Syvetix Software",
					SupportName = value("SupportName") ?? "Syvetix Software support",
					SupportContact = value("SupportContact"),
					ThumbnailLocation = value("ThumbnailLocation"),
					BackgroundImage = value("BackgroundImage")
				};
			}
		}

		/// <summary>
		/// The text of the first element of that name in the file; "" when there is none.
		/// </summary>
		public static string GetXmlValue(string file, string element)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(file);
			XmlNodeList nodes = doc.GetElementsByTagName(element);
			return nodes.Count == 0 ? "" : nodes[0].InnerText;
		}
	}
}
