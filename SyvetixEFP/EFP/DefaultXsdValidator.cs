using System.Collections.Generic;

namespace Syvetix.EFP
{
    /// <summary>
    /// Runs plain schema validation for the listed specs with no rewriting of messages.
    /// </summary>
    public class DefaultXsdValidator : IEFPXsdValidator
    {
        public bool SupportsSpec(int specID)
        {
            switch (specID)
            {
                case 183: //WV
                case 154: //TN
                case 186: //WV, No RIFs
                case 19: //TX
                case 148: //SC
                    return true; //TN doesn't seem to be fully specified. For w2/1099, it doesn't guard against a single employee that exceeds the max payment, or max payments that exceed the max tax wages.  And, it doesn't guard against not including all of these datafiles.  Decided to use base XSD validation, as the testing system deem ready for launch.
                default:
                    return false;
            }
        }

        public List<EFPError> ValidateFile(int specID, byte[] efile, byte[] validationSchemasZipFile)
        {
            List<EFPError> results = EFPXsdValidationHelper.PerformDefaultValidation(efile, validationSchemasZipFile);
            return results;
        }
    }
}
