/*
 * Typed reads from a string-keyed object dictionary that return null, 0 or false for a missing
 * key. Present values are cast directly, so a boxed int read through GetDecimal, or a null read as
 * a number or boolean, throws instead of defaulting.
 */
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public static class DictionaryExtensions
    {
        public static string GetString(this Dictionary<string, object> dict, string key) 
        {
            if (dict.ContainsKey(key))
            {
                return (string) dict[key];
            }
            return null;
        }

        public static decimal GetDecimal(this Dictionary<string, object> dict, string key)
        {
            if (dict.ContainsKey(key))
            {
                return (decimal) dict[key];
            }
            return 0;
        }

        public static int GetInt(this Dictionary<string, object> dict, string key)
        {
            if (dict.ContainsKey(key))
            {
                return (int) dict[key];
            }
            return 0;
        }
        public static bool GetBoolean(this Dictionary<string, object> dict, string key)
        {
            return (dict.ContainsKey(key)) && (bool)dict[key];
        }
    }
}
