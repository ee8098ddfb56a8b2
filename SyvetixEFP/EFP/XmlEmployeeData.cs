using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    public class XmlEmployeeData : XmlDataWithStateChildInfo
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlEmployeeData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        public string EmployeeID
        {
            get
            {
                // Looks on this record and then up its parents. ToString throws if no value is
                // found anywhere.
                return this.GetValueOnMeOrInMyParents("EmployeeID").ToString();
            }
        }

        /// <summary>
        /// Adds the worksite's fields to the employee's own data, unless the employee already
        /// carries WorksiteName.
        /// </summary>
        public override Dictionary<string, object> GetData()
        {
            if (this.Data.ContainsKey("WorksiteID") && !this.Data.ContainsKey("WorksiteName"))
            {
                // The cast throws if WorksiteID was stored as something other than a string.
                string worksiteID = (string)this.Data["WorksiteID"];

                if (worksiteID != null)
                {
                    // This path assumes the parent is the company. Any other parent type throws on
                    // the cast.
                    XmlCompanyData companyData = (XmlCompanyData)this.Parent;

                    // CompanyID and WorksiteID are left out of the worksite fields because the
                    // employee already has them. Any other key present on both the employee and
                    // the worksite makes ToDictionary throw.
                    return this.Data
                        .Concat(companyData.GetWorksiteData(worksiteID).Where(w => !w.Key.Equals("CompanyID") && !w.Key.Equals("WorksiteID")))
                        .ToDictionary(d => d.Key, d => d.Value);
                }
            }

            return base.GetData();
        }

        /// <summary>
        /// Retrieve data based on state and local
        /// </summary>
        /// <param name="state"></param>
        /// <param name="localCode"></param>
        /// <param name="municipalityCode"></param>
        /// <returns></returns>
        public IEnumerable<Dictionary<string, object>> GetDataForLocal(string state, string localCode, string municipalityCode)
        {
            return this.GetDataForLocalProtected(state, localCode, municipalityCode);
        }

        /// <summary>
        /// Retrieve data based on state and other local type
        /// </summary>
        /// <param name="state"></param>
        /// <param name="localCode"></param>
        /// <param name="municipalityCode"></param>
        /// <param name="taxType"></param>
        /// <returns></returns>
        public IEnumerable<Dictionary<string, object>> GetDataForLocalOther(string state, string localCode, string municipalityCode, string taxType)
        {
            return this.GetDataForLocalOtherProtected(state, localCode, municipalityCode, taxType);
        }
    }
}
