/*
 * Reads named settings from a data provider's EParameters, where each entry is a dictionary with
 * "Name", "Value" and "DataType" keys. Each reader walks the entries in order and returns the
 * first one that matches the name, has both Value and DataType, and has a DataType of the
 * requested kind. For numbers and booleans, its text must also parse. An entry that fails any test
 * is passed over and the scan continues, so a later duplicate can still supply the value. When
 * nothing qualifies the readers return null, 0, 0 or false, which cannot be told apart from a
 * stored value of that kind.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Syvetix.EFP
{
    public static class DataProviderExtensions
    {
        public static string GetEParameterString(this IDataProvider provider, string parameterName)
        {
            foreach (Dictionary<string, object> item in provider.EParameters)
            {
                if (item.ContainsKey("Name")
                    && (string)item["Name"] == parameterName
                    && item.ContainsKey("Value")
                    && item.ContainsKey("DataType"))
                {
                    var item_value = (string)item["DataType"];
                    // Only DataType "string", "enum" or "password" counts; a matching name with
                    // another type is skipped, not converted.
                    if (item_value == "string" || item_value == "enum" || item_value == "password")
                    {
                        return (string)item["Value"];
                    }
                }
            }

            return null;
        }

        public static decimal GetEParameterDecimal(this IDataProvider provider, string parameterName)
        {
            foreach (Dictionary<string, object> item in provider.EParameters)
            {
                if (item.ContainsKey("Name")
                    && (string)item["Name"] == parameterName
                    && item.ContainsKey("Value")
                    && item.ContainsKey("DataType"))
                {
                    var item_value = (string)item["DataType"];
                    if (item_value == "numeric")
                    {
                        var stringValue = (string)item["Value"];
                        // NumberStyles.Number accepts a sign and thousands separators, so
                        // "-1,234.50" reads as -1234.50; text that fails to parse keeps the scan
                        // going.
                        decimal decimalValue;
                        // TryParse uses the invariant culture, so "1.5" is read the same in an
                        // en-US culture as in a de-DE one.
                        if (decimal.TryParse(stringValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimalValue))
                        {
                            return decimalValue;
                        }
                    }
                }
            }

            return 0;
        }

        public static int GetEParameterInt(this IDataProvider provider, string parameterName)
        {
            foreach (Dictionary<string, object> item in provider.EParameters)
            {
                if (item.ContainsKey("Name")
                    && (string)item["Name"] == parameterName
                    && item.ContainsKey("Value")
                    && item.ContainsKey("DataType"))
                {
                    var item_value = (string)item["DataType"];
                    if (item_value == "numeric")
                    {
                        var stringValue = (string)item["Value"];
                        int wholeNumberValue;
                        // This overload parses integers with the current culture, so "1.5" or
                        // "1,000" fails and the scan moves on, ending at 0 if nothing else
                        // qualifies.
                        if (int.TryParse(stringValue, out wholeNumberValue))
                        {
                            return wholeNumberValue;
                        }
                    }
                }
            }

            return 0;
        }

        public static bool GetEParameterBoolean(this IDataProvider provider, string parameterName)
        {
            foreach (Dictionary<string, object> item in provider.EParameters)
            {
                if (item.ContainsKey("Name")
                    && (string)item["Name"] == parameterName
                    && item.ContainsKey("Value")
                    && item.ContainsKey("DataType"))
                {
                    var item_value = (string)item["DataType"];
                    if (item_value == "boolean")
                    {
                        var stringValue = (string)item["Value"];
                        bool boolValue;
                        // bool.TryParse ignores case and surrounding whitespace, accepting "True"
                        // or " false " but not "1" or "yes".
                        if (bool.TryParse(stringValue, out boolValue))
                        {
                            return boolValue;
                        }
                    }
                }
            }
            return false;
        }
    }
}
