using System;
using System.Collections.Generic;
using Syvetix.StandAloneFiler.com.syvetix.www2;

namespace Syvetix.InternetFilers
{
	/// <summary>
	/// The status of a submission that the tax service made for the customer over the internet.
	/// The agencies' own sites (IRS FIRE, SSA BSO, the 94x e-file) are reached by the tax service,
	/// which answers the submission's status and errors (GetGenericEFileStatus).
	/// </summary>
	public abstract class InternetFiler
	{
		protected readonly DateTime RepDate;

		protected InternetFiler(DateTime repDate)
		{
			RepDate = repDate;
		}

		/// <summary>
		/// The submission's status; error gets its errors, one a line, or null.
		/// </summary>
		public string GetStatus(string eFileID, DateTime repDate, out string error)
		{
			string[] names, values;
			error = null;
			if (!new PeldaRel().GetGenericEFileStatus(eFileID, out names, out values))
			{
				return null;
			}
			Dictionary<string, string> fields = new Dictionary<string, string>();
			for (int i = 0; i < names.Length; i++)
			{
				fields[names[i]] = values[i];
			}
			fields.TryGetValue("ErrorString", out error);
			string status;
			return fields.TryGetValue("Status", out status) ? status : null;
		}
	}

	/// <summary>Forms 1099 and 8027, filed on the IRS FIRE system.</summary>
	public class FIREInternetFiler : InternetFiler
	{
		public enum Type
		{
			Form1099,
			Irs8027
		}

		public readonly Type FormType;

		public FIREInternetFiler(DateTime repDate, Type formType) : base(repDate)
		{
			FormType = formType;
		}
	}

	/// <summary>W-2s, filed on the SSA's Business Services Online.</summary>
	public class BSOInternetFiler : InternetFiler
	{
		public BSOInternetFiler(DateTime repDate) : base(repDate)
		{
		}
	}

	/// <summary>Forms 941 and 940, filed through the IRS e-file.</summary>
	public class InternetFiler94x : InternetFiler
	{
		public InternetFiler94x(DateTime repDate) : base(repDate)
		{
		}
	}
}
