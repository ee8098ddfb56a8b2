/*
 * Holds one named parameter read from XML as three strings: name, data type and value. No
 * conversion by DataType happens here, so callers get Value as raw text and must interpret it
 * themselves.
 */
using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    public class XmlEParameterData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlEParameterData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        /// <summary>
        /// Reads the "Name" field. This is not the inherited Name, which other classes compare to
        /// element names such as "Company".
        /// </summary>
        public string EParameterName
        {
            get
            {
                return this.GetStringValue("Name");
            }
        }

        public string DataType
        {
            get
            {
                return this.GetStringValue("DataType");
            }
        }

        public string Value
        {
            get
            {
                return this.GetStringValue("Value");
            }
        }
    }
}
