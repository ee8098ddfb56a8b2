using System;
using System.Collections;
using System.Windows.Forms;

namespace Syvetix.ICenter
{
	/// <summary>
	/// A part that the Center loads: it names itself, takes its start arguments and the registration.
	/// </summary>
	public interface ICenterBase
	{
		string DisplayName { get; }
		void Init(string[] args);
		void SetRegistration(object ri);
		bool SupportsPackage(string ID);
	}

	/// <summary>
	/// The core of an accounting package in the Center: the company it reads, the files it sends
	/// to support and what the updater needs to bring it up to date.
	/// </summary>
	public interface ICenterCore2 : ICenterBase
	{
		string CompanyID { get; }
		string CompanyName { get; }
		int ZipCode { get; }
		string ExtraInformation { get; }
		string PackageDisplayName { get; }
		string ID { get; }
		string UpdateKey { get; }
		string[] SupportedForms { get; }
		DateTime GetFirstHireAfter(DateTime cutoff);
		void GetUploadFiles(string year, out ArrayList files, out ArrayList filenames, ProgressBar pb);
		bool RegistrationIsForPackage(int packageid, string vendor, string packagename, string packageversion);
		void RunNewSQL(string fname, string sapassword);
		void GetDatabaseInformationForUpdates(out string server, out string database);
	}
}
