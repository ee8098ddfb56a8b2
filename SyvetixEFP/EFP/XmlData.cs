using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Syvetix.EFP
{
    /// <summary>
    /// One element of the data XML. Its attributes and its Value leaves (a child element that
    /// holds only a Value attribute, such as &lt;FederalWages Value="100.00"/&gt;) go into Data;
    /// every other child element becomes a child record, made by CreateChild by element name and
    /// kept in Children under that name.
    /// </summary>
    public class XmlData
    {
        /// <summary>
        /// Reads the element the reader stands on, up to its end element.
        /// </summary>
        public XmlData(XmlReader reader, XmlData parent)
        {
            Name = reader.Name;
            Parent = parent;
            Data = new Dictionary<string, object>();
            Children = new Dictionary<string, List<XmlData>>();

            bool isEmpty = reader.IsEmptyElement;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    Data[reader.Name] = TypedValue(reader.Name, reader.Value);
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }
            if (isEmpty)
            {
                return;
            }

            while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                if (reader.IsEmptyElement && reader.AttributeCount == 1 && reader.GetAttribute("Value") != null)
                {
                    Data[reader.Name] = TypedValue(reader.Name, reader.GetAttribute("Value"));
                    continue;
                }
                XmlData child = CreateChild(reader, this);
                if (!Children.ContainsKey(child.Name))
                {
                    Children.Add(child.Name, new List<XmlData>());
                }
                Children[child.Name].Add(child);
            }
        }

        public string Name { get; private set; }
        public XmlData Parent { get; private set; }
        public Dictionary<string, object> Data { get; private set; }
        public Dictionary<string, List<XmlData>> Children { get; private set; }

        /// <summary>
        /// Makes the record type that the provider casts each child element to.
        /// </summary>
        public static XmlData CreateChild(XmlReader reader, XmlData parent)
        {
            switch (reader.Name)
            {
                case "Employee":
                    return new XmlEmployeeData(reader, parent);
                case "Vendor":
                    return new XmlVendorData(reader, parent);
                case "Recipient":
                    return new XmlRecipientData(reader, parent);
                case "CanadaT4":
                case "CanadaT4A":
                case "CanadaT5":
                    return new XmlCanadaData(reader, parent);
                case "Liability":
                case "Payment":
                case "PaymentHistory":
                    return new XmlLiabilityPaymentOrPaymentHistoryData(reader, parent);
                case "Company940StateCreditReduction":
                case "Company940ScheduleR":
                    return new Xml940StateCreditReductionData(reader, parent);
                case "Worksite":
                case "CompanyWorkersCompensationInfo":
                    return new XmlWorksiteData(reader, parent);
                case "Total":
                    return new XmlTotalData(reader, parent);
                case "EParameter":
                    return new XmlEParameterData(reader, parent);
                case "EncryptedField":
                    return new XmlEncryptedFieldData(reader, parent);
                case "Form1099Misc":
                case "Form1099Div":
                case "Form1099Int":
                case "Form1099Oid":
                case "Form1099Patr":
                case "Form1099K":
                case "Form1099R":
                case "Form1099B":
                case "FormW2G":
                    return new XmlForm1099WithStateData(reader, parent);
            }
            if (parent is XmlVendorData)
            {
                return new XmlForm1099Data(reader, parent);
            }
            return new XmlData(reader, parent);
        }

        // Names whose values are text whatever they look like: identifiers, codes, names and numbers
        // that are not amounts.
        private static readonly string[] textNames = { "SSN", "EIN", "State", "TaxType", "Type", "SubType", "Jurisdiction", "PaymentFrequency", "DataType", "Value", "IsSubmitter" };
        private static readonly string[] textNameParts = { "ID", "Code", "Name", "Number", "Zip", "Phone", "Address" };
        // Names whose whole numbers are counts, read back as int.
        private static readonly string[] countNameEndings = { "Employees", "Recipients", "Count", "WeeksWorked", "SSNVResult" };

        /// <summary>
        /// Types a value from the file the way the callers cast it: true/false is bool, a date is
        /// DateTime, a number is decimal (int for counts), and identifiers and other text are string.
        /// </summary>
        public static object TypedValue(string name, string value)
        {
            if (textNames.Contains(name) || textNameParts.Any(p => name.Contains(p)))
            {
                return value;
            }
            bool b;
            if (bool.TryParse(value, out b))
            {
                return b;
            }
            decimal d;
            if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
            {
                int i;
                if (countNameEndings.Any(e => name.EndsWith(e)) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                {
                    return i;
                }
                return d;
            }
            DateTime date;
            if (value.Length >= 8 && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return value;
        }

        /// <summary>
        /// A copy of this record's values, so that a caller may add to it.
        /// </summary>
        public virtual Dictionary<string, object> GetData()
        {
            return new Dictionary<string, object>(Data);
        }

        /// <summary>
        /// The union of both dictionaries; where both hold a key, the first one's value wins.
        /// </summary>
        public static Dictionary<string, object> CombineDictionaries(Dictionary<string, object> d1, Dictionary<string, object> d2)
        {
            var result = new Dictionary<string, object>(d1);
            foreach (var pair in d2)
            {
                if (!result.ContainsKey(pair.Key))
                {
                    result.Add(pair.Key, pair.Value);
                }
            }
            return result;
        }

        public string GetStringValue(string key)
        {
            if (Data.ContainsKey(key) && Data[key] != null)
            {
                return Data[key].ToString();
            }
            return null;
        }

        /// <summary>
        /// The date stored under key; DateTime.MinValue when there is none.
        /// </summary>
        public DateTime GetDateTimeValue(string key)
        {
            if (Data.ContainsKey(key) && Data[key] is DateTime)
            {
                return (DateTime)Data[key];
            }
            DateTime date;
            if (Data.ContainsKey(key) && Data[key] != null && DateTime.TryParse(Data[key].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return DateTime.MinValue;
        }

        public object GetValueOnMeOrInMyParents(string key)
        {
            if (Data.ContainsKey(key))
            {
                return Data[key];
            }
            return Parent == null ? null : Parent.GetValueOnMeOrInMyParents(key);
        }

        /// <summary>
        /// Rows of this record's data joined with the data of the child records that match the
        /// search parameters. A parameter with a null value matches anything. A child matches on the
        /// values it holds or inherits from the records between it and this one. Matching children
        /// that share the same parameter values (an employee's StateW2 and Suta for one state) make
        /// one row, which also carries those values. Children whose name starts with childGroup
        /// (the local records in a state search) are left out, with everything below them, and so
        /// are the records of a type of their own (employees, vendors, totals...): each is a row
        /// source of its own.
        /// </summary>
        protected IEnumerable<Dictionary<string, object>> GetMyDataAndChildDataWithSearchParameters(List<SearchParameter> searchParameters, string childGroup)
        {
            var rows = new List<KeyValuePair<string[], Dictionary<string, object>>>();
            foreach (var child in Descendants(childGroup))
            {
                var values = searchParameters.Select(p => child.GetValueBelow(this, p.Name)).ToArray();
                if (searchParameters.Where((p, i) => p.Value != null && p.Value != values[i]).Any())
                {
                    continue;
                }
                var row = rows.FirstOrDefault(r => Enumerable.SequenceEqual(r.Key, values));
                if (row.Value == null)
                {
                    row = new KeyValuePair<string[], Dictionary<string, object>>(values, new Dictionary<string, object>());
                    rows.Add(row);
                }
                foreach (var pair in child.DataBelow(this))
                {
                    row.Value[pair.Key] = pair.Value;
                }
            }
            foreach (var row in rows)
            {
                yield return CombineDictionaries(row.Value, GetData());
            }
        }

        private IEnumerable<XmlData> Descendants(string skippedGroup)
        {
            foreach (var group in Children)
            {
                if (skippedGroup != null && group.Key.StartsWith(skippedGroup))
                {
                    continue;
                }
                foreach (var child in group.Value.Where(c => c.GetType() == typeof(XmlData)))
                {
                    yield return child;
                    foreach (var grandChild in child.Descendants(skippedGroup))
                    {
                        yield return grandChild;
                    }
                }
            }
        }

        // The value of key on this record or on its parents below the given ancestor.
        private string GetValueBelow(XmlData ancestor, string key)
        {
            for (var data = this; data != ancestor && data != null; data = data.Parent)
            {
                if (data.Data.ContainsKey(key))
                {
                    return data.GetStringValue(key);
                }
            }
            return null;
        }

        // This record's data over that of its parents below the given ancestor.
        private Dictionary<string, object> DataBelow(XmlData ancestor)
        {
            var data = Data;
            for (var parent = Parent; parent != ancestor && parent != null; parent = parent.Parent)
            {
                data = CombineDictionaries(data, parent.Data);
            }
            return data;
        }

        /// <summary>
        /// Drops the child records, at any depth, that hold a value other than the one a search
        /// parameter asks for. A null parameter value, or a record without the key, keeps the record.
        /// </summary>
        public void RemoveAnyDataThatDoesntMatchSearchParameters(List<SearchParameter> searchParameters)
        {
            foreach (var group in Children.Values)
            {
                group.RemoveAll(child => searchParameters.Any(p => p.Value != null && child.Data.ContainsKey(p.Name) && child.GetStringValue(p.Name) != p.Value));
                foreach (var child in group)
                {
                    child.RemoveAnyDataThatDoesntMatchSearchParameters(searchParameters);
                }
            }
        }

        /// <summary>
        /// Drops the values, at any depth, whose names are not among the utilized ones.
        /// </summary>
        public void RemoveUnutilizedData(Dictionary<string, bool> utilized)
        {
            foreach (var key in Data.Keys.Where(k => !utilized.ContainsKey(k)).ToList())
            {
                Data.Remove(key);
            }
            foreach (var child in Children.Values.SelectMany(c => c))
            {
                child.RemoveUnutilizedData(utilized);
            }
        }
    }
}
