namespace Syvetix.StandAloneFiler.com.syvetix.www2 {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PeldaRelSoap", Namespace="http://www.payrollvendor.example/webservices/taxservice/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SpecField))]
    public partial class PeldaRel : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private static void UpdateHandler<T>(ref T field, T value, bool add) where T : class {
            T current = field;
            T previous;
            do {
                previous = current;
                Delegate updated = add
                    ? Delegate.Combine((Delegate)(object)previous, (Delegate)(object)value)
                    : Delegate.Remove((Delegate)(object)previous, (Delegate)(object)value);
                current = System.Threading.Interlocked.CompareExchange(ref field, (T)(object)updated, previous);
            } while ((object)current != (object)previous);
        }
        
        public event GetWSGarnishmentRegistrationInfoCompletedEventHandler GetWSGarnishmentRegistrationInfoCompleted {
            add { UpdateHandler(ref getWSGarnishmentRegistrationInfoCompleted, value, true); }
            remove { UpdateHandler(ref getWSGarnishmentRegistrationInfoCompleted, value, false); }
        }
        
        public event GetWSGarnishmentRegistrationInfo2CompletedEventHandler GetWSGarnishmentRegistrationInfo2Completed {
            add { UpdateHandler(ref getWSGarnishmentRegistrationInfo2Completed, value, true); }
            remove { UpdateHandler(ref getWSGarnishmentRegistrationInfo2Completed, value, false); }
        }
        
        public event GetGarnishmentRulesCompletedEventHandler GetGarnishmentRulesCompleted {
            add { UpdateHandler(ref getGarnishmentRulesCompleted, value, true); }
            remove { UpdateHandler(ref getGarnishmentRulesCompleted, value, false); }
        }
        
        public event GetGarnishmentFeeRulesCompletedEventHandler GetGarnishmentFeeRulesCompleted {
            add { UpdateHandler(ref getGarnishmentFeeRulesCompleted, value, true); }
            remove { UpdateHandler(ref getGarnishmentFeeRulesCompleted, value, false); }
        }
        
        public event GetGarnishmentFeeRules2CompletedEventHandler GetGarnishmentFeeRules2Completed {
            add { UpdateHandler(ref getGarnishmentFeeRules2Completed, value, true); }
            remove { UpdateHandler(ref getGarnishmentFeeRules2Completed, value, false); }
        }
        
        public event GetDailyFreqCompletedEventHandler GetDailyFreqCompleted {
            add { UpdateHandler(ref getDailyFreqCompleted, value, true); }
            remove { UpdateHandler(ref getDailyFreqCompleted, value, false); }
        }
        
        public event GarnishmentSetup2CompletedEventHandler GarnishmentSetup2Completed {
            add { UpdateHandler(ref garnishmentSetup2Completed, value, true); }
            remove { UpdateHandler(ref garnishmentSetup2Completed, value, false); }
        }
        
        public event GarnishmentSetupCompletedEventHandler GarnishmentSetupCompleted {
            add { UpdateHandler(ref garnishmentSetupCompleted, value, true); }
            remove { UpdateHandler(ref garnishmentSetupCompleted, value, false); }
        }
        
        public event SetGarnishmentsCompletedEventHandler SetGarnishmentsCompleted {
            add { UpdateHandler(ref setGarnishmentsCompleted, value, true); }
            remove { UpdateHandler(ref setGarnishmentsCompleted, value, false); }
        }
        
        public event SetGarnishmentFeesCompletedEventHandler SetGarnishmentFeesCompleted {
            add { UpdateHandler(ref setGarnishmentFeesCompleted, value, true); }
            remove { UpdateHandler(ref setGarnishmentFeesCompleted, value, false); }
        }
        
        public event GetSDUInfoCompletedEventHandler GetSDUInfoCompleted {
            add { UpdateHandler(ref getSDUInfoCompleted, value, true); }
            remove { UpdateHandler(ref getSDUInfoCompleted, value, false); }
        }
        
        public event GetAllSDUInfoCompletedEventHandler GetAllSDUInfoCompleted {
            add { UpdateHandler(ref getAllSDUInfoCompleted, value, true); }
            remove { UpdateHandler(ref getAllSDUInfoCompleted, value, false); }
        }
        
