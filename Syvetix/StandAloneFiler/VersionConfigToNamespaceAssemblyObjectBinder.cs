using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Syvetix.StandAloneFiler
{
    /// <summary>
    /// Redirects deserialized type names: names containing FilingInfo or RegistrationInfo map to
    /// replacement types, and all others bind as stored.
    /// </summary>
    internal sealed class VersionConfigToNamespaceAssemblyObjectBinder : SerializationBinder 
    { 
        /// <summary>
        /// Stays null unless the caller sets it before deserializing.
        /// </summary>
        public Type FilingInfoType = null;
        public override Type BindToType(string assemblyName, string typeName) 
        {
            Type typeToDeserialize = null;
            try
            {
                // Get the current assembly name
                string currentAssembly = Assembly.GetExecutingAssembly().FullName;

                // If we return a FilingInfoType, then we want to map the old FilingInfo to our new class
                // and if we return an OldRegistrationInfo type when the RegistrationInfo was saved as a class
                // and we don't have that form anymore

                if (typeName.IndexOf("FilingInfo") != -1)
                {
                    // This is a substring match checked first, so any type name containing
                    // "FilingInfo" maps here, even one that also contains "RegistrationInfo".
                    typeToDeserialize = FilingInfoType;
                }
                else if (typeName.IndexOf("RegistrationInfo") != -1)
                {
                    typeToDeserialize = typeof(OldRegistrationInfo);
                }
                else
                {
                    // To prevent a variable from being referenced before it is assigned to, we set it to
                    // the same type we are binding from by Type.GetType... Sort of a brute force
                    // pointer de-referencing approach...
                    typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Null when Type.GetType cannot resolve the stored name.
            return typeToDeserialize;
        }
    }
}
