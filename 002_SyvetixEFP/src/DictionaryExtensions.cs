/*
 * Reads typed values out of a string-keyed object dictionary, returning null, 0 or false when the
 * key is absent. A present key is cast straight to the requested type, so a value boxed as another
 * type (an int read with GetDecimal, say) throws InvalidCastException rather than converting.
 */
using System.Collections.Generic;
using System.Reflection.Emit;

using Syvetix.EFP;
using Syvetix.EFP.EFPCommon;

namespace Syvetix.EFP
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// A key mapped to null yields null here, unlike the value-type getters below, where
        /// unboxing a stored null throws.
        /// </summary>
        public static string GetString(this Dictionary<string, object> dict, string key)
        {
            if (dict.ContainsKey(key))
            {
                return (string)dict[key];
            }
            return null;
        }

        public static decimal GetDecimal(this Dictionary<string, object> dict, string key)
        {
            if (dict.ContainsKey(key))
            {
                return (decimal)dict[key];
            }
            return 0;
        }

        public static int GetInt(this Dictionary<string, object> dict, string key)
        {
            if (dict.ContainsKey(key))
            {
                return (int)dict[key];
            }
            return 0;
        }

        public static bool GetBoolean(this Dictionary<string, object> dict, string key)
        {
            if (dict.ContainsKey(key))
            {
                return (bool)dict[key];
            }
            return false;
        }
    }
}
