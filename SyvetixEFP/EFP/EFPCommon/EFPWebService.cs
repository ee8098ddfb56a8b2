using System;
using Syvetix.Utils;

namespace Syvetix.EFP.EFPCommon
{
    public class EFPWebService
    {
        public static EFPWebServiceSpace.EFPWebServiceClient Client
        {
            get
            {
                _client = new EFPWebServiceSpace.EFPWebServiceClient(EFPWebServiceUsername, EFPWebServicePassword, false);
                return _client;
            }
        }
        private static EFPWebServiceSpace.EFPWebServiceClient _client;

        #region Given username and (encrypted) password, these are functions related to the "EFPWebServiceClient" login

        private static string EFPWebServiceUsername { get { return "EFPWebServiceClient"; } }
        private static string EFPWebServicePassword { get { return CommonCryptography.DecryptMessage("", EFPWebServiceUsername); } }

        #endregion
    }
}

namespace Syvetix.EFP.EFPCommon.EFPWebServiceSpace
{
    [System.Diagnostics.DebuggerStepThrough]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class EFPWebServiceClient : System.ServiceModel.ClientBase<EFPWebService>, EFPWebService
    {
        public EFPWebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress address, string clientUsername, string clientPassword) : 
                base(binding, address)
        {
            this.Endpoint.Contract.ContractType = typeof(EFPWebService);
            this.ClientCredentials.UserName.UserName = clientUsername;
            this.ClientCredentials.UserName.Password = clientPassword;
        }

        public EFPWebServiceClient(string clientUsername, string clientPassword, bool notUsed)
        {
            this.ClientCredentials.UserName.UserName = clientUsername;
            this.ClientCredentials.UserName.Password = clientPassword;
        }

        public EFPWebServiceClient()
        {
        }

        public EFPWebServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public EFPWebServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public EFPWebServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public EFPWebServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public FilingInfo[] GetAllEFilings()
        {
            return base.Channel.GetAllEFilings();
        }

        public PaymentInfo[] GetAllEPayments()
        {
            return base.Channel.GetAllEPayments();
        }

        public PaymentFrequencyInfo[] GetAllEPaymentFrequencies()
        {
            return base.Channel.GetAllEPaymentFrequencies();
        }

        public AgencyInfo[] GetAllAgencies()
        {
            return base.Channel.GetAllAgencies();
        }

        public JurisdictionInfo[] GetAllJurisdictions()
        {
            return base.Channel.GetAllJurisdictions();
        }

        public HolidayInfo[] GetAllHolidays()
        {
            return base.Channel.GetAllHolidays();
        }

        public FilingInfo GetAtlasEFiling(int atlasID)
        {
            return base.Channel.GetAtlasEFiling(atlasID);
        }

        public PaymentInfo GetAtlasEPayment(int atlasID)
        {
            return base.Channel.GetAtlasEPayment(atlasID);
        }

        public string GetLocalJurisdictionNameFromLocalJurisdiction(string jurisdiction)
        {
            return base.Channel.GetLocalJurisdictionNameFromLocalJurisdiction(jurisdiction);
        }

        public string GetTransmitterControlCode(string filingType)
        {
            return base.Channel.GetTransmitterControlCode(filingType);
        }

        public Spec[] GetSpecs(int atlasID, string filingPaymentType)
        {
            return base.Channel.GetSpecs(atlasID, filingPaymentType);
        }

        public Spec[] GetSpecsBySourceWorkspaceType(int atlasID, string filingPaymentType, string sourceWorkspaceType)
        {
            return base.Channel.GetSpecsBySourceWorkspaceType(atlasID, filingPaymentType, sourceWorkspaceType);
        }

        public byte[] GetXSDSchemaForSpec(int specID)
        {
            return base.Channel.GetXSDSchemaForSpec(specID);
        }

        public Ten99BoxMapping[] Get1099BoxMappings()
        {
            return base.Channel.Get1099BoxMappings();
        }

        public DataProviderField[] GetAllDataProviderFields()
        {
            return base.Channel.GetAllDataProviderFields();
        }

        public DataProviderField[] GetDataProviderFields(string dataProviderLoop)
        {
            return base.Channel.GetDataProviderFields(dataProviderLoop);
        }

