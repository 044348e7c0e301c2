using System;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ServerManagerLibrary
{
    #region Serializable Model

    /// <summary>
    /// SMTP check model. On top of the base settings it stores the security mode, the sender alias
    /// and the test address.
    /// </summary>
    [System.Serializable]
    public class SmtpMonitorModel : BaseTcpServerMonitorModel
    {
        #region PUBLIC CONSTANTS
        private const Byte VERSION_0 = 0;    // initial version

        /// <summary>
        /// 25 is plain SMTP, 587 is submission upgraded with STARTTLS, and 465 is SMTP with TLS
        /// from the start. These statics are read on every call, so changing one moves the default
        /// for every instance.
        /// </summary>
        public static UInt16 PLAIN_TEXT_PORT = 25;
        public static UInt16 TLS_PORT = 587;
        public static UInt16 SSL_PORT = 465;
        public override UInt16 DEFAULT_PORT { get { return PLAIN_TEXT_PORT; } }
        /// <summary>
        /// The secure default is 587, not SSL_PORT 465, which matches the TLS mode set in
        /// SetDefaultValues.
        /// </summary>
        public override UInt16 DEFAULT_SSL_PORT { get { return TLS_PORT; } }
        #endregion

        #region DEFAULT PORT VALUES

        /// <summary>
        /// Default security type
        /// </summary>
        private EmailSecurityTypes securityType;

        /// <summary>
        /// Optional alias to use in the From field. Can be empty if not supported by server.
        /// </summary>
        private String fromName;

        /// <summary>
        /// Email address to send test messages to.
        /// </summary>
        private String testEmail;
        #endregion

        #region IModel Methods

        public override Templates.TemplateTypes Type
        {
            get { return Templates.TemplateTypes.SmtpMonitor; }
        }

        public override Templates.TemplateSubTypes SubType
        {
            get { return Templates.TemplateSubTypes.SmtpMonitor; }
        }

        public override Templates.ResultTypes ResultType
        {
            get { return Templates.ResultTypes.Monitor; }
        }

        /// <summary>
        /// Display name for parent template type.
        /// </summary>
        public override string DisplayParentType
        {
            get { return DisplayType; }
        }

        /// <summary>
        /// Display name for this template type/subtype.
        /// </summary>
        public override string DisplayType
        {
            get
            {
                return Resources.TEMPLATE_SMTP_MONITOR;
            }
        }

        /// <summary>
        /// A brief description of this template.
        /// </summary>
        public override string Description
        {
            get { return Resources.TEMPLATE_SMTP_MONITOR_DESC; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the Scan action.
        /// </summary>
        public override bool SupportsScan
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether instances of this template support RealTime mode.
        /// </summary>
        public override bool SupportsRealTime
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the Report action.
        /// </summary>
        public override bool SupportsReportExecution
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the ErrorRate feature.
        /// </summary>
        public override bool SupportsErrorRate
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the Warning criteria.
        /// </summary>
        public override bool SupportsWarningTrigger
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether instances of this template support the Critical criteria.
        /// </summary>
        public override bool SupportsCriticalTrigger
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether the server supports the Test feature.
        /// </summary>
        public override bool SupportsTest
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether instances of the server should auto-select "localhost" as 
        /// the AutoSelectHost value for new instances added from a host node.
        /// </summary>
        public override bool AutoSelectLocalHost
        {
            get { return false; }
        }
        #endregion

        #region CLASS BEGINS
        public SmtpMonitorModel()
        {
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// Create a new instance as a child of the specified template.
        /// </summary>
        /// <param name="parent">The template that owns this instance.</param>
        public SmtpMonitorModel(TemplateModel parent)
            : base(parent)
        {
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// Initialize a new instance by deserializing a BinaryReader.
        /// </summary>
        public SmtpMonitorModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// Initialize a new instance from an existing instance.
        /// </summary>
        public SmtpMonitorModel(TemplateModel parent, SmtpMonitorModel model)
            : base(parent, model)
        {
        }
        #endregion

        #region Copy Method
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // When the source is not an SmtpMonitorModel, only base fields are copied, and this
            // model's own settings keep their current values.
            SmtpMonitorModel derivedModel = baseModel as SmtpMonitorModel;
            if (derivedModel != null)
            {
                securityType = derivedModel.securityType;
                fromName = derivedModel.fromName;
                testEmail = derivedModel.testEmail;
            }
        }
        #endregion

        #region Public Properties

        protected override void SetDefaultValues()
        {
            base.SetDefaultValues();
            // Base defaults are applied first, then TLS becomes the starting mode. fromName and
            // testEmail are left null.
            securityType = EmailSecurityTypes.TLS;
        }
        #endregion

        #region Public Properties
        public EmailSecurityTypes SecurityType
        {
            get { return securityType; }
            set
            {
                // isDirty is set only on a real change. Assigning the current value leaves it
                // untouched.
                if (this.securityType != value)
                {
                    this.securityType = value;
                    isDirty = true;
                }
            }
        }

        public String FromName
        {
            get { return fromName; }
            set
            {
                // String != compares content, so assigning an equal string does not mark the model
                // dirty.
                if (this.fromName != value)
                {
                    this.fromName = value;
                    isDirty = true;
                }
            }
        }

        public String TestEmail
        {
            get { return testEmail; }
            set
            {
                if (this.testEmail != value)
                {
                    this.testEmail = value;
                    isDirty = true;
                }
            }
        }
        #endregion

        #region ISerializeModel Methods

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // The version byte follows the base data. Any value other than 0 throws before the
            // SMTP fields are read.
            Int32 version = br.ReadByte();
			if (version != VERSION_0)
				throw new VersionException(this, version);

            // Fields must be read in the order SerializeOut writes them: security byte, alias,
            // test address. The byte is cast without a range check, so any value from 0 to 255
            // comes through as an EmailSecurityTypes value.
            securityType = (EmailSecurityTypes) br.ReadByte();
            fromName = br.ReadString();
            testEmail = br.ReadString();
        }

        //---------------------------------------------------------------------

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            // The security type is stored in a single byte, so its enum values must stay within 0
            // to 255 to round-trip.
            bw.Write((Byte) securityType);
            bw.WriteString(fromName);
            bw.WriteString(testEmail);
        }
        #endregion

        #region IDataErrorInfo
        public override string this[string columnName]
        {
            get
            {
                // A base error takes precedence. This model's own checks run only when the base
                // reports none.
                string error = base[columnName];

                if (!String.IsNullOrEmpty(error))
                    return error;

                switch (columnName)
                {
                    case "TestEmail":
                        return ValidateTestEmail();
                }

                // Columns with no rule here report no error.
                return null;
            }
        }

        public Boolean IsTestEmailValid()
        {
            // Only emptiness is checked. Null and "" fail, and any other text passes with no
            // format check.
            return !String.IsNullOrEmpty(testEmail);
        }

        String ValidateTestEmail()
        {
            if (IsTestEmailValid())
                return null;

            return Resources.VALIDATION_ERROR_EMAIL_ADDRESS;
        }
        #endregion

        #region GetHashCode

       public override bool Equals(object obj)
        {
        	if (ReferenceEquals(this, obj))
        	{
        		return true;
        	}
        	
            // as yields null for null or for another type, so both cases return false below.
            SmtpMonitorModel a = obj as SmtpMonitorModel;
        	if (ReferenceEquals(a, null))
        	{
        		return false;
        	}
        	
            // Base settings are compared first, then the three SMTP settings.
            if (!base.Equals(obj))
            {
                return false;
            }

            if (securityType != a.securityType)
            {
                return false;
            }

            if (fromName != a.fromName)
            {
                return false;
            }

            if (testEmail != a.testEmail)
            {
                return false;
            }

            return true;
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// Override base implementation in order to eliminate a warning message.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
    #endregion
}
