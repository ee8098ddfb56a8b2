/*
 * Loads company records from an XML byte array, or takes a ready-built list of XmlCompanyData, and
 * answers the TotalMyselfDataProvider queries by walking that in-memory list. The byte-array
 * constructor reads the document once and hands the reader to XmlCompanyData at every non-empty
 * Company element. Each query afterwards is a lazy iterator: it loops the companies and applies an
 * optional company ID filter, where null or empty means every company. It then descends into one
 * of the company's collections and yields each record's GetData dictionary. The two Remove methods
 * prune data inside the companies in place, so they only affect queries enumerated after they run.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Syvetix.EFP
{
    public class XmlDataProvider : TotalMyselfDataProvider
    {
        /// <summary>
        /// Holds the companies in document order, or in the caller's order for the list
        /// constructor. Every query re-walks this list on each enumeration, because nothing is
        /// cached. Adding or removing entries while a query result is being enumerated makes List's
        /// enumerator throw InvalidOperationException.
        /// </summary>
        private List<XmlCompanyData> companies;

        /// <summary>
        /// Parses the whole document eagerly, so a malformed file fails here with an XmlException
        /// rather than later in a query. The stream and reader are disposed before the constructor
        /// returns, which means no company object can keep reading from them afterwards.
        /// </summary>
        public XmlDataProvider(byte[] xmlFile)
        {
            // Starts empty, so a document with no matching Company element yields a provider whose
            // queries all return nothing.
            companies = new List<XmlCompanyData>();
            // MemoryStream over the given array throws ArgumentNullException when xmlFile is null,
            // so the provider is never built in that case.
            using (MemoryStream ms = new MemoryStream(xmlFile)) {
                using (XmlTextReader reader = new XmlTextReader(ms))
                {
                    // With no resolver, the reader does not fetch external DTDs or entities
                    // referenced by URI. Only the bytes passed in are ever read.
                    reader.XmlResolver = null;
                    // Read advances through every node in document order. The scan continues from
                    // wherever the XmlCompanyData constructor leaves the reader, so how much of
                    // each Company subtree is skipped depends on that constructor.
                    while (reader.Read())
                    {
                        // reader.Name is the qualified name and is compared case-sensitively. So a
                        // prefixed tag like x:Company, or "company" in lower case, is not picked
                        // up.
                        if (reader.Name == "Company" &&
                            reader.NodeType == XmlNodeType.Element &&
                            reader.IsEmptyElement == false)
                        {
                            // The reader is passed positioned on the Company start tag.
                            // XmlCompanyData does its own reading from that point.
                            companies.Add(new XmlCompanyData(reader));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Keeps the caller's list reference rather than copying it. Later changes the caller makes
        /// to the list, and pruning done by the Remove methods, are therefore shared with the
        /// caller. A null list makes every later query throw NullReferenceException when
        /// enumerated.
        /// </summary>
        public XmlDataProvider(List<XmlCompanyData> companies)
        {
            this.companies = companies;
        }
        /// <summary>
        /// Each company is pruned in place against the search parameters. Queries run before this
        /// call are not affected, but enumerating one of their results again re-reads the pruned
        /// data.
        /// </summary>
        public void RemoveAnyDataThatDoesntMatchSearchParameters(List<SearchParameter> searchParameters)
        {
            // An empty parameter list leaves every company untouched instead of filtering
            // everything out. A null list throws NullReferenceException here.
            if (searchParameters.Count > 0)
            {
                foreach (XmlCompanyData company in companies)
                {
                    company.RemoveAnyDataThatDoesntMatchSearchParameters(searchParameters);
                }
            }
        }
        /// <summary>
        /// Turns the list of utilized names into a lookup, then lets each company drop whatever is
        /// not in it.
        /// </summary>
        public void RemoveUnutilizedData(List<string> utilizedData)
        {
            // Used as a set, so the bool value is always true and only key presence matters. Keys
            // are compared case-sensitively by the default string comparer.
            Dictionary<string,bool> utilized = new Dictionary<string,bool>();
            foreach (string data in utilizedData)
            {
                // Dictionary.Add throws ArgumentException when utilizedData holds the same string
                // twice, and ArgumentNullException for a null entry. The pruning loop is never
                // reached in either case.
                utilized.Add(data, true);
            }

            // Each company receives the same lookup, so the names kept are the same across all
            // companies.
            foreach (XmlCompanyData company in companies)
            {
                company.RemoveUnutilizedData(utilized);
            }
        }

        #region DataProvider Members
        /// <summary>
        /// Get a dictionary relating to the submitter for the data provider.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Submitter
        {
            // At most one dictionary is yielded, from the first company whose IsSubmitter is true.
            // If no company is flagged, the sequence is empty.
            get
            {
                foreach (XmlCompanyData company in companies)
                {
                    if (company.IsSubmitter)
                    {
                        yield return company.GetData();
                        // Stops after the first submitter, so a second flagged company is never
                        // reported.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Yields every state dictionary of the first submitter company and then stops. For
        /// example, if the first submitter has no data for "OH", the result is empty even when a
        /// later flagged company has some.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> SubmitterForState(string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (company.IsSubmitter)
                {
                    // The state filtering is done entirely by GetDataForState. This method adds no
                    // check of its own on the returned dictionaries.
                    foreach (Dictionary<string, object> stateData in company.GetDataForState(state))
                    {
                        yield return stateData;
                    }
                    // The break sits outside the inner loop, so the search ends at the first
                    // submitter whether or not it produced any rows.
                    break;
                }
            }
        }
        public override IEnumerable<Dictionary<string, object>> SubmitterForCanada
        {
            // Returns the same company-level dictionary as Submitter: the first flagged company's
            // GetData, with no Canada-specific selection made here.
            get
            {
                foreach (XmlCompanyData company in companies)
                {
                    if (company.IsSubmitter)
                    {
                        yield return company.GetData();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Get a dictionary for each company in the data provider.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Companies
        {
            // Yields one dictionary per company in list order, with no filtering.
            get
            {
                foreach (XmlCompanyData company in companies)
                {
                    yield return company.GetData();
                }
            }
        }
        /// <summary>
        /// Flattens the per-company state results into one sequence, company by company, in list
        /// order.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> CompaniesForState(string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                // A company with no data for the state contributes nothing, and the loop simply
                // moves on to the next company.
                foreach (Dictionary<string, object> stateData in company.GetDataForState(state))
                {
                    yield return stateData;
                }
            }
        }
        public override IEnumerable<Dictionary<string, object>> CompaniesForCanada
        {
            // Same output as Companies: every company's GetData, in list order.
            get
            {
                foreach (XmlCompanyData company in companies)
                {
                    yield return company.GetData();
                }
            }
        }
        /// <summary>
        /// Like SubmitterForState but at local level. Only the first submitter company is asked,
        /// and the search stops there even if it returned no rows.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> SubmitterForLocal(string state, string localCode)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (company.IsSubmitter)
                {
                    foreach (Dictionary<string, object> localData in company.GetDataForLocal(state, localCode))
                    {
                        yield return localData;
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Flattens every company's local data for the given state and local code, in company
        /// order. The selection is left to GetDataForLocal.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> CompaniesForLocal(string state, string localCode)
        {
            foreach (XmlCompanyData company in companies)
            {
                foreach (Dictionary<string,object> localData in company.GetDataForLocal(state, localCode))
                {
                    yield return localData;
                }
            }
        }
        /// <summary>
        /// Combines the company and employee ID filters with a second check on each returned
        /// dictionary. Every location argument that is non-empty must equal the matching key's
        /// value.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> EmployeeForLocal(string companyID, string employeeID, string state, string localCode, string municipalityCode)
        {
            foreach (XmlCompanyData company in companies)
            {
                // A null or empty companyID means every company. Otherwise the match is an
                // ordinal, case-sensitive string comparison.
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlEmployeeData employee in company.Employees)
                    {
                        // A null or empty employeeID selects all employees of each matching
                        // company. EmployeesForLocal relies on this by passing null.
                        if (employeeID == null || employeeID.Length == 0 || employee.EmployeeID == employeeID )
                        {
                            // GetDataForLocal already receives the three codes. The checks below
                            // re-test its rows, so a row is kept only when both that method and
                            // these tests accept it.
                            foreach (Dictionary<string, object> localData in employee.GetDataForLocal(state, localCode, municipalityCode))
                            {
                                // A dictionary lacking the "State" key is dropped whenever state
                                // is given. The cast throws InvalidCastException if the stored
                                // value is not a string. A null value casts fine and simply does
                                // not match.
                                if (string.IsNullOrEmpty(state)                                         || (localData.ContainsKey("State")              && (string)localData["State"] == state))
                                {
                                    // Each level is tested independently. For example, with state
                                    // "PA", localCode empty and municipalityCode "123", a row
                                    // needs State "PA" and MunicipalityCode "123", and its
                                    // LocalCode is ignored.
                                    if (string.IsNullOrEmpty(localCode)                                 || (localData.ContainsKey("LocalCode")          && (string)localData["LocalCode"] == localCode))
                                    {
                                        // Only rows passing all three tests are yielded. With
                                        // every code empty, each row from GetDataForLocal passes
                                        // through unchanged.
                                        if (string.IsNullOrEmpty(municipalityCode)                      || (localData.ContainsKey("MunicipalityCode")   && (string)localData["MunicipalityCode"] == municipalityCode))
                                        {
                                            yield return localData;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same selection as EmployeeForLocal, with taxType added as a fourth exact-match test on
        /// the "TaxType" key of each returned dictionary.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> EmployeeForLocalOther(string companyID, string employeeID, string state, string localCode, string municipalityCode, string taxType)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID )
                {
                    foreach (XmlEmployeeData employee in company.Employees)
                    {
                        if (employeeID == null || employeeID.Length == 0 || employee.EmployeeID == employeeID)
                        {
                            // All four filters are also handed to GetDataForLocalOther. The nested
                            // checks below re-test its rows.
                            foreach (Dictionary<string, object> localData in employee.GetDataForLocalOther(state,localCode,municipalityCode,taxType))
                            {
                                if (string.IsNullOrEmpty(state)                                         || (localData.ContainsKey("State")              && (string)localData["State"] == state))
                                {
                                    if (string.IsNullOrEmpty(localCode)                                 || (localData.ContainsKey("LocalCode")          && (string)localData["LocalCode"] == localCode))
                                    {
                                        if (string.IsNullOrEmpty(municipalityCode)                      || (localData.ContainsKey("MunicipalityCode")   && (string)localData["MunicipalityCode"] == municipalityCode))
                                        {
                                            // An empty taxType accepts any row. Otherwise the row
                                            // must carry "TaxType" with exactly that string,
                                            // compared ordinally.
                                            if (string.IsNullOrEmpty(taxType)                           || (localData.ContainsKey("TaxType")            && (string)localData["TaxType"] == taxType))
                                            {
                                                yield return localData;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Passing null as employeeID makes EmployeeForLocal accept every employee of the matching
        /// companies.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> EmployeesForLocal(string companyID, string state, string localCode, string municipalityCode)
        {
            return EmployeeForLocal(companyID, null, state, localCode, municipalityCode);
        }
        /// <summary>
        /// Passing null as employeeID makes EmployeeForLocalOther accept every employee of the
        /// matching companies.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> EmployeesForLocalOther(string companyID, string state, string localCode, string municipalityCode, string taxType)
        {
            return EmployeeForLocalOther(companyID, null, state, localCode, municipalityCode, taxType);
        }
        /// <summary>
        /// Yields each employee's full GetData dictionary for the matching companies, in company
        /// then employee order.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Employees(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID) {
                    foreach (XmlEmployeeData employee in company.Employees)
                    {
                        yield return employee.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// Produces exactly the same sequence as Employees. No federal-only selection is made here.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> FederalEmployees(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID) {
                    foreach (XmlEmployeeData employee in company.Employees)
                    {
                        yield return employee.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// Selects employees by company and employee ID, where null or empty means all. It then
        /// yields whatever GetDataForState returns, with no further filtering of the dictionaries.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> EmployeeForState(string companyID, string employeeID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlEmployeeData employee in company.Employees)
                    {
                        if (employeeID == null || employeeID.Length == 0 || employee.EmployeeID == employeeID )
                        {
                            foreach (Dictionary<string, object> stateData in employee.GetDataForState(state))
                            {
                                yield return stateData;
                            }                                
                        }
                    }                        
                }
            }
        }
        /// <summary>
        /// A null employeeID widens EmployeeForState to every employee of the matching companies.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> EmployeesForState(string companyID, string state)
        {
            return EmployeeForState(companyID, null, state);
        }
        /// <summary>
        /// Delegates with the full DateTime range, so in practice only jurisdiction, type and
        /// subType narrow the result. How those bounds are compared is up to IsMatch.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Liabilities(string companyID, string jurisdiction, string type, string subType)
        {
            return LiabilitiesBetweenDates(companyID, jurisdiction, type, subType, DateTime.MinValue, DateTime.MaxValue);
        }
        /// <summary>
        /// Yields the liabilities of matching companies that IsMatch accepts. All criteria except
        /// company ID, including null or empty ones, are interpreted by IsMatch.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> LiabilitiesBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlLiabilityPaymentOrPaymentHistoryData liability in company.Liabilities)
                    {
                        // Results come out in company order, then in the order of each company's
                        // Liabilities collection.
                        if (liability.IsMatch(jurisdiction, type, subType, start, end))
                        {
                            yield return liability.GetData();
                        }
                    }                        
                }
            }
        }
        /// <summary>
        /// Delegates with DateTime.MinValue and MaxValue, so dates only limit results as far as
        /// IsMatch treats those bounds.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Payments(string companyID, string jurisdiction, string type, string subType)
        {
            return PaymentsBetweenDates(companyID, jurisdiction, type, subType, DateTime.MinValue, DateTime.MaxValue);
        }
        /// <summary>
        /// Same pattern as LiabilitiesBetweenDates, but walks each matching company's Payments
        /// collection.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> PaymentsBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID)
                {
                    foreach (XmlLiabilityPaymentOrPaymentHistoryData payment in company.Payments)
                    {
                        if (payment.IsMatch(jurisdiction, type, subType, start, end))
                        {
                            yield return payment.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Delegates to the date-bounded form with the widest possible DateTime range.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> PaymentHistories(string companyID, string jurisdiction, string type, string subType)
        {
            return PaymentHistoriesBetweenDates(companyID, jurisdiction, type, subType, DateTime.MinValue, DateTime.MaxValue);
        }
        /// <summary>
        /// Same pattern as LiabilitiesBetweenDates, over each matching company's PaymentHistories
        /// collection.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> PaymentHistoriesBetweenDates(string companyID, string jurisdiction, string type, string subType, DateTime start, DateTime end)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID )
                {
                    foreach (XmlLiabilityPaymentOrPaymentHistoryData paymentHistory in company.PaymentHistories)
                    {
                        if (paymentHistory.IsMatch(jurisdiction, type, subType, start, end))
                        {
                            yield return paymentHistory.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Yields every 940 state credit reduction record of the matching companies, with no
        /// further filter.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Company940StateCreditReductions(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (Xml940StateCreditReductionData creditReduction in company.Company940StateCreditReductions)
                    {
                        yield return creditReduction.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// Walks the Company940ScheduleRs collection. Each entry is read through the
        /// Xml940StateCreditReductionData type and yields its GetData.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Company940ScheduleRs(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (Xml940StateCreditReductionData creditReduction in company.Company940ScheduleRs)
                    {
                        yield return creditReduction.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// Yields every worksite dictionary for the matching companies, in company order.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Worksites(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlWorksiteData worksite in company.Worksites)
                    {
                        yield return worksite.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// Walks the WorkersCompensations collection, reading each entry through the
        /// XmlWorksiteData type.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> WorkersCompensations(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlWorksiteData worksite in company.WorkersCompensations)
                    {
                        yield return worksite.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// Yields all override totals of the matching companies, regardless of state.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> OverrideTotals(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlTotalData total in company.Totals)
                    {
                        yield return total.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// Adds a state filter to OverrideTotals. For example, state "NY" keeps only totals whose
        /// State is exactly "NY" in an ordinal comparison, and totals with a null State are
        /// dropped. A null or empty state keeps all totals.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> OverrideTotalsForState(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID )
                {
                    foreach (XmlTotalData total in company.Totals)
                    {
                        if ( state == null || state.Length == 0 || total.State == state )
                        {
                            yield return total.GetData();
                        }
                    }
                }
            }
        }
        public override IEnumerable<Dictionary<string, object>> EncryptedFields
        {
            // Takes no company ID: the encrypted field records of every company are concatenated
            // in list order.
            get {
                foreach (XmlCompanyData company in companies)
                {
                    foreach (XmlEncryptedFieldData encryptedField in company.EncryptedFields)
                    {
                        yield return encryptedField.GetData();
                    }
                }
            }
        }
        public override IEnumerable<Dictionary<string, object>> EParameters
        {
            // Takes no company ID: the EParameter records of every company are concatenated in
            // list order.
            get {
                foreach (XmlCompanyData company in companies)
                {
                    foreach (XmlEParameterData eParameter in company.EParameters)
                    {
                        yield return eParameter.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// Yields each vendor's own dictionary for the matching companies. Vendor forms are reached
        /// through the Vendor1099 methods below instead.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendors(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        yield return vendor.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// The state filter compares with form1099.State using ordinal equality. A null or empty
        /// state returns every 1099-MISC form. Forms whose State is null never match a non-empty
        /// state.
        /// </summary>
        /// <summary>
        /// The forms of the given type ("1099-MISC" reads the Form1099Misc elements; null or empty
        /// reads every form), filtered by state when one is given.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099s(string companyID, string type, string state)
        {
            // Walks the vendor's Children groups by key rather than a fixed form collection, so
            // any child element group whose key fits the type test is returned.
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        // Each key groups child data of one element name under a vendor. With no
                        // type given, every group is yielded, including any non-form children a
                        // vendor holds.
                        foreach (KeyValuePair<string, List<XmlData>> forms in vendor.Children)
                        {
                            // The type is turned into a key by removing hyphens and prefixing
                            // "Form", then compared ignoring case. For example, "W-2G" becomes
                            // "FormW2G", which also matches a key "Formw2g".
                            if (type == null || type.Length == 0 || string.Equals(forms.Key, "Form" + type.Replace("-", ""), StringComparison.OrdinalIgnoreCase))
                            {
                                foreach (XmlData form1099 in forms.Value)
                                {
                                    // The value is read by name with GetStringValue. The
                                    // comparison is ordinal, so "ca" does not match "CA".
                                    if (state == null || state.Length == 0 || state == form1099.GetStringValue("State"))
                                    {
                                        yield return form1099.GetData();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the typed Form1099Misc collection directly. Only the state filter is applied,
        /// comparing form1099.State ordinally, with null or empty state meaning all.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099Miscs(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlForm1099WithStateData form1099 in vendor.Form1099Misc)
                        {
                            if (state == null || state.Length == 0 || state == form1099.State)
                            {
                                yield return form1099.GetData();
                            }
                        }                            
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Vendor1099Miscs, over each vendor's Form1099Div collection.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099Divs(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlForm1099WithStateData form1099 in vendor.Form1099Div)
                        {
                            if (state == null || state.Length == 0 || state == form1099.State)
                            {
                                yield return form1099.GetData();
                            }
                        }                            
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Vendor1099Miscs, over each vendor's Form1099Int collection.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099Ints(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlForm1099WithStateData form1099 in vendor.Form1099Int)
                        {
                            if (state == null || state.Length == 0 || state == form1099.State)
                            {
                                yield return form1099.GetData();
                            }
                        }                            
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Vendor1099Miscs, over each vendor's Form1099Oid collection.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099Oids(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlForm1099WithStateData form1099 in vendor.Form1099Oid)
                        {
                            if (state == null || state.Length == 0 || state == form1099.State)
                            {
                                yield return form1099.GetData();
                            }
                        }                            
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Vendor1099Miscs, over each vendor's Form1099Patr collection.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099Patrs(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlForm1099WithStateData form1099 in vendor.Form1099Patr)
                        {
                            if (state == null || state.Length == 0 || state == form1099.State)
                            {
                                yield return form1099.GetData();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Vendor1099Miscs, over each vendor's Form1099K collection.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099Ks(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlForm1099WithStateData form1099 in vendor.Form1099K)
                        {
                            if (state == null || state.Length == 0 || state == form1099.State)
                            {
                                yield return form1099.GetData();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Vendor1099Miscs, over each vendor's Form1099R collection.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099Rs(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlForm1099WithStateData form1099 in vendor.Form1099R)
                        {
                            if (state == null || state.Length == 0 || state == form1099.State)
                            {
                                yield return form1099.GetData();
                            }
                        }                            
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Vendor1099Miscs, over each vendor's Form1099B collection.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099Bs(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlForm1099WithStateData form1099 in vendor.Form1099B)
                        {
                            if (state == null || state.Length == 0 || state == form1099.State)
                            {
                                yield return form1099.GetData();
                            }
                        }                            
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same state filter as the 1099 methods, over each vendor's FormW2G collection,
        /// whose entries are read as XmlForm1099WithStateData.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> VendorW2Gs(string companyID, string state)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlForm1099WithStateData form1099 in vendor.FormW2G)
                        {
                            if (state == null || state.Length == 0 || state == form1099.State)
                            {
                                yield return form1099.GetData();
                            }
                        }                            
                    }
                }
            }
        }
        /// <summary>
        /// Takes no state argument, so every Form1099S entry of every vendor in the matching
        /// companies is yielded.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1099Ss(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlData form1099 in vendor.Form1099S)
                        {
                            yield return form1099.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// No state filter: yields every Form1098C entry of the matching companies' vendors.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1098Cs(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlData form1099 in vendor.Form1098C)
                        {
                            yield return form1099.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// No state filter: yields every Form1098E entry of the matching companies' vendors.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1098Es(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlData form1099 in vendor.Form1098E)
                        {
                            yield return form1099.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// No state filter: yields every Form1098T entry of the matching companies' vendors.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1098Ts(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlData form1099 in vendor.Form1098T)
                        {
                            yield return form1099.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// No state filter: yields every Form1042S entry of the matching companies' vendors.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Vendor1042Ss(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID ) {
                    foreach (XmlVendorData vendor in company.Vendors)
                    {
                        foreach (XmlData form1042 in vendor.Form1042S)
                        {
                            yield return form1042.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Yields each recipient's own dictionary for the matching companies. Their Canadian slips
        /// are reached through the RecipientT methods below.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> Recipients(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID) {
                    foreach (XmlRecipientData recipient in company.Recipients)
                    {
                        yield return recipient.GetData();
                    }
                }
            }
        }
        /// <summary>
        /// Flattens the CanadaT4s of every recipient in the matching companies, in recipient order.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> RecipientT4s(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID) {
                    foreach (XmlRecipientData recipient in company.Recipients)
                    {
                        foreach (XmlCanadaData canada in recipient.CanadaT4s)
                        {
                            yield return canada.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Flattens the CanadaT4As of every recipient in the matching companies, in recipient
        /// order.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> RecipientT4As(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID) {
                    foreach (XmlRecipientData recipient in company.Recipients)
                    {
                        foreach (XmlCanadaData canada in recipient.CanadaT4As)
                        {
                            yield return canada.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Flattens the CanadaT5s of every recipient in the matching companies, in recipient order.
        /// </summary>
        public override IEnumerable<Dictionary<string, object>> RecipientT5s(string companyID)
        {
            foreach (XmlCompanyData company in companies)
            {
                if (companyID == null || companyID.Length == 0 || company.CompanyID == companyID) {
                    foreach (XmlRecipientData recipient in company.Recipients)
                    {
                        foreach (XmlCanadaData canada in recipient.CanadaT5s)
                        {
                            yield return canada.GetData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing. All data lives in memory and the XML stream is already disposed by the
        /// constructor, so there is nothing to release or flush here.
        /// </summary>
        public override void SubmissionCompleted()
        {
        }

        #endregion
    }
}
