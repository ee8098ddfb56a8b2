namespace Syvetix.EFP.EFPCommon.EFPWebServiceSpace {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SourceWorkspaceType", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.Data")]
    public enum SourceWorkspaceType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DMF = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GSC = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GSCUpload = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GO = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ADP = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubmissionType", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.Data")]
    public enum SubmissionType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Filing = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Payment = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FilingAndPayment = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TicketHelper.GSEFPKBArticle", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public enum TicketHelperGSEFPKBArticle : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPFileBuildFailed = 1539,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPFileSubmissionFailed = 1537,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPFileAcknowledgementFailed = 1541,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPFileRejected = 1543,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPFileInvalidLogin = 1653,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPPaymentSubmissionFailed = 1540,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPPaymentAcknowledgementFailed = 1542,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPPaymentRejected = 1544,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPPaymentInvalidLogin = 1652,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EFPSubmissionHung = 1545,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Nine40XRejection = 1260,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        W2Rejection = 1145,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ten99Rejection = 1271,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ten42SRejection = 1272,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SUTARejection = 1256,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NewHireRejection = 1526,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WebManualSubmissionNeeded = 1655,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SpecificationIncorrect = 1593,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TicketHelper.ProcessType", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public enum TicketHelperProcessType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Builder = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Submitter = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Acknowledger = 2,
    }
}

