namespace Syvetix.EFP.EFPCommon.EFPWebServiceSpace {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubmissionTotal", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Spec[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Ten99BoxMapping))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionTotal[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentTrackingInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TypeJurSubmissionType[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TypeJurSubmissionType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SourceWorkspaceType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentFrequencyInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentFrequencyInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.AgencyInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.AgencyInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.JurisdictionInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.JurisdictionInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.HolidayInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.HolidayInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Spec))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Ten99BoxMapping[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.LiabilitySubType[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.LiabilitySubType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Script[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Script))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Form940StateReductionRate[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Form940StateReductionRate))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionFile[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionFile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionParameter[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionParameter))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Get940ReductionRatesResult[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.Get940ReductionRatesResult))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TicketHelperGSEFPKBArticle))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TicketHelperProcessType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.AccountType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingTrackingInfo[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.FilingTrackingInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.PaymentTrackingInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TypeJur[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TypeJur))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TypeJurAndMore[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.TypeJurAndMore))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.DataProviderField[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.DataProviderField))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.EParameter[]))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.EParameter))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Syvetix.EFP.EFPCommon.EFPWebServiceSpace.SubmissionType))]
    public class SubmissionTotal : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FormattedStringField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> NumericValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TotalNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object TotalValueField;
        
