/*
 * Holds the settings of an SMS action, stores them in a versioned binary form, and sends the text
 * through one of three gateways chosen by smsType. A config is built with defaults, copied from
 * another SmsCfg, read back from a BinaryReader, or converted from one of two legacy config types.
 * The setters and phone-number methods mark it dirty, and SerializeOut clears isNew and isDirty.
 * Test runs ValidateConfiguration and then Execute with no observer. Execute expands tags in the
 * message, cuts it to MAX_MESSAGE_LENGTH and sends it to every phone number.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;

namespace ServerManager.Lib.Actions.Sms
{
    [Serializable]
    public class SmsCfg : BaseActionCfg
    {
        #region Constants
        private const string DEFAULT_NAME = "Send an SMS Text";
        /// <summary>
        /// Every gateway branch in Execute cuts the tag-expanded text to this many characters. For
        /// example, a 200-character message is sent as its first 160 characters.
        /// </summary>
        public  const int    MAX_MESSAGE_LENGTH = 160;
        #endregion

        #region Versions
        /// <summary>
        /// Written first by SerializeOut. The reading constructor rejects 0 and anything above this
        /// value.
        /// </summary>
        private const byte VERSION_1 = 1;
        #endregion

        #region Private Members
        protected string                    url      = null;
        protected string                    userName = null;
        protected string                    password = null;
        protected string                    apiId    = null;
        /// <summary>
        /// Kept free of duplicates and capped at byte.MaxValue entries by AddPhoneNumber, because
        /// SerializeOut writes the count as a single byte.
        /// </summary>
        protected List<string>              phoneNumbers = new List<string>();
        protected string                    message      = null;
        /// <summary>
        /// SetDefaultValues picks the default Url from this value, so a new config starts with the
        /// CDYNE binding's own Url.
        /// </summary>
        protected SmsTypes                  smsType      = SmsTypes.CDYNE;

        #endregion

        #region Constructors
        /// <summary>
        /// Fills in defaults for the initial CDYNE type and marks the config as new and unsaved, so
        /// it will be written on the next save.
        /// </summary>
        public SmsCfg(ActionCfg actionCfg) : base(actionCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        /// <summary>
        /// Copies every setting, including a fresh list of phone numbers, so later edits to either
        /// config do not change the other's list.
        /// </summary>
        public SmsCfg(ActionCfg actionCfg, SmsCfg cfg, bool copy) : base(actionCfg, cfg)
        {
            this.smsType     = cfg.SmsType;
            this.url         = cfg.Url;
            this.userName    = cfg.UserName;
            this.password    = cfg.Password;
            this.apiId       = cfg.ApiId;
            this.phoneNumbers = cfg.PhoneNumbers.ToList();
            this.message     = cfg.Message;
        }

        /// <summary>
        /// Reads the fields in exactly the order SerializeOut writes them: type byte, url,
        /// encrypted user name, encrypted password, apiId, a count byte, that many numbers, and
        /// then the message. Changing the order on one side breaks the other.
        /// </summary>
        public SmsCfg(ActionCfg actionCfg, BinaryReader br) : base(actionCfg)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
                throw new Exception("SmsCfg: Invalid version");
            switch (version)
            {
                case VERSION_1:
                    smsType  = (SmsTypes)br.ReadByte();
                    url      = br.ReadString();
                    // The user name and password are stored through CryptographyHelper.Encrypt, so
                    // they must pass through the matching Decrypt here.
                    userName = Cryptography.CryptographyHelper.Decrypt(br.ReadString());
                    password = Cryptography.CryptographyHelper.Decrypt(br.ReadString());
                    apiId    = br.ReadString();
                    // The count is a byte, which limits a stored list to 255 numbers.
                    byte count = br.ReadByte();
                    for (byte i = 0; i < count; i++)
                    {
                        phoneNumbers.Add(br.ReadString());
                    }
                    message  = br.ReadString();
                    break;
            }

        }

        /// <summary>
        /// Chains to the default constructor so base defaults are set first, then overwrites each
        /// field and converts old-style tags in the message.
        /// </summary>
        public SmsCfg(ActionCfg actionCfg, SM.Actions.Sms.SmsCfg legacyCfg) : this(actionCfg)
        {
            this.smsType  = legacyCfg.SmsType;
            this.url      = legacyCfg.Url;
            this.userName = legacyCfg.UserName;
            this.password = legacyCfg.Password;
            this.apiId    = legacyCfg.ApiId;
            this.phoneNumbers = legacyCfg.PhoneNumbers.ToList();
            this.message  = ReplacementTag.ReplaceLegacyTags(legacyCfg.Message);
        }

        /// <summary>
        /// The ISM legacy format keeps separate OK and error messages. The flag picks which one
        /// becomes this action's single message, after converting its tags.
        /// </summary>
        public SmsCfg(ActionCfg actionCfg, SM.ISM.Lib.Actions.Sms.SmsCfg legacyCfg, bool createRecoveryActionCfg) : this(actionCfg)
        {
            this.smsType  = legacyCfg.SmsType;
            this.url      = legacyCfg.Url;
            this.userName = legacyCfg.UserName;
            this.password = legacyCfg.Password;
            this.apiId    = legacyCfg.ApiId;
            this.phoneNumbers = legacyCfg.PhoneNumbers.ToList();
            if (createRecoveryActionCfg)
                this.message = ReplacementTag.ReplaceISMTags(legacyCfg.OkMessage);
            else
                this.message = ReplacementTag.ReplaceISMTags(legacyCfg.ErrorMessage);
        }
        #endregion

        #region BaseActionCfg Overrides
        /// <summary>
        /// Goes through the property setters, so the config is marked dirty. The switch reads the
        /// current smsType, so calling this after changing SmsType loads the Url that matches the
        /// new gateway.
        /// </summary>
        public override void SetDefaultValues()
        {
            ApiId = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            switch (smsType)
            {
                case SmsTypes.Clickatell:
                    Url = "http://api.clickatell.com/http/sendmsg";
                    break;
                case SmsTypes.ISMSNetAU:
                    Url = "http://services.isms.net.au/sendsms.htm";
                    break;
                case SmsTypes.CDYNE:
                    Url = (new CDYNEWS.sms2SOAPbasicHttpBinding()).Url;
                    break;
            }
            // The text is a tag that actionData.ReplaceTags expands when Execute runs.
            Message = "{MESSAGE}";
        }
        #endregion

        #region Action Properties
        public override ActionTypes Type
        {
            get { return ActionTypes.SMS; }
        }

        public override string DefaultName
        {
            get
            {
                // With numbers 555 and 666 the name becomes "Send an SMS Text to: 555, 666".
                if (phoneNumbers.Count > 0)
                {
                    return "Send an SMS Text to: " + String.Join(", ", phoneNumbers.ToArray());
                }
                return DEFAULT_NAME;
            }
        }
        #endregion

        #region Action Settings
        public string Url
        {
            get { return url; }
            set
            {
                // Each setter only sets isDirty when the value really changes, so assigning the
                // same value leaves a saved config clean.
                if (url != value)
                {
                    url = value;
                    isDirty = true;
                }
            }
        }

        public string UserName
        {
            get { return userName; }
            set
            {
                if (userName != value)
                {
                    userName = value;
                    isDirty = true;
                }
            }
        }

        public string Password
        {
            get { return password; }
            set
            {
                if (password != value)
                {
                    password = value;
                    isDirty = true;
                }
            }
        }

        public string ApiId
        {
            get { return apiId; }
            set
            {
                if (apiId != value)
                {
                    apiId = value;
                    isDirty = true;
                }
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                if (message != value)
                {
                    message = value;
                    isDirty = true;
                }
            }
        }

        public SmsTypes SmsType
        {
            get { return smsType; }
            set
            {
                if (smsType != value)
                {
                    smsType = value;
                    isDirty = true;
                }
            }
        }

        public void ClearPhoneNumbers()
        {
            if (phoneNumbers.Count > 0)
            {
                phoneNumbers.Clear();
                isDirty = true;
            }
        }

        public bool ContainsPhoneNumber(string phoneNumber)
        {
            return phoneNumbers.Contains(phoneNumber);
        }

        /// <summary>
        /// Duplicates are silently ignored. The throw fires only when a new number would be the
        /// 256th, which keeps the count within the byte that SerializeOut writes.
        /// </summary>
        public void AddPhoneNumber(string phoneNumber)
        {
            if (!phoneNumbers.Contains(phoneNumber))
            {
                if (phoneNumbers.Count == byte.MaxValue)
                    throw new Exception("Maximum number of phone numbers already in use.");
                phoneNumbers.Add(phoneNumber);
                isDirty = true;
            }
        }

        public void RemovePhoneNumber(string phoneNumber)
        {
            if (phoneNumbers.Contains(phoneNumber))
            {
                phoneNumbers.Remove(phoneNumber);
                isDirty = true;
            }
        }

        /// <summary>
        /// The getter hands out the live list itself, not a copy.
        /// </summary>
        public List<string> PhoneNumbers
        {
            get { return phoneNumbers; }
            set
            {
                phoneNumbers = value;
                isDirty      = true;
            }
        }
        #endregion

        #region BaseActionCfg Overrides
        /// <summary>
        /// Checks run in a fixed order and the first failure throws with a message meant for the
        /// user. Url is always required, but a user name and password are required only for
        /// Clickatell and ISMSNetAU.
        /// </summary>
        public override void ValidateConfiguration()
        {
            if (String.IsNullOrEmpty(url))
                throw new Exception("Please specify the URL.");

            switch (smsType)
            {
                case SmsTypes.Clickatell:
                case SmsTypes.ISMSNetAU:
                    if (String.IsNullOrEmpty(userName))
                        throw new Exception("Please specify your username.");
                    if (String.IsNullOrEmpty(password))
                        throw new Exception("Please specify your password.");
                    break;
            }

            // Trims apiId in place before the length checks. For example, a 36-character CDYNE key
            // typed with surrounding spaces is stored trimmed and then passes.
            if (!string.IsNullOrEmpty(apiId))
                apiId = apiId.Trim();

            switch (smsType)
            {
                case SmsTypes.Clickatell:
                    if (String.IsNullOrEmpty(apiId))
                        throw new Exception("Please specify your API ID.");
                    break;
                case SmsTypes.ISMSNetAU:
                    if (String.IsNullOrEmpty(apiId))
                        throw new Exception("Please specify your Originator value.");
                    // ISMSNetAU sends apiId as the Originator, which is limited to 11 characters.
                    if (apiId.Length > 11)
                        throw new Exception("The orginator has a maximum limit of 11 characters.");
                    break;
                case SmsTypes.CDYNE:
                    if (string.IsNullOrEmpty(apiId))
                        throw new Exception("Please specify your license key.");
                    // For CDYNE, apiId holds the license key and must be exactly 36 characters
                    // after trimming.
                    if (apiId.Length != 36)
                        throw new Exception("The license key must be 36 characters long.");
                    break;
            }

            if (phoneNumbers == null || phoneNumbers.Count == 0)
                throw new Exception("At least one phone number must be supplied.");


            if (String.IsNullOrEmpty(message))
                throw new Exception("Please specify the message.");
        }

        /// <summary>
        /// Writes the layout that the BinaryReader constructor expects, always under VERSION_1.
        /// Afterward the config counts as saved, so isNew and isDirty are cleared.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);

            bw.Write((byte)smsType);
            bw.Write(url);
            bw.Write(Cryptography.CryptographyHelper.Encrypt(userName));
            bw.Write(Cryptography.CryptographyHelper.Encrypt(password));
            bw.Write(apiId);
            // The count is written as a byte, which matches the 255-number cap in AddPhoneNumber.
            bw.Write((byte)phoneNumbers.Count);
            foreach (string phonenumber in phoneNumbers)
            {
                bw.Write(phonenumber);
            }
            bw.Write(message);

            isNew     = false;
            isDirty = false;
        }

        /// <summary>
        /// Phone numbers are compared as sets, so the order does not matter. For example, [a, b]
        /// equals [b, a]. The count check plus the two containment loops make both lists hold the
        /// same numbers.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;
            SmsCfg a = obj as SmsCfg;
            if (a == null)
                return false;
            if (smsType != a.smsType)
                return false;
            if (url != a.url)
                return false;
            if (userName != a.userName)
                return false;
            if (password != a.password)
                return false;
            if (apiId != a.apiId)
                return false;
            if (phoneNumbers.Count != a.phoneNumbers.Count)
                return false;
            foreach (string phoneNumber in phoneNumbers)
            {
                if (!a.ContainsPhoneNumber(phoneNumber))
                    return false;
            }
            foreach (string phoneNumber in a.phoneNumbers)
            {
                if (!ContainsPhoneNumber(phoneNumber))
                    return false;
            }
            if (message != a.message)
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region BaseCfg Overrides
        /// <summary>
        /// Validates first, so a bad setting throws before anything is sent. It then sends the
        /// configured message once with ActionId 0. Because the observer passed is null, a send
        /// failure reaches the caller of Test.
        /// </summary>
        public override string Test()
        {
            ValidateConfiguration();
            ActionData actionData = new ActionData(actionCfg.Dats);
            actionData.ActionId     = 0;
            actionData.Message      = message;
            actionData.ShortMessage = message;
            Execute(actionData, null, null);
            return "Sent SMS text.";
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Any exception from tag expansion or sending is caught. With no observer it is rethrown;
        /// otherwise it is reported as an Error status and Execute returns normally.
        /// </summary>
        public override void Execute(ActionData actionData, object overrideData, Logging.IStatus observer)
        {
            try
            {
                // Tags are expanded before truncation, so the 160-character limit applies to the
                // final text.
                string myMessage = actionData.ReplaceTags(message);
                switch (smsType)
                {
                    case SmsTypes.Clickatell:
                        if (myMessage.Length > MAX_MESSAGE_LENGTH)
                            myMessage = myMessage.Substring(0, MAX_MESSAGE_LENGTH);
                        // Sends one HTTP request per number. An ERR reply throws at once, so any
                        // numbers after the failing one are not sent.
                        foreach (string phonenumber in phoneNumbers)
                        {
                            string response;
                            // Closing the reader closes the response, which frees the connection.
                            using (StreamReader reader = new StreamReader(
                                WebRequest.Create(
                                    string.Format(
                                        "{0}?user={1}&password={2}&api_id={3}&to={4}&text={5}",
                                        url,
                                        EncodeQueryValue(userName),
                                        EncodeQueryValue(password),
                                        EncodeQueryValue(apiId),
                                        EncodeQueryValue(phonenumber),
                                        EncodeQueryValue(myMessage))).GetResponse().GetResponseStream()))
                                response = reader.ReadToEnd();
                            // Any reply that does not start with ERR is taken as success.
                            if (response.StartsWith("ERR"))
                                throw new Exception(response);
                        }
                        if (observer != null)
                            observer.Status(Logging.Priority.Notice, "Fired Clickatell action.  Action: " + actionCfg.Name);
                        break;
                    case SmsTypes.ISMSNetAU:
                        if (myMessage.Length > MAX_MESSAGE_LENGTH)
                            myMessage = myMessage.Substring(0, MAX_MESSAGE_LENGTH);
                        // Cuts the originator to 11 characters here as well, because Execute can
                        // run on a config that ValidateConfiguration has not checked.
                        string originator = apiId;
                        if (originator.Length > 11)
                            originator = originator.Substring(0, 11);
                        // All numbers go into one request, separated by commas. Each number is
                        // encoded on its own, so the commas stay literal separators. For example,
                        // "1 2" and "3" become "1%202,3".
                        StringBuilder sb = new StringBuilder();
                        foreach (string phonenumber in phoneNumbers)
                        {
                            if (sb.Length > 0)
                                sb.Append(",");
                            sb.Append(EncodeQueryValue(phonenumber));
                        }
                        using (StreamReader stream = new StreamReader(
                            WebRequest.Create(
                                string.Format(
                                    "{0}?user={1}&passwd={2}&Originator={3}&Dest={4}&Coding=1&msg={5}",
                                    url,
                                    EncodeQueryValue(userName),
                                    EncodeQueryValue(password),
                                    EncodeQueryValue(originator),
                                    sb.ToString(),
                                    EncodeQueryValue(myMessage))).GetResponse().GetResponseStream()))
                        if (observer != null)
                            observer.Status(Logging.Priority.Notice, "Fired ISMSNetAU action.  Action: " + actionCfg.Name + "  Response:\r\n\r\n" + stream.ReadToEnd());
                        break;
                    case SmsTypes.CDYNE:
                        if (myMessage.Length > MAX_MESSAGE_LENGTH)
                            myMessage = myMessage.Substring(0, MAX_MESSAGE_LENGTH);
                        // The binding's Url is replaced by the configured one, so a changed Url
                        // takes effect without rebuilding the binding.
                        CDYNEWS.sms2SOAPbasicHttpBinding cdyne = new CDYNEWS.sms2SOAPbasicHttpBinding();
                        cdyne.Url = url;
                        StringBuilder stringBuilder = new StringBuilder();
                        foreach (string phonenumber in phoneNumbers)
                        {
                            CDYNEWS.SMSResponse response = cdyne.SimpleSMSsend(phonenumber, myMessage, apiId);
                            // Each number that is not queued is recorded, and sending continues,
                            // so one bad number does not stop the others.
                            if (!response.Queued)
                            {
                                stringBuilder.AppendFormat("Phone Number: {0}  Error: {1}\r\n", phonenumber, response.SMSError);
                            }
                        }
                        // Throws once after all numbers were tried, with one line per failed
                        // number.
                        if (stringBuilder.Length > 0)
                            throw new Exception(stringBuilder.ToString());
                        if (observer != null)
                            observer.Status(Logging.Priority.Notice, "Fired CDYNE action.  Action: " + actionCfg.Name);
                        break;
                }
            }
            catch (Exception e)
            {
                // The bare throw rethrows the original exception with its stack trace intact.
                if (observer == null)
                    throw;
                observer.Status(Logging.Priority.Error, "Failed to send SMS message.  Action: " + actionCfg.Name + "  Error: " + e.Message);
            }
        }

        /// <summary>
        /// Percent-encodes a value for a query string. For example, "a b&amp;c" becomes
        /// "a%20b%26c", so an &amp; or = in a password or message cannot split the query. Null and
        /// empty values become an empty string.
        /// </summary>
        private static string EncodeQueryValue(string value)
        {
            return string.IsNullOrEmpty(value) ? string.Empty : Uri.EscapeDataString(value);
        }
        #endregion

    }
}
