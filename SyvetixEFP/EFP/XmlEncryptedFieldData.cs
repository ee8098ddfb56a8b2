/*
 * Describes one encrypted field entry read from XML: the name of the field and its key type, both
 * as plain strings read from the node's own data. No encryption or decryption is done here.
 */
using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    public class XmlEncryptedFieldData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlEncryptedFieldData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        public string FieldName
        {
            get
            {
                return this.GetStringValue("FieldName");
            }
        }

        public string KeyType
        {
            get
            {
                return this.GetStringValue("KeyType");
            }
        }
    }
}
