using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    /// <summary>
    /// Company child identified by WorksiteID, used as the key of the company's worksite index.
    /// </summary>
    public class XmlWorksiteData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlWorksiteData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        public string WorksiteID
        {
            get
            {
                return this.GetStringValue("WorksiteID");
            }
        }
    }
}
