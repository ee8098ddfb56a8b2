/*
 * Abstract base for data providers that turn row sources into counts and sums. Derived classes
 * supply each row set as a sequence of string-keyed dictionaries, and the virtual Total and Count
 * methods here walk those rows to produce figures. Most aggregates first call GetOverrideTotal or
 * GetOverrideTotalForState, which scan the rows from OverrideTotals or OverrideTotalsForState for
 * a TotalName equal to a column and, on a match, return its TotalValue instead of counting.
 * Results are memoized in dictionaries held by the instance, so a repeat call with equal arguments
 * returns the first answer without reading rows again; the liability, subject-wage, payment and
 * payment-history sums are not memoized and re-read their rows on every call. Nothing here clears
 * the caches, so each key reflects the rows as they were at its first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
 
namespace Syvetix.EFP
{
    /// <summary>
    /// Implements IDataProvider by leaving row retrieval abstract and building cached aggregates on
    /// top of it. A subclass must implement every abstract member, including OverrideTotals and
    /// OverrideTotalsForState, because most aggregates call one of them before they count anything.
    /// </summary>
    public abstract class TotalMyselfDataProvider : IDataProvider
    {       
        // Note that all IEnumerable<Dictionary<string,object>> variable below are returned as either
        // Set<Dictionary<string,object>> or ListDataReader<Dictionary<string,object>>.
        // Therefore, it is important that all derived methods must return either
        // Set<Dictionary<string,object>> or ListDataReader<Dictionary<string,object>>.

        // overide this to return an IEnumerable defining all the Submitter tokens for all states and cities
        public abstract IEnumerable<Dictionary<string, object>> Submitter { get; }

        // overide this to return an IEnumerable defining the Submitter tokens for Canadian filings
        public abstract IEnumerable<Dictionary<string, object>> SubmitterForCanada { get; }
 
        // overide this to return an IEnumerable defining all the Submitter tokens for the current state only
        public abstract IEnumerable<Dictionary<string, object>> SubmitterForState(string state);

        // overide this to return an IEnumerable defining all the Company tokens
        public abstract IEnumerable<Dictionary<string, object>> Companies { get; }

        // overide this to return an IEnumerable defining the Company tokens for Canadian filings
        public abstract IEnumerable<Dictionary<string, object>> CompaniesForCanada { get; }

        // overide this to return an IEnumerable defining all the Employee tokens for the specified company
        public abstract IEnumerable<Dictionary<string, object>> Employees(string companyID);

        // overide this to return an IEnumerable defining all the Recipient tokens for the specified company
        public abstract IEnumerable<Dictionary<string, object>> Recipients(string companyID);

        // overide this to return an IEnumerable defining all the RecipientT4 tokens for the specified company
        public abstract IEnumerable<Dictionary<string, object>> RecipientT4s(string companyID);

        // overide this to return an IEnumerable defining all the RecipientT4A tokens for the specified company
        public abstract IEnumerable<Dictionary<string, object>> RecipientT4As(string companyID);

        // overide this to return an IEnumerable defining all the RecipientT5 tokens for the specified company
        public abstract IEnumerable<Dictionary<string, object>> RecipientT5s(string companyID);

        // overide this to return an IEnumerable defining all the Employee tokens for the specified company
        public abstract IEnumerable<Dictionary<string, object>> FederalEmployees(string companyID);

        // overide this to return an IEnumerable defining all the Company tokens for the current state only
        public abstract IEnumerable<Dictionary<string, object>> CompaniesForState(string state);

        // overide this to return an IEnumerable defining all the Employee tokens for the specified company and state
        public abstract IEnumerable<Dictionary<string, object>> EmployeesForState(string companyID, string state);

        // overide this to return an IEnumerable defining the Employee tokens for the specified company, employee, and state
        public abstract IEnumerable<Dictionary<string, object>> EmployeeForState(string companyID, string employeeID, string state);

        // overide this to return an IEnumerable defining the Submitter tokens for the specified state and local code
        public abstract IEnumerable<Dictionary<string, object>> SubmitterForLocal(string state, string localCode);

        // overide this to return an IEnumerable defining the Company tokens for the specified state and local code
        public abstract IEnumerable<Dictionary<string, object>> CompaniesForLocal(string state, string localCode);

        // overide this to return an IEnumerable defining all the Employee tokens for the specified company, state, local code, and municipality code
        public abstract IEnumerable<Dictionary<string, object>> EmployeesForLocal(string companyID, string state, string localCode, string municipalityCode);

         // overide this to return an IEnumerable defining the Employee tokens for the specified company, employee, and state
        public abstract IEnumerable<Dictionary<string, object>> EmployeeForLocal(string companyID, string employeeID, string state, string localCode, string municipalityCode);
     

        // overide this to return an IEnumerable defining all the Employee tokens for the specified company, state, local code, and municipality code (useful for Kentucky files)
        public abstract IEnumerable<Dictionary<string, object>> EmployeesForLocalOther(string companyID, string state, string localCode, string municipalityCode, string taxType);

        // overide this to return an IEnumerable defining the Employee tokens for the specified company, employee, and state
        public abstract IEnumerable<Dictionary<string, object>> EmployeeForLocalOther(string companyID, string employeeID, string state, string localCode, string municipalityCode, string taxType);


        // overide this to return an IEnumerable defining all the Vendor tokens for the specified company
        public abstract IEnumerable<Dictionary<string, object>> Vendors(string companyID);

        // overide this to return an IEnumerable defining all the 1099 forms, this will be filtered by 1099Type and if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099s(string companyID, string type, string state);

        // overide this to return an IEnumerable defining all the 1099Misc forms, this will be filtered if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099Miscs(string companyID, string state);

        // overide this to return an IEnumerable defining all the 1099Div forms, this will be filtered if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099Divs(string companyID, string state);

        // overide this to return an IEnumerable defining all the 1099Int forms, this will be filtered if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099Ints(string companyID, string state);

        // overide this to return an IEnumerable defining all the 1099Oid forms, this will be filtered if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099Oids(string companyID, string state);

        // overide this to return an IEnumerable defining all the 1099Patr forms, this will be filtered if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099Patrs(string companyID, string state);

        // overide this to return an IEnumerable defining all the 1099K forms, this will be filtered if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099Ks(string companyID, string state);

        // overide this to return an IEnumerable defining all the 1099R forms, this will be filtered if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099Rs(string companyID, string state);

        // overide this to return an IEnumerable defining all the 1099B forms, this will be filtered if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099Bs(string companyID, string state);

        // overide this to return an IEnumerable defining all the W2G forms, this will be filtered if state is not null or empty, by state
        public abstract IEnumerable<Dictionary<string, object>> VendorW2Gs(string companyID, string state);

        // overide this to return an IEnumerable defining all the 1099S forms
        public abstract IEnumerable<Dictionary<string, object>> Vendor1099Ss(string companyID);

        // overide this to return an IEnumerable defining all the 1098C forms
        public abstract IEnumerable<Dictionary<string, object>> Vendor1098Cs(string companyID);

        // overide this to return an IEnumerable defining all the 1098E forms
        public abstract IEnumerable<Dictionary<string, object>> Vendor1098Es(string companyID);

        // overide this to return an IEnumerable defining all the 1098T forms
        public abstract IEnumerable<Dictionary<string, object>> Vendor1098Ts(string companyID);

        // overide this to return an IEnumerable defining all the 1042S forms
        public abstract IEnumerable<Dictionary<string, object>> Vendor1042Ss(string companyID);

        // overide this to return an IEnumerable defining the total for a Liability, will be filtered by Jurisdiction, Type and SubType
        public abstract IEnumerable<Dictionary<string, object>> Liabilities(string companyID, string jurisdiction, string type, string subType);

        // overide this to return an IEnumerable defining the total for a Liability, will be filtered by Jurisdiction, Type and SubType
        public abstract IEnumerable<Dictionary<string, object>> LiabilitiesBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);

        // overide this to return an IEnumerable defining the total for a Payment, will be filtered by Jurisdiction, Type and SubType
        public abstract IEnumerable<Dictionary<string, object>> Payments(string companyID, string jurisdiction, string type, string subType);

        // overide this to return an IEnumerable defining the total for a Payment, will be filtered by Jurisdiction, Type and SubType
        public abstract IEnumerable<Dictionary<string, object>> PaymentsBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);

        // overide this to return an IEnumerable defining the total for a PaymentHistory, will be filtered by Jurisdiction, Type and SubType
        public abstract IEnumerable<Dictionary<string, object>> PaymentHistories(string companyID, string jurisdiction, string type, string subType);

        // overide this to return an IEnumerable defining the total for a PaymentHistory, will be filtered by Jurisdiction, Type and SubType
        public abstract IEnumerable<Dictionary<string, object>> PaymentHistoriesBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end);

        // overide this to return the totals for all the Company940StateCreditReduction records
        public abstract IEnumerable<Dictionary<string, object>> Company940StateCreditReductions(string companyID);

        // overide this to return the totals for all the Company940ScheduleR records
        public abstract IEnumerable<Dictionary<string, object>> Company940ScheduleRs(string companyID);

        // Only TotalManager needs these. Others throw not overridden error   
        public abstract IEnumerable<Dictionary<string, object>> Worksites(string companyID);
        /// <summary>
        /// Rows read by GetOverrideTotal: a row acts as an override when it has a TotalName string
        /// equal to the requested name and a TotalValue that unboxes as decimal. TotalCompanies
        /// calls this with a null company id. Returning an empty sequence makes every overridable
        /// count fall back to walking its rows.
        /// </summary>
        public abstract IEnumerable<Dictionary<string, object>> OverrideTotals(string companyID);
        /// <summary>
        /// State-level counterpart read by GetOverrideTotalForState with the same TotalName and
        /// TotalValue row shape; the state, local, local-other and 1099 column aggregates consult
        /// it by company, state and column only.
        /// </summary>
        public abstract IEnumerable<Dictionary<string, object>> OverrideTotalsForState(string companyID, string state);

        // overide this to return an IEnumerable defining the public keys
        public abstract IEnumerable<Dictionary<string, object>> EncryptedFields { get; }

        public abstract IEnumerable<Dictionary<string, object>> EParameters { get; }

        // banks are unimplemented for total manager

        // Worker's Compensation
        public abstract IEnumerable<Dictionary<string, object>> WorkersCompensations(string companyID);

        // overide this to be notified that the file has completed it's submissions
        public abstract void SubmissionCompleted();

        /// Begin Caching Code
        private Dictionary<CompanyColumnKey, decimal?> cachedOverrideTotals = new Dictionary<CompanyColumnKey, decimal?>();
        /// <summary>
        /// Finds a company-wide override by scanning OverrideTotals(companyID) for the first row
        /// whose TotalName equals column and returns its TotalValue, or null when none matches.
        /// Both outcomes are stored, so each company and column pair reads the override rows at
        /// most once. With rows [{TotalName "Employees", TotalValue 12m}], a call for "Employees"
        /// returns 12 and a call for "Vendors" returns null, and both answers are cached.
        /// </summary>
        private decimal? GetOverrideTotal(string companyID, string column)
        {
            // Cache hits depend on how CompanyColumnKey compares a company id and column name.
            var key = new CompanyColumnKey(companyID, column);
            // A cached null means an earlier scan found nothing, so this ContainsKey test, not a
            // null test, is what stops a second scan.
            if (cachedOverrideTotals.ContainsKey(key))
                return cachedOverrideTotals[key];
            // A new key asks the subclass for a fresh override sequence; earlier sequences are not
            // reused.
            foreach (var row in OverrideTotals(companyID))
            {
                // Rows lacking either key are skipped. A TotalName that is not a string or a
                // TotalValue that is not a boxed decimal (for example a boxed int or double)
                // throws InvalidCastException, and a null TotalValue on a matching row fails the
                // unboxing.
                if (row.ContainsKey("TotalName") && row.ContainsKey("TotalValue") && (string)row["TotalName"] == column)
                {
                    // The first match wins; later rows with the same TotalName are never read.
                    cachedOverrideTotals[key] = (decimal)row["TotalValue"];
                    return (decimal)row["TotalValue"];
                }
            }
            // Storing null records the miss, so later calls for this key return null straight from
            // the cache.
            cachedOverrideTotals[key] = null;
            return null;
        }
        private Dictionary<CompanyStateColumnKey, decimal?> cachedOverrideTotalsForState = new Dictionary<CompanyStateColumnKey, decimal?>();
        /// <summary>
        /// State-scoped version of GetOverrideTotal: scans OverrideTotalsForState(companyID, state)
        /// for the first row whose TotalName equals column and caches the decimal found or null,
        /// keyed by company, state and column together.
        /// </summary>
        private decimal? GetOverrideTotalForState(string companyID, string state, string column)
        {
            // The state is part of the key, so the same column under two states gives two separate
            // lookups and cache entries.
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedOverrideTotalsForState.ContainsKey(key))
                return cachedOverrideTotalsForState[key];
            // OverrideTotalsForState is enumerated only on a cache miss for this exact triple.
            foreach (var row in OverrideTotalsForState(companyID, state))
            {
                // The same row test as the company-level lookup: both keys present and TotalName
                // equal, with the same cast failures for wrongly typed values.
                if (row.ContainsKey("TotalName") && row.ContainsKey("TotalValue") && (string)row["TotalName"] == column)
                {

                    // The value is cached before it is returned, so the return reads it back from
                    // the dictionary.
                    cachedOverrideTotalsForState[key] = (decimal)row["TotalValue"];
                    return cachedOverrideTotalsForState[key];
                }
            }
            // A miss is remembered as null so no later call for the triple rescans the rows.
            cachedOverrideTotalsForState[key] = null;
            return null;
        }

        // This function should be overriden in derived classes unless Override Total is done
        public virtual int TotalCompanies()
        {
            // A nullable field serves as the cache because this count takes no arguments; HasValue
            // false means the count has not run yet.
            if (cachedTotalCompanies.HasValue)
                return cachedTotalCompanies.Value;
            // Company overrides are looked up with a null company id, so an override for this
            // count must come back from OverrideTotals(null) under the name "Companies".
            var firstTotal = GetOverrideTotal(null, "Companies");
            if (firstTotal != null)
            {
                // Casting the decimal override to int truncates toward zero (12.9 becomes 12) and
                // throws OverflowException outside the int range.
                cachedTotalCompanies = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            // Every row from Companies adds one, whatever it holds; the whole sequence is
            // enumerated.
            foreach (var c in Companies)
            {
                t++;
            }
            // The count is cached only after the full enumeration finishes, so an exception while
            // enumerating leaves nothing cached.
            cachedTotalCompanies = t;
            return t;
        }

        /// <summary>
        /// Backing cache for TotalCompanies; null until the first call completes.
        /// </summary>
        private int? cachedTotalCompanies = null;

        /// <summary>
        /// Employee counts cached per company id through CompanyKey.
        /// </summary>
        private Dictionary<CompanyKey, int> cachedTotalEmployees = new Dictionary<CompanyKey, int>();

        // This function may be overriden in derived classes instead of Employees
        public virtual int TotalEmployees(string companyID)
        {
            // Returns the number of rows from Employees(companyID), or the company's "Employees"
            // override when one exists.
            var key = new CompanyKey(companyID);
            if (cachedTotalEmployees.ContainsKey(key))
                return cachedTotalEmployees[key];
            // A 0 is stored before any work. A call for the same company made while the override
            // or employee rows are being read therefore returns 0 rather than starting again. If
            // reading those rows throws, the 0 stays cached and later calls return it.
            cachedTotalEmployees.Add(key, 0);
            // The override name here is "Employees" at company level; TotalNewHireEmployees and
            // TotalFederalEmployees look up the same name.
            var firstTotal = GetOverrideTotal(companyID, "Employees");
            if (firstTotal != null)
            {
                // The placeholder is overwritten with the truncated override value.
                cachedTotalEmployees[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Each employee row counts once with no test of its fields.
            foreach (var c in Employees(companyID))
                t++;
            // Replaces the 0 placeholder with the real count.
            cachedTotalEmployees[key] = t;
            return t;
        }
        /// <summary>
        /// New-hire counts cached per company and date window, so different windows for one company
        /// get separate entries.
        /// </summary>
        private Dictionary<CompanyStartDateEndDateKey, int> cachedTotalNewHireEmployees = new Dictionary<CompanyStartDateEndDateKey, int>();
        /// <summary>
        /// Counts employees whose effective new-hire date falls inside start through end, both ends
        /// inclusive, working that date out from hire, rehire and created dates.
        /// </summary>
        public virtual int TotalNewHireEmployees(string companyID, DateTime start, DateTime end)
        {
            // Cache hits need an equal company id, start and end.
            var key = new CompanyStartDateEndDateKey(companyID, start, end);
            if (cachedTotalNewHireEmployees.ContainsKey(key))
                return cachedTotalNewHireEmployees[key];

            // Check for override total.
            var firstTotal = GetOverrideTotal(companyID, "Employees");
            // The override consulted is the company-wide "Employees" figure, the same one
            // TotalEmployees returns, and it is returned unchanged whatever start and end are.
            if (firstTotal != null)
            {
                cachedTotalNewHireEmployees[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }

            int total = 0;
            foreach (var c in Employees(companyID))
            {
                // Each date defaults to DateTime.MaxValue. That value is outside any window whose
                // end is before MaxValue, so a missing date can never make a row count on its own.
                var hireDate = DateTime.MaxValue;
                var rehireDate = DateTime.MaxValue;
                var terminationDate = DateTime.MaxValue;
                var eDate = DateTime.MaxValue;
                // Missing keys and null values keep the default. Present values must be boxed
                // DateTime or the cast throws InvalidCastException.
                if (c.ContainsKey("HireDate") && c["HireDate"] != null)
                    hireDate = (DateTime)c["HireDate"];
                if (c.ContainsKey("RehireDate") && c["RehireDate"] != null)
                    rehireDate = (DateTime)c["RehireDate"];
                // The termination date is read but no later step uses it, so termination does not
                // affect the count.
                if (c.ContainsKey("TerminationDate") && c["TerminationDate"] != null)
                    terminationDate = (DateTime)c["TerminationDate"];
                if (c.ContainsKey("eCreatedDate") && c["eCreatedDate"] != null)
                    eDate = (DateTime)c["eCreatedDate"];
                // The hire date is the starting candidate. The two tests below may replace it in
                // order, so when both apply the created date wins.
                DateTime newHireDateValue = hireDate;

                // A rehire inside the window replaces the hire date. With a window of day 10 to
                // day 20, hire on day 3 and rehire on day 15 give day 15, and the row counts.
                if (rehireDate >= start && rehireDate <= end)
                    newHireDateValue = rehireDate;
                // The created date replaces the candidate only when the original hire is before
                // the window. An employee hired on day 3 and created on day 12, in a window of day
                // 10 to day 20, counts. A row with no hire date keeps MaxValue, which is not
                // before start, so its created date is ignored.
                if (eDate >= start && eDate <= end && hireDate < start)
                    newHireDateValue = eDate;
                // Inclusive bounds: a candidate exactly equal to start or to end counts.
                if ((newHireDateValue >= start) && (newHireDateValue <= end))
                    total++;
            }

            // Only completed counts are cached; this method stores no placeholder first.
            cachedTotalNewHireEmployees[key] = total;
            return total;
        }

        /// <summary>
        /// Federal employee counts cached per company.
        /// </summary>
        private Dictionary<CompanyKey, int> cachedTotalFederalEmployees = new Dictionary<CompanyKey, int>();


        // This takes into consideration the gross, federal withholding and federal etc types as well
        public virtual int TotalFederalEmployees(string companyID)
        {
            // Counts FederalEmployees rows with positive federal wages, or returns the company's
            // "Employees" override.
            var key = new CompanyKey(companyID);
            if (cachedTotalFederalEmployees.ContainsKey(key))
                return cachedTotalFederalEmployees[key];
            // Same 0 placeholder as TotalEmployees: a call for this company made while its rows
            // are being read gets 0, and if reading throws, the 0 stays cached.
            cachedTotalFederalEmployees.Add(key, 0);
            // The override name is "Employees", so a company-level override makes this method,
            // TotalEmployees and TotalNewHireEmployees all return the same figure.
            var firstTotal = GetOverrideTotal(companyID, "Employees");
            if (firstTotal != null)
            {
                cachedTotalFederalEmployees[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            foreach (var c in FederalEmployees(companyID))
            {
                // Rows without FederalWages, or with null, zero or negative wages, are skipped. A
                // FederalWages value that is not a boxed decimal throws InvalidCastException.
                // Wages of 100m, 0m and -5m give a count of 1.
                if (c.ContainsKey("FederalWages") && c["FederalWages"] != null && (decimal)c["FederalWages"] > 0)
                    t++;
            }
            cachedTotalFederalEmployees[key] = t;
            return t;
        }

        /// <summary>
        /// Per company and column counts over FederalEmployees.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCountFederalEmployeeColumn = new Dictionary<CompanyColumnKey, int>();
        // This function can be overriden instaed of FederalEmployees
        public virtual int CountFederalEmployeeColumn(string companyID, string column)
        {
            // Counts FederalEmployees rows whose column holds a non-empty value, or returns an
            // override stored under that column name.
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCountFederalEmployeeColumn.ContainsKey(key))
                return cachedCountFederalEmployeeColumn[key];
            // The override is looked up under the column name itself, so an override row named for
            // the column answers this count directly.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCountFederalEmployeeColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            foreach (var e in FederalEmployees(companyID))
            {
                // Missing keys and null values never count.
                if (e.ContainsKey(column) && e[column] != null)
                {
                    // A row counts for a positive decimal, a true bool or a non-empty string; ints
                    // and other types never count here. Values 5m, 0m, true, false, "" and "X"
                    // give 3.
                    if ((e[column] is decimal && (decimal)e[column] > 0) || (e[column] is bool && (bool)e[column]) || (e[column] is string && ((string)e[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company and column after the full scan.
            cachedCountFederalEmployeeColumn[key] = t;
            return t;

        }

        /// <summary>
        /// Column sums over FederalEmployees, cached per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotalFederalEmployeeColumn = new Dictionary<CompanyColumnKey, decimal>();

        // This function can be overriden instaed of FederalEmployees
        public virtual decimal TotalFederalEmployeeColumn(string companyID, string column)
        {
            // Sums one column across FederalEmployees rows, or returns the company-level override
            // for that column.
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotalFederalEmployeeColumn.ContainsKey(key))
                return cachedTotalFederalEmployeeColumn[key];
            // A matching override is returned as the exact decimal, with no truncation, unlike the
            // count methods.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedTotalFederalEmployeeColumn[key] = firstTotal.Value;
                return firstTotal.Value;
            }
            decimal t = 0;
            foreach (var e in FederalEmployees(companyID))
            {
                // Rows missing the column or holding null add nothing.
                if (e.ContainsKey(column) && e[column] != null)
                {
                    // Decimals add their value, so negatives lower the sum. Ints are widened to
                    // decimal. Any bool, true or false, adds one. Strings and other types add
                    // nothing. Values 2.5m, 3, false and "x" sum to 6.5.
                    if (e[column] is decimal)
                        t += (decimal)e[column];
                    else if (e[column] is int)
                        t += (decimal)(int)e[column];
                    else if (e[column] is bool)
                        t++;
                }
            }
            // The sum is cached only when enumeration completes.
            cachedTotalFederalEmployeeColumn[key] = t;
            return t;

        }

        /// <summary>
        /// Per company and state employee counts.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalEmployeesForState = new Dictionary<CompanyStateKey, int>();
        /// <summary>
        /// Counts rows from EmployeesForState(companyID, state), or returns the state-level
        /// "Employees" override.
        /// </summary>
        public virtual int TotalEmployeesForState(string companyID, string state)
        {
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalEmployeesForState.ContainsKey(key))
                return cachedTotalEmployeesForState[key];
            // The override comes from OverrideTotalsForState under "Employees", so company-level
            // overrides do not apply here.
            var firstTotal = GetOverrideTotalForState(companyID, state, "Employees");
            if (firstTotal != null)
            {
                cachedTotalEmployeesForState[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            foreach (var e in EmployeesForState(companyID, state))
            {
                // Only rows that contain a State key count, whatever its value; a row whose State
                // is null still counts.
                if (e.ContainsKey("State"))
                    t++;
            }
            cachedTotalEmployeesForState[key] = t;
            return t;
        }

        /// <summary>
        /// Count cache keyed by company, state and both column names.
        /// </summary>
        private Dictionary<CompanyStateAddColumnsKey, int> cacheCountEmployeesForStateColumn = new Dictionary<CompanyStateAddColumnsKey, int>();
        /// <summary>
        /// Only these four columns may be answered from a state override in
        /// CountEmployeesForStateColumn; any other column is always counted from rows.
        /// </summary>
        private string[] countOverridableColumns = new string[] { "WorkedOn12th1", "WorkedOn12th2", "WorkedOn12th3", "OfficerIndicator" };
        /// <summary>
        /// Counts EmployeesForState rows where column, or failing that additionalColumn, holds a
        /// positive decimal, a true bool or a non-empty string; each employee counts at most once.
        /// </summary>
        public virtual int CountEmployeesForStateColumn(string companyID, string state, string column, string additionalColumn = null)
        {
            // Both column names, including a null additionalColumn, go into the key, so a call
            // with and a call without the second column are cached apart.
            var key = new CompanyStateAddColumnsKey(companyID, state, new string[] { column, additionalColumn });

            if (cacheCountEmployeesForStateColumn.ContainsKey(key))
                return cacheCountEmployeesForStateColumn[key];

            // The override is consulted only for a single listed column; when additionalColumn is
            // given, rows are always counted.
            if (additionalColumn == null && countOverridableColumns.Contains(column))
            {
                // A state-level override under the column name replaces the row count.
                var firstTotal = GetOverrideTotalForState(companyID, state, column);
                if (firstTotal != null)
                {
                    cacheCountEmployeesForStateColumn[key] = (int)firstTotal.Value;
                    return (int)firstTotal.Value;
                }
            }

            int t = 0;
            foreach (var e in EmployeesForState(companyID, state))
            {
                // Records whether the first column already counted this employee, so the second
                // column cannot add a second count.
                var countAdded = false;

                // The same non-empty test used by the other count methods: positive decimal, true
                // bool or non-empty string. Ints do not count.
                if (e.ContainsKey(column) && e[column] != null)
                {
                    if ((e[column] is decimal && (decimal)e[column] > 0) || (e[column] is bool && (bool)e[column]) || (e[column] is string && ((string)e[column]).Length > 0))
                    {
                        t++;
                        countAdded = true;
                    }
                }

                // The second column is tested only when the first did not count. With column 0m
                // and additionalColumn true the employee counts once; with both true it still
                // counts once.
                if (!countAdded && additionalColumn != null && e.ContainsKey(additionalColumn) && e[additionalColumn] != null)
                {
                    if ((e[additionalColumn] is decimal && (decimal)e[additionalColumn] > 0) || (e[additionalColumn] is bool && (bool)e[additionalColumn]) || (e[additionalColumn] is string && ((string)e[additionalColumn]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached under the combined key once every row has been seen.
            cacheCountEmployeesForStateColumn[key] = t;
            return t;
        }

        /// <summary>
        /// Column sums per company, state and column.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cacheTotalEmployeesForStateColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over EmployeesForState rows, or returns a state-level override stored
        /// under that column name.
        /// </summary>
        public virtual decimal TotalEmployeesForStateColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cacheTotalEmployeesForStateColumn.ContainsKey(key))
                return cacheTotalEmployeesForStateColumn[key];
            // Unlike the state count, any column name may be overridden here.
            var firstTotal = GetOverrideTotalForState(companyID, state, column);
            if (firstTotal != null)
            {
                cacheTotalEmployeesForStateColumn[key] = firstTotal.Value;
                return firstTotal.Value;
            }
            decimal t = 0;
            foreach (var e in EmployeesForState(companyID, state))
            {
                // Missing and null values are skipped.
                if (e.ContainsKey(column) && e[column] != null)
                {
                    // Decimals add their value, ints widen, and any bool adds one whether true or
                    // false. Values 10m, true and false sum to 12.
                    if (e[column] is decimal)
                        t += (decimal)e[column];
                    else if (e[column] is int)
                        t += (decimal)(int)e[column];
                    else if (e[column] is bool)
                        t++;
                }
            }
            // Stored per company, state and column.
            cacheTotalEmployeesForStateColumn[key] = t;
            return t;
        }

        /// <summary>
        /// Local employee counts keyed by company, state, local code and municipality code.
        /// </summary>
        private Dictionary<CompanyStateLocalMuniKey, int> cacheTotalEmployeesForLocal = new Dictionary<CompanyStateLocalMuniKey, int>();
        /// <summary>
        /// Counts EmployeesForLocal rows that carry a LocalCode key, using the state "Employees"
        /// override only for a request with no local or municipality code.
        /// </summary>
        public virtual int TotalEmployeesForLocal(string companyID, string state, string localCode, string municipalityCode)
        {
            var key = new CompanyStateLocalMuniKey(companyID, state, localCode, municipalityCode);
            if (cacheTotalEmployeesForLocal.ContainsKey(key))
                return cacheTotalEmployeesForLocal[key];

            // The test compares the codes held by the key, not the raw arguments, with
            // string.Empty; when both are empty the request is treated as state-wide.
            if (key.LocalCode == string.Empty && key.MunicipalityCode == string.Empty)
            {
                // The override is the same state-level "Employees" figure that
                // TotalEmployeesForState returns.
                var firstTotal = GetOverrideTotalForState(companyID, state, "Employees");
                if (firstTotal != null)
                {

                    cacheTotalEmployeesForLocal[key] = (int)firstTotal.Value;
                    return (int)firstTotal.Value;
                }
            }

            int t = 0;
            foreach (var e in EmployeesForLocal(companyID, state, localCode, municipalityCode))
            {
                // Rows count when a LocalCode key exists, whatever its value; a null LocalCode
                // still counts.
                if (e.ContainsKey("LocalCode"))
                    t++;
            }
            // Cached for the full key, so other local or municipality codes are counted
            // separately.
            cacheTotalEmployeesForLocal[key] = t;
            return t;
        }

        /// <summary>
        /// Local column sums keyed by company, state, codes and column.
        /// </summary>
        private Dictionary<CompanyStateLocalMuniColumnKey, decimal> cacheTotalEmployeesForLocalColumn = new Dictionary<CompanyStateLocalMuniColumnKey, decimal>();

        /// <summary>
        /// Sums a column across EmployeesForLocal rows, or returns a state-level override for that
        /// column.
        /// </summary>
        public virtual decimal TotalEmployeesForLocalColumn(string companyID, string state, string localCode, string municipalityCode, string column)
        {
            var key = new CompanyStateLocalMuniColumnKey(companyID, state, localCode, municipalityCode, column);
            if (cacheTotalEmployeesForLocalColumn.ContainsKey(key))
                return cacheTotalEmployeesForLocalColumn[key];

            // The override lookup uses only company, state and column, so a match returns the same
            // figure for every local and municipality code in that state.
            var firstTotal = GetOverrideTotalForState(companyID, state, column);
            if (firstTotal != null)
            {
                cacheTotalEmployeesForLocalColumn[key] = firstTotal.Value;
                return firstTotal.Value;
            }
            decimal t = 0;
            // Rows come from the subclass already limited to the given local and municipality
            // codes; no further filtering happens here.
            foreach (var e in EmployeesForLocal(companyID, state, localCode, municipalityCode))
            {
                if (e.ContainsKey(column) && e[column] != null)
                {
                    // Decimals add their value, ints widen, and any bool adds one whether true or
                    // false; strings add nothing.
                    if (e[column] is decimal)
                        t += (decimal)e[column];
                    else if (e[column] is int)
                        t += (decimal)(int)e[column];
                    else if (e[column] is bool)
                        t++;
                }
            }
            // Stored under the full five-part key.
            cacheTotalEmployeesForLocalColumn[key] = t;
            return t;
        }

        /// <summary>
        /// Local column counts keyed like the local sums.
        /// </summary>
        private Dictionary<CompanyStateLocalMuniColumnKey, int> cacheCountEmployeesForLocalColumn = new Dictionary<CompanyStateLocalMuniColumnKey, int>();
        /// <summary>
        /// Counts EmployeesForLocal rows whose column holds a positive decimal, a true bool or a
        /// non-empty string, unless a state-level override for the column exists.
        /// </summary>
        public virtual int CountEmployeesForLocalColumn(string companyID, string state, string localCode, string municipalityCode, string column)
        {
            var key = new CompanyStateLocalMuniColumnKey(companyID, state, localCode, municipalityCode, column);
            if (cacheCountEmployeesForLocalColumn.ContainsKey(key))
                return cacheCountEmployeesForLocalColumn[key];

            // Any column may be overridden here, unlike CountEmployeesForStateColumn's fixed list,
            // and the override ignores the local and municipality codes.
            var firstTotal = GetOverrideTotalForState(companyID, state, column);
            if (firstTotal != null)
            {
                cacheCountEmployeesForLocalColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }

            int t = 0;

            foreach (var e in EmployeesForLocal(companyID, state, localCode, municipalityCode))
            {
                if (e.ContainsKey(column) && e[column] != null)
                {
                    // Zero or negative decimals, false, empty strings and ints do not count.
                    // Values 1m, -1m, true and "" count 2.
                    if ((e[column] is decimal && (decimal)e[column] > 0) || (e[column] is bool && (bool)e[column]) || (e[column] is string && ((string)e[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached once all rows are seen.
            cacheCountEmployeesForLocalColumn[key] = t;
            return t;
        }

        /// <summary>
        /// Counts cached by company, state, local code, municipality code and tax type.
        /// </summary>
        private Dictionary<CompanyStateLocalMuniTaxTypeKey, int> cacheTotalEmployeesForLocalOther = new Dictionary<CompanyStateLocalMuniTaxTypeKey, int>();
        /// <summary>
        /// Same counting as TotalEmployeesForLocal, but over EmployeesForLocalOther, with tax type
        /// added to the key and passed to the subclass.
        /// </summary>
        public virtual int TotalEmployeesForLocalOther(string companyID, string state, string localCode, string municipalityCode, string taxType)
        {

            var key = new CompanyStateLocalMuniTaxTypeKey(companyID, state, localCode, municipalityCode, taxType);
            if (cacheTotalEmployeesForLocalOther.ContainsKey(key))
                return cacheTotalEmployeesForLocalOther[key];

            // The state "Employees" override is used only when the key's local code, municipality
            // code and tax type are all empty strings.
            if (key.LocalCode == string.Empty && key.MunicipalityCode == string.Empty && key.TaxType == string.Empty)
            {
                // Returns the same state-level figure as TotalEmployeesForState and the state-wide
                // TotalEmployeesForLocal call.
                var firstTotal = GetOverrideTotalForState(companyID, state, "Employees");
                if (firstTotal != null)
                {
                    cacheTotalEmployeesForLocalOther[key] = (int)firstTotal.Value;
                    return (int)firstTotal.Value;
                }
            }

            int t = 0;

            foreach (var e in EmployeesForLocalOther(companyID, state, localCode, municipalityCode, taxType))
            {
                // Rows are counted by the presence of a LocalCode key, as in
                // TotalEmployeesForLocal, even though this source also takes a tax type.
                if (e.ContainsKey("LocalCode"))
                    t++;
            }
            // Cached under the full five-part key.
            cacheTotalEmployeesForLocalOther[key] = t;
            return t;
        }

        /// <summary>
        /// Sums keyed by company, state, codes, tax type and column.
        /// </summary>
        private Dictionary<CompanyStateLocalMuniTaxTypeColumnKey, decimal> cacheTotalEmployeesForLocalOtherColumn = new Dictionary<CompanyStateLocalMuniTaxTypeColumnKey, decimal>();

        /// <summary>
        /// Sums a column across EmployeesForLocalOther rows, or returns a state-level override for
        /// the column.
        /// </summary>
        public virtual decimal TotalEmployeesForLocalOtherColumn(string companyID, string state, string localCode, string municipalityCode, string taxType, string column)
        {
            var key = new CompanyStateLocalMuniTaxTypeColumnKey(companyID, state, localCode, municipalityCode, taxType, column);
            if (cacheTotalEmployeesForLocalOtherColumn.ContainsKey(key))
                return cacheTotalEmployeesForLocalOtherColumn[key];

            // The override ignores local code, municipality code and tax type, so one override row
            // answers for all combinations within the state.
            var firstTotal = GetOverrideTotalForState(companyID, state, column);
            if (firstTotal != null)
            {
                cacheTotalEmployeesForLocalOtherColumn[key] = firstTotal.Value;
                return firstTotal.Value;
            }

            decimal t = 0;
            foreach (var e in EmployeesForLocalOther(companyID, state, localCode, municipalityCode, taxType))
            {
                if (e.ContainsKey(column) && e[column] != null)
                {
                    // Decimals add their value, ints widen, and any bool adds one regardless of
                    // its value.
                    if (e[column] is decimal)
                        t += (decimal)e[column];
                    else if (e[column] is int)
                        t += (decimal)(int)e[column];
                    else if (e[column] is bool)
                        t++;
                }
            }
            // Stored under the six-part key.
            cacheTotalEmployeesForLocalOtherColumn[key] = t;
            return t;
        }

        /// <summary>
        /// Counts keyed like the sums above.
        /// </summary>
        private Dictionary<CompanyStateLocalMuniTaxTypeColumnKey, int> cacheCountEmployeesForLocalOtherColumn = new Dictionary<CompanyStateLocalMuniTaxTypeColumnKey, int>();
        /// <summary>
        /// Counts EmployeesForLocalOther rows with a positive decimal, true bool or non-empty
        /// string in column, unless a state-level override exists for the column.
        /// </summary>
        public virtual int CountEmployeesForLocalOtherColumn(string companyID, string state, string localCode, string municipalityCode, string taxType, string column)
        {
            var key = new CompanyStateLocalMuniTaxTypeColumnKey(companyID, state, localCode, municipalityCode, taxType, column);
            if (cacheCountEmployeesForLocalOtherColumn.ContainsKey(key))
                return cacheCountEmployeesForLocalOtherColumn[key];

            // Override looked up by company, state and column only, as for the matching sum.
            var firstTotal = GetOverrideTotalForState(companyID, state, column);
            if (firstTotal != null)
            {
                cacheCountEmployeesForLocalOtherColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }

            int t = 0;

            foreach (var e in EmployeesForLocalOther(companyID, state, localCode, municipalityCode, taxType))
            {
                if (e.ContainsKey(column) && e[column] != null)
                {
                    // Ints and other types never count; only the three listed cases do.
                    if ((e[column] is decimal && (decimal)e[column] > 0) || (e[column] is bool && (bool)e[column]) || (e[column] is string && ((string)e[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per six-part key.
            cacheCountEmployeesForLocalOtherColumn[key] = t;
            return t;
        }

        /// <summary>
        /// Delegates to the dated version with SqlDateTimeMin through DateTime.MaxValue, so the
        /// subclass's date filter receives the widest window this class uses.
        /// </summary>
        public virtual decimal TotalLiability(string companyID, string jurisdiction, string type, string subType)
        {
            return TotalLiabilityBetweenDates(companyID, jurisdiction, type, subType, SqlDateTimeMin, DateTime.MaxValue);
        }

        /// <summary>
        /// Sums LiabilityAmount over the rows from LiabilitiesBetweenDates. Nothing is cached and
        /// no override is consulted, so each call reads the rows again. Amounts 100m, 50 and -20m
        /// sum to 130.
        /// </summary>
        public virtual decimal TotalLiabilityBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end)
        {
            decimal t = 0;
            // The column name is fixed; jurisdiction, type and subType only reach the subclass as
            // filters.
            string columnKey = "LiabilityAmount";
            foreach (var e in LiabilitiesBetweenDates(companyID, jurisdiction, type, subType, start, end))
            {
                if (e.ContainsKey(columnKey) && e[columnKey] != null)
                {
                    // Decimals add their value, ints widen, and any bool adds one; missing or null
                    // amounts add nothing.
                    if (e[columnKey] is decimal)
                        t += (decimal)e[columnKey];
                    else if (e[columnKey] is int)
                        t += (decimal)(int)e[columnKey];
                    else if (e[columnKey] is bool)
                        t++;
                }
            }
            // An empty row set gives 0.
            return t;
        }

        /// <summary>
        /// Same full date window as TotalLiability, passed to the subject-wage sum.
        /// </summary>
        public virtual decimal TotalSubjectWages(string companyID, string jurisdiction, string type, string subType)
        {
            return TotalSubjectWagesBetweenDates(companyID, jurisdiction, type, subType, SqlDateTimeMin, DateTime.MaxValue);
        }

        /// <summary>
        /// Sums SubjectWages over the same liability rows that TotalLiabilityBetweenDates reads, so
        /// both figures describe one filtered set. Nothing is cached.
        /// </summary>
        public virtual decimal TotalSubjectWagesBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end)
        {
            decimal t = 0;
            // Only the column differs from the liability sum; the row source and filters are the
            // same.
            string columnKey = "SubjectWages";
            foreach (var e in LiabilitiesBetweenDates(companyID, jurisdiction, type, subType, start, end))
            {
                if (e.ContainsKey(columnKey) && e[columnKey] != null)
                {
                    // Decimals add, ints widen, any bool adds one; other values add nothing.
                    if (e[columnKey] is decimal)
                        t += (decimal)e[columnKey];
                    else if (e[columnKey] is int)
                        t += (decimal)(int)e[columnKey];
                    else if (e[columnKey] is bool)
                        t++;
                }

            }
            // Returns 0 when no row has the column.
            return t;
        }

        /// <summary>
        /// Full window from SqlDateTimeMin to DateTime.MaxValue passed to the dated payment sum.
        /// </summary>
        public virtual decimal TotalPayment(string companyID, string jurisdiction, string type, string subType)
        {
            return TotalPaymentBetweenDates(companyID, jurisdiction, type, subType, SqlDateTimeMin, DateTime.MaxValue);
        }

        /// <summary>
        /// Sums PaymentAmount across PaymentsBetweenDates rows on every call, with no cache and no
        /// override lookup.
        /// </summary>
        public virtual decimal TotalPaymentBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end)
        {
            decimal t = 0;
            // The same column name is read by the payment-history sum below.
            string columnKey = "PaymentAmount";
            foreach (var e in PaymentsBetweenDates(companyID, jurisdiction, type, subType, start, end))
            {
                if (e.ContainsKey(columnKey) && e[columnKey] != null)
                {
                    // Decimals add their value, ints widen, any bool adds one.
                    if (e[columnKey] is decimal)
                        t += (decimal)e[columnKey];
                    else if (e[columnKey] is int)
                        t += (decimal)(int)e[columnKey];
                    else if (e[columnKey] is bool)
                        t++;
                }
            }

            // Zero when the rows are empty or lack the column.
            return t;
        }

        /// <summary>
        /// Full-window wrapper over the payment-history sum.
        /// </summary>
        public virtual decimal TotalPaymentHistory(string companyID, string jurisdiction, string type, string subType)
        {
            return TotalPaymentHistoryBetweenDates(companyID, jurisdiction, type, subType, SqlDateTimeMin, DateTime.MaxValue);
        }

        /// <summary>
        /// Sums PaymentAmount over PaymentHistoriesBetweenDates rows. The column matches
        /// TotalPaymentBetweenDates but the source differs, and nothing is cached.
        /// </summary>
        public virtual decimal TotalPaymentHistoryBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end)
        {
            decimal t = 0;
            string columnKey = "PaymentAmount";
            foreach (var e in PaymentHistoriesBetweenDates(companyID, jurisdiction, type, subType, start, end))
            {
                if (e.ContainsKey(columnKey) && e[columnKey] != null)
                {
                    // Same conversion rules as the other sums: decimal as is, int widened, bool as
                    // one.
                    if (e[columnKey] is decimal)
                        t += (decimal)e[columnKey];
                    else if (e[columnKey] is int)
                        t += (decimal)(int)e[columnKey];
                    else if (e[columnKey] is bool)
                        t++;
                }
            }

            // An empty history gives 0.
            return t;
        }

        /// <summary>
        /// 940 state credit reduction sums per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotal940StateCreditReductionColumn = new Dictionary<CompanyColumnKey, decimal>();
        
        /// <summary>
        /// Sums a column over Company940StateCreditReductions rows without any override lookup,
        /// caching per company and column.
        /// </summary>
        public virtual decimal Total940StateCreditReductionColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotal940StateCreditReductionColumn.ContainsKey(key))
                return cachedTotal940StateCreditReductionColumn[key];

            decimal t = 0;

            // Reads the subclass rows once per new key.
            foreach (var c in Company940StateCreditReductions(companyID))
            {
                if (c.ContainsKey(column) && c[column] != null)
                {
                    // Decimals add, ints widen, and any bool adds one whether true or false.
                    // Values 1.5m, 2 and true sum to 4.5.
                    if (c[column] is decimal)
                        t += (decimal)c[column];
                    else if (c[column] is int)
                        t += (decimal)(int)c[column];
                    else if (c[column] is bool)
                        t++;
                }
            }
            // Cached after the full pass.
            cachedTotal940StateCreditReductionColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 940 state credit reduction counts per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCount940StateCreditReductionColumn = new Dictionary<CompanyColumnKey, int>();

        /// <summary>
        /// Not virtual, unlike most aggregates here. Counts rows whose column holds a positive
        /// decimal, a positive int, a true bool or a non-empty string, with no override lookup.
        /// </summary>
        public int Count940StateCreditReductionColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCount940StateCreditReductionColumn.ContainsKey(key))
                return cachedCount940StateCreditReductionColumn[key];

            int t = 0;

            foreach (var c in Company940StateCreditReductions(companyID))
            {
                if (c.ContainsKey(column) && c[column] != null)
                {
                    // This test also accepts positive ints, which the employee and vendor counts
                    // do not. Values 3, 0, 2m, false and "A" count 3.
                    if ((c[column] is decimal && (decimal)c[column] > 0) || (c[column] is int && (int)c[column] > 0) || (c[column] is bool && (bool)c[column]) || (c[column] is string && ((string)c[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company and column.
            cachedCount940StateCreditReductionColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 940 Schedule R sums per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotal940ScheduleRColumn = new Dictionary<CompanyColumnKey, decimal>();

        /// <summary>
        /// Sums a column over Company940ScheduleRs rows with no override lookup, caching the
        /// result.
        /// </summary>
        public virtual decimal Total940ScheduleRColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotal940ScheduleRColumn.ContainsKey(key))
                return cachedTotal940ScheduleRColumn[key];

            decimal t = 0;

            foreach (var c in Company940ScheduleRs(companyID))
            {
                if (c.ContainsKey(column) && c[column] != null)
                {
                    // Decimal values add, ints widen, any bool adds one.
                    if (c[column] is decimal)
                        t += (decimal)c[column];
                    else if (c[column] is int)
                        t += (decimal)(int)c[column];
                    else if (c[column] is bool)
                        t++;
                }
            }
            // Stored once the scan ends.
            cachedTotal940ScheduleRColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 940 Schedule R counts per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCount940ScheduleRColumn = new Dictionary<CompanyColumnKey, int>();

        /// <summary>
        /// Not virtual. Counts Schedule R rows with a positive decimal, positive int, true bool or
        /// non-empty string in column.
        /// </summary>
        public int Count940ScheduleRColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCount940ScheduleRColumn.ContainsKey(key))
                return cachedCount940ScheduleRColumn[key];

            int t = 0;

            foreach (var c in Company940ScheduleRs(companyID))
            {
                if (c.ContainsKey(column) && c[column] != null)
                {
                    // Zero and negative numbers, false and empty strings do not count.
                    if ((c[column] is decimal && (decimal)c[column] > 0) || (c[column] is int && (int)c[column] > 0) || (c[column] is bool && (bool)c[column]) || (c[column] is string && ((string)c[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company and column.
            cachedCount940ScheduleRColumn[key] = t;
            return t;
        }


        /// <summary>
        /// Worksite counts per company.
        /// </summary>
        private Dictionary<CompanyKey, int> cachedTotalWorksites = new Dictionary<CompanyKey, int>();

        // These totals may be overriden if desired
        public virtual int TotalWorksites(string companyID)
        {
            // Counts rows from Worksites(companyID), or returns the company's "Worksites"
            // override.
            var key = new CompanyKey(companyID);
            if (cachedTotalWorksites.ContainsKey(key))
                return cachedTotalWorksites[key];
            // A 0 placeholder is stored first, as in TotalEmployees: a call for the same company
            // during the read returns 0, and a failed read leaves the 0 cached.
            cachedTotalWorksites.Add(key, 0);
            // The override name is "Worksites" at company level.
            var firstTotal = GetOverrideTotal(companyID, "Worksites");
            if (firstTotal != null)
            {
                cachedTotalWorksites[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Each worksite row counts once regardless of content.
            foreach (var c in Worksites(companyID))
                t++;
            cachedTotalWorksites[key] = t;
            // Returns the freshly stored value, equal to t.
            return cachedTotalWorksites[key];
        }

        /// <summary>
        /// Vendor counts per company.
        /// </summary>
        private Dictionary<CompanyKey, int> cachedTotalVendors = new Dictionary<CompanyKey, int>();

        // These totals may be overriden if desired
        public virtual int TotalVendors(string companyID)
        {
            // Counts rows from Vendors(companyID), or returns the company's "Vendors" override.
            var key = new CompanyKey(companyID);
            if (cachedTotalVendors.ContainsKey(key))
                return cachedTotalVendors[key];
            // The 0 placeholder is written before the read, with the same effect on calls made
            // during it and on failed reads as in TotalEmployees.
            cachedTotalVendors.Add(key, 0);
            // The override name "Vendors" is also the one TotalVendor1099s consults.
            var firstTotal = GetOverrideTotal(companyID, "Vendors");
            if (firstTotal != null)
            {
                cachedTotalVendors[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Every vendor row adds one.
            foreach (var c in Vendors(companyID))
                t++;
            cachedTotalVendors[key] = t;
            return cachedTotalVendors[key];
        }


        /// <summary>
        /// 1099 counts keyed by company, type and state.
        /// </summary>
        private Dictionary<CompanyStateTypeKey, int> cachedTotalVendor1099s = new Dictionary<CompanyStateTypeKey, int>();

        // These totals may be overriden if desired
        public virtual int TotalVendor1099s(string companyID, string type, string state)
        {
            // Counts Vendor1099s rows for a company, 1099 type and state, or returns the
            // company-wide "Vendors" override.
            var key = new CompanyStateTypeKey(companyID, type, state);
            if (cachedTotalVendor1099s.ContainsKey(key))
                return cachedTotalVendor1099s[key];

            // The override is the company-level "Vendors" figure, looked up without type or state,
            // so when it exists every type and state returns that same number.
            var firstTotal = GetOverrideTotal(companyID, "Vendors");
            if (firstTotal != null)
            {
                cachedTotalVendor1099s[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Every returned row counts; filtering by type and state is left to the subclass.
            foreach (var v in Vendor1099s(companyID, type, state))
                t++;
            // Cached per company, type and state.
            cachedTotalVendor1099s[key] = t;
            return t;
        }

        /// <summary>
        /// 1099 column sums keyed by company, type, state and column.
        /// </summary>
        private Dictionary<CompanyStateTypeColumnKey, decimal> cachedTotalVendor1099Column = new Dictionary<CompanyStateTypeColumnKey, decimal>();

        // These totals may be overriden if desired
        public virtual decimal TotalVendor1099Column(string companyID, string type, string state, string column)
        {
            // Sums a column over Vendor1099s rows, or returns a state-level override for the
            // column.
            var key = new CompanyStateTypeColumnKey(companyID, type, state, column);
            if (cachedTotalVendor1099Column.ContainsKey(key))
                return cachedTotalVendor1099Column[key];

            // The override is looked up by company, state and column, without type, so one
            // override answers for every 1099 type in that state.
            var firstTotal = GetOverrideTotalForState(companyID, state, column);
            if (firstTotal != null)
            {
                cachedTotalVendor1099Column[key] = firstTotal.Value;
                return firstTotal.Value;
            }
            decimal t = 0;
            foreach (var v in Vendor1099s(companyID, type, state))
            {
                if (v.ContainsKey(column) && v[column] != null)
                {
                    // Only positive decimals and true bools pass this test and add to the sum;
                    // zero or negative decimals, false and other values add nothing, and a
                    // non-empty string passes but adds nothing. Values 10m, -4m, true and "x" sum
                    // to 11.
                    if ((v[column] is decimal && (decimal)v[column] > 0) || (v[column] is bool && (bool)v[column]) || (v[column] is string && ((string)v[column]).Length > 0))
                    {
                        if (v[column] is decimal)
                            t += (decimal)v[column];
                        else if (v[column] is int)
                            t += (decimal)(int)v[column];
                        else if (v[column] is bool)
                            t++;
                    }
                }
            }
            // Cached under the four-part key.
            cachedTotalVendor1099Column[key] = t;
            return t;
        }

        /// <summary>
        /// T4 column sums per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotalRecipientT4Column = new Dictionary<CompanyColumnKey, decimal>();
        /// <summary>
        /// Sums a column over RecipientT4s rows, or returns a company-level override stored under
        /// the column name.
        /// </summary>
        public virtual decimal TotalRecipientT4Column(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotalRecipientT4Column.ContainsKey(key))
                return cachedTotalRecipientT4Column[key];
            // Override consulted under the column name at company level.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedTotalRecipientT4Column[key] = firstTotal.Value;
                return firstTotal.Value;
            }
            decimal t = 0;
            foreach (var r in RecipientT4s(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Positive decimals add their value, true bools add one, and everything else
                    // adds nothing. Values 7m, 0m and true sum to 8.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Stored per company and column.
            cachedTotalRecipientT4Column[key] = t;
            return t;
        }

        /// <summary>
        /// T4A column sums per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotalRecipientT4AColumn = new Dictionary<CompanyColumnKey, decimal>();
        /// <summary>
        /// Sums a column over RecipientT4As rows. This method consults no override, so the value
        /// always comes from the rows.
        /// </summary>
        public virtual decimal TotalRecipientT4AColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotalRecipientT4AColumn.ContainsKey(key))
                return cachedTotalRecipientT4AColumn[key];

            decimal t = 0;
            foreach (var r in RecipientT4As(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Only positive decimals add their value and true bools add one.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached after the scan.
            cachedTotalRecipientT4AColumn[key] = t;
            return t;
        }

        /// <summary>
        /// T5 column sums per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotalRecipientT5Column = new Dictionary<CompanyColumnKey, decimal>();
        /// <summary>
        /// Sums a column over RecipientT5s rows with no override lookup.
        /// </summary>
        public virtual decimal TotalRecipientT5Column(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotalRecipientT5Column.ContainsKey(key))
                return cachedTotalRecipientT5Column[key];

            decimal t = 0;
            foreach (var r in RecipientT5s(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Positive decimals add their value, true bools add one, other values add
                    // nothing.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company and column.
            cachedTotalRecipientT5Column[key] = t;
            return t;
        }

        /// <summary>
        /// T4 column counts per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCountRecipientT4Column = new Dictionary<CompanyColumnKey, int>();
        /// <summary>
        /// Counts RecipientT4s rows whose column holds a positive decimal, a true bool or a
        /// non-empty string, unless a company-level override names the column.
        /// </summary>
        public virtual int CountRecipientT4Column(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCountRecipientT4Column.ContainsKey(key))
                return cachedCountRecipientT4Column[key];
            // Same lookup as TotalRecipientT4Column, so a single override row under the column
            // name feeds both the count and the sum.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCountRecipientT4Column[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            foreach (var r in RecipientT4s(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Ints and other types are never counted.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company and column.
            cachedCountRecipientT4Column[key] = t;
            return t;
        }

        /// <summary>
        /// T4A column counts per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCountRecipientT4AColumn = new Dictionary<CompanyColumnKey, int>();
        /// <summary>
        /// Counts RecipientT4As rows with a non-empty value in column, or returns a company-level
        /// override under that column name.
        /// </summary>
        public virtual int CountRecipientT4AColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCountRecipientT4AColumn.ContainsKey(key))
                return cachedCountRecipientT4AColumn[key];
            // Unlike TotalRecipientT4AColumn, this count does consult an override.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCountRecipientT4AColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            foreach (var r in RecipientT4As(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Counts positive decimals, true bools and non-empty strings.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Stored per company and column.
            cachedCountRecipientT4AColumn[key] = t;
            return t;
        }

        /// <summary>
        /// T5 column counts per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCountRecipientT5Column = new Dictionary<CompanyColumnKey, int>();
        /// <summary>
        /// Counts RecipientT5s rows with a non-empty value in column, or returns the override for
        /// the column.
        /// </summary>
        public virtual int CountRecipientT5Column(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCountRecipientT5Column.ContainsKey(key))
                return cachedCountRecipientT5Column[key];
            // This count consults an override under the column name; the T5 sum does not.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCountRecipientT5Column[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            foreach (var r in RecipientT5s(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Zero or negative decimals, false and empty strings do not count.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached after the full pass.
            cachedCountRecipientT5Column[key] = t;
            return t;
        }


        /// <summary>
        /// Keyed by the raw company id string rather than a key type.
        /// </summary>
        private Dictionary<string, int> cachedTotalRecipients = new Dictionary<string, int>();

        // These totals may be overriden if desired
        public virtual int TotalRecipients(string companyID)
        {
            // A null id is cached under "" so it can serve as a dictionary key; null and empty ids
            // therefore share one entry, while the original value is still what the override
            // lookup and Recipients receive.
            var key = companyID ?? "";
            if (cachedTotalRecipients.ContainsKey(key))
                return cachedTotalRecipients[key];
            // Company-level override name is "Recipients".
            var firstTotal = GetOverrideTotal(companyID, "Recipients");
            if (firstTotal != null)
            {
                cachedTotalRecipients[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Each recipient row adds one.
            foreach (var v in Recipients(companyID))
                t++;
            cachedTotalRecipients[key] = t;
            return t;
        }

        /// <summary>
        /// T4 recipient counts keyed by company id string.
        /// </summary>
        private Dictionary<string, int> cachedTotalRecipientT4s = new Dictionary<string, int>();

        // These totals may be overriden if desired
        public virtual int TotalRecipientT4s(string companyID) 
        {
            // Null maps to "", so null and empty ids share one cached count.
            var key = companyID ?? "";
            if (cachedTotalRecipientT4s.ContainsKey(key))
                return cachedTotalRecipientT4s[key];
            // Override name "T4" at company level.
            var firstTotal = GetOverrideTotal(companyID, "T4");
            if (firstTotal != null)
            {
                cachedTotalRecipientT4s[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Every RecipientT4s row counts once.
            foreach (var v in RecipientT4s(companyID))
                t++;
            cachedTotalRecipientT4s[key] = t;
            return t;
        }


        /// <summary>
        /// T4A recipient counts keyed by company id string.
        /// </summary>
        private Dictionary<string, int> cachedTotalRecipientT4As = new Dictionary<string, int>();

        // These totals may be overriden if desired
        public virtual int TotalRecipientT4As(string companyID)
        {
            // Null and empty ids share the "" entry.
            var key = companyID ?? "";
            if (cachedTotalRecipientT4As.ContainsKey(key))
                return cachedTotalRecipientT4As[key];
            // Override name "T4A".
            var firstTotal = GetOverrideTotal(companyID, "T4A");
            if (firstTotal != null)
            {
                cachedTotalRecipientT4As[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Every RecipientT4As row counts.
            foreach (var v in RecipientT4As(companyID))
                t++;
            cachedTotalRecipientT4As[key] = t;
            return t;
        }


        /// <summary>
        /// T5 recipient counts keyed by company id string.
        /// </summary>
        private Dictionary<string, int> cachedTotalRecipientT5s = new Dictionary<string, int>();

        // These totals may be overriden if desired
        public virtual int TotalRecipientT5s(string companyID)
        {
            // Null and empty ids map to the same "" key.
            var key = companyID ?? "";
            if (cachedTotalRecipientT5s.ContainsKey(key))
                return cachedTotalRecipientT5s[key];
            // Override name "T5".
            var firstTotal = GetOverrideTotal(companyID, "T5");
            if (firstTotal != null)
            {
                cachedTotalRecipientT5s[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Every RecipientT5s row counts.
            foreach (var v in RecipientT5s(companyID))
                t++;
            cachedTotalRecipientT5s[key] = t;
            return t;
        }

        /// <summary>
        /// Lower bound passed by TotalLiability, TotalSubjectWages, TotalPayment and
        /// TotalPaymentHistory. Because it is a protected, non-readonly field, a subclass that
        /// assigns it changes the start of the window those wrappers pass.
        /// </summary>
        protected DateTime SqlDateTimeMin = new DateTime(1900, 1, 1);

        /// <summary>
        /// 1099-MISC counts per company and state.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalVendor1099Miscs = new Dictionary<CompanyStateKey, int>();

        // These totals may be overriden if desired
        public virtual int Total1099Miscs(string companyID, string state)
        {
            // Counts Vendor1099Miscs rows for a state, or returns the state-level "1099Miscs"
            // override.
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalVendor1099Miscs.ContainsKey(key))
                return cachedTotalVendor1099Miscs[key];
            // The override name is "1099Miscs", looked up with the state, so it only applies to
            // the state passed in.
            var firstTotal = GetOverrideTotalForState(companyID, state, "1099Miscs");
            if (firstTotal != null)
            {
                cachedTotalVendor1099Miscs[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Rows are filtered by State again after the subclass has received the state. A null
            // or empty state lets every row count. Otherwise only rows whose State string equals
            // state exactly and with case sensitivity count, so "ca" does not match "CA"; a
            // non-string State throws InvalidCastException.
            foreach (var v in Vendor1099Miscs(companyID, state))
                if (string.IsNullOrEmpty(state) || (v.ContainsKey("State") && (string)v["State"] == state))
                    t++;
            // Cached per company and state.
            cachedTotalVendor1099Miscs[key] = t;
            return t;
        }


        /// <summary>
        /// 1099-INT counts per company and state.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalVendor1099Ints = new Dictionary<CompanyStateKey, int>();
        /// <summary>
        /// Counts Vendor1099Ints rows for a state, or returns the state-level "1099Ints" override.
        /// </summary>
        public virtual int Total1099Ints(string companyID, string state)
        {
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalVendor1099Ints.ContainsKey(key))
                return cachedTotalVendor1099Ints[key];
            // The override is looked up under "1099Ints" for the given state.
            var firstTotal = GetOverrideTotalForState(companyID, state, "1099Ints");
            if (firstTotal != null)
            {
                cachedTotalVendor1099Ints[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // The same extra State test as Total1099Miscs: an empty state counts all rows,
            // otherwise only an exact case-sensitive match counts.
            foreach (var v in Vendor1099Ints(companyID, state))
                if (string.IsNullOrEmpty(state) || (v.ContainsKey("State") && (string)v["State"] == state))
                    t++;
            // Cached per company and state.
            cachedTotalVendor1099Ints[key] = t;
            return t;
        }


        /// <summary>
        /// 1099-DIV counts per company and state.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalVendor1099Divs = new Dictionary<CompanyStateKey, int>();

        // These totals may be overriden if desired
        public virtual int Total1099Divs(string companyID, string state)
        {
            // Counts Vendor1099Divs rows for a state, or returns the "1099Divs" state override.
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalVendor1099Divs.ContainsKey(key))
                return cachedTotalVendor1099Divs[key];
            // The state-level override name is "1099Divs".
            var firstTotal = GetOverrideTotalForState(companyID, state, "1099Divs");
            if (firstTotal != null)
            {
                cachedTotalVendor1099Divs[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Rows without a State key are dropped whenever a state is given; with no state, all
            // rows count.
            foreach (var v in Vendor1099Divs(companyID, state))
                if (string.IsNullOrEmpty(state) || (v.ContainsKey("State") && (string)v["State"] == state))
                    t++;
            // Cached per company and state.
            cachedTotalVendor1099Divs[key] = t;
            return t;
        }


        /// <summary>
        /// 1099-OID counts per company and state.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalVendor1099Oids = new Dictionary<CompanyStateKey, int>();

        // These totals may be overriden if desired
        public virtual int Total1099Oids(string companyID, string state)
        {
            // Counts Vendor1099Oids rows for a state, or returns the "1099Oids" override.
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalVendor1099Oids.ContainsKey(key))
                return cachedTotalVendor1099Oids[key];
            // The override is looked up at state level.
            var firstTotal = GetOverrideTotalForState(companyID, state, "1099Oids");
            if (firstTotal != null)
            {
                cachedTotalVendor1099Oids[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // The same exact, case-sensitive State test as the other 1099 counts.
            foreach (var v in Vendor1099Oids(companyID, state))
                if (string.IsNullOrEmpty(state) || (v.ContainsKey("State") && (string)v["State"] == state))
                    t++;
            // Cached per company and state.
            cachedTotalVendor1099Oids[key] = t;
            return t;
        }


        /// <summary>
        /// 1099-PATR counts per company and state.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalVendor1099Patrs = new Dictionary<CompanyStateKey, int>();

        // These totals may be overriden if desired
        public virtual int Total1099Patrs(string companyID, string state)
        {
            // Counts Vendor1099Patrs rows for a state, or returns the "1099Patrs" override.
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalVendor1099Patrs.ContainsKey(key))
                return cachedTotalVendor1099Patrs[key];
            // State-level override name "1099Patrs".
            var firstTotal = GetOverrideTotalForState(companyID, state, "1099Patrs");
            if (firstTotal != null)
            {
                cachedTotalVendor1099Patrs[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // With a state given, a row must carry a State string equal to it; otherwise every row
            // counts.
            foreach (var v in Vendor1099Patrs(companyID, state))
                if (string.IsNullOrEmpty(state) || (v.ContainsKey("State") && (string)v["State"] == state))
                    t++;
            // Cached per company and state.
            cachedTotalVendor1099Patrs[key] = t;
            return t;
        }


        /// <summary>
        /// 1099-K counts per company and state.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalVendor1099Ks = new Dictionary<CompanyStateKey, int>();

        // These totals may be overriden if desired
        public virtual int Total1099Ks(string companyID, string state)
        {
            // Counts Vendor1099Ks rows for a state, or returns the "1099Ks" override.
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalVendor1099Ks.ContainsKey(key))
                return cachedTotalVendor1099Ks[key];
            // The override is looked up under "1099Ks" with the state.
            var firstTotal = GetOverrideTotalForState(companyID, state, "1099Ks");
            if (firstTotal != null)
            {
                cachedTotalVendor1099Ks[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Rows are filtered by exact State equality when a state is given.
            foreach (var v in Vendor1099Ks(companyID, state))
                if (string.IsNullOrEmpty(state) || (v.ContainsKey("State") && (string)v["State"] == state))
                    t++;
            // Cached per company and state.
            cachedTotalVendor1099Ks[key] = t;
            return t;
        }


        /// <summary>
        /// 1099-R counts per company and state.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalVendor1099Rs = new Dictionary<CompanyStateKey, int>();

        // These totals may be overriden if desired
        public virtual int Total1099Rs(string companyID, string state)
        {
            // Counts Vendor1099Rs rows for a state, or returns the "1099Rs" override.
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalVendor1099Rs.ContainsKey(key))
                return cachedTotalVendor1099Rs[key];
            // State-level override name "1099Rs".
            var firstTotal = GetOverrideTotalForState(companyID, state, "1099Rs");
            if (firstTotal != null)
            {
                cachedTotalVendor1099Rs[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // The empty-state case counts all rows; otherwise only exact State matches count.
            foreach (var v in Vendor1099Rs(companyID, state))
                if (string.IsNullOrEmpty(state) || (v.ContainsKey("State") && (string)v["State"] == state))
                    t++;
            // Cached per company and state.
            cachedTotalVendor1099Rs[key] = t;
            return t;
        }


        /// <summary>
        /// 1099-B counts per company and state.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalVendor1099Bs = new Dictionary<CompanyStateKey, int>();

        // These totals may be overriden if desired
        public virtual int Total1099Bs(string companyID, string state)
        {
            // Counts Vendor1099Bs rows for a state, or returns the "1099Bs" override.
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalVendor1099Bs.ContainsKey(key))
                return cachedTotalVendor1099Bs[key];
            // Override looked up under "1099Bs" for the state.
            var firstTotal = GetOverrideTotalForState(companyID, state, "1099Bs");
            if (firstTotal != null)
            {
                cachedTotalVendor1099Bs[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // The same State re-check as the other state-scoped 1099 counts.
            foreach (var v in Vendor1099Bs(companyID, state))
                if (string.IsNullOrEmpty(state) || (v.ContainsKey("State") && (string)v["State"] == state))
                    t++;
            // Cached per company and state.
            cachedTotalVendor1099Bs[key] = t;
            return t;
        }


        /// <summary>
        /// W-2G counts per company and state.
        /// </summary>
        private Dictionary<CompanyStateKey, int> cachedTotalVendorW2Gs = new Dictionary<CompanyStateKey, int>();

        // These totals may be overriden if desired
        public virtual int TotalW2Gs(string companyID, string state)
        {
            // Counts VendorW2Gs rows for a state, or returns the "W2Gs" state override.
            var key = new CompanyStateKey(companyID, state);
            if (cachedTotalVendorW2Gs.ContainsKey(key))
                return cachedTotalVendorW2Gs[key];
            // State-level override name "W2Gs".
            var firstTotal = GetOverrideTotalForState(companyID, state, "W2Gs");
            if (firstTotal != null)
            {
                cachedTotalVendorW2Gs[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // When a state is given, rows whose State is missing or differs in any character,
            // including case, are not counted.
            foreach (var v in VendorW2Gs(companyID, state))
                if (string.IsNullOrEmpty(state) || (v.ContainsKey("State") && (string)v["State"] == state))
                    t++;
            // Cached per company and state.
            cachedTotalVendorW2Gs[key] = t;
            return t;
        }


        /// <summary>
        /// 1099-S counts keyed by company id string.
        /// </summary>
        private Dictionary<string, int>
            cachedTotalVendor1099Ss = new Dictionary<string, int>();

        // These totals may be overriden if desired
        public virtual int Total1099Ss(string companyID)
        {
            // A null id is cached under string.Empty, so it shares an entry with an empty id.
            var key = companyID ?? string.Empty;
            if (cachedTotalVendor1099Ss.ContainsKey(key))
                return cachedTotalVendor1099Ss[key];
            // Company-level override name "1099Ss"; this form has no state parameter.
            var firstTotal = GetOverrideTotal(companyID, "1099Ss");
            if (firstTotal != null)
            {
                cachedTotalVendor1099Ss[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Every Vendor1099Ss row counts.
            foreach (var v in Vendor1099Ss(companyID))
                t++;
            cachedTotalVendor1099Ss[key] = t;
            return t;
        }


        /// <summary>
        /// 1098-C counts keyed by company id string.
        /// </summary>
        private Dictionary<string, int>
            cachedTotalVendor1098Cs = new Dictionary<string, int>();

        // These totals may be overriden if desired
        public virtual int Total1098Cs(string companyID)
        {
            // Null and empty ids share one entry.
            var key = companyID ?? string.Empty;
            if (cachedTotalVendor1098Cs.ContainsKey(key))
                return cachedTotalVendor1098Cs[key];
            // Override name "1098Cs" at company level.
            var firstTotal = GetOverrideTotal(companyID, "1098Cs");
            if (firstTotal != null)
            {
                cachedTotalVendor1098Cs[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }

            int t = 0;
            // Every Vendor1098Cs row counts.
            foreach (var v in Vendor1098Cs(companyID))
                t++;
            cachedTotalVendor1098Cs[key] = t;
            return t;
        }

        /// <summary>
        /// 1098-E counts keyed by company id string.
        /// </summary>
        private Dictionary<string, int>
            cachedTotalVendor1098Es = new Dictionary<string, int>();

        // These totals may be overriden if desired
        public virtual int Total1098Es(string companyID)
        {
            // Null becomes string.Empty for the key only.
            var key = companyID ?? string.Empty;
            if (cachedTotalVendor1098Es.ContainsKey(key))
                return cachedTotalVendor1098Es[key];
            // Override name "1098Es".
            var firstTotal = GetOverrideTotal(companyID, "1098Es");
            if (firstTotal != null)
            {
                cachedTotalVendor1098Es[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Every Vendor1098Es row counts.
            foreach (var v in Vendor1098Es(companyID))
                t++;
            cachedTotalVendor1098Es[key] = t;
            return t;
        }

        /// <summary>
        /// 1098-T counts keyed by company id string.
        /// </summary>
        private Dictionary<string, int>
            cachedTotalVendor1098Ts = new Dictionary<string, int>();

        // These totals may be overriden if desired
        public virtual int Total1098Ts(string companyID)
        {
            // Null and empty ids share the cached count.
            var key = companyID ?? string.Empty;
            if (cachedTotalVendor1098Ts.ContainsKey(key))
                return cachedTotalVendor1098Ts[key];
            // Override name "1098Ts".
            var firstTotal = GetOverrideTotal(companyID, "1098Ts");
            if (firstTotal != null)
            {
                cachedTotalVendor1098Ts[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Every Vendor1098Ts row counts.
            foreach (var v in Vendor1098Ts(companyID))
                t++;
            cachedTotalVendor1098Ts[key] = t;
            return t;
        }

        /// <summary>
        /// 1042-S counts keyed by company id string.
        /// </summary>
        private Dictionary<string, int>
            cachedTotalVendor1042Ss = new Dictionary<string, int>();

        // These totals may be overriden if desired
        public virtual int Total1042Ss(string companyID)
        {
            // Null maps to string.Empty for the cache key.
            var key = companyID ?? string.Empty;
            if (cachedTotalVendor1042Ss.ContainsKey(key))
                return cachedTotalVendor1042Ss[key];
            // Override name "1042Ss" at company level.
            var firstTotal = GetOverrideTotal(companyID, "1042Ss");
            if (firstTotal != null)
            {
                cachedTotalVendor1042Ss[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;
            // Every Vendor1042Ss row counts.
            foreach (var v in Vendor1042Ss(companyID))
                t++;
            cachedTotalVendor1042Ss[key] = t;
            return t;
        }


        /// <summary>
        /// 1099-MISC column counts per company, state and column.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, int> cachedCount1099MiscColumn = new Dictionary<CompanyStateColumnKey, int>();
        /// <summary>
        /// Counts Vendor1099Miscs rows with a positive decimal, true bool or non-empty string in
        /// column, unless a company-level override names the column.
        /// </summary>
        public virtual int Count1099MiscColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedCount1099MiscColumn.ContainsKey(key))
                return cachedCount1099MiscColumn[key];
            // The override is the company-level one, looked up without the state, so when it
            // exists every state returns the same count.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1099MiscColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1099Miscs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Values 12m, 0m, true and "" count 2; ints never count.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached under company, state and column even though the override ignores state.
            cachedCount1099MiscColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-DIV column counts.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, int> cachedCount1099DivColumn = new Dictionary<CompanyStateColumnKey, int>();
        /// <summary>
        /// Counts Vendor1099Divs rows with a non-empty value in column, or returns the
        /// company-level override for the column.
        /// </summary>
        public virtual int Count1099DivColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedCount1099DivColumn.ContainsKey(key))
                return cachedCount1099DivColumn[key];
            // The override lookup ignores the state argument.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1099DivColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1099Divs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Positive decimals, true bools and non-empty strings count.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedCount1099DivColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-INT column counts.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, int> cachedCount1099IntColumn = new Dictionary<CompanyStateColumnKey, int>();
        /// <summary>
        /// Counts Vendor1099Ints rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1099IntColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedCount1099IntColumn.ContainsKey(key))
                return cachedCount1099IntColumn[key];
            // Company-level override under the column name, independent of state.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1099IntColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1099Ints(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Zero or negative decimals, false and empty strings are not counted.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Stored per company, state and column.
            cachedCount1099IntColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-OID column counts.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, int> cachedCount1099OidColumn = new Dictionary<CompanyStateColumnKey, int>();
        /// <summary>
        /// Counts Vendor1099Oids rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1099OidColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedCount1099OidColumn.ContainsKey(key))
                return cachedCount1099OidColumn[key];
            // Override by company and column only.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1099OidColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1099Oids(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // The same three passing cases as the other 1099 counts.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedCount1099OidColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-PATR column counts.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, int> cachedCount1099PatrColumn = new Dictionary<CompanyStateColumnKey, int>();
        /// <summary>
        /// Counts Vendor1099Patrs rows with a positive decimal, true bool or non-empty string in
        /// column, or returns the company override.
        /// </summary>
        public virtual int Count1099PatrColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedCount1099PatrColumn.ContainsKey(key))
                return cachedCount1099PatrColumn[key];
            // Company-level override, so state does not affect it.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1099PatrColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1099Patrs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // A negative decimal does not count here, although Total1099PatrColumn adds
                    // negatives to its sum.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedCount1099PatrColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-K column counts.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, int> cachedCount1099KColumn = new Dictionary<CompanyStateColumnKey, int>();
        /// <summary>
        /// Counts Vendor1099Ks rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1099KColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedCount1099KColumn.ContainsKey(key))
                return cachedCount1099KColumn[key];
            // Override looked up by company and column.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1099KColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1099Ks(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Only positive decimals count, even though Total1099KColumn sums any decimal.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedCount1099KColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-R column counts.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, int> cachedCount1099RColumn = new Dictionary<CompanyStateColumnKey, int>();
        /// <summary>
        /// Counts Vendor1099Rs rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1099RColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedCount1099RColumn.ContainsKey(key))
                return cachedCount1099RColumn[key];
            // Company-level override under the column name.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1099RColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1099Rs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Positive decimals, true bools and non-empty strings count.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedCount1099RColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-S column counts per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCount1099SColumn = new Dictionary<CompanyColumnKey, int>();
        /// <summary>
        /// Counts Vendor1099Ss rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1099SColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCount1099SColumn.ContainsKey(key))
                return cachedCount1099SColumn[key];
            // Override under the column name at company level.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1099SColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1099Ss(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Ints and other types are never counted.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company and column.
            cachedCount1099SColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1098-C column counts.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCount1098CColumn = new Dictionary<CompanyColumnKey, int>();
        /// <summary>
        /// Counts Vendor1098Cs rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1098CColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCount1098CColumn.ContainsKey(key))
                return cachedCount1098CColumn[key];
            // Override looked up by company and column.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1098CColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1098Cs(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Counts positive decimals, true bools and non-empty strings.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company and column.
            cachedCount1098CColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1098-E column counts.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCount1098EColumn = new Dictionary<CompanyColumnKey, int>();
        /// <summary>
        /// Counts Vendor1098Es rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1098EColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCount1098EColumn.ContainsKey(key))
                return cachedCount1098EColumn[key];
            // Override under the column name.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1098EColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1098Es(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // The same three passing cases as the other counts.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company and column.
            cachedCount1098EColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1098-T column counts.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCount1098TColumn = new Dictionary<CompanyColumnKey, int>();
        /// <summary>
        /// Counts Vendor1098Ts rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1098TColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCount1098TColumn.ContainsKey(key))
                return cachedCount1098TColumn[key];
            // Company-level override for the column.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1098TColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1098Ts(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Zero or negative decimals, false and empty strings do not count.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company and column.
            cachedCount1098TColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1042-S column counts.
        /// </summary>
        private Dictionary<CompanyColumnKey, int> cachedCount1042SColumn = new Dictionary<CompanyColumnKey, int>();
        /// <summary>
        /// Counts Vendor1042Ss rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1042SColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedCount1042SColumn.ContainsKey(key))
                return cachedCount1042SColumn[key];

            // Override looked up under the column name at company level.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1042SColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in Vendor1042Ss(companyID))
            {

                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Values 3m, -3m and "Y" count 2.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }

            // Cached per company and column.
            cachedCount1042SColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-B column counts.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, int> cachedCount1099BColumn = new Dictionary<CompanyStateColumnKey, int>();
        /// <summary>
        /// Counts Vendor1099Bs rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int Count1099BColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedCount1099BColumn.ContainsKey(key))
                return cachedCount1099BColumn[key];
            // The override ignores the state argument.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCount1099BColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value; 
            }
            int t = 0;

            foreach (var r in Vendor1099Bs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Positive decimals, true bools and non-empty strings count.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedCount1099BColumn[key] = t;
            return t;
        }

        /// <summary>
        /// W-2G column counts.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, int> cachedCountW2GColumn = new Dictionary<CompanyStateColumnKey, int>();
        /// <summary>
        /// Counts VendorW2Gs rows with a non-empty value in column, or returns the company
        /// override.
        /// </summary>
        public virtual int CountW2GColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedCountW2GColumn.ContainsKey(key))
                return cachedCountW2GColumn[key];
            // Company-level override, independent of state.
            var firstTotal = GetOverrideTotal(companyID, column);
            if (firstTotal != null)
            {
                cachedCountW2GColumn[key] = (int)firstTotal.Value;
                return (int)firstTotal.Value;
            }
            int t = 0;

            foreach (var r in VendorW2Gs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Ints and other types never count.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedCountW2GColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-MISC column sums per company, state and column.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cachedTotal1099MiscColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1099Miscs rows with no override lookup, caching per company,
        /// state and column.
        /// </summary>
        public virtual decimal Total1099MiscColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedTotal1099MiscColumn.ContainsKey(key))
                return cachedTotal1099MiscColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1099Miscs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Only positive decimals add their value and true bools add one. Values 40m,
                    // -10m, true and "A" sum to 41.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached after the scan.
            cachedTotal1099MiscColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-DIV column sums.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cachedTotal1099DivColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1099Divs rows with no override lookup.
        /// </summary>
        public virtual decimal Total1099DivColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedTotal1099DivColumn.ContainsKey(key))
                return cachedTotal1099DivColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1099Divs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Zero or negative decimals and false are filtered out before adding.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedTotal1099DivColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-INT column sums.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cachedTotal1099IntColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1099Ints rows with no override lookup.
        /// </summary>
        public virtual decimal Total1099IntColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedTotal1099IntColumn.ContainsKey(key))
                return cachedTotal1099IntColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1099Ints(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Positive decimals add their value and true bools add one.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedTotal1099IntColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-OID column sums.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cachedTotal1099OidColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1099Oids rows with no override lookup.
        /// </summary>
        public virtual decimal Total1099OidColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedTotal1099OidColumn.ContainsKey(key))
                return cachedTotal1099OidColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1099Oids(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Only positive decimals and true bools change the sum.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedTotal1099OidColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-PATR column sums.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cachedTotal1099PatrColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1099Patrs rows with no override lookup.
        /// </summary>
        public virtual decimal Total1099PatrColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedTotal1099PatrColumn.ContainsKey(key))
                return cachedTotal1099PatrColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1099Patrs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Any decimal passes this test, including zero and negatives, so negatives
                    // lower this sum, unlike the MISC, DIV, INT, OID and R sums. Values 40m, -10m
                    // and true sum to 31.
                    if ((r[column] is decimal || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0)))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedTotal1099PatrColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-K column sums.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cachedTotal1099KColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1099Ks rows with no override lookup.
        /// </summary>
        public virtual decimal Total1099KColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedTotal1099KColumn.ContainsKey(key))
                return cachedTotal1099KColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1099Ks(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // As for PATR, every decimal passes, so negative values are subtracted; true
                    // bools add one.
                    if ((r[column] is decimal || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0)))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedTotal1099KColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-R column sums.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cachedTotal1099RColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1099Rs rows with no override lookup.
        /// </summary>
        public virtual decimal Total1099RColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedTotal1099RColumn.ContainsKey(key))
                return cachedTotal1099RColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1099Rs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Only positive decimals and true bools add.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedTotal1099RColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-S column sums per company and column.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotal1099SColumn = new Dictionary<CompanyColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1099Ss rows with no override lookup.
        /// </summary>
        public virtual decimal Total1099SColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotal1099SColumn.ContainsKey(key))
                return cachedTotal1099SColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1099Ss(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Positive decimals add their value, true bools add one, other values add
                    // nothing.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company and column.
            cachedTotal1099SColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1098-C column sums.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotal1098CColumn = new Dictionary<CompanyColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1098Cs rows with no override lookup.
        /// </summary>
        public virtual decimal Total1098CColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotal1098CColumn.ContainsKey(key))
                return cachedTotal1098CColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1098Cs(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Only positive decimals and true bools add.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company and column.
            cachedTotal1098CColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1098-E column sums.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotal1098EColumn = new Dictionary<CompanyColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1098Es rows with no override lookup.
        /// </summary>
        public virtual decimal Total1098EColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotal1098EColumn.ContainsKey(key))
                return cachedTotal1098EColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1098Es(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Zero or negative decimals and false add nothing.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company and column.
            cachedTotal1098EColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1098-T column sums.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotal1098TColumn = new Dictionary<CompanyColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1098Ts rows with no override lookup.
        /// </summary>
        public virtual decimal Total1098TColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotal1098TColumn.ContainsKey(key))
                return cachedTotal1098TColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1098Ts(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Positive decimals and true bools are the only values that add.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company and column.
            cachedTotal1098TColumn[key] = t;
            return t;
        }

        /// <summary>
        /// W-2G column sums.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cachedTotalW2GColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over VendorW2Gs rows with no override lookup; CountW2GColumn does consult
        /// one.
        /// </summary>
        public virtual decimal TotalW2GColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedTotalW2GColumn.ContainsKey(key))
                return cachedTotalW2GColumn[key];
            decimal t = 0;

            foreach (var r in VendorW2Gs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Only positive decimals and true bools add.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedTotalW2GColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1099-B column sums.
        /// </summary>
        private Dictionary<CompanyStateColumnKey, decimal> cachedTotal1099BColumn = new Dictionary<CompanyStateColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1099Bs rows with no override lookup.
        /// </summary>
        public virtual decimal Total1099BColumn(string companyID, string state, string column)
        {
            var key = new CompanyStateColumnKey(companyID, state, column);
            if (cachedTotal1099BColumn.ContainsKey(key))
                return cachedTotal1099BColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1099Bs(companyID, state))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Positive decimals add their value and true bools add one; values 5m and 0m
                    // sum to 5.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Cached per company, state and column.
            cachedTotal1099BColumn[key] = t;
            return t;
        }

        /// <summary>
        /// 1042-S column sums.
        /// </summary>
        private Dictionary<CompanyColumnKey, decimal> cachedTotal1042SColumn = new Dictionary<CompanyColumnKey, decimal>();
        /// <summary>
        /// Sums a column over Vendor1042Ss rows with no override lookup, caching per company and
        /// column.
        /// </summary>
        public virtual decimal Total1042SColumn(string companyID, string column)
        {
            var key = new CompanyColumnKey(companyID, column);
            if (cachedTotal1042SColumn.ContainsKey(key))
                return cachedTotal1042SColumn[key];
            decimal t = 0;

            foreach (var r in Vendor1042Ss(companyID))
            {
                if (r.ContainsKey(column) && r[column] != null)
                {
                    // Only positive decimals and true bools change the sum; other values add
                    // nothing.
                    if ((r[column] is decimal && (decimal)r[column] > 0) || (r[column] is bool && (bool)r[column]) || (r[column] is string && ((string)r[column]).Length > 0))
                    {
                        if (r[column] is decimal)
                            t += (decimal)r[column];
                        else if (r[column] is int)
                            t += (decimal)(int)r[column];
                        else if (r[column] is bool)
                            t++;
                    }
                }
            }
            // Like every cache in this class, this entry lasts as long as the instance.
            cachedTotal1042SColumn[key] = t;
            return t;
        }
        /// End Caching Code
    }
}
