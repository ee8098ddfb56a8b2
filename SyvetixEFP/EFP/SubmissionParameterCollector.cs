/*
 * Collects submission parameters by running a script. The call's arguments become script
 * variables, then each Parameter step either adds a named result to one list or adds an error to
 * the Errors the script run holds. Results take their EncryptionKeyType from the provider's
 * EncryptedFields rows. GetEParameter lets a script read typed values from the EParameters rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syvetix.EFPCommon.Data;

namespace Syvetix.EFP
{
    /// <summary>
    /// Runs a parameter script (a spec in the XmlExecutor grammar) to collect the values that a
    /// submission carries besides its files: the PIN, the bank account, the signer... Each
    /// Parameter step adds one; a required one that has no value adds the error
    /// "The required field 'Name' is missing." The call's arguments are variables of the script:
    /// SubmissionType, Jurisdiction, AtlasType and IsForValidate.
    /// </summary>
    public class SubmissionParameterCollector : XmlExecutor
    {
        /// <summary>
        /// One result per Parameter step that passes the required check.
        /// </summary>
        public class SubmissionParameterResult
        {
            public SubmissionParameterResult(string Name, object Value)
            {
                this.Name = Name;
                this.Value = Value;
            }

            public string Name { get; private set; }
            public object Value { get; set; }
            public string EncryptionKeyType { get; set; }
        }

        private readonly List<SubmissionParameterResult> results = new List<SubmissionParameterResult>();

        /// <summary>
        /// Returns the results list itself, not a copy.
        /// </summary>
        public List<SubmissionParameterResult> GetSubmissionParameterValues(byte[] script, string submissionType, IDataProvider dataProvider, string jurisdiction, string atlasType, bool isForValidate)
        {
            this.dataProvider = dataProvider;
            // The variables must be set before Execute so the script can read them.
            SetVariable("SubmissionType", submissionType);
            SetVariable("Jurisdiction", jurisdiction);
            SetVariable("AtlasType", atlasType);
            SetVariable("IsForValidate", isForValidate);
            Execute(script);
            return results;
        }

        [Method("Adds a submission parameter. A Required one without a value adds an error instead. Its EncryptionKeyType is the KeyType of the EncryptedField row of its name.")]
        public void Parameter(string Name, object value, bool Required = true)
        {
            // A value that is whitespace only counts as missing. An optional one is then stored as
            // null.
            if (value == null || value.ToString().Trim().Length == 0)
            {
                if (Required)
                {
                    // The error carries the CompanyID variable and the friendly company name of
                    // the current script state.
                    Errors.Add(new EFPError("The required field '" + Name + "' is missing.", type: EFPErrorType.ValidationError, severity: EFPErrorSeverity.Blocking, companyID: GetString("CompanyID"), companyName: GetFriendlyCompanyName(), fieldName: Name));
                    return;
                }
                value = null;
            }
            // Name.Equals compares exactly and is false when FieldName does not hold a string.
            // Only the first matching row is used.
            var encrypted = dataProvider.EncryptedFields.FirstOrDefault(f => f.ContainsKey("FieldName") && Name.Equals(f["FieldName"]));
            results.Add(new SubmissionParameterResult(Name, value) { EncryptionKeyType = encrypted == null ? null : GetKeyType(encrypted) });
        }

        private static string GetKeyType(Dictionary<string, object> encryptedField)
        {
            return encryptedField.ContainsKey("KeyType") ? Convert.ToString(encryptedField["KeyType"], CultureInfo.InvariantCulture) : null;
        }

        [Method("The value of the EParameter row of that name, typed by its DataType (boolean, date, money, numeric; else text); null when there is none."), TextMethod]
        public object GetEParameter(string value)
        {
            var row = dataProvider.EParameters.FirstOrDefault(p => p.ContainsKey("Name") && value.Equals(p["Name"]));
            if (row == null || !row.ContainsKey("Value") || row["Value"] == null)
            {
                return null;
            }
            string text = Convert.ToString(row["Value"], CultureInfo.InvariantCulture);
            // Example: Value "12.50" with DataType "money" returns 12.50m. A missing or unknown
            // DataType returns the text. Text the chosen parser rejects throws FormatException.
            switch (row.ContainsKey("DataType") ? (string)row["DataType"] : null)
            {
                case "boolean":
                    // bool.Parse accepts "true" or "false" in any letter case.
                    return bool.Parse(text);
                case "date":
                    return DateTime.Parse(text, CultureInfo.InvariantCulture);
                case "money":
                case "numeric":
                    return decimal.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }
    }
}
