/*
 * Finds the schema validator for a spec by scanning this assembly for IEFPXsdValidator classes,
 * and supplies the shared XML schema check those validators call. The validator list is built on
 * the first lookup and then cached in a static field. The shared check parses the efile, loads
 * every schema from a zip into one set, and turns each validation event, or any exception, into an
 * EFPError with code 3047.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Reflection;
using Syvetix.Utils;

namespace Syvetix.EFP
{
    public class EFPXsdValidationHelper
    {
        static List<IEFPXsdValidator> _xsdValidators;

        /// <summary>
        /// Returns the first cached validator that claims the spec, or null when none does. If two
        /// claim the same ID, the one earlier in reflection order wins.
        /// </summary>
        public static IEFPXsdValidator GetXSDValidatorForSpec(int specID)
        {
            IEFPXsdValidator foundValidator = null;
            foreach (IEFPXsdValidator validator in XsdValidators)
            {
                if (validator.SupportsSpec(specID))
                {
                    foundValidator = validator;
                    break;
                }
            }
            return foundValidator;
        }

        static List<IEFPXsdValidator> XsdValidators
        {
            get
            {
                if (_xsdValidators == null)
                {
                    _xsdValidators = new List<IEFPXsdValidator>();

                    Type iValidatorType = typeof(IEFPXsdValidator);
                    // Each class implementing the interface is instantiated once through its
                    // parameterless constructor.
                    var Ivalidators = Assembly.GetExecutingAssembly().GetTypes().Where(t => iValidatorType.IsAssignableFrom(t) && t.IsClass);
                    foreach (var Ivalidator in Ivalidators)
                    {
                        _xsdValidators.Add((IEFPXsdValidator)Activator.CreateInstance(Ivalidator));
                    }
                }
                return _xsdValidators;
            }
        }

        public static List<EFPError> PerformDefaultValidation(byte[] efile, byte[] validationSchemasZipFile)
        {
            List<EFPError> result = new List<EFPError>();
            try
            {
                using (var memEFile = new MemoryStream(efile))
                using (var xmlTextReader = new System.Xml.XmlTextReader(memEFile))
                {
                    // With no resolver, DTDs and other external resources referenced by the efile
                    // are not fetched.
                    xmlTextReader.XmlResolver = null;
                    var xDefile = XDocument.Load(xmlTextReader);
                    var schemaSet = new XmlSchemaSet();

                    var unzippedFiles = ZipUtils.UnzipFiles(validationSchemasZipFile);
                    foreach (var file in unzippedFiles)
                    {
                        using (var validationSchema = new MemoryStream(file.Value))
                        {
                            var schema = XmlSchema.Read(validationSchema, null);
                            // The zip entry key is recorded as the schema's source URI.
                            schema.SourceUri = file.Key;
                            schemaSet.Add(schema);
                        }
                    }

                    // Because a handler is supplied, validation does not stop at the first
                    // problem. Each error or warning event adds one EFPError, and an empty list
                    // means the file passed.
                    xDefile.Validate(schemaSet, (s, a) =>
                    {
                        result.Add(new EFPError("The efile created did not pass schema validation. Please correct your data or contact support to resolve the issue. Validation error: " + a.Message, EFPErrorType.Error,
                            EFPErrorSeverity.Serious, null, null,
                            null, null, null, 3047));
                    });
                }
            }
            catch(Exception ex)
            {
                ex.ToString();
                // Malformed XML, an unreadable zip or schema, or a schema set that fails to
                // compile all end up here as a single generic error with the same 3047 code. The
                // exception's details are not included.
                result.Add(new EFPError("The efile created did not pass schema validation. Please correct your data or contact support to resolve the issue. Validation error: " + "An Unexpected error occured while validating your efile", EFPErrorType.Error,
                            EFPErrorSeverity.Serious, null, null,
                            null, null, null, 3047));
            }
            return result;
        }
    }
}