namespace Syvetix.EFP.EFPCommon.EFPWebServiceSpace {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="EFPWebServiceSpace.EFPWebService")]
    public interface EFPWebService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAllEFilings", ReplyAction="http://tempuri.org/EFPWebService/GetAllEFilingsResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingInfo[] GetAllEFilings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAllEPayments", ReplyAction="http://tempuri.org/EFPWebService/GetAllEPaymentsResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentInfo[] GetAllEPayments();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAllEPaymentFrequencies", ReplyAction="http://tempuri.org/EFPWebService/GetAllEPaymentFrequenciesResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentFrequencyInfo[] GetAllEPaymentFrequencies();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAllAgencies", ReplyAction="http://tempuri.org/EFPWebService/GetAllAgenciesResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.AgencyInfo[] GetAllAgencies();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAllJurisdictions", ReplyAction="http://tempuri.org/EFPWebService/GetAllJurisdictionsResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.JurisdictionInfo[] GetAllJurisdictions();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAllHolidays", ReplyAction="http://tempuri.org/EFPWebService/GetAllHolidaysResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.HolidayInfo[] GetAllHolidays();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAtlasEFiling", ReplyAction="http://tempuri.org/EFPWebService/GetAtlasEFilingResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingInfo GetAtlasEFiling(int atlasID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAtlasEPayment", ReplyAction="http://tempuri.org/EFPWebService/GetAtlasEPaymentResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentInfo GetAtlasEPayment(int atlasID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetLocalJurisdictionNameFromLocalJurisdiction", ReplyAction="http://tempuri.org/EFPWebService/GetLocalJurisdictionNameFromLocalJurisdictionRespons" +
            "e")]
        string GetLocalJurisdictionNameFromLocalJurisdiction(string jurisdiction);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetTransmitterControlCode", ReplyAction="http://tempuri.org/EFPWebService/GetTransmitterControlCodeResponse")]
        string GetTransmitterControlCode(string filingType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetSpecs", ReplyAction="http://tempuri.org/EFPWebService/GetSpecsResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Spec[] GetSpecs(int atlasID, string filingPaymentType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetSpecsBySourceWorkspaceType", ReplyAction="http://tempuri.org/EFPWebService/GetSpecsBySourceWorkspaceTypeResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Spec[] GetSpecsBySourceWorkspaceType(int atlasID, string filingPaymentType, string sourceWorkspaceType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetXSDSchemaForSpec", ReplyAction="http://tempuri.org/EFPWebService/GetXSDSchemaForSpecResponse")]
        byte[] GetXSDSchemaForSpec(int specID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/Get1099BoxMappings", ReplyAction="http://tempuri.org/EFPWebService/Get1099BoxMappingsResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Ten99BoxMapping[] Get1099BoxMappings();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAllDataProviderFields", ReplyAction="http://tempuri.org/EFPWebService/GetAllDataProviderFieldsResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.DataProviderField[] GetAllDataProviderFields();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetDataProviderFields", ReplyAction="http://tempuri.org/EFPWebService/GetDataProviderFieldsResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.DataProviderField[] GetDataProviderFields(string dataProviderLoop);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/IsOptionalParameter", ReplyAction="http://tempuri.org/EFPWebService/IsOptionalParameterResponse")]
        bool IsOptionalParameter(string type, string jurisdiction, string parameterName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAllEParameters", ReplyAction="http://tempuri.org/EFPWebService/GetAllEParametersResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.EParameter[] GetAllEParameters(string type, string jurisdiction);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetGlobalEParameters", ReplyAction="http://tempuri.org/EFPWebService/GetGlobalEParametersResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.EParameter[] GetGlobalEParameters(string type, string jurisdiction);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetEParameter", ReplyAction="http://tempuri.org/EFPWebService/GetEParameterResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.EParameter GetEParameter(string type, string jurisdiction, string parameterName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/ApproveForEFPBuildAndSubmission", ReplyAction="http://tempuri.org/EFPWebService/ApproveForEFPBuildAndSubmissionResponse")]
        string ApproveForEFPBuildAndSubmission(out bool waitingForUserToApproveSpouse, out int spouseAtlasID, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionType submissionType, int atlasID, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, System.DateTime reportingDate, System.DateTime reportingPeriodStartDate, System.DateTime reportingPeriodEndDate, System.Nullable<System.DateTime> scheduledSubmissionDate, string approvedProcess, string approvedHost, string paymentFrequency);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetSubmissionTotalsBySubmissionID", ReplyAction="http://tempuri.org/EFPWebService/GetSubmissionTotalsBySubmissionIDResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionTotal[] GetSubmissionTotalsBySubmissionID(int submissionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetSubmissionInfoFromFriendlySubmissionID", ReplyAction="http://tempuri.org/EFPWebService/GetSubmissionInfoFromFriendlySubmissionIDResponse" +
            "")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionInfo GetSubmissionInfoFromFriendlySubmissionID(string friendlySubmissionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetSubmissionInfoFromOtherInfo", ReplyAction="http://tempuri.org/EFPWebService/GetSubmissionInfoFromOtherInfoResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionInfo GetSubmissionInfoFromOtherInfo(int parentCompanyID, string theirCompanyID, string sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, string submissionType, int atlasID, System.DateTime reportingDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/CancelSubmission", ReplyAction="http://tempuri.org/EFPWebService/CancelSubmissionResponse")]
        bool CancelSubmission(string friendlySubmissionID, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetLiabilitySubTypes", ReplyAction="http://tempuri.org/EFPWebService/GetLiabilitySubTypesResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.LiabilitySubType[] GetLiabilitySubTypes(string fedOrState, string type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetScripts", ReplyAction="http://tempuri.org/EFPWebService/GetScriptsResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Script[] GetScripts(int atlasID, string filingPaymentType, bool isMarried);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetFilingInfo", ReplyAction="http://tempuri.org/EFPWebService/GetFilingInfoResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingInfo GetFilingInfo(int efilingID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/UpdateBuiltMarriedSubmissions", ReplyAction="http://tempuri.org/EFPWebService/UpdateBuiltMarriedSubmissionsResponse")]
        void UpdateBuiltMarriedSubmissions(int husbandSubmissionID, int wifeSubmissionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetPaymentInfo", ReplyAction="http://tempuri.org/EFPWebService/GetPaymentInfoResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentInfo GetPaymentInfo(int ePaymentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetWageBaseForJurisdicationAndStartDate", ReplyAction="http://tempuri.org/EFPWebService/GetWageBaseForJurisdicationAndStartDateResponse" +
            "")]
        decimal GetWageBaseForJurisdicationAndStartDate(string jurisidcation, System.DateTime reportingPeriodStart);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/Get940StateCreditReductionRates", ReplyAction="http://tempuri.org/EFPWebService/Get940StateCreditReductionRatesResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Form940StateReductionRate[] Get940StateCreditReductionRates(int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetMarriageInformation", ReplyAction="http://tempuri.org/EFPWebService/GetMarriageInformationResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="currentSpouseSubmissionRow")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionInfo GetMarriageInformation(out bool isMarried, out int marriedAtlasID, string submissionType, int atlasID, System.Nullable<System.DateTime> reportingDate, System.Nullable<System.DateTime> reportingPeriodStartDate, System.Nullable<System.DateTime> reportingPeriodEndDate, int parentCompanyID, string theirCompanyID, string sourceWorkspaceType, System.Nullable<System.DateTime> submissionScheduledDate, string paymentFrequency);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/StoreEFilesForEFPSubmission", ReplyAction="http://tempuri.org/EFPWebService/StoreEFilesForEFPSubmissionResponse")]
        void StoreEFilesForEFPSubmission(int submissionID, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionFile[] files);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/StoreSubmissionParametersForEFPSubmission", ReplyAction="http://tempuri.org/EFPWebService/StoreSubmissionParametersForEFPSubmissionResponse" +
            "")]
        void StoreSubmissionParametersForEFPSubmission(int submissionID, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionParameter[] submissionParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/StoreTotalsForEFPSubmission", ReplyAction="http://tempuri.org/EFPWebService/StoreTotalsForEFPSubmissionResponse")]
        void StoreTotalsForEFPSubmission(int submissionID, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionTotal[] totals);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/CacheBuildResultsFromValidation", ReplyAction="http://tempuri.org/EFPWebService/CacheBuildResultsFromValidationResponse")]
        string CacheBuildResultsFromValidation(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionTotal[] totals, string submissionType, int atlasID, int parentCompanyID, int contactID, string theirCompanyID, string companyName, string sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, System.DateTime reportingDate, System.DateTime reportingPeriodStartDate, System.DateTime reportingPeriodEndDate, System.DateTime syvetixDueDateUTC);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/InsertSubmissionRowAsBuilt", ReplyAction="http://tempuri.org/EFPWebService/InsertSubmissionRowAsBuiltResponse")]
        string InsertSubmissionRowAsBuilt(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionTotal[] totals, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionParameter[] submissionParameters, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionFile[] files, string submissionType, int parentCompanyID, string theirCompanyID, string companyName, int contactID, int atlasID, string sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, System.DateTime reportingPeriodStartDate, System.DateTime reportingPeriodEndDate, System.DateTime reportingDate, System.DateTime dueDate, bool isTest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/CreateInvalidSpecTicket", ReplyAction="http://tempuri.org/EFPWebService/CreateInvalidSpecTicketResponse")]
        void CreateInvalidSpecTicket(int parentCompanyID, int contactID, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetAtlasID", ReplyAction="http://tempuri.org/EFPWebService/GetAtlasIDResponse")]
        int GetAtlasID(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionType submissionType, string jurisdiction, string type, string paymentFrequency);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/Store94xAcknowledgement", ReplyAction="http://tempuri.org/EFPWebService/Store94xAcknowledgementResponse")]
        void Store94xAcknowledgement(string confirmationID, byte[] fileBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/Get940ReductionRates", ReplyAction="http://tempuri.org/EFPWebService/Get940ReductionRatesResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Get940ReductionRatesResult[] Get940ReductionRates(int year);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/Get94xAcknowledgement", ReplyAction="http://tempuri.org/EFPWebService/Get94xAcknowledgementResponse")]
        byte[] Get94xAcknowledgement(string agencyConfirmationID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/SaveEParameter", ReplyAction="http://tempuri.org/EFPWebService/SaveEParameterResponse")]
        void SaveEParameter(string type, string jurisdiction, string name, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/CreateWebManualTicket", ReplyAction="http://tempuri.org/EFPWebService/CreateWebManualTicketResponse")]
        int CreateWebManualTicket(int submissionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/SendSubmittedEmail", ReplyAction="http://tempuri.org/EFPWebService/SendSubmittedEmailResponse")]
        void SendSubmittedEmail(int submissionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/SendAcknowledgedEmail", ReplyAction="http://tempuri.org/EFPWebService/SendAcknowledgedEmailResponse")]
        void SendAcknowledgedEmail(int submissionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/SendRejectedEmail", ReplyAction="http://tempuri.org/EFPWebService/SendRejectedEmailResponse")]
        void SendRejectedEmail(int submissionID, string rejectionMessage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/SendLiabilityIncorrectEmail", ReplyAction="http://tempuri.org/EFPWebService/SendLiabilityIncorrectEmailResponse")]
        void SendLiabilityIncorrectEmail(int submissionID, int parentCompanyID, string sourceWorkspaceType, int workspaceID, string type, string jur, decimal clientLiability, decimal stateLiability, bool rejected);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GenerateGenericTicket", ReplyAction="http://tempuri.org/EFPWebService/GenerateGenericTicketResponse")]
        int GenerateGenericTicket(string errorMessage, string assignedTo, int parentCompanyID, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TicketHelperGSEFPKBArticle kbArticle);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GenerateTicketActionWithCorrectKB", ReplyAction="http://tempuri.org/EFPWebService/GenerateTicketActionWithCorrectKBResponse")]
        int GenerateTicketActionWithCorrectKB(int submissionID, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TicketHelperProcessType processType, bool submissionWasRejected, string detailedErrorMessage, string ticketShouldBeAssignedToGSID, string exception, byte[] screenShotOfError, int kbArticle);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/CloseTicket", ReplyAction="http://tempuri.org/EFPWebService/CloseTicketResponse")]
        void CloseTicket(int submissionID, System.Nullable<int> existingTicketID, int parentCompanyID, string newStatus, string proceessNameWithInstance, string processHost);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/IsManualLoginValid", ReplyAction="http://tempuri.org/EFPWebService/IsManualLoginValidResponse")]
        bool IsManualLoginValid(int workspaceID, string jurisdiction, string type, string submissionType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/SetManualLoginValidity", ReplyAction="http://tempuri.org/EFPWebService/SetManualLoginValidityResponse")]
        void SetManualLoginValidity(int workspaceID, string jurisdiction, string type, string submissionType, bool isValid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetSubmissionSupportedInfo", ReplyAction="http://tempuri.org/EFPWebService/GetSubmissionSupportedInfoResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TypeJurSubmissionType[] GetSubmissionSupportedInfo(string submissionMethod);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetConvenienceFee", ReplyAction="http://tempuri.org/EFPWebService/GetConvenienceFeeResponse")]
        decimal GetConvenienceFee(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.AccountType accountType, decimal totalDue, int epaymentID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetRegExForEIN", ReplyAction="http://tempuri.org/EFPWebService/GetRegExForEINResponse")]
        string GetRegExForEIN(string jurisdiction, string type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/DoesAZPasswordNeedToBeChanged", ReplyAction="http://tempuri.org/EFPWebService/DoesAZPasswordNeedToBeChangedResponse")]
        bool DoesAZPasswordNeedToBeChanged(string sourceWorkspaceType, int sourceWorkspaceID, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetFilingTrackingInfosForCompany", ReplyAction="http://tempuri.org/EFPWebService/GetFilingTrackingInfosForCompanyResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingTrackingInfo[] GetFilingTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, string jurisdiction, string basetype);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetPaymentTrackingInfosForCompany", ReplyAction="http://tempuri.org/EFPWebService/GetPaymentTrackingInfosForCompanyResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentTrackingInfo[] GetPaymentTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, string jurisdiction, string basetype);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/SaveFilingTrackingInfosForCompany", ReplyAction="http://tempuri.org/EFPWebService/SaveFilingTrackingInfosForCompanyResponse")]
        void SaveFilingTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingTrackingInfo[] filingTrackingsToSave, bool createIfNotExists);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/SavePaymentTrackingInfosForCompany", ReplyAction="http://tempuri.org/EFPWebService/SavePaymentTrackingInfosForCompanyResponse")]
        void SavePaymentTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentTrackingInfo[] paymentTrackingsToSave, bool createIfNotExists);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetSupportedTypeJursForPayrollViewerSource", ReplyAction="http://tempuri.org/EFPWebService/GetSupportedTypeJursForPayrollViewerSourceResponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TypeJur[] GetSupportedTypeJursForPayrollViewerSource(string source);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/EFPWebService/GetSupportedTypeJursForPayrollViewerSourceNew", ReplyAction="http://tempuri.org/EFPWebService/GetSupportedTypeJursForPayrollViewerSourceNewR" +
            "esponse")]
        Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TypeJurAndMore[] GetSupportedTypeJursForPayrollViewerSourceNew(string source);
    }
}
