/*
 * Exercises XmlDataProvider over one payroll XML through its IDataProvider queries: rows for
 * companies, the submitter, employees, states and locals, and the totals computed from them. Rows
 * come back keyed by element name, with values already converted to the type callers cast them to.
 * A total written in the XML replaces the one the provider would compute.
 */
using System;
using System.IO;
using System.Linq;
using Syvetix.EFP;
using Xunit;

namespace Syvetix.Tests.EFP
{
    public class XmlDataProviderTests
    {
        private static IDataProvider Payroll()
        {
            return new XmlDataProvider(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "payroll.xml")));
        }

        [Fact]
        public void ProviderReturnsCompaniesEmployeesStateAndLocalRowsAndTotals()
        {
            var provider = Payroll();

            Assert.Equal(new[] { "C1", "C2" }, provider.Companies.Select(c => (string)c["CompanyID"]));
            Assert.Equal("Acme Tools", provider.Submitter.Single()["CompanyName"]);
            Assert.Equal(new[] { "E1", "E2" }, provider.Employees("C1").Select(e => (string)e["EmployeeID"]));
            Assert.Equal(2, provider.TotalCompanies());
            // Column totals sum the employees' values; a company with no federal employee rows
            // counts zero rather than failing.
            Assert.Equal(80000.50m, provider.TotalFederalEmployeeColumn("C1", "FederalWages"));
            Assert.Equal(0, provider.TotalFederalEmployees("C2"));

            var ny = provider.EmployeesForState("C1", "NY").ToList();
            Assert.Equal(2, ny.Count);
            Assert.Equal(12000m, ny[0]["QuarterlySutaWages"]);
            // State rows carry only state columns; local wages appear only on local rows.
            Assert.False(ny[0].ContainsKey("AnnualLocalWages"));
            Assert.Equal(2, provider.TotalEmployeesForState("C1", "NY"));
            Assert.Equal(70000.50m, provider.TotalEmployeesForStateColumn("C1", "NY", "AnnualStateWages"));
            Assert.Equal(1, provider.CountEmployeesForStateColumn("C1", "NY", "WorkedOn12th1"));

            // A local row is found by company, employee, state and two codes, and it still reports
            // the State it belongs to.
            var local = provider.EmployeeForLocal("C1", "E2", "PA", "510101", "010101").Single();
            Assert.Equal(10000m, local["AnnualLocalWages"]);
            Assert.Equal("PA", local["State"]);
            // A null code matches any value, so only company, state and local code filter here.
            Assert.Equal(1, provider.TotalEmployeesForLocal("C1", "NY", "NYC", null));

            Assert.Equal(1500.25m, provider.TotalLiability("C2", "US", "941"));
            Assert.Equal(1500.25m, provider.TotalPayment("C2"));
        }

        [Fact]
        public void ValuesAreTypedTheWayCallersCastThem()
        {
            var e1 = Payroll().Employees("C1").First();

            Assert.IsType<string>(e1["SSN"]);
            Assert.IsType<decimal>(e1["FederalWages"]);
            // Values are converted by field name: amounts become decimal, dates DateTime, counts
            // int and flags bool. IDs, SSNs and a zip code stay strings even when all digits.
            Assert.Equal(new DateTime(2026, 2, 10), e1["HireDate"]);
            Assert.IsType<string>(e1["EmployeeID"]);
            Assert.Equal(7, XmlData.TypedValue("Total941Employees", "7"));
            Assert.Equal(true, XmlData.TypedValue("HasLocal", "true"));
            Assert.Equal("12345", XmlData.TypedValue("eZip", "12345"));
        }

        [Fact]
        public void OverrideTotalWinsOverTheComputedOne()
        {
            var provider = Payroll();

            // Seven is the total written in the XML, not a count of the first company's two
            // employees; the second company's state wages are likewise the written 900.
            Assert.Equal(7, provider.TotalEmployees("C1"));
            Assert.Equal(1, provider.TotalEmployees("C2"));
            Assert.Equal(900m, provider.TotalEmployeesForStateColumn("C2", "NY", "AnnualStateWages"));
        }

        [Fact]
        public void SearchParametersFilterRowsAndNullMatchesAny()
        {
            var provider = Payroll();

            // A null state matches every company state row, so both come back in document order.
            var states = provider.CompaniesForState(null).Select(c => (string)c["State"]).ToList();
            Assert.Equal(new[] { "NY", "PA" }, states);
            Assert.Equal(0.034m, provider.CompaniesForState("NY").Single()["SutaTaxRate"]);
            Assert.Empty(provider.CompaniesForState("CA"));

            var nyLocals = provider.EmployeesForLocal("C1", "NY", null, null).ToList();
            Assert.Contains(nyLocals, r => "NYC".Equals(r.ContainsKey("LocalCode") ? r["LocalCode"] : null));
            Assert.Empty(provider.EmployeesForLocal("C1", "NY", "ALB", null));
        }
    }
}
