using System;
using System.IO;
using Syvetix.ICenter;

namespace Syvetix.SyvetixCenter
{
	/// <summary>
	/// An accounting package's e-file wizard in the Center: a package core that also shows the
	/// wizard, hands the Center the payroll XML it exported and builds returns for the Center.
	/// </summary>
	public interface IFilingWizard6 : ICenterCore2
	{
		void SetParentCompanyID(int parentCompanyID);
		void ShowWizard();
		void ResetWizard();
		Stream GetFinalXML();
		object GetWizardState();
		object WizardFactory { get; }
		object GetNextPageOfPortion(int year, string portion, string currentpage);
		object GetNextPageOfPortionWithDetail(int year, string portion, string currentpage, string type, string subtype, object[] other);
		void InitNewReturn(int atlasID, string submissionType, string jurisdiction, string type, string returnName, string agencyName, DateTime dueDate, DateTime reportingBeginDate, DateTime reportingEndDate, object[] otherInfo);
		void InitOldReturnWithNewInfo(string accountingIntegrationID, string type, string taxEntityID, DateTime periodBeginDate, DateTime periodEndDate);
		bool SupportsPayrollViewer { get; }
		object PayrollViewer { get; }
		string GetSqlConnectionString();
		object GetFormCount(int year, string taxtype);
		bool IsAbleToCombineCompanies { get; }
	}
}