        public bool IsOptionalParameter(string type, string jurisdiction, string parameterName)
        {
            return base.Channel.IsOptionalParameter(type, jurisdiction, parameterName);
        }

        public EParameter[] GetAllEParameters(string type, string jurisdiction)
        {
            return base.Channel.GetAllEParameters(type, jurisdiction);
        }

        public EParameter[] GetGlobalEParameters(string type, string jurisdiction)
        {
            return base.Channel.GetGlobalEParameters(type, jurisdiction);
        }

        public EParameter GetEParameter(string type, string jurisdiction, string parameterName)
        {
            return base.Channel.GetEParameter(type, jurisdiction, parameterName);
        }

        public string ApproveForEFPBuildAndSubmission(out bool waitingForUserToApproveSpouse, out int spouseAtlasID, SubmissionType submissionType, int atlasID, SourceWorkspaceType sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, System.DateTime reportingDate, System.DateTime reportingPeriodStartDate, System.DateTime reportingPeriodEndDate, System.Nullable<System.DateTime> scheduledSubmissionDate, string approvedProcess, string approvedHost, string paymentFrequency)
        {
            return base.Channel.ApproveForEFPBuildAndSubmission(out waitingForUserToApproveSpouse, out spouseAtlasID, submissionType, atlasID, sourceWorkspaceType, sourceWorkspaceID, sourceWorkspaceHistoryID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, scheduledSubmissionDate, approvedProcess, approvedHost, paymentFrequency);
        }

        public SubmissionTotal[] GetSubmissionTotalsBySubmissionID(int submissionID)
        {
            return base.Channel.GetSubmissionTotalsBySubmissionID(submissionID);
        }

        public SubmissionInfo GetSubmissionInfoFromFriendlySubmissionID(string friendlySubmissionID)
        {
            return base.Channel.GetSubmissionInfoFromFriendlySubmissionID(friendlySubmissionID);
        }

        public SubmissionInfo GetSubmissionInfoFromOtherInfo(int parentCompanyID, string theirCompanyID, string sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, string submissionType, int atlasID, System.DateTime reportingDate)
        {
            return base.Channel.GetSubmissionInfoFromOtherInfo(parentCompanyID, theirCompanyID, sourceWorkspaceType, sourceWorkspaceID, sourceWorkspaceHistoryID, submissionType, atlasID, reportingDate);
        }

        public bool CancelSubmission(string friendlySubmissionID, string description)
        {
            return base.Channel.CancelSubmission(friendlySubmissionID, description);
        }

        public LiabilitySubType[] GetLiabilitySubTypes(string fedOrState, string type)
        {
            return base.Channel.GetLiabilitySubTypes(fedOrState, type);
        }

        public Script[] GetScripts(int atlasID, string filingPaymentType, bool isMarried)
        {
            return base.Channel.GetScripts(atlasID, filingPaymentType, isMarried);
        }

        public FilingInfo GetFilingInfo(int efilingID)
        {
            return base.Channel.GetFilingInfo(efilingID);
        }

        public void UpdateBuiltMarriedSubmissions(int husbandSubmissionID, int wifeSubmissionID)
        {
            base.Channel.UpdateBuiltMarriedSubmissions(husbandSubmissionID, wifeSubmissionID);
        }

        public PaymentInfo GetPaymentInfo(int ePaymentID)
        {
            return base.Channel.GetPaymentInfo(ePaymentID);
        }

        public decimal GetWageBaseForJurisdicationAndStartDate(string jurisidcation, System.DateTime reportingPeriodStart)
        {
            return base.Channel.GetWageBaseForJurisdicationAndStartDate(jurisidcation, reportingPeriodStart);
        }

        public Form940StateReductionRate[] Get940StateCreditReductionRates(int year)
        {
            return base.Channel.Get940StateCreditReductionRates(year);
        }

        public SubmissionInfo GetMarriageInformation(out bool isMarried, out int marriedAtlasID, string submissionType, int atlasID, System.Nullable<System.DateTime> reportingDate, System.Nullable<System.DateTime> reportingPeriodStartDate, System.Nullable<System.DateTime> reportingPeriodEndDate, int parentCompanyID, string theirCompanyID, string sourceWorkspaceType, System.Nullable<System.DateTime> submissionScheduledDate, string paymentFrequency)
        {
            return base.Channel.GetMarriageInformation(out isMarried, out marriedAtlasID, submissionType, atlasID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, parentCompanyID, theirCompanyID, sourceWorkspaceType, submissionScheduledDate, paymentFrequency);
        }

