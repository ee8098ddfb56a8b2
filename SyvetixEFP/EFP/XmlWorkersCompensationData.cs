using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    /// <summary>
    /// Company child that holds workers' compensation info, exposing its WCClassCode.
    /// </summary>
    public class XmlWorkersCompensationData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlWorkersCompensationData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        public string WCClassCode
        {
            get
            {
                return this.GetStringValue("WCClassCode");
            }
        }
    }
}
