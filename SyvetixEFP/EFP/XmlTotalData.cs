/*
 * Represents one named total record read from XML. It exposes the total's name and state, both
 * read from the node's own fields as strings, with no parsing.
 */
using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    public class XmlTotalData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlTotalData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        public string TotalName
        {
            get
            {
                return this.GetStringValue("TotalName");
            }
        }

        public string State
        {
            get
            {
                return this.GetStringValue("State");
            }
        }
    }
}
