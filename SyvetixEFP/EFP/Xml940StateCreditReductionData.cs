using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    /// <summary>
    /// Company child that holds one state's 940 credit-reduction entry, exposing its State value.
    /// </summary>
    public class Xml940StateCreditReductionData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public Xml940StateCreditReductionData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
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
