/*
 * Defines cache keys built from string fields, where each subclass lists its field names and
 * values in the same order. The abstract base turns those pairs into a text, and that text is the
 * key's identity for equality and hashing. The base also fills a key from a SqlDataReader row by
 * column name and expands a key into every variant with some fields replaced by null. Each
 * subclass exposes its fields through KeyValues, whose setter needs a full array and assigns it by
 * position. One date-range key stands apart with its own text format, and one subclass takes a
 * variable number of columns.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Syvetix.EFP
{
    /// <summary>
    /// Base for keys whose identity is the text from ToString: two keys are equal, and hash alike,
    /// exactly when those strings match. Subclasses must return KeyNames and KeyValues of the same
    /// length and order, because ToString, GetKeyFromSqlDataReader and
    /// GenerateAllNullKeyCombinations pair the two by index.
    /// </summary>
    public abstract class CachingKey : IEquatable<CachingKey>
    {
        /// <summary>
        /// Column names that GetKeyFromSqlDataReader looks up; ToString also uses the first
        /// character of each as the label for its value.
        /// </summary>
        public abstract string[] KeyNames { get; }
        /// <summary>
        /// The getters in this file build a new array on each call, so writing into a returned
        /// array leaves the key unchanged; a whole array has to be assigned through the setter.
        /// </summary>
        public abstract string[] KeyValues { get; set; }

        /// <summary>
        /// Returns one key of type T for each way of replacing some of this key's values with null,
        /// starting with this key's own values and ending with the all-null key. Any combination
        /// already in the list is dropped. For values ["A","B"] the order is A,B then null,B then
        /// A,null then null,null. With n values at most 2^n keys come back. A value that is already
        /// null makes combinations coincide, so ["A",null] yields only A,null and null,null.
        /// </summary>
        public List<T> GenerateAllNullKeyCombinations<T>() where T : CachingKey, new()
        {
            var keys = new List<T>();

            // Each subset is a full-length list in which every position holds either the original
            // value or null; no subset is shorter than the input.
            var subsets = CachingKey.SubsetsOf(this.KeyValues);
            foreach (var subset in subsets)
            {
                var keyValues = subset.ToArray();
                // The key is filled through T's setter, which throws when T holds a different
                // number of values than this key. The exception is the variable-column key, which
                // accepts any count of two or more.
                var key = new T() { KeyValues = keyValues };
                // Contains compares through the Equals override, that is, by ToString text, so
                // this drops the repeats that appear when a value was already null.
                if (!keys.Contains(key))
                {
                    keys.Add(key);
                }
            }

            return keys;
        }

        /// <summary>
        /// Get the value of the fields which make up the caching key from the SqlDataReader.
        /// </summary>
        public static T GetKeyFromSqlDataReader<T>(SqlDataReader dr) where T : CachingKey, new()
        {
            // This blank instance only supplies KeyNames. For the variable-column key it has no
            // columns, so only CompanyID and State are read from the row.
            T key = new T();
            // Any entry that no column fills stays null here, and ToString shows it as [null].
            string[] keyValues = new string[key.KeyNames.Length];

            for (int i = 0; i < keyValues.Length; i++)
            {
                // GetOrdinal returns the first column with this name, and it throws when the
                // result set has no such column.
                int ordinal = dr.GetOrdinal(key.KeyNames[i]);
                if (!dr.IsDBNull(ordinal))
                {
                    // GetString requires the column to hold string data; other column types throw
                    // instead of being converted.
                    keyValues[i] = dr.GetString(ordinal);
                }
                else
                {
                    // When the first matching column is NULL, later columns with exactly the same
                    // name (compared case-sensitively) are tried in order. For a row with
                    // CompanyID NULL at ordinal 0 and CompanyID '42' at ordinal 5, the value
                    // becomes '42'. If every match is NULL, the value stays null.
                    for (var j = (ordinal + 1); j < dr.FieldCount; j++)
                    {
                        if (dr.GetName(j) == key.KeyNames[i] && !dr.IsDBNull(j))
                        {
                            keyValues[i] = dr.GetString(j);
                            // Stops at the first non-NULL duplicate, so any later duplicates are
                            // ignored.
                            break;
                        }
                    }           
                }
            }

            // All values are assigned in one step at the end, because the setters only accept a
            // complete array of the right length.
            key.KeyValues = keyValues;

            return key;
        }

        /// <summary>
        /// Builds the text that equality and hashing depend on. Each value is prefixed by the first
        /// letter of its name and a colon, values are separated by spaces, and null is written as
        /// [null]. CompanyStateKey('42','TX') gives 'C:42 S:TX'. An empty string prints as nothing
        /// after the colon, so it does not match null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < this.KeyValues.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(" ");
                }

                // Only one letter of the name is kept, which requires every KeyNames entry to be
                // non-empty for Substring(0, 1) to succeed.
                sb.Append(KeyNames[i].Substring(0, 1));
                sb.Append(":");
                sb.Append(KeyValues[i] ?? "[null]");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Recursively builds every null-masked copy of the list. It solves the list without its
        /// first element, then for each result emits one copy led by the original first element and
        /// one led by default(T). The output has 2^n lists, each of length n, with the kept-first
        /// order that GenerateAllNullKeyCombinations passes on. For [x] the recursion reaches [[]]
        /// and returns [x] and [default].
        /// </summary>
        public static List<List<T>> SubsetsOf<T>(IEnumerable<T> originalList)
        {
            // An empty input yields one empty combination rather than none, which gives the
            // prefixing step below something to build on.
            if (originalList.Count() == 0)
            {
                var l = new List<List<T>>();
                l.Add(new List<T>());
                return l;
            }

            var subsetsExcludingFirstElement = SubsetsOf(originalList.Skip(1));

            var results = new List<List<T>>();
            foreach (var item in subsetsExcludingFirstElement)
            {
                results.Add(originalList.Take(1).Concat(item).ToList());
                // default(T) is null for a reference type such as string, and this is how the
                // caller gets its null fields.
                results.Add(new List<T>() { default(T) }.Concat(item).ToList());
            }
            
            return results;
        }

        /// <summary>
        /// Hashes the same text that Equals compares, so the two stay consistent for dictionary and
        /// list lookups.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.ToString()).GetHashCode();
        }

        /// <summary>
        /// Compares text only and does not check the argument's class, so any object whose ToString
        /// matches counts as equal, including a key of another class.
        /// CompanyStateTotalKey('1','TX','x') and CompanyStateTypeKey('1','x','TX') both print 'C:1
        /// S:TX T:x' and are therefore equal. The argument must not be null, because its ToString
        /// is called.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (this.ToString()).Equals(obj.ToString());
        }

        /// <summary>
        /// Typed overload with the same text comparison; other must likewise not be null.
        /// </summary>
        public bool Equals(CachingKey other)
        {
            return this.ToString().Equals(other.ToString());
        }
    }

    /// <summary>
    /// Key made of a single CompanyID; CompanyKey('42') prints 'C:42'.
    /// </summary>
    public class CompanyKey : CachingKey
    {
        /// <summary>
        /// The parameterless constructor lets the generic helpers create the key with new T() and
        /// then assign KeyValues.
        /// </summary>
        public CompanyKey()
        {
        }

        public CompanyKey(string companyID)
        {
            this.CompanyID = companyID;
        }

        public string CompanyID { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID };
            }
            set
            {
                // The check compares against the getter's fixed length of one. An array of any
                // other length throws before any field changes, and a null array fails as soon as
                // its Length is read.
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }

                this.CompanyID = value[0];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID" }; }
        }
    }

    /// <summary>
    /// Key made of a single State; StateKey('TX') prints 'S:TX', so it never equals a CompanyKey
    /// holding the same value.
    /// </summary>
    public class StateKey : CachingKey
    {
        public StateKey()
        {
        }

        public StateKey(string state)
        {
            this.State = state;
        }

        public string State { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.State };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }

                this.State = value[0];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "State" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID then Column. Both names start with C, so ('42','Wages') prints 'C:42
    /// C:Wages' and the two positions are told apart only by their order.
    /// </summary>
    public class CompanyColumnKey : CachingKey
    {
        public CompanyColumnKey()
        {
        }

        public CompanyColumnKey(string companyID, string column)
        {
            this.CompanyID = companyID;
            this.Column = column;
        }

        public string CompanyID { get; set; }

        public string Column { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.Column };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }

                this.CompanyID = value[0];
                this.Column = value[1];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "Column" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID then WorksiteID; ('42','7') prints 'C:42 W:7'.
    /// </summary>
    public class CompanyWorksiteKey : CachingKey
    {
        public CompanyWorksiteKey()
        {
        }

        public CompanyWorksiteKey(string companyID, string worksiteID)
        {
            this.CompanyID = companyID;
            this.WorksiteID = worksiteID;
        }

        public string CompanyID { get; set; }

        public string WorksiteID { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.WorksiteID };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.WorksiteID = value[1];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "WorksiteID" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID, State and Column; ('42','TX','Wages') prints 'C:42 S:TX C:Wages'.
    /// </summary>
    public class CompanyStateColumnKey : CachingKey
    {
        public CompanyStateColumnKey()
        {
        }

        public CompanyStateColumnKey(string companyID, string state, string column)
        {
            this.CompanyID = companyID;
            this.State = state;
            this.Column = column;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public string Column { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State, this.Column };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
                this.Column = value[2];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State", "Column" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID, State and TotalName. Its labels are C, S and T, the same as
    /// CompanyStateTypeKey, so equality cannot tell the two classes apart when their values line
    /// up.
    /// </summary>
    public class CompanyStateTotalKey : CachingKey
    {
        public CompanyStateTotalKey()
        {
        }

        public CompanyStateTotalKey(string companyID, string state, string total)
        {
            this.CompanyID = companyID;
            this.State = state;
            this.TotalName = total;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public string TotalName { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State, this.TotalName };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
                this.TotalName = value[2];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State", "TotalName" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID, State and Type, stored, named and printed in that order.
    /// </summary>
    public class CompanyStateTypeKey : CachingKey
    {
        public CompanyStateTypeKey()
        {
        }
        /// <summary>
        /// The constructor takes type before state, the reverse of KeyValues and KeyNames. new
        /// CompanyStateTypeKey('42','W2','TX') has State 'TX' and Type 'W2' and prints 'C:42 S:TX
        /// T:W2'.
        /// </summary>
        public CompanyStateTypeKey(string companyID, string type, string state)
        {
            this.CompanyID = companyID;
            this.State = state;
            this.Type = type;
        }

        public string CompanyID { get; set; }
        public string State { get; set; }
        public string Type { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State, this.Type };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
                this.Type = value[2];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State", "Type" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID, State, Type and Column, printed as C, S, T, C.
    /// </summary>
    public class CompanyStateTypeColumnKey : CachingKey
    {
        public CompanyStateTypeColumnKey()
        {
        }

        /// <summary>
        /// Unlike the other constructors, this one turns null arguments into empty strings, and it
        /// also takes type before state. ToString writes null as [null] but an empty string as
        /// nothing. So a key built here with a null column ('C:42 S:TX T:W2 C:') does not equal a
        /// key whose Column was set to null through KeyValues, as GenerateAllNullKeyCombinations
        /// does ('... C:[null]').
        /// </summary>
        public CompanyStateTypeColumnKey(string companyID, string type, string state, string column)
        {
            this.CompanyID = companyID ?? string.Empty;
            this.State = state ?? string.Empty;
            this.Type = type ?? string.Empty;
            this.Column = column ?? string.Empty;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public string Type { get; set; }

        public string Column { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State, this.Type, this.Column };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
                this.Type = value[2];
                this.Column = value[3];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State", "Type", "Column" }; }
        }
    }

    /// <summary>
    /// Date-range key that does not derive from CachingKey. It has no KeyNames or KeyValues and
    /// cannot be passed to GetKeyFromSqlDataReader or GenerateAllNullKeyCombinations; it copies the
    /// same text-based equality pattern instead.
    /// </summary>
    public class CompanyStartDateEndDateKey : IEquatable<CompanyStartDateEndDateKey>
    {
        public CompanyStartDateEndDateKey()
        {
        }

        public CompanyStartDateEndDateKey(string companyID, DateTime start, DateTime end)
        {
            this.CompanyID = companyID;
            this.StartDate = start;
            this.EndDate = end;
        }

        public string CompanyID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public override string ToString()
        {
            // Dates are formatted with the current culture's default DateTime format, so equality
            // depends on that culture. Sub-second parts do not appear in that format, so two keys
            // that differ only by milliseconds compare equal. A null CompanyID prints as [null].
            return string.Format("C:{0} SD:{1} ED:{2}", this.CompanyID ?? "[null]", this.StartDate, this.EndDate);
        }

        public override int GetHashCode()
        {
            return (this.ToString()).GetHashCode();   
        }

        /// <summary>
        /// As in CachingKey, any object with the same text counts as equal, and obj must not be
        /// null.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (this.ToString()).Equals(obj.ToString());
        }

        public bool Equals(CompanyStartDateEndDateKey other)
        {
            return this.ToString().Equals(other.ToString());
        }
    }

    /// <summary>
    /// Key of CompanyID then State. A fully set ('42','TX') expands under
    /// GenerateAllNullKeyCombinations to 'C:42 S:TX', 'C:[null] S:TX', 'C:42 S:[null]' and
    /// 'C:[null] S:[null]'.
    /// </summary>
    public class CompanyStateKey : CachingKey
    {
        public CompanyStateKey()
        {
        }

        public CompanyStateKey(string companyID, string state)
        {
            this.CompanyID = companyID;
            this.State = state;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID then ClientCompanyID. Both names start with C, so ('42','9') prints 'C:42
    /// C:9'.
    /// </summary>
    public class CompanyClientKey : CachingKey
    {
        public CompanyClientKey()
        {
        }

        public CompanyClientKey(string companyID, string clientCompanyID)
        {
            this.CompanyID = companyID;
            this.ClientCompanyID = clientCompanyID;
        }

        public string CompanyID { get; set; }

        public string ClientCompanyID { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.ClientCompanyID };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.ClientCompanyID = value[1];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "ClientCompanyID" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID, State and any number of column values. Its names and values grow with
    /// Columns, which are named Column0, Column1 and so on, and it replaces the base text format
    /// with its own.
    /// </summary>
    public class CompanyStateAddColumnsKey : CachingKey
    {
        public CompanyStateAddColumnsKey()
        {
        }

        /// <summary>
        /// params lets callers list columns inline. When a caller passes an existing array instead,
        /// Columns refers to that same array, and the KeyValues setter later writes into it.
        /// </summary>
        public CompanyStateAddColumnsKey(string companyID, string state, params string[] columns)
        {
            this.CompanyID = companyID;
            this.State = state;
            this.Columns = columns;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public string[] Columns { get; set; }

        /// <summary>
        /// Labels columns by index instead of by name letter: ('42','TX','a',null) prints 'C:42
        /// S:TX c0:a c1:[null]'. A null Columns and an empty one both add nothing, so they print,
        /// and compare, the same.
        /// </summary>
        public override string ToString()
        {
            string columns = "";
            for (int i = 0; this.Columns != null && i < this.Columns.Length; i++)
            {
                columns += string.Format(" c{0}:{1}", i, this.Columns[i] ?? "[null]");
            }

            return string.Format("C:{0} S:{1}{2}", this.CompanyID ?? "[null]", this.State ?? "[null]", columns);
        }

        public override string[] KeyNames
        {
            get { 
                // The name count is two plus the column count. A blank instance from new T() has
                // only CompanyID and State, which is all that GetKeyFromSqlDataReader then reads.
                var names = new List<string>();
                names.Add("CompanyID");
                names.Add("State");
                if (this.Columns != null)
                {
                    for (int i = 0; i < this.Columns.Length; i++)
                    {
                        names.Add("Column" + i);
                    }
                }
                return names.ToArray();
            }
        }

        public override string[] KeyValues
        {
            get
            {
                // Values follow the same order as KeyNames: CompanyID, State, then each column in
                // array order.
                var keys = new List<string>();
                keys.Add(this.CompanyID);
                keys.Add(this.State);
                if (this.Columns != null)
                {
                    for (int i = 0; i < this.Columns.Length; i++)
                    {
                        keys.Add(this.Columns[i]);
                    }
                }
                return keys.ToArray();
            }
            // The length is checked against KeyNames, which counts Columns. The column values are
            // copied into the existing Columns array, which is created to fit when the key has none,
            // so that array's length fixes how many values the key accepts.
            set
            {
                // For a blank key given ['42','TX','a','b'], this creates a two-slot array, so
                // KeyNames then has four names and the check below passes. Given exactly two
                // values, Columns stays null.
                if (this.Columns == null && value.Length > 2)
                {
                    this.Columns = new string[value.Length - 2];
                }

                // For a key that already holds two columns, a five-value array throws here before
                // any field changes, and the message reports 5 and 4.
                if (value.Length != this.KeyNames.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                

                this.CompanyID = value[0];
                this.State = value[1];

                // Runs up to KeyNames.Length, which by now equals value.Length, so every column
                // slot is overwritten in place.
                for (int i = 2; i < this.KeyNames.Length; i++)
                {
                    this.Columns[i - 2] = value[i];
                }
            }
        }
    }

    /// <summary>
    /// Key of CompanyID, State and LocalCode; ('42','PA','X1') prints 'C:42 S:PA L:X1'.
    /// </summary>
    public class CompanyStateLocalKey : CachingKey
    {
        public CompanyStateLocalKey()
        {
        }

        public CompanyStateLocalKey(string companyID, string state, string localCode)
        {
            this.CompanyID = companyID;
            this.State = state;
            this.LocalCode = localCode;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public string LocalCode { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State, this.LocalCode };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
                this.LocalCode = value[2];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State", "LocalCode" }; }
        }
    }

    /// <summary>
    /// Key of State then LocalCode, with no company; ('PA','X1') prints 'S:PA L:X1'.
    /// </summary>
    public class StateLocalKey : CachingKey
    {
        public StateLocalKey()
        {
        }

        public StateLocalKey(string state, string localCode)
        {
            this.State = state;
            this.LocalCode = localCode;
        }

        public string State { get; set; }

        public string LocalCode { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.State, this.LocalCode };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.State = value[0];
                this.LocalCode = value[1];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "State", "LocalCode" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID, State, LocalCode and MunicipalityCode, printed with the labels C, S, L and
    /// M. GenerateAllNullKeyCombinations turns one fully set key into sixteen.
    /// </summary>
    public class CompanyStateLocalMuniKey : CachingKey
    {
        public CompanyStateLocalMuniKey()
        {
        }

        public CompanyStateLocalMuniKey(string companyID, string state, string localCode, string municipalityCode)
        {
            this.CompanyID = companyID;
            this.State = state;
            this.LocalCode = localCode;
            this.MunicipalityCode = municipalityCode;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public string LocalCode { get; set; }

        public string MunicipalityCode { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State, this.LocalCode, this.MunicipalityCode };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
                this.LocalCode = value[2];
                this.MunicipalityCode = value[3];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State", "LocalCode", "MunicipalityCode" }; }
        }
    }

    /// <summary>
    /// Adds TaxType as a fifth value after MunicipalityCode, labelled T. A fully set key expands
    /// into thirty-two null combinations.
    /// </summary>
    public class CompanyStateLocalMuniTaxTypeKey : CachingKey
    {
        public CompanyStateLocalMuniTaxTypeKey()
        {
        }

        public CompanyStateLocalMuniTaxTypeKey(string companyID, string state, string localCode, string municipalityCode, string taxType)
        {
            this.CompanyID = companyID;
            this.State = state;
            this.LocalCode = localCode;
            this.MunicipalityCode = municipalityCode;
            this.TaxType = taxType;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public string LocalCode { get; set; }

        public string MunicipalityCode { get; set; }

        public string TaxType { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State, this.LocalCode, this.MunicipalityCode, this.TaxType };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
                this.LocalCode = value[2];
                this.MunicipalityCode = value[3];
                this.TaxType = value[4];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State", "LocalCode", "MunicipalityCode", "TaxType" }; }
        }
    }

    /// <summary>
    /// Key with EmployeeID second, after CompanyID. The five values have the same order in the
    /// constructor, KeyValues and KeyNames, and print as C, E, S, L, M.
    /// </summary>
    public class CompanyEmployeeStateLocalMuniKey : CachingKey
    {
        public CompanyEmployeeStateLocalMuniKey()
        {
        }

        public CompanyEmployeeStateLocalMuniKey(string companyID, string employeeID, string state, string localCode, string municipalityCode)
        {
            this.CompanyID = companyID;
            this.EmployeeID = employeeID;
            this.State = state;
            this.LocalCode = localCode;
            this.MunicipalityCode = municipalityCode;
        }

        public string CompanyID { get; set; }

        public string EmployeeID { get; set; }

        public string State { get; set; }

        public string LocalCode { get; set; }

        public string MunicipalityCode { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.EmployeeID, this.State, this.LocalCode, this.MunicipalityCode };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.EmployeeID = value[1];
                this.State = value[2];
                this.LocalCode = value[3];
                this.MunicipalityCode = value[4];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "EmployeeID", "State", "LocalCode", "MunicipalityCode" }; }
        }
    }

    /// <summary>
    /// Six values, with EmployeeID second and TaxType last; a fully set key expands into sixty-four
    /// null combinations.
    /// </summary>
    public class CompanyEmployeeStateLocalMuniTaxTypeKey : CachingKey
    {
        public CompanyEmployeeStateLocalMuniTaxTypeKey()
        {
        }

        public CompanyEmployeeStateLocalMuniTaxTypeKey(string companyID, string employeeID, string state, string localCode, string municipalityCode, string taxType)
        {
            this.CompanyID = companyID;
            this.EmployeeID = employeeID;
            this.State = state;
            this.LocalCode = localCode;
            this.MunicipalityCode = municipalityCode;
            this.TaxType = taxType;
        }

        public string CompanyID { get; set; }

        public string EmployeeID { get; set; }

        public string State { get; set; }

        public string LocalCode { get; set; }

        public string MunicipalityCode { get; set; }

        public string TaxType { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.EmployeeID, this.State, this.LocalCode, this.MunicipalityCode, this.TaxType };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.EmployeeID = value[1];
                this.State = value[2];
                this.LocalCode = value[3];
                this.MunicipalityCode = value[4];
                this.TaxType = value[5];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "EmployeeID", "State", "LocalCode", "MunicipalityCode", "TaxType" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID, EmployeeID and State; ('42','E7','TX') prints 'C:42 E:E7 S:TX'.
    /// </summary>
    public class CompanyEmployeeStateKey : CachingKey
    {
        public CompanyEmployeeStateKey()
        {
        }

        public CompanyEmployeeStateKey(string companyID, string employeeID, string state)
        {
            this.CompanyID = companyID;
            this.EmployeeID = employeeID;
            this.State = state;
        }

        public string CompanyID { get; set; }

        public string EmployeeID { get; set; }

        public string State { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.EmployeeID, this.State };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.EmployeeID = value[1];
                this.State = value[2];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "EmployeeID", "State" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID, VendorID and State. The V label keeps it from equalling a
    /// CompanyEmployeeStateKey that holds the same values.
    /// </summary>
    public class CompanyVendorStateKey : CachingKey
    {
        public CompanyVendorStateKey()
        {
        }

        public CompanyVendorStateKey(string companyID, string vendorID, string state)
        {
            this.CompanyID = companyID;
            this.VendorID = vendorID;
            this.State = state;
        }

        public string CompanyID { get; set; }

        public string VendorID { get; set; }

        public string State { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.VendorID, this.State };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.VendorID = value[1];
                this.State = value[2];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "VendorID", "State" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID then EmployeeID. ('42',null) prints 'C:42 E:[null]', and its
    /// null-combination list holds two keys rather than four.
    /// </summary>
    public class CompanyEmployeeKey : CachingKey
    {
        public CompanyEmployeeKey()
        {
        }

        public CompanyEmployeeKey(string companyID, string employeeID)
        {
            this.CompanyID = companyID;
            this.EmployeeID = employeeID;
        }

        public string CompanyID { get; set; }

        public string EmployeeID { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.EmployeeID };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.EmployeeID = value[1];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "EmployeeID" }; }
        }
    }

    /// <summary>
    /// Key of CompanyID then VendorID, printed with the labels C and V.
    /// </summary>
    public class CompanyVendorKey : CachingKey
    {
        public CompanyVendorKey()
        {
        }

        public CompanyVendorKey(string companyID, string vendorID)
        {
            this.CompanyID = companyID;
            this.VendorID = vendorID;
        }

        public string CompanyID { get; set; }

        public string VendorID { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.VendorID };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.VendorID = value[1];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "VendorID" }; }
        }
    }

    /// <summary>
    /// Adds Column as a fifth value after MunicipalityCode. Its label C repeats the first one, so
    /// the text reads like 'C:42 S:PA L:1 M:2 C:Wages'.
    /// </summary>
    public class CompanyStateLocalMuniColumnKey : CachingKey
    {
        public CompanyStateLocalMuniColumnKey()
        {
        }

        public CompanyStateLocalMuniColumnKey(string companyID, string state, string localCode, string municipalityCode, string column)
        {
            this.CompanyID = companyID;
            this.State = state;
            this.LocalCode = localCode;
            this.MunicipalityCode = municipalityCode;
            this.Column = column;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public string LocalCode { get; set; }

        public string MunicipalityCode { get; set; }

        public string Column { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State, this.LocalCode, this.MunicipalityCode, this.Column };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
                this.LocalCode = value[2];
                this.MunicipalityCode = value[3];
                this.Column = value[4];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State", "LocalCode", "MunicipalityCode", "Column" }; }
        }
    }

    /// <summary>
    /// Six values ending with TaxType then Column. The setter assigns value[4] to TaxType and
    /// value[5] to Column, which matches KeyNames.
    /// </summary>
    public class CompanyStateLocalMuniTaxTypeColumnKey : CachingKey
    {
        public CompanyStateLocalMuniTaxTypeColumnKey()
        {
        }

        public CompanyStateLocalMuniTaxTypeColumnKey(string companyID, string state, string localCode, string municipalityCode, string taxType, string column)
        {
            this.CompanyID = companyID;
            this.State = state;
            this.LocalCode = localCode;
            this.MunicipalityCode = municipalityCode;
            this.TaxType = taxType;
            this.Column = column;
        }

        public string CompanyID { get; set; }

        public string State { get; set; }

        public string LocalCode { get; set; }

        public string MunicipalityCode { get; set; }

        public string TaxType { get; set; }

        public string Column { get; set; }

        public override string[] KeyValues
        {
            get
            {
                return new string[] { this.CompanyID, this.State, this.LocalCode, this.MunicipalityCode, this.TaxType, this.Column };
            }
            set
            {
                if (value.Length != KeyValues.Length)
                {
                    throw new Exception(String.Format("You attempted to set the KeyValues property array with an array of length {0}, but the array must have a length of {1}.",
                                                value.Length,
                                                this.KeyValues.Length));
                }
                this.CompanyID = value[0];
                this.State = value[1];
                this.LocalCode = value[2];
                this.MunicipalityCode = value[3];
                this.TaxType = value[4];
                this.Column = value[5];
            }
        }

        public override string[] KeyNames
        {
            get { return new string[] { "CompanyID", "State", "LocalCode", "MunicipalityCode", "TaxType", "Column" }; }
        }
    }
}
