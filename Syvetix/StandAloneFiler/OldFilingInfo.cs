using System;
using System.Collections;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// The filing as still earlier versions saved it: without the count of employers.
	/// </summary>
	[Serializable]
	public class OlderFilingInfo
	{
		public string InputXML, OutputFile;
		public DateTime RepDate;
		public int ErrorCount;
		public bool SaveInputXML;
		public MessageInfo Warnings;
		public MessageInfo Errors;
		public IDictionary Totals;
		public string MediaLabelPath;
		public ArrayList TransmittalFormInfos;
		public int TotalEmployees;
		public string EditFile;
		public string EFileID;
		public EFileOption[] EFileOptions;
		public EFileOption SelectedEFileOption;
		public bool CombinedReporting;
		public EFileSubmissionType[] SupportedSubmissionMethods;
		public EFileSubmissionType SelectedSubmmissionType;
		public string ActualCompanyName;
		public SpecGroup SpecGroup;
		public bool FromHistory;
		public OldRegistrationInfo RegistrationInfo;
		public bool AdvancedMode;
		public FilingStatus Status;
		public ContactInfo ContactInfo;
	}

	/// <summary>
	/// The filing as earlier versions saved it in a history folder's fi.dat, read back through
	/// VersionConfigToNamespaceAssemblyObjectBinder: the older layout and the count of employers.
	/// </summary>
	[Serializable]
	public class OldFilingInfo : OlderFilingInfo
	{
		public int TotalEmployers;
	}

	/// <summary>
	/// The registration as earlier versions saved it in history.
	/// </summary>
	[Serializable]
	public class OldRegistrationInfo
	{
		public string RegistrationKey;
		public string CompanyName;
		public string TheirID;
		public int ParentCompanyID;
		public string DealerName;
		public string GSPackage;
		public bool AllowEPay;
		public DateTime PurchaseDate;
		public DateTime LastRenewalDate;
		public DateTime serverdate;
		public Syvetix.Registration.AccountingPackage AccountingPackage;
	}
}
