namespace ServerManager.Lib.CDYNEWS {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sms2.cdyne.com")]
    public enum SMSErrors {
        
        NoError,
        
        STOPfromPhoneNumber,
        
        LicenseKeyInvalid,
        
        PhoneNumberInvalid,
        
        MessageInvalid,
        
        ScheduledDateTimeIsNotUTC,
        
        InvalidAssignedDID,
        
        NotFound,
        
        InternalError,
        
        ContactCdyneAccountSuspended,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void SimpleSMSsendCompletedEventHandler(object sender, SimpleSMSsendCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void SimpleSMSsendWithPostbackCompletedEventHandler(object sender, SimpleSMSsendWithPostbackCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void AdvancedSMSsendCompletedEventHandler(object sender, AdvancedSMSsendCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void GetMessageStatusCompletedEventHandler(object sender, GetMessageStatusCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void GetMessageStatusByReferenceIDCompletedEventHandler(object sender, GetMessageStatusByReferenceIDCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void GetUnreadIncomingMessagesCompletedEventHandler(object sender, GetUnreadIncomingMessagesCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void CancelMessageCompletedEventHandler(object sender, CancelMessageCompletedEventArgs e);
    
    // The rest of the generated proxy of the CDYNE SMS web service: the client (SimpleSMSsend, the
    // one call the SMS action makes), its response and the completed-event arguments that the
    // delegates above name. The address is the web-service setting seltania_CDYNE_sms.
    [System.Web.Services.WebServiceBindingAttribute(Name="sms2SOAPbasicHttpBinding", Namespace="http://sms2.cdyne.com")]
    public partial class sms2SOAPbasicHttpBinding : SoapHttpClientProtocol {
        
        public sms2SOAPbasicHttpBinding() {
            this.Url = global::ServerManager.Lib.Properties.Settings.Default.seltania_CDYNE_sms;
        }
        
        [SoapDocumentMethodAttribute("http://sms2.cdyne.com/SimpleSMSsend", RequestNamespace="http://sms2.cdyne.com", ResponseNamespace="http://sms2.cdyne.com", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public SMSResponse SimpleSMSsend(string PhoneNumber, string Message, string LicenseKey) {
            object[] results = this.Invoke("SimpleSMSsend", new object[] {PhoneNumber, Message, LicenseKey});
            return ((SMSResponse)(results[0]));
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://sms2.cdyne.com")]
    public partial class SMSResponse {
        
        public bool Queued;
        
        public SMSErrors SMSError;
    }
    
    public partial class SimpleSMSsendCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SimpleSMSsendCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public SMSResponse Result { get { this.RaiseExceptionIfNecessary(); return ((SMSResponse)(this.results[0])); } }
    }
    
    public partial class SimpleSMSsendWithPostbackCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal SimpleSMSsendWithPostbackCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public SMSResponse Result { get { this.RaiseExceptionIfNecessary(); return ((SMSResponse)(this.results[0])); } }
    }
    
    public partial class AdvancedSMSsendCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal AdvancedSMSsendCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public SMSResponse[] Result { get { this.RaiseExceptionIfNecessary(); return ((SMSResponse[])(this.results[0])); } }
    }
    
    public partial class GetMessageStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetMessageStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public SMSResponse Result { get { this.RaiseExceptionIfNecessary(); return ((SMSResponse)(this.results[0])); } }
    }
    
    public partial class GetMessageStatusByReferenceIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetMessageStatusByReferenceIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public SMSResponse[] Result { get { this.RaiseExceptionIfNecessary(); return ((SMSResponse[])(this.results[0])); } }
    }
    
    public partial class GetUnreadIncomingMessagesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal GetUnreadIncomingMessagesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public object Result { get { this.RaiseExceptionIfNecessary(); return this.results[0]; } }
    }
    
    public partial class CancelMessageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        internal CancelMessageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
        public bool Result { get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[0])); } }
    }
}