        private System.ComponentModel.PropertyChangedEventHandler _PropertyChangedField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FormattedString {
            get {
                return this.FormattedStringField;
            }
            set {
                if ((object.ReferenceEquals(this.FormattedStringField, value) != true)) {
                    this.FormattedStringField = value;
                    this.RaisePropertyChanged("FormattedString");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<decimal> NumericValue {
            get {
                return this.NumericValueField;
            }
            set {
                if ((this.NumericValueField.Equals(value) != true)) {
                    this.NumericValueField = value;
                    this.RaisePropertyChanged("NumericValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TotalName {
            get {
                return this.TotalNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TotalNameField, value) != true)) {
                    this.TotalNameField = value;
                    this.RaisePropertyChanged("TotalName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object TotalValue {
            get {
                return this.TotalValueField;
            }
            set {
                if ((object.ReferenceEquals(this.TotalValueField, value) != true)) {
                    this.TotalValueField = value;
                    this.RaisePropertyChanged("TotalValue");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this._PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubmissionInfo", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public class SubmissionInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AtlasIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AwaitingSpouseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FriendlySubmissionIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ParentCompanyIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ReportingDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ReportingPeriodEndDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ReportingPeriodStartDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ScheduledSubmissionDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SourceWorkspaceTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SubmissionIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SubmissionStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SubmissionTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TheirCompanyIDField;
        
        private System.ComponentModel.PropertyChangedEventHandler _PropertyChangedField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AtlasID {
            get {
                return this.AtlasIDField;
            }
            set {
                if ((this.AtlasIDField.Equals(value) != true)) {
                    this.AtlasIDField = value;
                    this.RaisePropertyChanged("AtlasID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AwaitingSpouse {
            get {
                return this.AwaitingSpouseField;
            }
            set {
                if ((this.AwaitingSpouseField.Equals(value) != true)) {
                    this.AwaitingSpouseField = value;
                    this.RaisePropertyChanged("AwaitingSpouse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FriendlySubmissionID {
            get {
                return this.FriendlySubmissionIDField;
            }
            set {
                if ((object.ReferenceEquals(this.FriendlySubmissionIDField, value) != true)) {
                    this.FriendlySubmissionIDField = value;
                    this.RaisePropertyChanged("FriendlySubmissionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ParentCompanyID {
            get {
                return this.ParentCompanyIDField;
            }
            set {
                if ((this.ParentCompanyIDField.Equals(value) != true)) {
                    this.ParentCompanyIDField = value;
                    this.RaisePropertyChanged("ParentCompanyID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ReportingDate {
            get {
                return this.ReportingDateField;
            }
            set {
                if ((this.ReportingDateField.Equals(value) != true)) {
                    this.ReportingDateField = value;
                    this.RaisePropertyChanged("ReportingDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ReportingPeriodEndDate {
            get {
                return this.ReportingPeriodEndDateField;
            }
            set {
                if ((this.ReportingPeriodEndDateField.Equals(value) != true)) {
                    this.ReportingPeriodEndDateField = value;
                    this.RaisePropertyChanged("ReportingPeriodEndDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ReportingPeriodStartDate {
            get {
                return this.ReportingPeriodStartDateField;
            }
            set {
                if ((this.ReportingPeriodStartDateField.Equals(value) != true)) {
                    this.ReportingPeriodStartDateField = value;
                    this.RaisePropertyChanged("ReportingPeriodStartDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ScheduledSubmissionDate {
            get {
                return this.ScheduledSubmissionDateField;
            }
            set {
                if ((this.ScheduledSubmissionDateField.Equals(value) != true)) {
                    this.ScheduledSubmissionDateField = value;
                    this.RaisePropertyChanged("ScheduledSubmissionDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceWorkspaceType {
            get {
                return this.SourceWorkspaceTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.SourceWorkspaceTypeField, value) != true)) {
                    this.SourceWorkspaceTypeField = value;
                    this.RaisePropertyChanged("SourceWorkspaceType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SubmissionID {
            get {
                return this.SubmissionIDField;
            }
            set {
                if ((this.SubmissionIDField.Equals(value) != true)) {
                    this.SubmissionIDField = value;
                    this.RaisePropertyChanged("SubmissionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SubmissionStatus {
            get {
                return this.SubmissionStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.SubmissionStatusField, value) != true)) {
                    this.SubmissionStatusField = value;
                    this.RaisePropertyChanged("SubmissionStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SubmissionType {
            get {
                return this.SubmissionTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.SubmissionTypeField, value) != true)) {
                    this.SubmissionTypeField = value;
                    this.RaisePropertyChanged("SubmissionType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TheirCompanyID {
            get {
                return this.TheirCompanyIDField;
            }
            set {
                if ((object.ReferenceEquals(this.TheirCompanyIDField, value) != true)) {
                    this.TheirCompanyIDField = value;
                    this.RaisePropertyChanged("TheirCompanyID");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this._PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LiabilitySubType", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public class LiabilitySubType : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FriendlySubTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SubTypeField;
        
        private System.ComponentModel.PropertyChangedEventHandler _PropertyChangedField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FriendlySubType {
            get {
                return this.FriendlySubTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.FriendlySubTypeField, value) != true)) {
                    this.FriendlySubTypeField = value;
                    this.RaisePropertyChanged("FriendlySubType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SubType {
            get {
                return this.SubTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.SubTypeField, value) != true)) {
                    this.SubTypeField = value;
                    this.RaisePropertyChanged("SubType");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this._PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Script", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public class Script : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AtlasTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] FileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JurisdictionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ScriptIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ScriptTypeField;
        
        private System.ComponentModel.PropertyChangedEventHandler _PropertyChangedField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AtlasType {
            get {
                return this.AtlasTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.AtlasTypeField, value) != true)) {
                    this.AtlasTypeField = value;
                    this.RaisePropertyChanged("AtlasType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] File {
            get {
                return this.FileField;
            }
            set {
                if ((object.ReferenceEquals(this.FileField, value) != true)) {
                    this.FileField = value;
                    this.RaisePropertyChanged("File");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Jurisdiction {
            get {
                return this.JurisdictionField;
            }
            set {
                if ((object.ReferenceEquals(this.JurisdictionField, value) != true)) {
                    this.JurisdictionField = value;
                    this.RaisePropertyChanged("Jurisdiction");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ScriptID {
            get {
                return this.ScriptIDField;
            }
            set {
                if ((this.ScriptIDField.Equals(value) != true)) {
                    this.ScriptIDField = value;
                    this.RaisePropertyChanged("ScriptID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ScriptType {
            get {
                return this.ScriptTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ScriptTypeField, value) != true)) {
                    this.ScriptTypeField = value;
                    this.RaisePropertyChanged("ScriptType");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this._PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Form940StateReductionRate", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public class Form940StateReductionRate : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal ReductionRateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StateField;
        
        private System.ComponentModel.PropertyChangedEventHandler _PropertyChangedField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal ReductionRate {
            get {
                return this.ReductionRateField;
            }
            set {
                if ((this.ReductionRateField.Equals(value) != true)) {
                    this.ReductionRateField = value;
                    this.RaisePropertyChanged("ReductionRate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string State {
            get {
                return this.StateField;
            }
            set {
                if ((object.ReferenceEquals(this.StateField, value) != true)) {
                    this.StateField = value;
                    this.RaisePropertyChanged("State");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this._PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SubmissionFile", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public class SubmissionFile : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] FileBytesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FileNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FileTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SpecIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SubTypeField;
        
        private System.ComponentModel.PropertyChangedEventHandler _PropertyChangedField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] FileBytes {
            get {
                return this.FileBytesField;
            }
            set {
                if ((object.ReferenceEquals(this.FileBytesField, value) != true)) {
                    this.FileBytesField = value;
                    this.RaisePropertyChanged("FileBytes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FileName {
            get {
                return this.FileNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FileNameField, value) != true)) {
                    this.FileNameField = value;
                    this.RaisePropertyChanged("FileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FileType {
            get {
                return this.FileTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.FileTypeField, value) != true)) {
                    this.FileTypeField = value;
                    this.RaisePropertyChanged("FileType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SpecID {
            get {
                return this.SpecIDField;
            }
            set {
                if ((this.SpecIDField.Equals(value) != true)) {
                    this.SpecIDField = value;
                    this.RaisePropertyChanged("SpecID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SubType {
            get {
                return this.SubTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.SubTypeField, value) != true)) {
                    this.SubTypeField = value;
                    this.RaisePropertyChanged("SubType");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this._PropertyChangedField;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler2;
                do {
                    propertyChangedHandler2 = propertyChangedHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChangedHandler2, value)));
                    propertyChangedHandler = System.Threading.Interlocked.CompareExchange(ref this._PropertyChangedField, propertyChangedHandler3, propertyChangedHandler2);
                } 
                while ((propertyChangedHandler != propertyChangedHandler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this._PropertyChangedField;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
