/*
 * Vendor-level records and the form records beneath them. XmlVendorData is read by the base
 * XmlData constructor and after that only looks things up: its VendorID, one child list per form
 * element name, and a State-only search over itself and its children. XmlForm1099Data changes what
 * GetData returns, merging a form's own fields with whatever its parent's GetData yields, so a
 * form's dictionary carries vendor fields too. XmlForm1099WithStateData keeps that merge and adds
 * a State accessor. None of these classes keeps a cache, so every property call reads the Children
 * dictionary afresh.
 */
using System.Collections.Generic;
using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    /// <summary>
    /// Vendor record. Each form property returns the child elements of that exact form element
    /// name.
    /// </summary>
    public class XmlVendorData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlVendorData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        /// <summary>
        /// Read the same way as CompanyID on the company record, through GetStringValue with the
        /// literal key "VendorID". No check for an absent ID is made here, so callers get whatever
        /// GetStringValue yields for a missing key.
        /// </summary>
        public string VendorID
        {
            get
            {
                return this.GetStringValue("VendorID");
            }
        }

        /// <summary>
        /// Each form property checks one literal key in Children, and in every case here the
        /// property name and the key are spelled the same.
        /// </summary>
        public List<XmlData> Form1099Misc
        {
            get
            {
                // Every form property follows this pattern. A missing group gives a new empty
                // list, so adding to it does not change the vendor.
                if (this.Children.ContainsKey("Form1099Misc"))
                {
                    // When the group exists, the stored list itself is returned, so adding or
                    // removing items through this property does change the vendor's children.
                    return this.Children["Form1099Misc"];
                }
                // A new list is built on each call, so two calls on a vendor with no such forms
                // return two separate, unconnected instances.
                return new List<XmlData>();
            }
        }

        /// <summary>
        /// Lookups are by whole key, so a vendor with only Form1099Misc children gives an empty
        /// list here. No property falls back to another form name.
        /// </summary>
        public List<XmlData> Form1099Int
        {
            get
            {
                if (this.Children.ContainsKey("Form1099Int"))
                {
                    return this.Children["Form1099Int"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099Div
        {
            get
            {
                if (this.Children.ContainsKey("Form1099Div"))
                {
                    return this.Children["Form1099Div"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099Oid
        {
            get
            {
                if (this.Children.ContainsKey("Form1099Oid"))
                {
                    return this.Children["Form1099Oid"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099Patr
        {
            get
            {
                if (this.Children.ContainsKey("Form1099Patr"))
                {
                    return this.Children["Form1099Patr"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099R
        {
            get
            {
                if (this.Children.ContainsKey("Form1099R"))
                {
                    return this.Children["Form1099R"];
                }
                return new List<XmlData>();
            }
        }

        /// <summary>
        /// Form1099S and Form1099Sa are separate keys. Children under "Form1099Sa" never appear
        /// here, and the reverse holds for the Form1099Sa property.
        /// </summary>
        public List<XmlData> Form1099S
        {
            get
            {
                if (this.Children.ContainsKey("Form1099S"))
                {
                    return this.Children["Form1099S"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1042S
        {
            get
            {
                if (this.Children.ContainsKey("Form1042S"))
                {
                    return this.Children["Form1042S"];
                }
                return new List<XmlData>();
            }
        }

        /// <summary>
        /// No copy is made of a present group. A caller that sorts or filters this list in place
        /// also reorders or changes the vendor's own children.
        /// </summary>
        public List<XmlData> Form1099B
        {
            get
            {
                if (this.Children.ContainsKey("Form1099B"))
                {
                    return this.Children["Form1099B"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099K
        {
            get
            {
                if (this.Children.ContainsKey("Form1099K"))
                {
                    return this.Children["Form1099K"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1098T
        {
            get
            {
                if (this.Children.ContainsKey("Form1098T"))
                {
                    return this.Children["Form1098T"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> FormW2G
        {
            get
            {
                if (this.Children.ContainsKey("FormW2G"))
                {
                    return this.Children["FormW2G"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099A
        {
            get
            {
                if (this.Children.ContainsKey("Form1099A"))
                {
                    return this.Children["Form1099A"];
                }
                return new List<XmlData>();
            }
        }

        /// <summary>
        /// Form1099C and Form1099Cap are also read from different keys, so the shorter name does
        /// not match the longer one as a prefix.
        /// </summary>
        public List<XmlData> Form1099C
        {
            get
            {
                if (this.Children.ContainsKey("Form1099C"))
                {
                    return this.Children["Form1099C"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099Cap
        {
            get
            {
                if (this.Children.ContainsKey("Form1099Cap"))
                {
                    return this.Children["Form1099Cap"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099G
        {
            get
            {
                if (this.Children.ContainsKey("Form1099G"))
                {
                    return this.Children["Form1099G"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099H
        {
            get
            {
                if (this.Children.ContainsKey("Form1099H"))
                {
                    return this.Children["Form1099H"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099Ltc
        {
            get
            {
                if (this.Children.ContainsKey("Form1099Ltc"))
                {
                    return this.Children["Form1099Ltc"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099Q
        {
            get
            {
                if (this.Children.ContainsKey("Form1099Q"))
                {
                    return this.Children["Form1099Q"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1099Sa
        {
            get
            {
                if (this.Children.ContainsKey("Form1099Sa"))
                {
                    return this.Children["Form1099Sa"];
                }
                return new List<XmlData>();
            }
        }

        /// <summary>
        /// Only the "Form1098" group is returned here. Form1098C, Form1098E and Form1098T each have
        /// their own key and property, so none of their children are included.
        /// </summary>
        public List<XmlData> Form1098
        {
            get
            {
                if (this.Children.ContainsKey("Form1098"))
                {
                    return this.Children["Form1098"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1098C
        {
            get
            {
                if (this.Children.ContainsKey("Form1098C"))
                {
                    return this.Children["Form1098C"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1098E
        {
            get
            {
                if (this.Children.ContainsKey("Form1098E"))
                {
                    return this.Children["Form1098E"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form1097Btc
        {
            get
            {
                if (this.Children.ContainsKey("Form1097Btc"))
                {
                    return this.Children["Form1097Btc"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form3921
        {
            get
            {
                if (this.Children.ContainsKey("Form3921"))
                {
                    return this.Children["Form3921"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form3922
        {
            get
            {
                if (this.Children.ContainsKey("Form3922"))
                {
                    return this.Children["Form3922"];
                }
                return new List<XmlData>();
            }
        }

        /// <summary>
        /// The three 5498 properties read "Form5498", "Form5498Esa" and "Form5498Sa" separately. A
        /// caller that wants all of them must combine the three lists itself.
        /// </summary>
        public List<XmlData> Form5498
        {
            get
            {
                if (this.Children.ContainsKey("Form5498"))
                {
                    return this.Children["Form5498"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form5498Esa
        {
            get
            {
                if (this.Children.ContainsKey("Form5498Esa"))
                {
                    return this.Children["Form5498Esa"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Form5498Sa
        {
            get
            {
                if (this.Children.ContainsKey("Form5498Sa"))
                {
                    return this.Children["Form5498Sa"];
                }
                return new List<XmlData>();
            }
        }

        /// <summary>
        /// Retrieve data based on state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public IEnumerable<Dictionary<string, object>> GetDataForTypeState(string state)
        {
            // Unlike the state lookup on employees and companies, no child group name is passed.
            List<SearchParameter> searchParameters = new List<SearchParameter>();
            // The search list holds only this one parameter, so no locality, municipality or tax
            // type narrows the result, and a null state is passed through as given.
            searchParameters.Add(new SearchParameter("State", state));

            // The enumerable from the base search is returned as is. This class adds no filtering
            // by form type and makes no copy of the result.
            return GetMyDataAndChildDataWithSearchParameters(searchParameters, null);
        }
    }

    /// <summary>
    /// Form record whose data includes its vendor's fields.
    /// </summary>
    public class XmlForm1099Data : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlForm1099Data(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        /// <summary>
        /// GetData is virtual, so when the parent is itself an XmlForm1099Data, the parent's
        /// override runs first and the merge reaches up through each such ancestor. A vendor parent
        /// uses the GetData that XmlVendorData inherits, because XmlVendorData does not override
        /// it.
        /// </summary>
        public override Dictionary<string, object> GetData()
        {
            // Merges this form's fields with the parent's data. This assumes a parent is always
            // set, and which side wins on a shared key depends on CombineDictionaries.
            return XmlData.CombineDictionaries(Data, Parent.GetData());
        }
    }

    /// <summary>
    /// Form that carries a State value of its own.
    /// </summary>
    public class XmlForm1099WithStateData : XmlForm1099Data
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlForm1099WithStateData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        /// <summary>
        /// The value comes from this record through GetStringValue with the key "State", the same
        /// key that XmlVendorData.GetDataForTypeState searches on.
        /// </summary>
        public string State
        {
            get
            {
                return this.GetStringValue("State");
            }
        }
    }
}
