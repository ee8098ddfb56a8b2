/*
 * Builds the company node and its shared base class, which run state and local lookups across a
 * node and its children. Each lookup builds a list of SearchParameter filters and passes it to the
 * inherited GetMyDataAndChildDataWithSearchParameters. The company node sits at the root with no
 * parent. It exposes each child group by element name, and it looks up worksite records for
 * employee nodes, whose GetData calls GetWorksiteData on the parent company to fill in worksite
 * fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    public class XmlDataWithStateChildInfo : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlDataWithStateChildInfo(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
            reader.ToString();
        }

        /// <summary>
        /// Retrieve data based on state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public IEnumerable<Dictionary<string, object>> GetDataForState(string state)
        {
            // State is the only filter here; "Local" is passed as the second argument, while both
            // local lookups below pass null.
            List<SearchParameter> searchParameters = new List<SearchParameter>();
            searchParameters.Add(new SearchParameter("State", state));

            return GetMyDataAndChildDataWithSearchParameters(searchParameters, "Local");
        }

        /// <summary>
        /// Retrieve data based on state and local
        /// </summary>
        /// <param name="state"></param>
        /// <param name="localCode"></param>
        /// <param name="muncipalityCode"></param>
        /// <returns></returns>
        protected virtual IEnumerable<Dictionary<string, object>> GetDataForLocalProtected(string state, string localCode, string muncipalityCode)
        {
            List<SearchParameter> searchParameters = new List<SearchParameter>();
            searchParameters.Add(new SearchParameter("State", state));

            // Company nodes add LocalCode only when one is given and never add MunicipalityCode.
            // Other nodes always add both, even when null. For example, a company with state "OH"
            // and a null localCode filters on State alone.
            if (Name == "Company")
            {
                if(localCode != null)
                {
                    searchParameters.Add(new SearchParameter("LocalCode", localCode));
                }
            }
            else
            {
                // Unlike the company branch, a null localCode or muncipalityCode is still added
                // here as a filter value.
                searchParameters.Add(new SearchParameter("LocalCode", localCode));
                searchParameters.Add(new SearchParameter("MunicipalityCode", muncipalityCode));
            }

            return GetMyDataAndChildDataWithSearchParameters(searchParameters, null);
        }

        /// <summary>
        /// Retrieve data based on state and other local
        /// </summary>
        /// <param name="state"></param>
        /// <param name="localCode"></param>
        /// <param name="muncipalityCode"></param>
        /// <param name="taxType"></param>
        /// <returns></returns>
        protected virtual IEnumerable<Dictionary<string, object>> GetDataForLocalOtherProtected(string state, string localCode, string muncipalityCode, string taxType)
        {
            List<SearchParameter> searchParameters = new List<SearchParameter>();
            searchParameters.Add(new SearchParameter("State", state));

            // Same split as GetDataForLocalProtected. TaxType is added only for nodes not named
            // "Company", so a company lookup ignores taxType entirely.
            if (Name == "Company")
            {
                if(localCode != null)
                {
                    searchParameters.Add(new SearchParameter("LocalCode", localCode));
                }
            }
            else
            {
                searchParameters.Add(new SearchParameter("LocalCode", localCode));
                searchParameters.Add(new SearchParameter("MunicipalityCode", muncipalityCode));
                searchParameters.Add(new SearchParameter("TaxType", taxType));
            }

            return GetMyDataAndChildDataWithSearchParameters(searchParameters, null);
        }
    }

    public class XmlCompanyData : XmlDataWithStateChildInfo
    {
        /// <summary>
        /// Cache from WorksiteID to worksite node. It starts empty and is filled on the first
        /// GetWorksiteData call.
        /// </summary>
        private Dictionary<string, XmlWorksiteData> workSiteData = new Dictionary<string, XmlWorksiteData>();

        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        public XmlCompanyData(XmlReader reader)
            : base(reader, null)
        {
        }

        /// <summary>
        /// Reads the CompanyID field from this node's own data.
        /// </summary>
        public string CompanyID
        {
            get
            {
                return this.GetStringValue("CompanyID");
            }
        }

        public bool IsSubmitter
        {
            get
            {
                // True only when the stored value's string form is exactly "1". Values such as
                // "true", "01" or a missing key give false.
                if (this.Data.ContainsKey("IsSubmitter") && this.Data["IsSubmitter"] != null && this.Data["IsSubmitter"].ToString() == "1")
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// When the group exists, this returns the stored list itself, so changes to it change this
        /// node's children. When the group is absent, it returns a new empty list each time, and
        /// anything added to that list is lost. The other child-group properties below follow the
        /// same pattern.
        /// </summary>
        public List<XmlData> Employees
        {
            get
            {
                if (this.Children.ContainsKey("Employee"))
                {
                    return this.Children["Employee"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Vendors
        {
            get
            {
                if (this.Children.ContainsKey("Vendor"))
                {
                    return this.Children["Vendor"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Recipients
        {
            get
            {
                if (this.Children.ContainsKey("Recipient"))
                {
                    return this.Children["Recipient"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Liabilities
        {
            get
            {
                if (this.Children.ContainsKey("Liability"))
                {
                    return this.Children["Liability"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Payments
        {
            get
            {
                if (this.Children.ContainsKey("Payment"))
                {
                    return this.Children["Payment"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> PaymentHistories
        {
            get
            {
                if (this.Children.ContainsKey("PaymentHistory"))
                {
                    return this.Children["PaymentHistory"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Company940StateCreditReductions
        {
            get
            {
                if (this.Children.ContainsKey("Company940StateCreditReduction"))
                {
                    return this.Children["Company940StateCreditReduction"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Company940ScheduleRs
        {
            get
            {
                if (this.Children.ContainsKey("Company940ScheduleR"))
                {
                    return this.Children["Company940ScheduleR"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Worksites
        {
            get
            {
                if (this.Children.ContainsKey("Worksite"))
                {
                    return this.Children["Worksite"];
                }
                return new List<XmlData>();
            }
        }

        /// <summary>
        /// The child group key here is "CompanyWorkersCompensationInfo", not the property name.
        /// </summary>
        public List<XmlData> WorkersCompensations
        {
            get
            {
                if (this.Children.ContainsKey("CompanyWorkersCompensationInfo"))
                {
                    return this.Children["CompanyWorkersCompensationInfo"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> Totals
        {
            get
            {
                if (this.Children.ContainsKey("Total"))
                {
                    return this.Children["Total"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> EParameters
        {
            get
            {
                if (this.Children.ContainsKey("EParameter"))
                {
                    return this.Children["EParameter"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> EncryptedFields
        {
            get
            {
                if (this.Children.ContainsKey("EncryptedField"))
                {
                    return this.Children["EncryptedField"];
                }
                return new List<XmlData>();
            }
        }

        /// <summary>
        /// Retrieve data based on state and local
        /// </summary>
        /// <param name="state"></param>
        /// <param name="localCode"></param>
        /// <returns></returns>
        public IEnumerable<Dictionary<string, object>> GetDataForLocal(string state, string localCode)
        {
            // Municipality is passed as null. For a node named "Company" the base method never
            // uses it, and localCode may be null to search by state only.
            return base.GetDataForLocalProtected(state, localCode, null);
        }

        /// <summary>
        /// GetWorksiteData
        /// </summary>
        /// <param name="worksiteID"></param>
        /// <returns></returns>
        public Dictionary<string, object> GetWorksiteData(string worksiteID)
        {
            // The cache is built only while it is empty. With no Worksite children it stays empty,
            // so the list is scanned again on every call.
            if (this.workSiteData.Count == 0)
            {
                // The foreach casts each Worksite child to XmlWorksiteData, so a child of any
                // other type throws InvalidCastException. Dictionary.Add throws if two worksites
                // share an ID or an ID is null.
                foreach (XmlWorksiteData worksite in this.Worksites)
                {
                    this.workSiteData.Add(worksite.WorksiteID, worksite);
                }
            }

            if (this.workSiteData.ContainsKey(worksiteID))
            {
                return this.workSiteData[worksiteID].GetData();
            }
            // An unknown worksiteID yields an empty dictionary rather than null, so callers can
            // merge the result without a check.
            return new Dictionary<string, object>();
        }
    }
}
