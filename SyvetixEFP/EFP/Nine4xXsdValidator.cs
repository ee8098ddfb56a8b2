/*
 * Validates a two-part 94x MIME-style efile for spec IDs 218 and 225. It splits the file on
 * boundary lines and schema-checks each part separately against the same schema zip. Errors from
 * the first part come before those from the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Syvetix.EFP
{
    public class Nine4xXsdValidator : IEFPXsdValidator
    {
        public bool SupportsSpec(int specID)
        {
            switch (specID)
            {
                case 218: //TX
                case 225: //TX, No RIFs
                    return true;
                default:
                    return false;
            }
        }

        public List<EFPError> ValidateFile(int specID, byte[] efile, byte[] validationSchemasZipFile)
        {
            var fileCount = 0;
            var resultsFile = new MemoryStream();
            var resultsStream = new MemoryStream();
            using (var resultsWriter = new StreamWriter(resultsFile))
            using (var attachmentWriter = new StreamWriter(resultsStream))
            using (var sourceStream = new MemoryStream(efile, false))
            using (var textReader = new StreamReader(sourceStream))
            {
                string line = null;
                // Blank lines and lines starting with Content- are skipped in every part, so part
                // headers never reach the XML.
                while ((line = textReader.ReadLine()) != null)
                {
                    // The boundary count decides where a line goes. After the first boundary it
                    // goes to the first part, and after the second to the attachment. Lines before
                    // the first boundary or after a third are dropped.
                    if (line.StartsWith("--MIME94xBoundary"))
                    {
                        fileCount++;
                    }
                    else if (line.Trim().Length == 0 || line.StartsWith("Content-"))
                    {

                    }
                    else
                    {
                        if (fileCount == 1)
                        {
                            resultsWriter.WriteLine(line);
                        }
                        else if (fileCount == 2)
                        {
                            attachmentWriter.WriteLine(line);
                        }
                    }
                }
            }
            // The writers are disposed, which flushes them, before the bytes are taken; ToArray
            // still works on a closed MemoryStream. A part with no lines gives an empty array,
            // which the helper reports as its generic error.
            var resultBytes = resultsFile.ToArray();
            var attachmentBytes = resultsStream.ToArray();
            var results = EFPXsdValidationHelper.PerformDefaultValidation(resultBytes, validationSchemasZipFile);
            var attachmentResult = EFPXsdValidationHelper.PerformDefaultValidation(attachmentBytes, validationSchemasZipFile);
            results.AddRange(attachmentResult);
            return results;
        }
    }
}
