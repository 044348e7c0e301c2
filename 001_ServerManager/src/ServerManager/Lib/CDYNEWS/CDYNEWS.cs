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
}
