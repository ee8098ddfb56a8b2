/*
 * Represents a liability, payment or payment-history record read from XML. It also decides whether
 * that record passes a set of optional filters plus a date window.
 */
using System;
using System.Xml;
using TotalMyselfDataProvider;

namespace Syvetix.EFP
{
    public class XmlLiabilityPaymentOrPaymentHistoryData : XmlData
    {
        /// <summary>
        /// Construct and read from xml reader
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="parent"></param>
        public XmlLiabilityPaymentOrPaymentHistoryData(XmlReader reader, XmlData parent)
            : base(reader, parent)
        {
        }

        public string Jurisdiction
        {
            get
            {
                return this.GetStringValue("Jurisdiction");
            }
        }

        public string Type
        {
            get
            {
                return this.GetStringValue("Type");
            }
        }

        public string SubType
        {
            get
            {
                return this.GetStringValue("SubType");
            }
        }

        public DateTime Date
        {
            get
            {
                // Any node not named "Liability" (payments and payment histories alike) reads
                // PaymentDate.
                string dateField = "PaymentDate";
                if (this.Name == "Liability")
                {
                    dateField = "LiabilityDate";
                }

                return this.GetDateTimeValue(dateField);
            }
        }

        public bool IsMatch(string jurisdiction, string type, string subType, DateTime start, DateTime end)
        {
            // A null or empty jurisdiction, type or subType filter matches any value. The date
            // range includes both ends. For example, type "" with a record whose Date equals end
            // still returns true, while a record one tick past end returns false.
            if ((jurisdiction == null || jurisdiction.Length == 0 || jurisdiction == Jurisdiction)
                && (type == null || type.Length == 0 || type == Type)
                && (subType == null || subType.Length == 0 || subType == SubType)
                && start <= Date && Date <= end)
            {
                return true;
            }
            return false;
        }
    }
}
