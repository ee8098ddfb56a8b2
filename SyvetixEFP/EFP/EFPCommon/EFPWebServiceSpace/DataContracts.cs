namespace Syvetix.EFP.EFPCommon.EFPWebServiceSpace {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PaymentInfo", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    [System.SerializableAttribute()]
    public partial class PaymentInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Jurisdiction { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Spec", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    [System.SerializableAttribute()]
    public partial class Spec : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CreatorType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] File { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPrimary { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] PdfTemplate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SpecID { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EParameter", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    [System.SerializableAttribute()]
    public partial class EParameter : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DataType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsOptional { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubmissionParameter", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    [System.SerializableAttribute()]
    public partial class SubmissionParameter : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EncryptionKeyType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="PaymentFrequencyInfo", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public partial class PaymentFrequencyInfo { }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="AgencyInfo", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public partial class AgencyInfo { }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="JurisdictionInfo", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public partial class JurisdictionInfo { }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="HolidayInfo", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public partial class HolidayInfo { }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Ten99BoxMapping", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public partial class Ten99BoxMapping { }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="DataProviderField", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public partial class DataProviderField { }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Get940ReductionRatesResult", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public partial class Get940ReductionRatesResult { }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="FilingTrackingInfo", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public partial class FilingTrackingInfo { }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="TypeJurSubmissionType", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public partial class TypeJurSubmissionType { }
}
