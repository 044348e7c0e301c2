/*
 * Proxy settings (enabled flag, host, port, authentication flag, user, password and domain) with
 * change-tracking setters, validation through a column-name indexer, and a versioned binary
 * format. User and password pass through CryptographyCommands when serialized. They are encrypted
 * with Encrypt on write, decrypted with Decrypt when reading version 1, and decrypted with
 * LegacyDecrypt when reading version 0. Validation requires a host only when the proxy is enabled,
 * and requires a user and password only when it is enabled and also authenticating.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class WebProxyModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        /// <summary>
        /// this value:80 should not be used in realtime code
        /// it is only used at design time and can be changed later by user.
        /// </summary>
        public const UInt16 DEFAULT_PORT = 80;

        private bool enabled;
        /// <summary>
        /// The string fields start as empty strings rather than null.
        /// </summary>
        private string host = String.Empty;
        private UInt16 port;
        private bool authenticate;
        private string user = String.Empty;
        private string pswd = String.Empty;
        private string domain = String.Empty;

        #region Constructor

        /// <summary>
        /// Only the port gets a non-zero default; every other field starts off or empty.
        /// </summary>
        public WebProxyModel()
        {
            this.port = DEFAULT_PORT;
        }

        public WebProxyModel(BinaryReader br)
        : base(br)
        {
        }

        /// <summary>
        /// This copy constructor does not set the default port first; Copy takes the port from the
        /// source.
        /// </summary>
        public WebProxyModel(WebProxyModel model)
        {
            Copy(model);
        }

        #endregion

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            // A direct cast, so a source of any other type throws InvalidCastException.
            WebProxyModel clone = (WebProxyModel)baseModel;

            // Copying goes through the setters, so each value that differs marks this proxy dirty.
            this.Enabled = clone.enabled;
            this.Host = clone.host;
            this.Port = clone.port;
            this.Authenticate = clone.authenticate;
            this.User = clone.user;
            this.Pswd = clone.pswd;
            this.Domain = clone.domain;
        }

        #region Properties

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    isDirty = true;
                }
            }
        }

        public string Host
        {
            get { return host; }
            set
            {
                if (host != value)
                {
                    host = value;
                    isDirty = true;
                }
            }
        }

        public UInt16 Port
        {
            get { return port; }
            set
            {
                if (port != value)
                {
                    port = value;
                    isDirty = true;
                }
            }
        }

        public bool Authenticate
        {
            get { return authenticate; }
            set
            {
                if (authenticate != value)
                {
                    authenticate = value;
                    isDirty = true;
                }
            }
        }

        public string User
        {
            get { return user; }
            set
            {
                if (user != value)
                {
                    user = value;
                    isDirty = true;
                }
            }
        }

        public string Pswd
        {
            get { return pswd; }
            set
            {
                if (pswd != value)
                {
                    pswd = value;
                    isDirty = true;
                }
            }
        }

        public string Domain
        {
            get { return domain; }
            set
            {
                if (domain != value)
                {
                    domain = value;
                    isDirty = true;
                }
            }
        }

        #endregion

        #region Serialize

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();

            // Versions 0 and 1 are accepted.
            if (version < VERSION_0 || version > VERSION_1)
            {
                throw new VersionException(this, version);
            }

            this.enabled = br.ReadBoolean();
            this.host = br.ReadString();
            this.port = br.ReadUInt16();
            this.authenticate = br.ReadBoolean();

            // Version 0 credentials are decrypted with LegacyDecrypt; the next SerializeOut writes
            // them back with Encrypt under version 1.
            if (version <= VERSION_0)
            {
                this.user = CryptographyCommands.LegacyDecrypt.Invoke(br.ReadString());
                this.pswd = CryptographyCommands.LegacyDecrypt.Invoke(br.ReadString());
            }
            else
            {
                this.user = CryptographyCommands.Decrypt.Invoke(br.ReadString());
                this.pswd = CryptographyCommands.Decrypt.Invoke(br.ReadString());
            }

            // Fields are assigned directly, so loading leaves isDirty untouched.
            this.domain = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            // Always writes version 1, so the credentials are always stored with the current
            // Encrypt.
            bw.Write(VERSION_1);

            bw.Write(this.enabled);
            // Write order must match SerializeIn field by field.
            bw.Write(this.host);
            bw.Write(this.port);
            bw.Write(this.authenticate);
            bw.WriteString(CryptographyCommands.Encrypt.Invoke(this.user));
            bw.WriteString(CryptographyCommands.Encrypt.Invoke(this.pswd));
            bw.WriteString(this.domain);
        }
        #endregion Serialize

        #region Validation

        /// <summary>
        /// Returns an error message for Host, User or Pswd when the value is invalid, and null for
        /// valid values or any other name.
        /// </summary>
        public override string this[string columnName]
        {
            get {

                if (columnName == nameof(Host))
                {
                    return ValidateHost();
                }
                else if (columnName == nameof(User))
                {
                    return ValidateUser();
                }
                else if (columnName == nameof(Pswd))
                {
                    return ValidatePswd();
                }
                else return null;
            }
        }

        public string ValidateHost()
        {
            if (IsHostValid() == false)
            {
                return Resources.VALIDATION_ERROR_HOST;
            }

            return null;
        }

        public bool IsHostValid()
        {
            // For example, an enabled proxy with an empty host is invalid, while a disabled proxy
            // with an empty host passes.
            if (this.enabled == true && String.IsNullOrEmpty(this.host))
            {
                return false;
            }

            return true;
        }

        public string ValidateUser()
        {
            if (IsUserValid() == false)
            {
                return Resources.VALIDATION_ERROR_USERNAME;
            }

            return null;
        }

        public bool IsUserValid()
        {
            // An empty user fails only when both enabled and authenticate are true; the password
            // check follows the same rule.
            if (this.enabled == true && this.authenticate == true && String.IsNullOrEmpty(this.user))
            {
                return false;
            }

            return true;
        }

        public string ValidatePswd()
        {
            if (IsPswdValid() == false)
            {
                return Resources.VALIDATION_ERROR_PSWD;
            }

            return null;
        }

        public bool IsPswdValid()
        {
            if (this.enabled == true && this.authenticate == true && String.IsNullOrEmpty(this.pswd))
            {
                return false;
            }

            return true;
        }
        #endregion Valdiation

    }
}
