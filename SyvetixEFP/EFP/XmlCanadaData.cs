/*
 * Wraps one Canada slip record read from XML and exposes its slip number. When asked for its data,
 * it returns its own fields merged with whatever its parent node returns, so the parent chain
 * contributes inherited values.
 */
using System.Collections.Generic;
using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    public class XmlCanadaData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlCanadaData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        public string SlipNumber
        {
            get
            {
                return this.GetStringValue("SlipNumber");
            }
        }

        public override Dictionary<string, object> GetData()
        {
            // Merges this node's fields with the parent's full data, which may itself include the
            // grandparent's fields. Parent must be set, or this throws NullReferenceException.
            return XmlData.CombineDictionaries(Data, Parent.GetData());
        }
    }
}
