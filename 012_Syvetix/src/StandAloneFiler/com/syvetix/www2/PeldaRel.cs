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
            add { UpdateHandler(ref ck, value, true); }
            remove { UpdateHandler(ref ck, value, false); }
        }
        
        public event GetWSGarnishmentRegistrationInfo2CompletedEventHandler GetWSGarnishmentRegistrationInfo2Completed {
            add { UpdateHandler(ref cl, value, true); }
            remove { UpdateHandler(ref cl, value, false); }
        }
        
        public event GetGarnishmentRulesCompletedEventHandler GetGarnishmentRulesCompleted {
            add { UpdateHandler(ref cm, value, true); }
            remove { UpdateHandler(ref cm, value, false); }
        }
        
        public event GetGarnishmentFeeRulesCompletedEventHandler GetGarnishmentFeeRulesCompleted {
            add { UpdateHandler(ref cn, value, true); }
            remove { UpdateHandler(ref cn, value, false); }
        }
        
        public event GetGarnishmentFeeRules2CompletedEventHandler GetGarnishmentFeeRules2Completed {
            add { UpdateHandler(ref co, value, true); }
            remove { UpdateHandler(ref co, value, false); }
        }
        
        public event GetDailyFreqCompletedEventHandler GetDailyFreqCompleted {
            add { UpdateHandler(ref cp, value, true); }
            remove { UpdateHandler(ref cp, value, false); }
        }
        
        public event GarnishmentSetup2CompletedEventHandler GarnishmentSetup2Completed {
            add { UpdateHandler(ref cq, value, true); }
            remove { UpdateHandler(ref cq, value, false); }
        }
        
        public event GarnishmentSetupCompletedEventHandler GarnishmentSetupCompleted {
            add { UpdateHandler(ref cr, value, true); }
            remove { UpdateHandler(ref cr, value, false); }
        }
        
        public event SetGarnishmentsCompletedEventHandler SetGarnishmentsCompleted {
            add { UpdateHandler(ref cs, value, true); }
            remove { UpdateHandler(ref cs, value, false); }
        }
        
        public event SetGarnishmentFeesCompletedEventHandler SetGarnishmentFeesCompleted {
            add { UpdateHandler(ref ct, value, true); }
            remove { UpdateHandler(ref ct, value, false); }
        }
        
        public event GetSDUInfoCompletedEventHandler GetSDUInfoCompleted {
            add { UpdateHandler(ref cu, value, true); }
            remove { UpdateHandler(ref cu, value, false); }
        }
        
        public event GetAllSDUInfoCompletedEventHandler GetAllSDUInfoCompleted {
            add { UpdateHandler(ref cv, value, true); }
            remove { UpdateHandler(ref cv, value, false); }
        }
        
        public event GetGarTableDescriptionsCompletedEventHandler GetGarTableDescriptionsCompleted {
            add { UpdateHandler(ref cw, value, true); }
            remove { UpdateHandler(ref cw, value, false); }
        }
        
        public event GetWSSolHistRegistrationInfoCompletedEventHandler GetWSSolHistRegistrationInfoCompleted {
            add { UpdateHandler(ref cx, value, true); }
            remove { UpdateHandler(ref cx, value, false); }
        }
        
        public event GetAllPSDJurisdictionsCompletedEventHandler GetAllPSDJurisdictionsCompleted {
            add { UpdateHandler(ref cy, value, true); }
            remove { UpdateHandler(ref cy, value, false); }
        }
        
        public event OfferLTInfoCompletedEventHandler OfferLTInfoCompleted {
            add { UpdateHandler(ref cz, value, true); }
            remove { UpdateHandler(ref cz, value, false); }
        }
        
        public event ReportLTInfoCompletedEventHandler ReportLTInfoCompleted {
            add { UpdateHandler(ref da, value, true); }
            remove { UpdateHandler(ref da, value, false); }
        }
        
        public event GetPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompletedEventHandler GetPaAct32GSLocalTaxCodeMappingsThatRequireAccountNumbersCompleted {
            add { UpdateHandler(ref db, value, true); }
            remove { UpdateHandler(ref db, value, false); }
        }
        
        public event GetAllPaAct32GSLocalTaxCodeMappingsCompletedEventHandler GetAllPaAct32GSLocalTaxCodeMappingsCompleted {
            add { UpdateHandler(ref dc, value, true); }
            remove { UpdateHandler(ref dc, value, false); }
        }
        
        public event GetAllBriefLocalCodes3CompletedEventHandler GetAllBriefLocalCodes3Completed {
            add { UpdateHandler(ref dd, value, true); }
            remove { UpdateHandler(ref dd, value, false); }
        }
        
        public event GetAllBriefLocalCodes2CompletedEventHandler GetAllBriefLocalCodes2Completed {
            add { UpdateHandler(ref de, value, true); }
            remove { UpdateHandler(ref de, value, false); }
        }
        
        public event GetCorrectPAEITFromPSDSCompletedEventHandler GetCorrectPAEITFromPSDSCompleted {
            add { UpdateHandler(ref df, value, true); }
            remove { UpdateHandler(ref df, value, false); }
        }
        
        public event GetAllBriefLocalCodesCompletedEventHandler GetAllBriefLocalCodesCompleted {
            add { UpdateHandler(ref dg, value, true); }
            remove { UpdateHandler(ref dg, value, false); }
        }
        
        public event AllowGSLBetaRegistrationCompletedEventHandler AllowGSLBetaRegistrationCompleted {
            add { UpdateHandler(ref dh, value, true); }
            remove { UpdateHandler(ref dh, value, false); }
        }
        
        public event GetGSLocalTaxCodesChangedSinceCompletedEventHandler GetGSLocalTaxCodesChangedSinceCompleted {
            add { UpdateHandler(ref di, value, true); }
            remove { UpdateHandler(ref di, value, false); }
        }
    }
}
