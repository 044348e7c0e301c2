using System;
using System.Collections.Generic;
using System.IO;
using XPlatformShared.Logging;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Settings for an e-mail action. Persisted as a version byte followed by fields; reading
    /// accepts versions 0 to 3, and writing always emits version 3.
    /// </summary>
    [Serializable]
    public class EmailActionModel : BaseActionModel
    {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        private const byte VERSION_3 = 3;

        // Backing variables for properties
        private string subject;
        private bool isHtmlTemplateEnabled;
        private string htmlTemplate;
        private string textMessage;
        private EmailTypes emailType;
        private FileTypes fileType;
        private bool unicode;
        private bool compress;
        private bool attachFiles;
        private AddressOptions addressOptions;

        /// <summary>
        /// List of email addresses to send to, can be names or email address
        /// </summary>
        public StringListModel Addresses { get; private set; }

        #region Constructors

        public EmailActionModel() : base()
        {
            SetDefaultValues();
        }

        public EmailActionModel(ActionModel parent) : base(parent)
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Leaves defaults unset because the base constructor is expected to fill every field
        /// through SerializeIn, which this class overrides.
        /// </summary>
        public EmailActionModel(ActionModel parent, BinaryReader br) :
            base(parent, br)
        {
        }

        /// <summary>
        /// Copy is called after the base constructor, so the base part is copied twice: once there
        /// and once through base.Copy.
        /// </summary>
        public EmailActionModel(ActionModel parent, EmailActionModel model) :
            base(parent, model)
        {
            Copy(model);
        }

        #endregion

        #region Methods

        /// <summary>
        /// When the argument is not an EmailActionModel, only the base part is copied and every
        /// e-mail field keeps its value.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            EmailActionModel model = baseModel as EmailActionModel;

            if (model != null)
            {
                // A new StringListModel is built so the copy and the source do not share one
                // address list.
                Addresses = new StringListModel(model.Addresses);
                subject = model.subject;
                isHtmlTemplateEnabled = model.isHtmlTemplateEnabled;
                htmlTemplate = model.htmlTemplate;
                textMessage = model.textMessage;

                emailType = model.emailType;
                fileType = model.fileType;
                unicode = model.unicode;
                compress = model.compress;
                addressOptions = model.addressOptions;
                attachFiles = model.attachFiles;
            }
        }

        /// <summary>
        /// Set default values when no backing file is available
        /// </summary>
        private void SetDefaultValues()
        {
            // The {NAME} token stays literal here and is left in the stored subject, so the
            // default subject carries it.
            subject = Resources.DEFAULT_EMAIL_SUBJECT + " - {NAME}";
            isHtmlTemplateEnabled = false;
            htmlTemplate = string.Empty;
            textMessage = string.Empty;
            fileType = FileTypes.PDF;
            Addresses = new StringListModel();
            addressOptions = AddressOptions.both;
        }

        /// <summary>
        /// Subject of the email message
        /// </summary>
        public string Subject
        {
            get { return subject; }
            set
            {
                if (subject != value)
                {
                    subject = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// The email type is either Text, HTML, or document
        /// </summary>
        public EmailTypes EmailType
        {
            get { return emailType; }
            set
            {
                if (emailType != value)
                {
                    emailType = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Whether to enable use of an html template.
        /// </summary>
        public bool IsHtmlTemplateEnabled
        {
            get { return isHtmlTemplateEnabled; }
            set
            {
                if(isHtmlTemplateEnabled != value)
                {
                    isHtmlTemplateEnabled = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Html template path when EmailType is Attachment and FileType is html/pdf
        /// or EmailType is HTML.
        /// </summary>
        public string HtmlTemplate
        {
            get { return htmlTemplate; }
            set
            {
                if(htmlTemplate != value)
                {
                    htmlTemplate = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Text message if the EmailType is HTML or the FileType is text or CSV.
        /// </summary>
        public string TextMessage
        {
            get { return textMessage; }
            set
            {
                if (textMessage != value)
                {
                    textMessage = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// If the email is an email with an attachment, what is the file type
        /// </summary>
        public FileTypes FileType
        {
            get { return fileType; }
            set
            {
                if (fileType != value)
                {
                    fileType = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the attachment should be encoded as unicode or ascii
        /// </summary>
        public bool Unicode
        {
            get { return unicode; }
            set
            {
                if(unicode != value)
                {
                    unicode = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Whether to compress the file as a zip file before attaching it
        /// </summary>
        public bool Compress
        {
            get { return compress; }
            set
            {
                if(compress != value)
                {
                    compress = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Attach files saved file actions earlier in the action sequence
        /// </summary>
        public bool AttachFiles
        {
            get { return attachFiles; }
            set
            {
                if (attachFiles != value)
                {
                    attachFiles = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Address options, to host, to reports, or both
        /// </summary>
        public AddressOptions AddressOptions
        {
            get { return addressOptions; }
            set
            {
                if(addressOptions != value)
                {
                    addressOptions = value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Overrides the IsDirty property to take into consideration isDirty flag of
        /// the Addresses StringListModel.
        /// </summary>
        public override bool IsDirty
        {
            // The model counts as dirty when either its own flag or the address list is dirty,
            // because address edits do not set isDirty.
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                if (Addresses.IsDirty)
                {
                    return true;
                }

                return false;
            }
            set
            {
                base.IsDirty = value;

                // Only reset isDirty flag for all properties if the flag is being reset explicitly;
                // This is a bit of a compromise in exchange for having to implement a major base model
                // framework since this class manually implements its own serialization and versioning.
                if (!value)
                {
                    // Setting true marks only the base flag; the address list is cleared only when
                    // the whole model is reset to clean.
                    Addresses.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// Builds the display name from the first address, with "..." added when there are two or
        /// more, and the file type in parentheses for attachment e-mails. For example, with
        /// addresses a and b and AttachFiles off, the name is the default name, ":  a..." and the
        /// type.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            string email;
            switch(this.Addresses.Count)
            {
                case 0:
                    {
                        email = Resources.ACTION_EMAIL_DEFAULT_NAME;
                        break;
                    }
                case 1:
                    {
                        email = Resources.ACTION_EMAIL_DEFAULT_NAME + ":  " + this.Addresses.Items[0];
                        break;
                    }
                default:
                    {
                        email = Resources.ACTION_EMAIL_DEFAULT_NAME + ":  " + this.Addresses.Items[0] + "...";
                        break;
                    }
            }

            // AttachFiles takes precedence, so the file type is never shown when files are
            // attached.
            if (this.AttachFiles) // independent of other variables
            {
                email += " (" + Resources.ACTION_EMAIL_ATTACH_FILES + ")";
            }
            else if (emailType == EmailTypes.Attachment) // dependent on other variables
            {
                // if the email type is an attachment, include the file type
                email += string.Format(" ({0})", fileType);
            }

            return email;
        }

        #endregion

        #region Serialization

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            // The version is read as a byte, so it can never be below zero; only the upper bound
            // can reject input.
            int version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_3)
            {
                throw new VersionException(this, version);
            }

            // New addresses, as of version 2
            if (version > VERSION_1)
            {
                this.Addresses = new StringListModel(br);
            }
            else
            {
                // Old addresses
                this.Addresses = new StringListModel();
                byte oldAddressesCount = br.ReadByte();
                for (byte i = 0; i < oldAddressesCount; i++)
                {
                    this.Addresses.Add(br.ReadString(), true);
                }
            }

            // The field order must match SerializeOut exactly; each optional field is read only
            // for versions that wrote it.
            subject = br.ReadString();
            emailType = (EmailTypes)br.ReadByte();

            // IsHtmlTemplateEnabled, as of version 3
            if (version > VERSION_2)
            {
                isHtmlTemplateEnabled = br.ReadBoolean();
            }

            htmlTemplate = br.ReadString();

            textMessage = br.ReadString();
            fileType = (FileTypes)br.ReadByte();
            unicode = br.ReadBoolean();
            compress = br.ReadBoolean();
            addressOptions = (AddressOptions)br.ReadByte();

            // As of version 1
            if (version > VERSION_0)
            {
                attachFiles = br.ReadBoolean();
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // The writer always emits the newest layout, so an older reader cannot load a file
            // saved by this code.
            bw.Write(VERSION_3);

            this.Addresses.SerializeOut(bw);

            bw.WriteString(subject);
            bw.Write((byte)emailType);
            // Written in the position that SerializeIn reads for version 3 and above; moving it
            // would misalign every later field.
            bw.Write(isHtmlTemplateEnabled);
            bw.WriteString(htmlTemplate);
            bw.WriteString(textMessage);
            bw.Write((byte)fileType);
            bw.Write(unicode);
            bw.Write(compress);
            bw.Write((byte)addressOptions);

            // As of version 1
            bw.Write(attachFiles);
        }

        #endregion

        #region Validation

        /// <summary>
        /// Column-based validation used for data binding: it returns an error message for a named
        /// property, or null when the value is valid or the name is unknown.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "Addresses") return ValidateAddresses();
                if (columnName == "Subject") return ValidateSubject();
                if (columnName == "HtmlTemplate") return ValidateHtmlTemplate();
                return null;
            }
        }

        /// <summary>
        /// Returns an error message if the target is not valid
        /// </summary>
        /// <returns></returns>
        public string ValidateAddresses()
        {
            if (!IsAddressesValid())
            {
                return Resources.VALIDATION_ERROR_EMAIL_ADDRESSES;
            }
            return null;
        }

        /// <summary>
        /// Determines if addresses are valid. If the address option is host-only
        /// then addresses may not need to be specified.
        /// </summary>
        /// <returns></returns>
        public bool IsAddressesValid()
        {
            // Host-only delivery needs no explicit addresses; every other option needs at least
            // one.
            return this.AddressOptions == AddressOptions.host || this.Addresses.Count > 0;
        }

        /// <summary>
        /// Determines if email subject is set
        /// </summary>
        /// <returns></returns>
        public string ValidateSubject()
        {
            if (!IsSubjectValid())
            {
                return Resources.VALIDATION_ERROR_EMAIL_SUBJECT;
            }
            return null;
        }

        /// <summary>
        /// Determines if email subject is set
        /// </summary>
        /// <returns></returns>
        public bool IsSubjectValid()
        {
            return !string.IsNullOrEmpty(this.subject);
        }

        public string ValidateHtmlTemplate()
        {
            if (this.IsHtmlTemplateValid())
            {
                return null;
            }

            return Resources.ERROR_INVALID_PARAMETER;
        }

        /// <summary>
        /// A template path is required only when templates are enabled and the output is HTML,
        /// either as an HTML e-mail or as an HTML or PDF attachment. All other combinations pass.
        /// </summary>
        public bool IsHtmlTemplateValid()
        {
            switch(this.emailType)
            {
                case EmailTypes.HTML:
                {
                    return (!this.isHtmlTemplateEnabled) || (!string.IsNullOrEmpty(this.htmlTemplate));
                }
                case EmailTypes.Attachment:
                {
                    switch(fileType)
                    {
                        case FileTypes.HTML:
                        case FileTypes.PDF:
                        {
                            return (!this.isHtmlTemplateEnabled) || (!string.IsNullOrEmpty(this.htmlTemplate));
                        }
                    }
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares, is overriddin gbcs equals is overriden
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Compares only the e-mail fields and ignores base state, so two models that differ
            // only in base properties compare equal.
            EmailActionModel email = obj as EmailActionModel;
            if (email == null)
            {
                return false;
            }

            return this.Addresses.Equals(email.Addresses) &&
            this.subject == email.subject &&
            this.isHtmlTemplateEnabled == email.isHtmlTemplateEnabled &&
            this.htmlTemplate == email.htmlTemplate &&
            this.textMessage == email.textMessage &&
            this.emailType == email.emailType &&
            this.fileType == email.fileType &&
            this.unicode == email.unicode &&
            this.compress == email.compress &&
            this.attachFiles == email.attachFiles &&
            this.addressOptions == email.addressOptions;
        }

        /// <summary>
        /// Delegates to the base hash, which may not follow this Equals; equal models are not shown
        /// to hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Verbose Debug Text

        public override bool DisplayTestVerboseVM
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
