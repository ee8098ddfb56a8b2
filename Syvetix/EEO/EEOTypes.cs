using System;
using System.Collections.Generic;
using System.Text;

namespace Syvetix.EEO
{
	/// <summary>
	/// An employee's race or ethnicity as the EEO-1 survey counts it, spelled as the input gives
	/// it; Other is none given (N/A). The survey's races run from White to TwoOrMoreRaces.
	/// </summary>
	public enum EthnicOrigin
	{
		Other,
		White,
		Hispanic,
		Black,
		NativeHawaiian,
		Asian,
		AmericanIndian,
		TwoOrMoreRaces
	}

	public enum Gender
	{
		Male,
		Female
	}

	public enum MaritalStatus
	{
		Single,
		Married
	}

	/// <summary>
	/// The EEO-1 job categories, in the order the survey file writes them, spelled as the input
	/// gives them; Officials are the first- and mid-level officials and managers.
	/// </summary>
	public enum JobClassification
	{
		ExecutiveOrSeniorManagers,
		Professionals,
		Technicians,
		SalesWorkers,
		ClericalOffice,
		CraftWorkers,
		Operatives,
		UnskilledLaborers,
		ServiceWorkers,
		Officials
	}

	/// <summary>
	/// An establishment of the company: its address and its survey status code. Establishments
	/// sort in the order the survey lists them: by status code (headquarters first), then by ID.
	/// </summary>
	public class LocationInformation : IComparable
	{
		public string LocationID;
		public string EstablishmentName;
		public string Address1;
		public string Address2;
		public string City;
		public string State;
		public string Zip;
		public string County;
		public string Phone;
		public string UnitNumber;
		public bool FirstTime;
		public int StatusCode;

		public LocationInformation(string locationID)
		{
			LocationID = locationID;
		}

		public int CompareTo(object obj)
		{
			LocationInformation other = (LocationInformation)obj;
			int byStatus = StatusCode.CompareTo(other.StatusCode);
			return byStatus != 0 ? byStatus : string.CompareOrdinal(LocationID, other.LocationID);
		}
	}

	/// <summary>
	/// The company that files the survey, its contact, and the employees the survey counts.
	/// </summary>
	public class ObdefenCompany
	{
		public string CompanyID;
		public string CompanyName;
		public string EIN;
		public string Address1;
		public string Address2;
		public string City;
		public string State;
		public string Zip;
		public string County;
		public string Contact;
		public string ContactTitle;
		public string Email;
		public string Fax;
		public string Phone;
		public List<ObdefenEmployee> IncludedEmployees = new List<ObdefenEmployee>();
	}

	public class ObdefenEmployee
	{
		public string EmployeeID;
		public bool Include;
		public string SSN;
		public string FirstName;
		public string MiddleName;
		public string LastName;
		public string Address1;
		public string Address2;
		public string City;
		public string State;
		public string Zip;
		public string ZipExtension;
		public string HomePhone;
		public string WorkPhone;
		public DateTime BirthDate;
		public DateTime HireDate;
		public DateTime RehireDate;
		public DateTime TerminationDate;
		public EthnicOrigin Ethnicity;
		public Gender Gender;
		public MaritalStatus MaritalStatus;
		public JobClassification JobClass;
		public string LocationID;

		public string FirstAndLastName
		{
			get { return (FirstName + " " + LastName).Trim(); }
		}
	}

	/// <summary>
	/// What the survey is built from: the company, its establishments by ID (the main one as
	/// PRIMARY), the survey period and the answers of the survey's questions 11A-C.
	/// </summary>
	public class EEOState
	{
		public ObdefenCompany CompanyInformation;
		public Dictionary<string, LocationInformation> MultiLocations;
		public bool MultiSiteEmployer;
		public string PrimaryLocation;
		public DateTime EEOStart;
		public DateTime EEOEnd;
		public bool q11a;
		public bool q11b;
		public bool q11c;
		public string CompanyNumber;
		public string NAICS;
	}

	public class Conversions
	{
		/// <summary>
		/// An enum value's name as words: "WhiteFemales" gives "White Females".
		/// </summary>
		public static string EnumStringToString(string name)
		{
			StringBuilder words = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1]))
				{
					words.Append(' ');
				}
				words.Append(name[i]);
			}
			return words.ToString();
		}
	}
}
