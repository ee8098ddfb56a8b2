/*
 * Holds a named total, optionally tied to a company and classified by TotalType, whose value may
 * be any object. Display text is chosen by the value's runtime type: decimals become currency, or
 * a percent with just enough decimal places when the name contains "Rate"; ints get thousands
 * separators; anything else uses ToString. NumericValue instead parses the value's text back into
 * a decimal.
 */
using System;
using System.Linq;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    public class EFPTotal
    {
        public EFPTotal()
        { }

        public EFPTotal(string totalName, object value, string companyID = null, TotalType typeOfTotal = TotalType.Other)
        {
            TotalName = totalName;
            Value = value;
            CompanyID = companyID;
            TypeOfTotal = typeOfTotal;
        }

        public string CompanyID { get; set; }
        public string TotalName { get; set; }
        public object Value { get; set; }
        public TotalType TypeOfTotal { get; set; }

        public string UnformattedString
        {
            get
            {
                return Value.ToString();
            }
        }
        public string FormattedString
        {
            get
            {
                if (Value is decimal)
                {
                    if (TotalName.Contains("Rate"))
                    {
                        return FormatPercentWithVariableDecimalPlaces((decimal)Value);
                    }
                    return ((decimal)Value).ToString("c");
                }
                else if (Value is int)
                {
                    return ((int)Value).ToString("n0");
                }
                return Value.ToString();
            }
        }

        public override string ToString()
        {
            return TotalName + "=" + Value.ToString();
        }

        /// <summary>
        /// Round-trips through text, so a numeric string such as "12.5" yields 12.5, while text
        /// that does not parse yields null rather than throwing.
        /// </summary>
        public decimal? NumericValue
        {
            get
            {
                decimal val = 0;
                if (decimal.TryParse(Value.ToString(), out val))
                {
                    return val;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Example: 0.0525 gives the digits "052500000000000"; the suffixes starting at indexes 0
        /// to 3 each hold a non-zero digit, so nonZeroIndex ends at 2 and the result uses "p2",
        /// showing 5.25 percent. For 0.5 the count ends at -1, which is clamped to 0. Digits past
        /// the fifteenth are rounded away by "f15".
        /// </summary>
        private string FormatPercentWithVariableDecimalPlaces(decimal input)
        {
            // 1. Get number of non-zero decimal places in input
            var output = input.ToString("f15");
            var decimalPart = output.Substring(output.IndexOf('.') + 1);

            var nonZeroIndex = -2; //starts at -2 because the percent format shifts the decimal point two places
            for (int i = 0; i < decimalPart.Length; i++)
            {
                var part = decimalPart.Substring(i);
                if (IsAllZeros(part))
                {
                    break;
                }
                else
                {
                    nonZeroIndex++;
                }
            }

            // 2. Format output to percent with that number of decimal places (if decimal part was all zeros we need 0 decimal places)
            return input.ToString("p" + Math.Max(nonZeroIndex, 0));
        }

        private bool IsAllZeros(string value)
        {
            foreach (char c in value.ToCharArray())
            {
                if (c != '0')
                {
                    return false;
                }
            }
            return true;
        }
    }
}
