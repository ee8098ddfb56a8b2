using System;
using System.Windows.Forms;
using Syvetix.Registration;
using Syvetix.StandAloneFiler.com.syvetix.www2;

namespace Syvetix.StandAloneFiler
{
	/// <summary>
	/// What the automatic submitters share: the submission's description, whether it goes as a
	/// test, and the check before a filing is sent again or late.
	/// </summary>
	public class SubmitterUtils
	{
		/// <summary>
		/// The submission of the filing: its company, period, return and contact.
		/// </summary>
		public static EFileInfo FillEInfo(FilingInfo fi, RegistrationInfo ri)
		{
			EFileInfo efi = new EFileInfo();
			efi.CompanyID = ri.ParentCompanyID;
			efi.CompanyName = fi.ActualCompanyName;
			efi.ReportingPeriod = fi.RepDate;
			efi.TaxType = fi.TaxType;
			efi.SubType = fi.SubType;
			efi.ContactName = fi.ContactInfo.Name;
			efi.ContactEmail = fi.ContactInfo.Email;
			efi.ContactPhone = fi.ContactInfo.Phone + (string.IsNullOrEmpty(fi.ContactInfo.PhoneExt) ? "" : " x" + fi.ContactInfo.PhoneExt);
			efi.EFileID = fi.EFileID;
			return efi;
		}

		/// <summary>
		/// Whether submissions go as tests: only from the maker's own site.
		/// </summary>
		public static bool DoTestSubmission(bool atParks, int parentCompanyID, string key)
		{
			return atParks;
		}

		/// <summary>
		/// Whether to go on with the submission: when the filing was already submitted (it has an
		/// EFileID) or its deadline has passed, the user is asked.
		/// </summary>
		public static bool CheckRepeatAndPastDue(EFileInfo efi, FilingInfo fi, RegistrationInfo ri, DateTime deadline)
		{
			string warning = null;
			if (!string.IsNullOrEmpty(fi.EFileID))
			{
				warning = "This " + fi.Name + " filing of " + efi.CompanyName + " for " + fi.RepDate.ToShortDateString() + " was already submitted (EFileID " + fi.EFileID + ").";
			}
			else if (DateTime.Today > deadline)
			{
				warning = "The deadline of this " + fi.Name + " filing, " + deadline.ToShortDateString() + ", has passed; the agency may charge a penalty.";
			}
			return warning == null || MessageBox.Show(warning + "  Do you want to submit it anyway?", "Submit " + fi.Name,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}
	}
}