        public void StoreEFilesForEFPSubmission(int submissionID, SubmissionFile[] files)
        {
            base.Channel.StoreEFilesForEFPSubmission(submissionID, files);
        }

        public void StoreSubmissionParametersForEFPSubmission(int submissionID, SubmissionParameter[] submissionParameters)
        {
            base.Channel.StoreSubmissionParametersForEFPSubmission(submissionID, submissionParameters);
        }

        public void StoreTotalsForEFPSubmission(int submissionID, SubmissionTotal[] totals)
        {
            base.Channel.StoreTotalsForEFPSubmission(submissionID, totals);
        }

        public string CacheBuildResultsFromValidation(SubmissionTotal[] totals, string submissionType, int atlasID, int parentCompanyID, int contactID, string theirCompanyID, string companyName, string sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, System.DateTime reportingDate, System.DateTime reportingPeriodStartDate, System.DateTime reportingPeriodEndDate, System.DateTime syvetixDueDateUTC)
        {
            return base.Channel.CacheBuildResultsFromValidation(totals, submissionType, atlasID, parentCompanyID, contactID, theirCompanyID, companyName, sourceWorkspaceType, sourceWorkspaceID, sourceWorkspaceHistoryID, reportingDate, reportingPeriodStartDate, reportingPeriodEndDate, syvetixDueDateUTC);
        }

        public string InsertSubmissionRowAsBuilt(SubmissionTotal[] totals, SubmissionParameter[] submissionParameters, SubmissionFile[] files, string submissionType, int parentCompanyID, string theirCompanyID, string companyName, int contactID, int atlasID, string sourceWorkspaceType, int sourceWorkspaceID, int sourceWorkspaceHistoryID, System.DateTime reportingPeriodStartDate, System.DateTime reportingPeriodEndDate, System.DateTime reportingDate, System.DateTime dueDate, bool isTest)
        {
            return base.Channel.InsertSubmissionRowAsBuilt(totals, submissionParameters, files, submissionType, parentCompanyID, theirCompanyID, companyName, contactID, atlasID, sourceWorkspaceType, sourceWorkspaceID, sourceWorkspaceHistoryID, reportingPeriodStartDate, reportingPeriodEndDate, reportingDate, dueDate, isTest);
        }

        public void CreateInvalidSpecTicket(int parentCompanyID, int contactID, string description)
        {
            base.Channel.CreateInvalidSpecTicket(parentCompanyID, contactID, description);
        }

        public int GetAtlasID(SubmissionType submissionType, string jurisdiction, string type, string paymentFrequency)
        {
            return base.Channel.GetAtlasID(submissionType, jurisdiction, type, paymentFrequency);
        }

        public void Store94xAcknowledgement(string confirmationID, byte[] fileBytes)
        {
            base.Channel.Store94xAcknowledgement(confirmationID, fileBytes);
        }

        public Get940ReductionRatesResult[] Get940ReductionRates(int year)
        {
            return base.Channel.Get940ReductionRates(year);
        }

        public byte[] Get94xAcknowledgement(string agencyConfirmationID)
        {
            return base.Channel.Get94xAcknowledgement(agencyConfirmationID);
        }

        public void SaveEParameter(string type, string jurisdiction, string name, string value)
        {
            base.Channel.SaveEParameter(type, jurisdiction, name, value);
        }

        public int CreateWebManualTicket(int submissionID)
        {
            return base.Channel.CreateWebManualTicket(submissionID);
        }

        public void SendSubmittedEmail(int submissionID)
        {
            base.Channel.SendSubmittedEmail(submissionID);
        }

        public void SendAcknowledgedEmail(int submissionID)
        {
            base.Channel.SendAcknowledgedEmail(submissionID);
        }

        public void SendRejectedEmail(int submissionID, string rejectionMessage)
        {
            base.Channel.SendRejectedEmail(submissionID, rejectionMessage);
        }

