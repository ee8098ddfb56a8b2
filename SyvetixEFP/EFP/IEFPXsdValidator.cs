/*
 * Defines the contract for schema validators, which are chosen by spec ID and found by reflection.
 */
using System.Collections.Generic;

namespace Syvetix.EFP
{
    public interface IEFPXsdValidator
    {
        bool SupportsSpec(int specID);
        List<EFPError> ValidateFile(int specID, byte[] efile, byte[] validationSchemasZipFile);
    }
}
