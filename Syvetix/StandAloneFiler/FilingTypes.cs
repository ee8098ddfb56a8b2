using System;
using System.Collections;
using Syvetix.StandAloneFiler.com.syvetix.www2;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// How a filing goes to its agency.
	/// </summary>
	public enum EFileSubmissionType
	{
		None,
		Internet,
		Media
	}

	public enum FilingStatus
	{
		Pending,
		Complete,
		InComplete,
		Error,
		CriticalError
	}

	[Serializable]
	public class ContactInfo
	{
		public string Name;
		public string Phone;
		public string PhoneExt;
		public string Fax;
		public string Email;
	}

	/// <summary>
	/// One way to send a filing: its format and spec.
	/// </summary>
	[Serializable]
	public class EFileOption
	{
		public int SpecID;
		public string Format;
		public string Description;
		public string TaxType;
		public string SubType;
		public string JurisdictionAbbr;
		public string Instructions1;
		public string Instructions2;
		public string Instructions3;
		public string Instructions4;
		public string Instructions5;
		public AgencyInfo AgencyInfo;

		public EFileOption(EFileOptionWS option)
		{
			SpecID = option.SpecID;
			Format = option.Format;
			Description = option.Description;
			TaxType = option.TaxType;
			SubType = option.SubType;
			JurisdictionAbbr = option.JurisdictionAbbr;
			Instructions1 = option.Instructions1;
			Instructions2 = option.Instructions2;
			Instructions3 = option.Instructions3;
			Instructions4 = option.Instructions4;
			Instructions5 = option.Instructions5;
			AgencyInfo = new AgencyInfo(option.Agency ?? new AgencyInfoWS());
		}
	}

	/// <summary>
	/// The agency that a filing is mailed to.
	/// </summary>
	[Serializable]
	public class AgencyInfo
	{
		public string Name;
		public string Address1;
		public string Address2;
		public string City;
		public string State;
		public string ZipCode;

		public AgencyInfo(AgencyInfoWS agency)
		{
			Name = agency.Name;
			Address1 = agency.Address1;
			Address2 = agency.Address2;
			City = agency.City;
			State = agency.State;
			ZipCode = agency.ZipCode;
		}
	}

	/// <summary>
	/// A form that goes with a mailed filing: its name, what it is, and the pages it is found on
	/// (Link and LinkName hold several, separated by '~').
	/// </summary>
	[Serializable]
	public class TransmittalFormInfo
	{
		public string Name;
		public string Description;
		public string Link;
		public string LinkName;
	}

	/// <summary>
	/// The return a group of specs files, and the internet and media options to send it with.
	/// </summary>
	[Serializable]
	public class SpecGroup
	{
		public string Name;
		public string JurisdictionAbbr;
		public string JurisdictionName;
		public string TaxType;
		public string SubType;
		public EFileOption[] InternetOptions;
		public EFileOption[] MediaOptions;

		public SpecGroup(string taxType, string subType, string jurisdictionAbbr)
		{
			TaxType = taxType;
			SubType = subType;
			JurisdictionAbbr = jurisdictionAbbr;
		}

		public SpecGroup(SpecGroupWS group)
		{
			Name = group.Name;
			JurisdictionAbbr = group.JurisdictionAbbr;
			JurisdictionName = group.JurisdictionName;
			TaxType = group.TaxType;
			SubType = group.SubType;
			InternetOptions = Array.ConvertAll(group.InternetOptions ?? new EFileOptionWS[0], o => new EFileOption(o));
			MediaOptions = Array.ConvertAll(group.MediaOptions ?? new EFileOptionWS[0], o => new EFileOption(o));
		}
	}

	/// <summary>
	/// The messages of a build, by section (a Hashtable of ArrayLists) in the order the sections came.
	/// </summary>
	[Serializable]
	public class MessageInfo
	{
		public Hashtable Messages;
		public ArrayList Order;

		public MessageInfo(Hashtable messages, ArrayList order)
		{
			Messages = messages;
			Order = order;
		}
	}
}