        public event GetGarTableDescriptionsCompletedEventHandler GetGarTableDescriptionsCompleted {
            add { UpdateHandler(ref getGarTableDescriptionsCompleted, value, true); }
            remove { UpdateHandler(ref getGarTableDescriptionsCompleted, value, false); }
        }
        
        public event GetWSSolHistRegistrationInfoCompletedEventHandler GetWSSolHistRegistrationInfoCompleted {
            add { UpdateHandler(ref getWSSolHistRegistrationInfoCompleted, value, true); }
            remove { UpdateHandler(ref getWSSolHistRegistrationInfoCompleted, value, false); }
        }
        
        public event GetAllPSDJurisdictionsCompletedEventHandler GetAllPSDJurisdictionsCompleted {
            add { UpdateHandler(ref getAllPSDJurisdictionsCompleted, value, true); }
            remove { UpdateHandler(ref getAllPSDJurisdictionsCompleted, value, false); }
        }
        
        public event OfferLTInfoCompletedEventHandler OfferLTInfoCompleted {
            add { UpdateHandler(ref offerLTInfoCompleted, value, true); }
            remove { UpdateHandler(ref offerLTInfoCompleted, value, false); }
        }
        
        public event ReportLTInfoCompletedEventHandler ReportLTInfoCompleted {
            add { UpdateHandler(ref reportLTInfoCompleted, value, true); }
            remove { UpdateHandler(ref reportLTInfoCompleted, value, false); }
        }
        
        public event GetPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompletedEventHandler GetPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompleted {
            add { UpdateHandler(ref getPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompleted, value, true); }
            remove { UpdateHandler(ref getPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompleted, value, false); }
        }
        
        public event GetAllPaAct32GSLocalTaxCodeMappingsCompletedEventHandler GetAllPaAct32GSLocalTaxCodeMappingsCompleted {
            add { UpdateHandler(ref getAllPaAct32GSLocalTaxCodeMappingsCompleted, value, true); }
            remove { UpdateHandler(ref getAllPaAct32GSLocalTaxCodeMappingsCompleted, value, false); }
        }
        
        public event GetAllBriefLocalCodes3CompletedEventHandler GetAllBriefLocalCodes3Completed {
            add { UpdateHandler(ref getAllBriefLocalCodes3Completed, value, true); }
            remove { UpdateHandler(ref getAllBriefLocalCodes3Completed, value, false); }
        }
        
        public event GetAllBriefLocalCodes2CompletedEventHandler GetAllBriefLocalCodes2Completed {
            add { UpdateHandler(ref getAllBriefLocalCodes2Completed, value, true); }
            remove { UpdateHandler(ref getAllBriefLocalCodes2Completed, value, false); }
        }
        
        public event GetCorrectPAEITFromPSDSCompletedEventHandler GetCorrectPAEITFromPSDSCompleted {
            add { UpdateHandler(ref getCorrectPAEITFromPSDSCompleted, value, true); }
            remove { UpdateHandler(ref getCorrectPAEITFromPSDSCompleted, value, false); }
        }
        
        public event GetAllBriefLocalCodesCompletedEventHandler GetAllBriefLocalCodesCompleted {
            add { UpdateHandler(ref getAllBriefLocalCodesCompleted, value, true); }
            remove { UpdateHandler(ref getAllBriefLocalCodesCompleted, value, false); }
        }
        
        public event AllowGSLBetaRegistrationCompletedEventHandler AllowGSLBetaRegistrationCompleted {
            add { UpdateHandler(ref allowGSLBetaRegistrationCompleted, value, true); }
            remove { UpdateHandler(ref allowGSLBetaRegistrationCompleted, value, false); }
        }
        
        public event GetGSLocalTaxCodesChangedSinceCompletedEventHandler GetGSLocalTaxCodesChangedSinceCompleted {
            add { UpdateHandler(ref getGSLocalTaxCodesChangedSinceCompleted, value, true); }
            remove { UpdateHandler(ref getGSLocalTaxCodesChangedSinceCompleted, value, false); }
        }
    }
}
