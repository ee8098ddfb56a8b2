namespace Syvetix.StandAloneFiler.com.syvetix.www2 {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class PeldaRel {
        
        private GetWSGarnishmentRegistrationInfoCompletedEventHandler getWSGarnishmentRegistrationInfoCompleted;
        
        private GetWSGarnishmentRegistrationInfo2CompletedEventHandler getWSGarnishmentRegistrationInfo2Completed;
        
        private GetGarnishmentRulesCompletedEventHandler getGarnishmentRulesCompleted;
        
        private GetGarnishmentFeeRulesCompletedEventHandler getGarnishmentFeeRulesCompleted;
        
        private GetGarnishmentFeeRules2CompletedEventHandler getGarnishmentFeeRules2Completed;
        
        private GetDailyFreqCompletedEventHandler getDailyFreqCompleted;
        
        private GarnishmentSetup2CompletedEventHandler garnishmentSetup2Completed;
        
        private GarnishmentSetupCompletedEventHandler garnishmentSetupCompleted;
        
        private SetGarnishmentsCompletedEventHandler setGarnishmentsCompleted;
        
        private SetGarnishmentFeesCompletedEventHandler setGarnishmentFeesCompleted;
        
        private GetSDUInfoCompletedEventHandler getSDUInfoCompleted;
        
        private GetAllSDUInfoCompletedEventHandler getAllSDUInfoCompleted;
        
        private GetGarTableDescriptionsCompletedEventHandler getGarTableDescriptionsCompleted;
        
        private GetWSSolHistRegistrationInfoCompletedEventHandler getWSSolHistRegistrationInfoCompleted;
        
        private GetAllPSDJurisdictionsCompletedEventHandler getAllPSDJurisdictionsCompleted;
        
        private OfferLTInfoCompletedEventHandler offerLTInfoCompleted;
        
        private ReportLTInfoCompletedEventHandler reportLTInfoCompleted;
        
        private GetPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompletedEventHandler getPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompleted;
        
        private GetAllPaAct32GSLocalTaxCodeMappingsCompletedEventHandler getAllPaAct32GSLocalTaxCodeMappingsCompleted;
        
        private GetAllBriefLocalCodes3CompletedEventHandler getAllBriefLocalCodes3Completed;
        
        private GetAllBriefLocalCodes2CompletedEventHandler getAllBriefLocalCodes2Completed;
        
        private GetCorrectPAEITFromPSDSCompletedEventHandler getCorrectPAEITFromPSDSCompleted;
        
        private GetAllBriefLocalCodesCompletedEventHandler getAllBriefLocalCodesCompleted;
        
        private AllowGSLBetaRegistrationCompletedEventHandler allowGSLBetaRegistrationCompleted;
        
        private GetGSLocalTaxCodesChangedSinceCompletedEventHandler getGSLocalTaxCodesChangedSinceCompleted;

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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/CanIProcessSSNV", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanIProcessSSNV(int parentCompanyID) {
            object[] results = this.Invoke("CanIProcessSSNV", new object[] {
                        parentCompanyID});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/SubmitSSNVBatch", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SubmitSSNVBatch(int parentCompanyID, string webKey, string ein, WSBriefObdefenEmployee[] employees) {
            object[] results = this.Invoke("SubmitSSNVBatch", new object[] {
                        parentCompanyID,
                        webKey,
                        ein,
                        employees});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/SSNVBatchCompletedCount", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SSNVBatchCompletedCount(int batchID) {
            object[] results = this.Invoke("SSNVBatchCompletedCount", new object[] {
                        batchID});
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/SSNVGetPlaceInLine", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int SSNVGetPlaceInLine(int batchID, out int employeesAhead) {
            object[] results = this.Invoke("SSNVGetPlaceInLine", new object[] {
                        batchID});
            employeesAhead = ((int)(results[1]));
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetSSNVFailuresFromBatch", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WSBriefObdefenEmployee[] GetSSNVFailuresFromBatch(string webKey, int batchID) {
            object[] results = this.Invoke("GetSSNVFailuresFromBatch", new object[] {
                        webKey,
                        batchID});
            return ((WSBriefObdefenEmployee[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/FinishedProcessingSSNV", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void FinishedProcessingSSNV() {
            this.Invoke("FinishedProcessingSSNV", new object[0]);
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/SSNVCancelBatch", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SSNVCancelBatch(string webKey, int batchID) {
            this.Invoke("SSNVCancelBatch", new object[] {
                        webKey,
                        batchID});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetAllAccountingPackagesByGroupingName", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetAllAccountingPackagesByGroupingName(string key, string groupingName) {
            object[] results = this.Invoke("GetAllAccountingPackagesByGroupingName", new object[] {
                        key,
                        groupingName});
            return ((int[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/UpdateCompanyAccountingPackage", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateCompanyAccountingPackage(string key, int parentCompanyID, string version, string groupingName) {
            this.Invoke("UpdateCompanyAccountingPackage", new object[] {
                        key,
                        parentCompanyID,
                        version,
                        groupingName});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetWageBases", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public WageBase[] GetWageBases(string key, int year) {
            object[] results = this.Invoke("GetWageBases", new object[] {
                        key,
                        year});
            return ((WageBase[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetEFileURLinfo", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AutoSubURL[] GetEFileURLinfo(string key, int specID) {
            object[] results = this.Invoke("GetEFileURLinfo", new object[] {
                        key,
                        specID});
            return ((AutoSubURL[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetNewHireInstructionsFromAbbrev", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public NHInstructions[] GetNewHireInstructionsFromAbbrev(string key, string jurisdictionAbbr) {
            object[] results = this.Invoke("GetNewHireInstructionsFromAbbrev", new object[] {
                        key,
                        jurisdictionAbbr});
            return ((NHInstructions[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetEfileDeadline", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetEfileDeadline(string key, System.DateTime reportingDate, string jurisdictionAbbr, string taxType, string subType) {
            object[] results = this.Invoke("GetEfileDeadline", new object[] {
                        key,
                        reportingDate,
                        jurisdictionAbbr,
                        taxType,
                        subType});
            return ((System.DateTime)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/UploadSubmission", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int UploadSubmission(string key, bool sendTest, int companyID, string companyName, System.DateTime reportingPeriod, string taxType, string subType, string contactName, string contactEmail, string contactPhone, byte[] returnFile, string themeCompanyName, string themeSupportName, out string returnError) {
            object[] results = this.Invoke("UploadSubmission", new object[] {
                        key,
                        sendTest,
                        companyID,
                        companyName,
                        reportingPeriod,
                        taxType,
                        subType,
                        contactName,
                        contactEmail,
                        contactPhone,
                        returnFile,
                        themeCompanyName,
                        themeSupportName});
            returnError = ((string)(results[1]));
            return ((int)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/CancelSubsmission", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CancelSubsmission(string key, string eFileID) {
            object[] results = this.Invoke("CancelSubsmission", new object[] {
                        key,
                        eFileID});
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetGenericEFileStatus", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetGenericEFileStatus(string eFileID, out string[] fieldNames, out string[] fieldValues) {
            object[] results = this.Invoke("GetGenericEFileStatus", new object[] {
                        eFileID});
            fieldNames = ((string[])(results[1]));
            fieldValues = ((string[])(results[2]));
            return ((bool)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetSutaAutoSpec", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public byte[] GetSutaAutoSpec(string key, int specID) {
            object[] results = this.Invoke("GetSutaAutoSpec", new object[] {
                        key,
                        specID});
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/GetAtlasFilingOrPaymentInstructions", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAtlasFilingOrPaymentInstructions(string key, string atlasID, string submissionType) {
            object[] results = this.Invoke("GetAtlasFilingOrPaymentInstructions", new object[] {
                        key,
                        atlasID,
                        submissionType});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.payrollvendor.example/webservices/taxservice/Send", RequestNamespace="http://www.payrollvendor.example/webservices/taxservice/", ResponseNamespace="http://www.payrollvendor.example/webservices/taxservice/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Send(string key, bool isHtml, string from, string to, string cc, string bcc, string subject, string body) {
            this.Invoke("Send", new object[] {
                        key,
                        isHtml,
                        from,
                        to,
                        cc,
                        bcc,
                        subject,
                        body});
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
        public string Instructions1;
        public string Instructions2;
        public string Instructions3;
        public string Instructions4;
        public string Instructions5;
        public AgencyInfoWS Agency;
    }
    
    /// <summary>The agency that a return is sent to, and its mailing address.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class AgencyInfoWS {
        public string Name;
        public string Address1;
        public string Address2;
        public string City;
        public string State;
        public string ZipCode;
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
    
    /// <summary>A state's SUTA wage base for a year.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class WageBase {
        public string abbr;
        public decimal amount;
    }
    
    /// <summary>A page of an agency's website that the automatic upload fills, with its inputs.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class AutoSubURL {
        public string URL;
        public AutoSubURLinput[] inputs;
    }
    
    /// <summary>An input of an agency's web page: its form name, its kind (FILE, FEIN, LOGINID...) and the name shown to the user.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class AutoSubURLinput {
        public string inputName;
        public string inputType;
        public string NiceName;
    }
    
    /// <summary>A new-hire agency's instructions; Instr1 is the address of its registration page.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class NHInstructions {
        public int ID;
        public string Instr1;
    }
    
    /// <summary>What is uploaded with a submission.</summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    public partial class EFileInfo {
        public bool SendTest;
        public int CompanyID;
        public string CompanyName;
        public System.DateTime ReportingPeriod;
        public string TaxType;
        public string SubType;
        public string ContactName;
        public string ContactEmail;
        public string ContactPhone;
        public byte[] ReturnFile;
        public string EFileID;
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
