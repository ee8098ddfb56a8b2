/*
 * Pairs a company name with the names of the liability totals and payment totals to compare for
 * it.
 */
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public class LiabilityCheckInfo
    {
        public LiabilityCheckInfo(string companyName, string liabilityTotalName, string paymentTotalName)
        {
            // The single-name form wraps each name in a one-element list, so both constructors
            // leave the same shape.
            Init(companyName, new List<string> {liabilityTotalName}, new List<string> {paymentTotalName});
        }

        public LiabilityCheckInfo(string companyName, List<string> liabilityTotalNames, List<string> paymentTotalNames)
        {
            Init(companyName, liabilityTotalNames, paymentTotalNames);
        }

        private void Init(string companyName, List<string> liabilityTotalNames, List<string> paymentTotalNames)
        {
            this.CompanyName = companyName;
            // The lists are stored by reference, so later changes to the caller's lists show here.
            this.LiabilityTotalNames = liabilityTotalNames;
            this.PaymentTotalNames = paymentTotalNames;
        }

        public string CompanyName { get; set; }
        public List<string> LiabilityTotalNames { get; set; }
        public List<string> PaymentTotalNames { get; set; }
    }
}
