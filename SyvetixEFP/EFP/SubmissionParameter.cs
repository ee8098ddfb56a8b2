/*
 * Carries a named submission value with the encryption key type that goes with it; ToString shows
 * only Name and Value.
 */
namespace Syvetix.EFP
{
    public class SubmissionParameter
    {
        public SubmissionParameter(string name, object value, string encryptionKeyType) 
        {
            this.Name = name;
            this.Value = value;
            this.EncryptionKeyType = encryptionKeyType;
        }

        public string Name { get; set; }
        public object Value { get; set; }

        public string EncryptionKeyType { get; set; }

        public override string ToString()
        {
            return string.Format("Name: {0} - Value: {1}", this.Name, this.Value);
        }
    }
}
