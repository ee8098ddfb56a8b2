/*
 * Represents one recipient read from XML. It exposes the recipient's ID and its Canada T4, T4A and
 * T5 slip groups, each keyed by element name.
 */
using System.Collections.Generic;
using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    public class XmlRecipientData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlRecipientData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        public string RecipientID
        {
            get
            {
                return this.GetStringValue("RecipientID");
            }
        }

        public List<XmlData> CanadaT4s
        {
            get
            {
                // Returns the stored child list when present, so edits to it change this node.
                // Otherwise it returns a fresh empty list that is detached from the node. The T4A
                // and T5 groups below behave the same way.
                if (this.Children.ContainsKey("CanadaT4"))
                {
                    return this.Children["CanadaT4"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> CanadaT4As
        {
            get
            {
                if (this.Children.ContainsKey("CanadaT4A"))
                {
                    return this.Children["CanadaT4A"];
                }
                return new List<XmlData>();
            }
        }

        public List<XmlData> CanadaT5s
        {
            get
            {
                if (this.Children.ContainsKey("CanadaT5"))
                {
                    return this.Children["CanadaT5"];
                }
                return new List<XmlData>();
            }
        }
    }
}
