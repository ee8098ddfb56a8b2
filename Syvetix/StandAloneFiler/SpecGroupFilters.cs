/*
 * Keeps, for each upper-cased, trimmed type, a set of filter strings stored as Hashtable keys with
 * null values. AddFilter and both Exists overloads normalize their input the same way and treat
 * blank or null input as nothing. SUTA and MONTHLYSUTA share a rule so a filter sits under only
 * one of them: for example, adding "suta"/" pa" stores SUTA→{PA}; adding MONTHLYSUTA/PA then
 * removes PA from SUTA, drops the empty SUTA entry, and stores MONTHLYSUTA→{PA}; a later SUTA/PA
 * is refused. Enumeration yields the type keys only.
 */
using System;
using System.Collections;
namespace Syvetix.StandAloneFiler
{
    public class SpecGroupFilters : IEnumerable
    {
        private Hashtable filters;
        public SpecGroupFilters()
        {
            filters = new Hashtable();
        }

        public void AddFilter(string type, string filter)
        {
            if (type == null || type.Trim().Length == 0 || filter == null || filter.Trim().Length == 0)
                return;
            type = type.ToUpper().Trim();
            filter = filter.ToUpper().Trim();
            bool add = true;
            // A SUTA filter is refused when the same filter is already under MONTHLYSUTA.
            if (type == "SUTA")
            {
                add = CanIAdd(type, filter);
            }

            if (add)
            {
                Hashtable docs = (Hashtable)filters[type];
                if (docs == null)
                    docs = new Hashtable();
                if (!docs.Contains(filter))
                {
                    // Removal from SUTA happens only when the filter is new to MONTHLYSUTA.
                    if (type == "MONTHLYSUTA")
                    {
                        DeleteThisFilterFromType(filter, "SUTA");
                    }
                    docs.Add(filter, null);
                }
                filters[type] = docs;
            }
        }

        private void DeleteThisFilterFromType(string filter, string type)
        {
            Hashtable docs = (Hashtable)filters[type];
            if (docs == null)
                return;
            if (docs.Contains(filter))
            {
                docs.Remove(filter);
                // An emptied type is removed so Exists(type) and enumeration stop reporting it.
                if (docs.Keys.Count == 0)
                {
                    filters.Remove(type);
                }
            }
        }

        private bool CanIAdd(string type, string filter)
        {
            Hashtable docsForMonthlySuta = (Hashtable)filters["MONTHLYSUTA"];
            if (docsForMonthlySuta == null)
                return true;
            if (docsForMonthlySuta.Contains(filter))
                return false;
            return true;
        }

        public bool Exists(string type, string filter)
        {
            if (type == null || type.Trim().Length == 0 || filter == null || filter.Trim().Length == 0)
                return false;
            type = type.ToUpper().Trim();
            filter = filter.ToUpper().Trim();
            Hashtable docs = (Hashtable)filters[type];
            return (docs != null && docs.Contains(filter));
        }

        public bool Exists(string type)
        {
            if (type == null || type.Trim().Length == 0)
                return false;
            type = type.ToUpper().Trim();
            return (filters.Contains(type));
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return filters.Keys.GetEnumerator();
        }
    }
}
