namespace Syvetix.GSUtils.UpdateServiceSpace {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateServiceSoap", Namespace="http://www.payrollvendor.example/webservices/updateservice/")]
    public partial class UpdateService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public UpdateService() {
            this.Url = System.Configuration.ConfigurationManager.AppSettings["UpdateServiceUrl"];
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/updateservice/GetNeededUpdates", RequestNamespace="http://www.payrollvendor.example/webservices/updateservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/updateservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdateFile[] GetNeededUpdates(FileInfoRequest[] requests, string dbname) {
            object[] results = this.Invoke("GetNeededUpdates", new object[] {
                        requests,
                        dbname});
            return ((UpdateFile[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/updateservice/GetUpdateFile", RequestNamespace="http://www.payrollvendor.example/webservices/updateservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/updateservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetUpdateFile(string updateKey, string fileName) {
            object[] results = this.Invoke("GetUpdateFile", new object[] {
                        updateKey,
                        fileName});
            return ((byte[])(results[0]));
        }
    }
    
    /// <summary>The files of one product folder, asked about under one update key.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/updateservice/")]
    public partial class FileInfoRequest {
        public string UpdateKey;
        public ClientFile[] Files;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/updateservice/")]
    public partial class ClientFile {
        public string Name;
        public string Version;
        public string Hash;
    }
    
    /// <summary>One file the service holds a newer copy of. Kind is File, SQL or CNK; a transparent
    /// update may be installed without asking the user. Path is filled in by the client: the
    /// folder that asked under UpdateKey.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/updateservice/")]
    public partial class UpdateFile {
        public string UpdateKey;
        public string FileName;
        public string Version;
        public string Description;
        public string Kind;
        public bool Transparent;
        public string Path;
    }
}
