#pragma warning disable 1591

namespace Syvetix.EFP.EFPCommon.EFPWebServiceSpace {
    [System.Runtime.Serialization.DataContractAttribute(Name="PaymentTrackingInfo", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class PaymentTrackingInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CurrentPaymentFrequencyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> EmailReminderLastSentUTCField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> EmailReminderLastSentWithDueDateUTCOfField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsDirtyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JurisdictionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LastEnabledByEmailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> LastEnabledDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> LastVerificationCheckUTCField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> LiabilityLastPaidWithAccountinfoIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> LiabilityPaidThroughField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LoginVerificationStatusField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<decimal> NextDueAmountField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> NextDueDateUTCField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> NextDueRecordedDateUTCField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PaymentTrackingIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TrackingStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;
        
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
        public string CurrentPaymentFrequency {
            get {
                return this.CurrentPaymentFrequencyField;
            }
            set {
                if ((object.ReferenceEquals(this.CurrentPaymentFrequencyField, value) != true)) {
                    this.CurrentPaymentFrequencyField = value;
                    this.RaisePropertyChanged("CurrentPaymentFrequency");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> EmailReminderLastSentUTC {
            get {
                return this.EmailReminderLastSentUTCField;
            }
            set {
                if ((this.EmailReminderLastSentUTCField.Equals(value) != true)) {
                    this.EmailReminderLastSentUTCField = value;
                    this.RaisePropertyChanged("EmailReminderLastSentUTC");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> EmailReminderLastSentWithDueDateUTCOf {
            get {
                return this.EmailReminderLastSentWithDueDateUTCOfField;
            }
            set {
                if ((this.EmailReminderLastSentWithDueDateUTCOfField.Equals(value) != true)) {
                    this.EmailReminderLastSentWithDueDateUTCOfField = value;
                    this.RaisePropertyChanged("EmailReminderLastSentWithDueDateUTCOf");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDirty {
            get {
                return this.IsDirtyField;
            }
            set {
                if ((this.IsDirtyField.Equals(value) != true)) {
                    this.IsDirtyField = value;
                    this.RaisePropertyChanged("IsDirty");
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
        public string LastEnabledByEmail {
            get {
                return this.LastEnabledByEmailField;
            }
            set {
                if ((object.ReferenceEquals(this.LastEnabledByEmailField, value) != true)) {
                    this.LastEnabledByEmailField = value;
                    this.RaisePropertyChanged("LastEnabledByEmail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LastEnabledDate {
            get {
                return this.LastEnabledDateField;
            }
            set {
                if ((this.LastEnabledDateField.Equals(value) != true)) {
                    this.LastEnabledDateField = value;
                    this.RaisePropertyChanged("LastEnabledDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LastVerificationCheckUTC {
            get {
                return this.LastVerificationCheckUTCField;
            }
            set {
                if ((this.LastVerificationCheckUTCField.Equals(value) != true)) {
                    this.LastVerificationCheckUTCField = value;
                    this.RaisePropertyChanged("LastVerificationCheckUTC");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> LiabilityLastPaidWithAccountinfoID {
            get {
                return this.LiabilityLastPaidWithAccountinfoIDField;
            }
            set {
                if ((this.LiabilityLastPaidWithAccountinfoIDField.Equals(value) != true)) {
                    this.LiabilityLastPaidWithAccountinfoIDField = value;
                    this.RaisePropertyChanged("LiabilityLastPaidWithAccountinfoID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LiabilityPaidThrough {
            get {
                return this.LiabilityPaidThroughField;
            }
            set {
                if ((this.LiabilityPaidThroughField.Equals(value) != true)) {
                    this.LiabilityPaidThroughField = value;
                    this.RaisePropertyChanged("LiabilityPaidThrough");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LoginVerificationStatus {
            get {
                return this.LoginVerificationStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.LoginVerificationStatusField, value) != true)) {
                    this.LoginVerificationStatusField = value;
                    this.RaisePropertyChanged("LoginVerificationStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<decimal> NextDueAmount {
            get {
                return this.NextDueAmountField;
            }
            set {
                if ((this.NextDueAmountField.Equals(value) != true)) {
                    this.NextDueAmountField = value;
                    this.RaisePropertyChanged("NextDueAmount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> NextDueDateUTC {
            get {
                return this.NextDueDateUTCField;
            }
            set {
                if ((this.NextDueDateUTCField.Equals(value) != true)) {
                    this.NextDueDateUTCField = value;
                    this.RaisePropertyChanged("NextDueDateUTC");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> NextDueRecordedDateUTC {
            get {
                return this.NextDueRecordedDateUTCField;
            }
            set {
                if ((this.NextDueRecordedDateUTCField.Equals(value) != true)) {
                    this.NextDueRecordedDateUTCField = value;
                    this.RaisePropertyChanged("NextDueRecordedDateUTC");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PaymentTrackingID {
            get {
                return this.PaymentTrackingIDField;
            }
            set {
                if ((this.PaymentTrackingIDField.Equals(value) != true)) {
                    this.PaymentTrackingIDField = value;
                    this.RaisePropertyChanged("PaymentTrackingID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TrackingStatus {
            get {
                return this.TrackingStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.TrackingStatusField, value) != true)) {
                    this.TrackingStatusField = value;
                    this.RaisePropertyChanged("TrackingStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.Runtime.Serialization.DataContractAttribute(Name="TypeJur", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TypeJur : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClassificationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JurisdictionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;
        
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
        public string Classification {
            get {
                return this.ClassificationField;
            }
            set {
                if ((object.ReferenceEquals(this.ClassificationField, value) != true)) {
                    this.ClassificationField = value;
                    this.RaisePropertyChanged("Classification");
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
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.Runtime.Serialization.DataContractAttribute(Name="TypeJurAndMore", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class TypeJurAndMore : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClassificationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FilingOnlyNeededIfPaymentFrequencyIsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JurisdictionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PaymentFrequencyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeField;
        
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
        public string Classification {
            get {
                return this.ClassificationField;
            }
            set {
                if ((object.ReferenceEquals(this.ClassificationField, value) != true)) {
                    this.ClassificationField = value;
                    this.RaisePropertyChanged("Classification");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FilingOnlyNeededIfPaymentFrequencyIs {
            get {
                return this.FilingOnlyNeededIfPaymentFrequencyIsField;
            }
            set {
                if ((object.ReferenceEquals(this.FilingOnlyNeededIfPaymentFrequencyIsField, value) != true)) {
                    this.FilingOnlyNeededIfPaymentFrequencyIsField = value;
                    this.RaisePropertyChanged("FilingOnlyNeededIfPaymentFrequencyIs");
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
        public string PaymentFrequency {
            get {
                return this.PaymentFrequencyField;
            }
            set {
                if ((object.ReferenceEquals(this.PaymentFrequencyField, value) != true)) {
                    this.PaymentFrequencyField = value;
                    this.RaisePropertyChanged("PaymentFrequency");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AccountType", Namespace="http://schemas.datacontract.org/2004/07/Syvetix.EFP.WebService")]
    public enum AccountType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreditCard = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BankAccount = 1,
    }
}

namespace Syvetix.EFP {
    // Blocking (which EFPCore blocks on), BuildError (fatal to 012's build) and Error (fatal to
    // 013's) are one severity, so that all three agree on which errors stop a filing.
    public enum EFPErrorSeverity
    {
        Error, 
        Warning, 
        Log,
        Blocking = Error,
        BuildError = Error,
        Blocker = Error,
        Stopper = Error,
        ERROR = Error,
        Serious = Error,
        NonBlocking = Warning,
        Cautionary = Warning,
        Medium = Warning,
        Informational = Log
    }

    public enum EFPErrorType
    {
        Spec, 
        Script, 
        Data, 
        Validation, 
        Other,
        ProductionError,
        FrameworkError,
        Error,
        Warning,
        UnknownTotal,
        Standard,
        ZeroLiability,
        BusinessRule,
        CannotSubmit,
        VALIDATION_FILE,
        General,
        ValidationError = Validation
    }

    public enum TotalClassification
    {
        CompanyTotal, 
        OverallTotal,
        CompanySpecific = CompanyTotal,
        Overall = OverallTotal
    }
    
    public enum TotalType
    {
        Total_Employees, 
        Quarterly_Suta_Wages, 
        Quarterly_Suta_Excess_Wages, 
        Quarterly_Suta_Taxable_Wages, 
        Quarterly_Suta_Payments_Made, 
        Quarterly_Suta_Tax_Liability, 
        Unemployment_Tax_Rate, 
        Weeks_Worked, 
        Hours_Worked, 
        Worked_On_12th_1, 
        Worked_On_12th_2, 
        Worked_On_12th_3, 
        Out_Of_State_Wages, 
        Out_Of_State_Taxable_Wages, 
        Monthly_Suta_Wages, 
        Monthly_Suta_Excess_Wages, 
        Monthly_Suta_Taxable_Wages, 
        Monthly_Suta_Payments_Made, 
        Monthly_Suta_Tax_Liability, 
        Annual_Suta_Wages, 
        Annual_Suta_Excess_Wages, 
        Annual_Suta_Taxable_Wages, 
        Annual_Suta_Payments_Made, 
        Annual_Suta_Tax_Liability, 
        Employee_Suta_Liability, 
        Employer_Suta_Liability, 
        Penalty_Liability, 
        Interest_Liability, 
        Previous_Underpayment_Liability, 
        Credit, 
        Quarterly_State_Wages, 
        Quarterly_State_Tax_Withheld, 
        Annual_State_Wages, 
        Annual_State_Tax_Withheld, 
        Quarterly_State_Advance_EIC, 
        Annual_State_Advance_EIC, 
        Monthly_Local_Wages, 
        Monthly_Local_Tax_Withheld, 
        Quarterly_Local_Wages, 
        Quarterly_Local_Tax_Withheld, 
        Annual_Local_Wages, 
        Annual_Local_Tax_Withheld, 
        Total_941_Wages, 
        Total_941_Income_Tax_Withheld, 
        Social_Security_Wages, 
        Social_Security_Tips, 
        Medicare_Wages, 
        Medicare_Wages_Subject_to_Additional_Tax, 
        Month_1_Liability, 
        Month_2_Liability, 
        Month_3_Liability, 
        Cobra_Payments, 
        Cobra_Recipients, 
        Quarterly_Diability_Wages, 
        Quarterly_Disability_Withheld, 
        Quarterly_Workers_Compensation_Wages, 
        Quarterly_Workers_Compensation_Insurance, 
        Quarterly_Family_Leave_Wages, 
        Quarterly_Family_Leave_Insurance, 
        Quarterly_Other_Wages, 
        Quarterly_Local_Payments_Made, 
        Quarterly_State_Payments_Made,
        Monthly_State_Payments_Made,
        Annual_State_Payments_Made,
        Total_Payments,
        Exempt_Payments,
        Payments_Over_Wage_Limit,
        Taxable_Futa_Wages, 
        Adjustments_To_Futa_Tax,
        Quarter_1_Futa_Tax_Liability,
        Quarter_2_Futa_Tax_Liability,
        Quarter_3_Futa_Tax_Liability,
        Quarter_4_Futa_Tax_Liability,
        Total_Futa_Tax_Liability,
        Total_FutaDeposits, 
        Balance_Due, 
        Overpayment, 
        Total_940_Futa_Tax_Before_Adjustment, 
        Total_940_Futa_Tax_After_Adjustment, 
        Total_940_State_Credit_Reductions_Wages, 
        Total_940_State_Credit_Reductions, 
        Federal_Wages, 
        Social_Security_Tax_Withheld, 
        Medicare_Tax_Withheld, 
        Advanced_Earned_Income_Credit, 
        Dependent_Care_Benefits, 
        Deferred_Comp_401k, 
        Deferred_Comp_403b, 
        Deferred_Comp_408k, 
        Deferred_Comp_457b, 
        Deferred_Comp_501c, 
        Non_Qualified_Plan_457, 
        Health_Savings_Account, 
        Non_Qualified_Plan_Not_457, 
        Non_Taxable_Combat_Pay, 
        Employee_Group_Life_Over_50000, 
        Nonstatutory_Stock_Options, 
        Deferrals_Under_Section_409a, 
        Designated_Roth_401k, 
        Designated_Roth_403b, 
        Employer_Sponsored_Health_Coverage, 
        Designated_Roth_457b, 
        Statutory_Employees, 
        Retirement_Plan_Employees, 
        Third_Party_Sick_Pay_Employees, 
        Allocated_Tips, 
        Uncollected_Employee_Tax_On_Tips, 
        Medical_Savings_Account, 
        Simple_Retirement_Account, 
        Qualified_Adoption_Expenses, 
        Uncollected_Social_Security, 
        Uncollected_Medicare, 
        Income_Under_Plan_409a, 
        Hire_Exempt_Wages, 
        Puerto_Rico_Wages, 
        Puerto_Rico_Commissions, 
        Puerto_Rico_Allowances, 
        Puerto_Rico_Tips, 
        Puerto_Rico_Income, 
        Puerto_Rico_Tax_Withheld, 
        Puerto_Rico_Retirement_Fund_Contributions, 
        VI_Guam_Other_Wages, 
        VI_Guam_Other_Tax_Withheld, 
        Total_T4s, 
        Employment_Income, 
        Canada_Pension_Plan_Contributions, 
        Employment_Insurance_Premiums, 
        Registered_Pension_Plan_Contributions, 
        Income_Tax_Deducted, 
        Pension_Adjustment, 
        Employer_Canada_Pension_Plan_Contributions, 
        Employer_Employment_Insurance_Premiums, 
        Total_T4As, 
        Pension_Or_Superannuation, 
        Lump_Sum_Payments, 
        Self_Employed_Commissions, 
        Patronage_Allocations, 
        Pension_Plan_Contributions, 
        Annuities, 
        RESP_Accumulated_Income_Payments, 
        RESP_Educational_Assistance_Payments, 
        Fees_For_Services, 
        Other_Information_Amounts, 
        Total_T5s, 
        Interest_From_Canadian_Sources, 
        Actual_Amount_Of_Dividends_Other_Than_Eligible_Dividends, 
        Actual_Amount_Of_Eligible_Dividends, 
        Taxable_Amount_Of_Eligible_Dividends, 
        Dividend_Tax_Credit_For_Eligible_Dividends, 
        Taxable_Amount_Of_Dividends_Other_Than_Eligible_Dividends, 
        Dividend_Tax_Credit_For_Dividends_Other_Than_Eligible_Dividends, 
        Income_From_Canadian_Sources, 
        Foreign_Income, 
        Royalties_From_Canadian_Sources, 
        Capital_Gains_Dividends, 
        Accrued_Income_Annuities, 
        Amount_Eligible_For_Resource_Allowance_Deduction, 
        Total_RL1s, 
        Federal_Income_Tax_Withheld, 
        Foreign_Tax_Paid, 
        State_Income, 
        State_Tax_Withheld, 
        Local_Income, 
        Local_Tax_Withheld, 
        Investment_Expenses, 
        Total_Vendors, 
        Total_1099s, 
        Total_1098s, 
        Total_1042s, 
        Total_8027s, 
        Total_W2Gs, 
        Rents, 
        Royalties, 
        Other_Income, 
        Fishing_Boat_Proceeds, 
        Medical_And_Health_Care_Payments, 
        Non_Employee_Compensation, 
        Substitute_Payments_In_Lieu_Of_Dividends, 
        Crop_Insurance_Proceeds, 
        Excess_Golden_Parachute_Payments, 
        Gross_Proceeds_Paid_To_Attorney, 
        Section_409A_Deferrals, 
        Section_409A_Income, 
        Ordinary_Dividends, 
        Qualified_Dividends, 
        Capital_Gain_Distribution, 
        Unrecaptured_Section_1250_Gain, 
        Section_1202_Gain, 
        Collectibles_Gain, 
        Nondividend_Distributions, 
        Cash_Liquidation_Distributions, 
        Exempt_Interest_Dividends, 
        Specified_Private_Activity_Bond_Interest_Dividends, 
        Interest_Income, 
        Interest_On_Bonds, 
        Tax_Exempt_Interest, 
        Specified_Private_Bond_Interest, 
        Gross_Winnings, 
        Winnings_From_Identical_Wagers, 
        Gross_Distribution, 
        Taxable_Amount, 
        Capital_Gain, 
        Employee_Contributions, 
        Net_Unrealized_Appreciation, 
        Other, 
        Total_Employee_Contributions, 
        Traditional_Distribution_Or_Conversion, 
        Amount_Allocable_To_IRR, 
        State_Distribution, 
        Local_Distribution, 
        Stocks_Bonds, 
        Bartering, 
        Wash_Sale_Loss_Disallowed, 
        Realized_Profit, 
        Unrealized_Profit_Previous_Year, 
        Unrealized_Profit_Current_Year, 
        Aggregate_Profit, 
        Cost_Or_Other_Basis, 
        Gross_Proceeds, 
        Buyers_Part_Of_Real_Estate_Tax, 
        Gross_Merchant_Payments, 
        January_Gross_Payments, 
        February_Gross_Payments, 
        March_Gross_Payments, 
        April_Gross_Payments, 
        May_Gross_Payments, 
        June_Gross_Payments, 
        July_Gross_Payments, 
        August_Gross_Payments, 
        September_Gross_Payments, 
        October_Gross_Payments, 
        November_Gross_Payments, 
        December_Gross_Payments, 
        Patronage_Dividends, 
        Non_Patronage_Dividends, 
        Per_Unit_Retain_Allocations, 
        Redemption_Of_Nonqualified_Notices, 
        Domestic_Production_Activities_Deduction, 
        Investment_Credit, 
        Work_Opportunity_Credit, 
        Patrons_AMT_Adjustment, 
        Other_Credits_And_Deductions, 
        Original_IssueDiscount_Current_Year, 
        Other_Periodic_Interest, 
        Early_Withdrawal_Penalty, 
        Original_Issue_Discount, 
        Gross_Proceeds_From_Sales, 
        Value_Of_Goods_And_Service_Provided, 
        Student_Loan_Interest, 
        Amounts_Billed_For_Qualified_Tuition_And_Expenses, 
        Adjustments_Made_For_Prior_Year, 
        Scholarships_Or_Grants, 
        Adjustments_To_Scholarships_Or_Grants_For_Prior_Year, 
        Reimbursements_Of_Qualified_Tuition_From_Insurance, 
        Non_Cash_Liquidation_Distributions, 
        Payments_Received_For_Qualified_Tuition, 
        Gross_Income, 
        Net_Income, 
        Withholding_By_Other_Agents, 
        Total_Withholding_Credit, 
        Amount_Repaid, 
        Amount941IncomeTaxWithheld, 
        Amount941Wages, 
        AmountActualDividends_5T5s, 
        AmountAdditionalMedicareWages, 
        AmountAllocatedTips, 
        AmountAnnuities_8T4As, 
        AmountCPPContributions_10T4s, 
        AmountCanadaIncomeTax_10T4s, 
        AmountCanadianInterest_5T5s, 
        AmountCapitalGainsDividends_5T5s, 
        AmountCobraPaymentRecipients, 
        AmountCobraPayments, 
        AmountDividendTaxCredit_5T5s, 
        AmountEIPremiums_10T4s, 
        AmountEligibleActualDividends_5T5s, 
        AmountEligibleDividendTaxCredit_5T5s, 
        AmountEligibleTaxableDividends_5T5s, 
        AmountEmployerCPPContributions_10T4s, 
        AmountEmployerEIPremiums_10T4s, 
        AmountEmploymentIncome_10T4s, 
        AmountFederalIncomeTaxWithheld, 
        AmountFederalWages, 
        AmountFeesForServices_8T4As, 
        AmountForeignGrossInome, 
        AmountForeignNetIncome, 
        AmountForeignStateTaxWithheld, 
        AmountGrossProceedsFromSales, 
        AmountGrossWinnings, 
        AmountLumpSumPayments_8T4As, 
        AmountMedicareTaxWithheld, 
        AmountMedicareWages, 
        AmountMonth1Liability, 
        AmountMonth2Liability, 
        AmountMonth3Liability, 
        AmountPensionAdjustment_10T4s, 
        AmountPensionOrSuperannuation_8T4As, 
        AmountRPPContributions_10T4s, 
        AmountSelfEmployedCommissions_8T4As, 
        AmountSocialSecurityTaxWithheld, 
        AmountSocialSecurityTips, 
        AmountSocialSecurityWages, 
        AmountStudentLoanInterest, 
        AmountTaxableDividends_5T5s, 
        AmountValueOfCashContributions, 
        AmountWinningsFromIndenticalWagers, 
        AnnualSutaExcessWages, 
        AnnualSutaTaxableWages, 
        AnnualSutaWages, 
        Credits, 
        CropInsuranceProceeds, 
        EmployeeContribution, 
        EmployeeCount, 
        Empty_158, 
        Empty_159, 
        Empty_161, 
        Empty_163, 
        Empty_164, 
        Empty_165, 
        Empty_166, 
        Empty_183, 
        Empty_184, 
        Empty_185, 
        Empty_186, 
        Empty_187, 
        Empty_188, 
        Empty_189, 
        Empty_190, 
        Empty_191, 
        Empty_192, 
        Empty_199, 
        Empty_200, 
        Empty_201, 
        Empty_202, 
        Empty_203, 
        Empty_204, 
        Empty_207, 
        Empty_208, 
        Empty_209, 
        Empty_210, 
        Empty_211, 
        Empty_212, 
        Empty_213, 
        Empty_214, 
        Empty_215, 
        Empty_216, 
        Empty_217, 
        Empty_218, 
        Empty_219, 
        Empty_220, 
        Empty_221, 
        Empty_222, 
        Empty_223, 
        Empty_224, 
        Empty_225, 
        Empty_226, 
        Empty_227, 
        Empty_228, 
        Empty_229, 
        Empty_230, 
        Empty_231, 
        Empty_232, 
        Empty_233, 
        Empty_234, 
        Empty_235, 
        Empty_236, 
        Empty_237, 
        Empty_238, 
        Empty_239, 
        Empty_240, 
        Empty_241, 
        Empty_242, 
        Empty_243, 
        Empty_244, 
        Empty_245, 
        Empty_249, 
        Empty_250, 
        Empty_251, 
        Empty_252, 
        Empty_253, 
        Empty_254, 
        Empty_255, 
        Empty_64, 
        Empty_65, 
        Empty_66, 
        Empty_67, 
        Empty_68, 
        Empty_69, 
        Empty_70, 
        Empty_71, 
        Empty_72, 
        Empty_73, 
        Empty_74, 
        Empty_75, 
        Empty_76, 
        Establishment, 
        ExcessGoldenParachutePayments, 
        ExcessWages, 
        Federal, 
        FishingBoatProceeds, 
        GrossProceedsPaidToAttorney, 
        GrossWages, 
        HoursWorked, 
        InfoAmountT4A28_8T4As, 
        InfoAmountT4A30_8T4As, 
        InfoAmountT4A32_8T4As, 
        InfoAmountT4A40_8T4As, 
        InfoAmountT4A42_8T4As, 
        InfoAmountT514_5T5s, 
        InfoAmountT515_5T5s, 
        InfoAmountT516_5T5s, 
        InfoAmountT517_5T5s, 
        InfoAmountT519_5T5s, 
        InfoAmountT520_5T5s, 
        Interest, 
        JurisdictionExcessWages, 
        JurisdictionTransmitterGroup, 
        JurisdictionTransmitterGroupNY, 
        MaritalStatusCount, 
        MedicalAndHealthCarePayments, 
        Month1, 
        Month2, 
        Month3, 
        MonthlyQuarterlyForLocal, 
        NetTaxDue, 
        NonEmployeeCompensation, 
        NotSelectable, 
        OtherIncome, 
        Penalty, 
        PreviousUnderpayment, 
        PreviousUnderpayments, 
        Quarterly, 
        QuarterlyState, 
        QuarterlyStateFilerBranch, 
        QuarterlyStateTaxable, 
        SUTATax, 
        SUTATaxRate, 
        Section409ADeferrals, 
        Section409AIncome, 
        StateWagesEmployees, 
        StateWagesEmployeesExcess, 
        StateWagesEmployeesTaxable, 
        SubstitutePaymentsInLieuOfDividends, 
        SutaTax, 
        SutaTaxRate, 
        TOTAL_GENERALLY_REQUIRED_BY_STATE, 
        TaxableWages, 
        Total1042ss, 
        Total1098s, 
        TotalAmountDue, 
        TotalAnnualTaxLiability, 
        TotalCanadian_10T4s, 
        TotalCanadian_5T5s, 
        TotalCanadian_8T4As, 
        TotalEmployees, 
        TotalFederalEmployees, 
        TotalVendors, 
        TotalW2Gs, 
        Transmitter, 
        TransmitterState, 
        Undefined, 
        WeeksWorked, 
        WithholdingPrepayments, 
        WithholdingTax, 
        WithholdingWages, 
        WorkedOn12th1, 
        WorkedOn12th2, 
        WorkedOn12th3, 
        YearlyFedStateJurisdictionFilerBranch, 
        YearlyFederal, 
        YearlyFederalJurisdiction, 
        YearlyFederalPG, 
        YearlyFederalTransmitter, 
        YearlyFederalUnemployment, 
        YearlyJurisdictionTransmitterGroup, 
        YearlyJurisdictionTransmitterGroupNY, 
        YearlyStateJuristictionFilerBranch, 
        YearlyStateStateEINUnemployment, 
        YearlyTransmitter, 
        YearlyTransmitterGroupNYStateNumber, 
        YearlyTransmitterGroupNotNY
    }
}
