/*
 * Runs the shared schema validation for spec IDs 470, 471 and 472, then rewrites each error
 * message through a table of regex patterns and drops any error whose final message repeats an
 * earlier one. The order of the default results is kept, and among duplicates the first error
 * wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Syvetix.EFP
{
    public class CanadaXsdValidator : IEFPXsdValidator
    {
        static Dictionary<string, string> _regexErrors;

        public bool SupportsSpec(int specID)
        {
            return specID == 470 || specID == 471 || specID == 472;
        }

        public List<EFPError> ValidateFile(int specID, byte[] efile, byte[] validationSchemasZipFile)
        {
            List<EFPError> defaultResults = EFPXsdValidationHelper.PerformDefaultValidation(efile, validationSchemasZipFile);
            List<EFPError> results = new List<EFPError>();
            // Holds the messages already kept. The comparison is on the exact text after
            // rewriting, so two errors collapse only when their rewritten messages are identical.
            List<String> addedErrors = new List<string>();
            foreach (EFPError result in defaultResults)
            {
                // Every matching pattern is applied in turn, so a later pattern is tested against
                // the message an earlier one produced.
                foreach (var regexError in RegexErrors)
                {
                    var match = Regex.Match(result.Message, regexError.Key);
                    if (match.Success)
                    {
                        if (match.Captures.Count == 1)
                        {
                            // Group one of the match fills {0} in the template string.
                            result.Message = string.Format(regexError.Value, match.Result("$1"));
                        }
                        else
                        {
                            result.Message = regexError.Value;
                        }
                    }
                }
                if(!addedErrors.Contains(result.Message))
                {
                    addedErrors.Add(result.Message);
                    results.Add(result);
                }
            }
            return results;
        }

        /// <summary>
        /// Created empty on first access and shared by all instances; ValidateFile reads it on
        /// every call.
        /// </summary>
        static Dictionary<string, string> RegexErrors
        {
            get
            {
                if (_regexErrors == null)
                {
                    _regexErrors = new Dictionary<string, string>();
                }
                return _regexErrors;
            }            
        }
    }
}
