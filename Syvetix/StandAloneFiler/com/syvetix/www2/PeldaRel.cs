namespace Syvetix.StandAloneFiler.com.syvetix.www2 {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class PeldaRel {
        
        private GetWSGarnishmentRegistrationInfoCompletedEventHandler ck;
        
        private GetWSGarnishmentRegistrationInfo2CompletedEventHandler cl;
        
        private GetGarnishmentRulesCompletedEventHandler cm;
        
        private GetGarnishmentFeeRulesCompletedEventHandler cn;
        
        private GetGarnishmentFeeRules2CompletedEventHandler co;
        
        private GetDailyFreqCompletedEventHandler cp;
        
        private GarnishmentSetup2CompletedEventHandler cq;
        
        private GarnishmentSetupCompletedEventHandler cr;
        
        private SetGarnishmentsCompletedEventHandler cs;
        
        private SetGarnishmentFeesCompletedEventHandler ct;
        
        private GetSDUInfoCompletedEventHandler cu;
        
        private GetAllSDUInfoCompletedEventHandler cv;
        
        private GetGarTableDescriptionsCompletedEventHandler cw;
        
        private GetWSSolHistRegistrationInfoCompletedEventHandler cx;
        
        private GetAllPSDJurisdictionsCompletedEventHandler cy;
        
        private OfferLTInfoCompletedEventHandler cz;
        
        private ReportLTInfoCompletedEventHandler da;
        
        private GetPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompletedEventHandler db;
        
        private GetAllPaAct32GSLocalTaxCodeMappingsCompletedEventHandler dc;
        
        private GetAllBriefLocalCodes3CompletedEventHandler dd;
        
        private GetAllBriefLocalCodes2CompletedEventHandler de;
        
        private GetCorrectPAEITFromPSDSCompletedEventHandler df;
        
        private GetAllBriefLocalCodesCompletedEventHandler dg;
        
        private AllowGSLBetaRegistrationCompletedEventHandler dh;
        
        private GetGSLocalTaxCodesChangedSinceCompletedEventHandler di;

        public PeldaRel() {
            this.Url = System.Configuration.ConfigurationManager.AppSettings["PeldaRelUrl"];
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetAuthorizedSpecInfos", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SpecInfoWS[] GetAuthorizedSpecInfos(string key, string companyID) {
            object[] results = this.Invoke("GetAuthorizedSpecInfos", new object[] {
                        key,
                        companyID});
            return ((SpecInfoWS[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetSpecGroups", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SpecGroupWS[] GetSpecGroups(string key, SpecInfoWS[] specInfos) {
            object[] results = this.Invoke("GetSpecGroups", new object[] {
                        key,
                        specInfos});
            return ((SpecGroupWS[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetFormSpecGroup", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SpecGroupWS GetFormSpecGroup(string key, string taxType) {
            object[] results = this.Invoke("GetFormSpecGroup", new object[] {
                        key,
                        taxType});
            return ((SpecGroupWS)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetCompanyAdvancedPassword", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCompanyAdvancedPassword(string key, int parentCompanyID) {
            object[] results = this.Invoke("GetCompanyAdvancedPassword", new object[] {
                        key,
                        parentCompanyID});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/RequestSSNVerificationPermission", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RequestSSNVerificationPermission(string webKey, int parentCompanyID) {
            object[] results = this.Invoke("RequestSSNVerificationPermission", new object[] {
                        webKey,
                        parentCompanyID});
            return ((bool)(results[0]));
        }
        
    }
    
    /// <summary>A spec that a company may file with: its id, tax type, sub type and jurisdiction.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class SpecInfoWS {
        public int SpecID;
        public string TaxType;
        public string SubType;
        public string JurisdictionAbbr;
    }
    
    /// <summary>A group of specs that file one return, with the ways it may be sent.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class SpecGroupWS {
        public string Name;
        public string TaxType;
        public string SubType;
        public string JurisdictionAbbr;
        public string JurisdictionName;
        public EFileOptionWS[] InternetOptions;
        public EFileOptionWS[] MediaOptions;
    }
    
    /// <summary>One way to send a return: its format and spec, the agency and the instructions.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class EFileOptionWS {
        public int SpecID;
        public string Format;
        public string Description;
        public string TaxType;
        public string SubType;
        public string JurisdictionAbbr;
        public string Instructions;
        public string AgencyName;
        public string AgencyAddress;
    }
    
    /// <summary>An employee sent for SSN verification, and what the verification found.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class WSBriefObdefenEmployee {
        public string EmployeeID;
        public string SSN;
        public string FirstName;
        public string LastName;
        public System.DateTime BirthDate;
        public bool IsMale;
        public SSAVerificationResults errCode;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public enum SSAVerificationResults {
        OK,
        SSNInvalid,
        GenderIncorrect,
        DOBIncorrect,
        DOBAndGenderIncorrect,
        NameIncorrect,
        UnknownMismatch,
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class SpecField {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetWSGarnishmentRegistrationInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetWSGarnishmentRegistrationInfo2CompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetGarnishmentRulesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetGarnishmentFeeRulesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetGarnishmentFeeRules2CompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetDailyFreqCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GarnishmentSetup2CompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GarnishmentSetupCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void SetGarnishmentsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void SetGarnishmentFeesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetSDUInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetAllSDUInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetGarTableDescriptionsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetWSSolHistRegistrationInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetAllPSDJurisdictionsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void OfferLTInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void ReportLTInfoCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetAllPaAct32GSLocalTaxCodeMappingsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetAllBriefLocalCodes3CompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetAllBriefLocalCodes2CompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetCorrectPAEITFromPSDSCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetAllBriefLocalCodesCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void AllowGSLBetaRegistrationCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetGSLocalTaxCodesChangedSinceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
