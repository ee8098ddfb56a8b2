/*
 * Declares the data sources an e-file spec reads. Each row source returns a sequence of rows, each
 * a dictionary of column name to value. Most of them are narrowed by a company ID and, where
 * asked, by state, local and municipality codes, tax type, form type or a date range. Beside the
 * row sources sit int members for counts and decimal members for column and amount totals, which
 * take the same filter arguments as their row source. SubmissionCompleted is the one member that
 * returns nothing.
 */
using System;
using System.Collections.Generic;

namespace Syvetix.EFP
{
    /// <summary>
    /// The data an e-file is built from: row sources of column name to value, and the counts and
    /// sums over them. TotalMyselfDataProvider computes the counts and sums from the rows.
    /// </summary>
    public interface IDataProvider
    {
        /// <summary>
        /// Submitter, SubmitterForCanada, Companies, CompaniesForCanada, EncryptedFields and
        /// EParameters are properties with no filter. Every other row source is a method, and most
        /// of them take a company ID first.
        /// </summary>
        IEnumerable<Dictionary<string, object>> Submitter { get; }
        IEnumerable<Dictionary<string, object>> SubmitterForCanada { get; }
        /// <summary>
        /// The state-scoped sources take a state code. EmployeeForState also takes an employee ID
        /// but still returns a sequence, which a spec iterates just like the plural source.
        /// </summary>
        IEnumerable<Dictionary<string, object>> SubmitterForState(string state);
        IEnumerable<Dictionary<string, object>> Companies { get; }
        IEnumerable<Dictionary<string, object>> CompaniesForCanada { get; }
        IEnumerable<Dictionary<string, object>> Employees(string companyID);
        IEnumerable<Dictionary<string, object>> Recipients(string companyID);
        IEnumerable<Dictionary<string, object>> RecipientT4s(string companyID);
        IEnumerable<Dictionary<string, object>> RecipientT4As(string companyID);
        IEnumerable<Dictionary<string, object>> RecipientT5s(string companyID);
        IEnumerable<Dictionary<string, object>> FederalEmployees(string companyID);
        IEnumerable<Dictionary<string, object>> CompaniesForState(string state);
        IEnumerable<Dictionary<string, object>> EmployeesForState(string companyID, string state);
        IEnumerable<Dictionary<string, object>> EmployeeForState(string companyID, string employeeID, string state);
        /// <summary>
        /// The local sources add a localCode. The employee ones also add a municipalityCode, which
        /// only EmployeeForLocal lets a caller leave out (it defaults to null).
        /// </summary>
        IEnumerable<Dictionary<string, object>> SubmitterForLocal(string state, string localCode);
        IEnumerable<Dictionary<string, object>> CompaniesForLocal(string state, string localCode);
        IEnumerable<Dictionary<string, object>> EmployeesForLocal(string companyID, string state, string localCode, string municipalityCode);
        IEnumerable<Dictionary<string, object>> EmployeeForLocal(string companyID, string employeeID, string state, string localCode, string municipalityCode = null);
        /// <summary>
        /// The Other variants take a taxType on top of the local arguments. Their Total and Count
        /// counterparts below take the same arguments.
        /// </summary>
        IEnumerable<Dictionary<string, object>> EmployeesForLocalOther(string companyID, string state, string localCode, string municipalityCode, string taxType);
        IEnumerable<Dictionary<string, object>> EmployeeForLocalOther(string companyID, string employeeID, string state, string localCode, string municipalityCode, string taxType);
        IEnumerable<Dictionary<string, object>> Vendors(string companyID);
        /// <summary>
        /// Vendor1099s takes the form type as an argument, and the per-form sources below carry it
        /// in their name. Most per-form sources take a state, but the 1099-S, 1098-C, 1098-E,
        /// 1098-T and 1042-S ones take only the company ID.
        /// </summary>
        IEnumerable<Dictionary<string, object>> Vendor1099s(string companyID, string type, string state);
        IEnumerable<Dictionary<string, object>> Vendor1099Miscs(string companyID, string state);
        IEnumerable<Dictionary<string, object>> Vendor1099Divs(string companyID, string state);
        IEnumerable<Dictionary<string, object>> Vendor1099Ints(string companyID, string state);
        IEnumerable<Dictionary<string, object>> Vendor1099Oids(string companyID, string state);
        IEnumerable<Dictionary<string, object>> Vendor1099Patrs(string companyID, string state);
        IEnumerable<Dictionary<string, object>> Vendor1099Ks(string companyID, string state);
        IEnumerable<Dictionary<string, object>> Vendor1099Rs(string companyID, string state);
        IEnumerable<Dictionary<string, object>> Vendor1099Bs(string companyID, string state);
        IEnumerable<Dictionary<string, object>> VendorW2Gs(string companyID, string state);
        IEnumerable<Dictionary<string, object>> Vendor1099Ss(string companyID);
        IEnumerable<Dictionary<string, object>> Vendor1098Cs(string companyID);
        IEnumerable<Dictionary<string, object>> Vendor1098Es(string companyID);
        IEnumerable<Dictionary<string, object>> Vendor1098Ts(string companyID);
        IEnumerable<Dictionary<string, object>> Vendor1042Ss(string companyID);
        /// <summary>
        /// Liabilities, Payments and PaymentHistories share the filter of company ID, jurisdiction,
        /// type and subType. Each has a BetweenDates form that adds a start and an end date.
        /// </summary>
        IEnumerable<Dictionary<string, object>> Liabilities(string companyID, string jurisdiction, string type, string subType);
        IEnumerable<Dictionary<string, object>> LiabilitiesBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);
        IEnumerable<Dictionary<string, object>> Payments(string companyID, string jurisdiction, string type, string subType);
        IEnumerable<Dictionary<string, object>> PaymentsBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);
        IEnumerable<Dictionary<string, object>> PaymentHistories(string companyID, string jurisdiction, string type, string subType);
        IEnumerable<Dictionary<string, object>> PaymentHistoriesBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);
        IEnumerable<Dictionary<string, object>> Company940StateCreditReductions(string companyID);
        IEnumerable<Dictionary<string, object>> Company940ScheduleRs(string companyID);
        IEnumerable<Dictionary<string, object>> Worksites(string companyID);
        IEnumerable<Dictionary<string, object>> OverrideTotals(string companyID);
        IEnumerable<Dictionary<string, object>> OverrideTotalsForState(string companyID, string state);
        /// <summary>
        /// SubmissionParameterCollector reads EncryptedFields rows by FieldName and KeyType, and
        /// EParameters rows by Name, Value and DataType.
        /// </summary>
        IEnumerable<Dictionary<string, object>> EncryptedFields { get; }
        IEnumerable<Dictionary<string, object>> EParameters { get; }
        IEnumerable<Dictionary<string, object>> WorkersCompensations(string companyID);
        /// <summary>
        /// The only void member: a caller gets nothing back from it.
        /// </summary>
        void SubmissionCompleted();
        /// <summary>
        /// Counts of records return int. TotalCompanies takes no argument, and the company-level
        /// counts take the company ID.
        /// </summary>
        int TotalCompanies();
        int TotalEmployees(string companyID);
        /// <summary>
        /// New-hire counts take a start and an end date on top of the company ID.
        /// </summary>
        int TotalNewHireEmployees(string companyID, DateTime start, DateTime end);
        int TotalFederalEmployees(string companyID);
        int CountFederalEmployeeColumn(string companyID, string column);
        decimal TotalFederalEmployeeColumn(string companyID, string column);
        int TotalEmployeesForState(string companyID, string state);
        /// <summary>
        /// additionalColumn is optional and defaults to null. No other Count member has a second
        /// column.
        /// </summary>
        int CountEmployeesForStateColumn(string companyID, string state, string column, string additionalColumn = null);
        decimal TotalEmployeesForStateColumn(string companyID, string state, string column);
        int TotalEmployeesForLocal(string companyID, string state, string localCode, string municipalityCode);
        decimal TotalEmployeesForLocalColumn(string companyID, string state, string localCode, string municipalityCode, string column);
        int CountEmployeesForLocalColumn(string companyID, string state, string localCode, string municipalityCode, string column);
        int TotalEmployeesForLocalOther(string companyID, string state, string localCode, string municipalityCode, string taxType);
        decimal TotalEmployeesForLocalOtherColumn(string companyID, string state, string localCode, string municipalityCode, string taxType, string column);
        int CountEmployeesForLocalOtherColumn(string companyID, string state, string localCode, string municipalityCode, string taxType, string column);
        /// <summary>
        /// Liability, subject-wage, payment and payment-history totals are decimal, even though
        /// they have no column argument. TotalLiability's subType, all three filters of
        /// TotalPayment, and type and subType of TotalPaymentHistory default to null.
        /// </summary>
        decimal TotalLiability(string companyID, string jurisdiction, string type, string subType = null);
        decimal TotalLiabilityBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);
        decimal TotalSubjectWages(string companyID, string jurisdiction, string type, string subType);
        decimal TotalSubjectWagesBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);
        decimal TotalPayment(string companyID, string jurisdiction = null, string type = null, string subType = null);
        decimal TotalPaymentBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);
        decimal TotalPaymentHistory(string companyID, string jurisdiction, string type = null, string subType = null);
        decimal TotalPaymentHistoryBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);
        /// <summary>
        /// The 940 state credit reduction and Schedule R rows each have a decimal column total and
        /// an int column count.
        /// </summary>
        decimal Total940StateCreditReductionColumn(string companyID, string column);
        decimal Total940ScheduleRColumn(string companyID, string column);
        int Count940StateCreditReductionColumn(string companyID, string column);
        int Count940ScheduleRColumn(string companyID, string column);
        int TotalWorksites(string companyID);
        int TotalVendors(string companyID);
        /// <summary>
        /// Both take the same company ID, type and state as Vendor1099s, so a total matches the
        /// rows that source returns for those arguments.
        /// </summary>
        int TotalVendor1099s(string companyID, string type, string state);
        decimal TotalVendor1099Column(string companyID, string type, string state, string column);
        /// <summary>
        /// The Canada T4, T4A and T5 recipients each have a decimal column total, an int column
        /// count and an int record total.
        /// </summary>
        decimal TotalRecipientT4Column(string companyID, string column);
        decimal TotalRecipientT4AColumn(string companyID, string column);
        decimal TotalRecipientT5Column(string companyID, string column);
        int CountRecipientT4Column(string companyID, string column);
        int CountRecipientT4AColumn(string companyID, string column);
        int CountRecipientT5Column(string companyID, string column);
        int TotalRecipients(string companyID);
        int TotalRecipientT4s(string companyID);
        int TotalRecipientT4As(string companyID);
        int TotalRecipientT5s(string companyID);
        /// <summary>
        /// The per-form record counts take a state for the same forms whose row sources do. The
        /// 1099-S, 1098-C, 1098-E, 1098-T and 1042-S counts take only the company ID.
        /// </summary>
        int Total1099Miscs(string companyID, string state);
        int Total1099Ints(string companyID, string state);
        int Total1099Divs(string companyID, string state);
        int Total1099Oids(string companyID, string state);
        int Total1099Patrs(string companyID, string state);
        int Total1099Ks(string companyID, string state);
        int Total1099Rs(string companyID, string state);
        int Total1099Bs(string companyID, string state);
        int TotalW2Gs(string companyID, string state);
        int Total1099Ss(string companyID);
        int Total1098Cs(string companyID);
        int Total1098Es(string companyID);
        int Total1098Ts(string companyID);
        int Total1042Ss(string companyID);
        /// <summary>
        /// Each form has an int Count...Column and a decimal Total...Column. The state argument is
        /// present or absent just as on that form's row source.
        /// </summary>
        int Count1099MiscColumn(string companyID, string state, string column);
        int Count1099DivColumn(string companyID, string state, string column);
        int Count1099IntColumn(string companyID, string state, string column);
        int Count1099OidColumn(string companyID, string state, string column);
        int Count1099PatrColumn(string companyID, string state, string column);
        int Count1099KColumn(string companyID, string state, string column);
        int Count1099RColumn(string companyID, string state, string column);
        int Count1099SColumn(string companyID, string column);
        int Count1098CColumn(string companyID, string column);
        int Count1098EColumn(string companyID, string column);
        int Count1098TColumn(string companyID, string column);
        int Count1042SColumn(string companyID, string column);
        int Count1099BColumn(string companyID, string state, string column);
        int CountW2GColumn(string companyID, string state, string column);
        decimal Total1099MiscColumn(string companyID, string state, string column);
        decimal Total1099DivColumn(string companyID, string state, string column);
        decimal Total1099IntColumn(string companyID, string state, string column);
        decimal Total1099OidColumn(string companyID, string state, string column);
        decimal Total1099PatrColumn(string companyID, string state, string column);
        decimal Total1099KColumn(string companyID, string state, string column);
        decimal Total1099RColumn(string companyID, string state, string column);
        decimal Total1099SColumn(string companyID, string column);
        decimal Total1098CColumn(string companyID, string column);
        decimal Total1098EColumn(string companyID, string column);
        decimal Total1098TColumn(string companyID, string column);
        decimal TotalW2GColumn(string companyID, string state, string column);
        decimal Total1099BColumn(string companyID, string state, string column);
        decimal Total1042SColumn(string companyID, string column);
    }
}
