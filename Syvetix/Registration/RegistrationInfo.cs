using System;

namespace Syvetix.Registration
{
	/// <summary>
	/// Who the suite is registered to, as the registration saved it: the key that the maker's
	/// services know the customer by, the customer's company and its ids.
	/// </summary>
	[Serializable]
	public class RegistrationInfo
	{
		public string RegistrationKey;
		public string CompanyName;
		public string TheirCompanyName;
		public string TheirID;
		public int ParentCompanyID;
		public string DealerName;
		public string GSPackage;
		public bool AllowEPay;
		public DateTime PurchaseDate;
		public DateTime LastRenewalDate;
		public DateTime serverdate;
		public AccountingPackage AccountingPackage;
	}

	/// <summary>
	/// The accounting package the suite is installed into.
	/// </summary>
	[Serializable]
	public class AccountingPackage
	{
		public string Name;
	}
}