        public void SendLiabilityIncorrectEmail(int submissionID, int parentCompanyID, string sourceWorkspaceType, int workspaceID, string type, string jur, decimal clientLiability, decimal stateLiability, bool rejected)
        {
            base.Channel.SendLiabilityIncorrectEmail(submissionID, parentCompanyID, sourceWorkspaceType, workspaceID, type, jur, clientLiability, stateLiability, rejected);
        }

        public int GenerateGenericTicket(string errorMessage, string assignedTo, int parentCompanyID, TicketHelperGSEFPKBArticle kbArticle)
        {
            return base.Channel.GenerateGenericTicket(errorMessage, assignedTo, parentCompanyID, kbArticle);
        }

        public int GenerateTicketActionWithCorrectKB(int submissionID, TicketHelperProcessType processType, bool submissionWasRejected, string detailedErrorMessage, string ticketShouldBeAssignedToGSID, string exception, byte[] screenShotOfError, int kbArticle)
        {
            return base.Channel.GenerateTicketActionWithCorrectKB(submissionID, processType, submissionWasRejected, detailedErrorMessage, ticketShouldBeAssignedToGSID, exception, screenShotOfError, kbArticle);
        }

        public void CloseTicket(int submissionID, System.Nullable<int> existingTicketID, int parentCompanyID, string newStatus, string proceessNameWithInstance, string processHost)
        {
            base.Channel.CloseTicket(submissionID, existingTicketID, parentCompanyID, newStatus, proceessNameWithInstance, processHost);
        }

        public bool IsManualLoginValid(int workspaceID, string jurisdiction, string type, string submissionType)
        {
            return base.Channel.IsManualLoginValid(workspaceID, jurisdiction, type, submissionType);
        }

        public void SetManualLoginValidity(int workspaceID, string jurisdiction, string type, string submissionType, bool isValid)
        {
            base.Channel.SetManualLoginValidity(workspaceID, jurisdiction, type, submissionType, isValid);
        }

        public TypeJurSubmissionType[] GetSubmissionSupportedInfo(string submissionMethod)
        {
            return base.Channel.GetSubmissionSupportedInfo(submissionMethod);
        }

        public decimal GetConvenienceFee(AccountType accountType, decimal totalDue, int epaymentID)
        {
            return base.Channel.GetConvenienceFee(accountType, totalDue, epaymentID);
        }

        public string GetRegExForEIN(string jurisdiction, string type)
        {
            return base.Channel.GetRegExForEIN(jurisdiction, type);
        }

        public bool DoesAZPasswordNeedToBeChanged(string sourceWorkspaceType, int sourceWorkspaceID, string newPassword)
        {
            return base.Channel.DoesAZPasswordNeedToBeChanged(sourceWorkspaceType, sourceWorkspaceID, newPassword);
        }

        public FilingTrackingInfo[] GetFilingTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, string jurisdiction, string basetype)
        {
            return base.Channel.GetFilingTrackingInfosForCompany(parentCompanyID, theirCompanyID, jurisdiction, basetype);
        }

        public PaymentTrackingInfo[] GetPaymentTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, string jurisdiction, string basetype)
        {
            return base.Channel.GetPaymentTrackingInfosForCompany(parentCompanyID, theirCompanyID, jurisdiction, basetype);
        }

        public void SaveFilingTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, FilingTrackingInfo[] filingTrackingsToSave, bool createIfNotExists)
        {
            base.Channel.SaveFilingTrackingInfosForCompany(parentCompanyID, theirCompanyID, filingTrackingsToSave, createIfNotExists);
        }

        public void SavePaymentTrackingInfosForCompany(int parentCompanyID, string theirCompanyID, PaymentTrackingInfo[] paymentTrackingsToSave, bool createIfNotExists)
        {
            base.Channel.SavePaymentTrackingInfosForCompany(parentCompanyID, theirCompanyID, paymentTrackingsToSave, createIfNotExists);
        }

        public TypeJur[] GetSupportedTypeJursForPayrollViewerSource(string source)
        {
            return base.Channel.GetSupportedTypeJursForPayrollViewerSource(source);
        }

        public TypeJurAndMore[] GetSupportedTypeJursForPayrollViewerSourceNew(string source)
        {
            return base.Channel.GetSupportedTypeJursForPayrollViewerSourceNew(source);
        }
    }
}
