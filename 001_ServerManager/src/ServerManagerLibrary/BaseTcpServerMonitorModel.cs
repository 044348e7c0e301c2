/*
 * Base model for TCP server monitors that stores port, TLS flag, chain validation flag,
 * credentials and timeout. Its property setters mark the model dirty on any real change, and the
 * fields persist in a versioned binary layout. Only the parent-only constructor applies
 * SetDefaultValues; the copy constructor pulls fields through Copy, and the reader constructor
 * sets no defaults here. Reading accepts versions 0 to 2, choosing the legacy or current
 * credential decryption by version and supplying the default timeout where the stream has none,
 * while writing always emits version 2. The string indexer supplies validation messages for the
 * two credential fields.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    //====================================================================================
    // This is the base class for monitoring different TCP server types
    //
    // DEFAULT_PORT is the port number for a plain (unencrypted) monitor. However, all monitors have the option to use TLS.
    // The TLS monitors have a different port number which is defined in DEFAULT_SSL_PORT
    //====================================================================================

    [Serializable]
    public abstract class BaseTcpServerMonitorModel : BaseTemplateTypeModel
    {
        private const byte VERSION_0 = 0; // Initial version
        private const byte VERSION_1 = 1;  // adding timeout
        private const byte VERSION_2 = 2; // storing encrypted password

        /// <summary>
        /// Used for new models and for version 0 streams, which carry no timeout.
        /// </summary>
        public const uint DEFAULT_TIMEOUT = 100000;

        public abstract ushort DEFAULT_PORT { get; }
        public abstract ushort DEFAULT_SSL_PORT { get; }

        private ushort port;
        private bool useSsl;
        private string userName;
        private string pswd;
        private bool validateChain;

        /// <summary>
        /// Held as a ulong although DEFAULT_TIMEOUT is a uint; streams store the full eight bytes.
        /// </summary>
        private ulong timeout;

        protected BaseTcpServerMonitorModel() : base()
        {
        }

        public BaseTcpServerMonitorModel(TemplateModel parent)
            : base(parent)
        {
            // Because SetDefaultValues is virtual, a subclass override runs from here, before the
            // subclass constructor body, so it cannot rely on fields that body sets.
            SetDefaultValues();
        }

        public BaseTcpServerMonitorModel(TemplateModel parent, BinaryReader br)
            : base(parent, br)
        {
        }

        public BaseTcpServerMonitorModel(TemplateModel parent, BaseTcpServerMonitorModel model)
            : base(parent, model)
        {
            // Copy is virtual, so a subclass override also runs here and can copy its own fields
            // after these.
            Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);
            if (baseModel is BaseTcpServerMonitorModel model)
            {
                port = model.Port;
                useSsl = model.UseSsl;
                userName = model.UserName;
                pswd = model.Pswd;
                validateChain = model.validateChain;
                timeout = model.timeout;
            }
        }

        protected virtual void SetDefaultValues()
        {
            // New models start on the TLS port with TLS and chain validation on, consistent with
            // UseSsl being set true below.
            Port = DEFAULT_SSL_PORT;
            UseSsl = true;
            validateChain = true;
            UserName = string.Empty;
            Pswd = string.Empty;
            timeout = DEFAULT_TIMEOUT;
        }

        public override SResultModel CreateResult()
        {
            return new SResultModel(ResultTypes.Monitor);
        }

        public ushort Port
        {
            get
            {
                return port;
            }
            set
            {
                // Each setter flags isDirty only on an actual change, so assigning the current
                // value again, such as re-setting Port to the same number, leaves the model clean.
                if (port != value)
                {
                    port = value;
                    isDirty = true;
                }
            }
        }

        public bool UseSsl
        {
            get
            {
                return useSsl;
            }
            set
            {
                if (useSsl != value)
                {
                    useSsl = value;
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

        public bool ValidateChain
        {
            get { return validateChain; }
            set
            {
                if (validateChain != value)
                {
                    validateChain = value;
                    isDirty = true;
                }
            }
        }

        public ulong Timeout 
        {
            get { return timeout; }
            set
            {
                if (timeout != value)
                {
                    timeout = value;
                    isDirty = true;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            var version = br.ReadByte();
            // Accepts versions 0, 1 and 2; anything else throws before any field is read.
            if (version < VERSION_0 || version > VERSION_2)
            {
                throw new VersionException(this, version);
            }
            port = br.ReadUInt16();
            useSsl = br.ReadBoolean();
            validateChain = br.ReadBoolean();
            // Versions 0 and 1 hold credentials in the legacy encrypted form and are read with
            // LegacyDecrypt; version 2 uses Decrypt.
            if (version <= VERSION_1)
            {
                userName = CryptographyCommands.LegacyDecrypt(br.ReadString());
                pswd = CryptographyCommands.LegacyDecrypt(br.ReadString());
            }
            else
            {
                userName = CryptographyCommands.Decrypt(br.ReadString());
                pswd = CryptographyCommands.Decrypt(br.ReadString());
            }
            // A version 0 stream ends before the timeout, so the default is supplied; a version 1
            // or 2 stream reads eight more bytes for it.
            if (version > VERSION_0)
            {
                timeout = br.ReadUInt64();
            }
            else
            {
                timeout = DEFAULT_TIMEOUT;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Always writes the newest layout, so a model loaded from a version 0 or 1 stream is
            // saved back as version 2, with credentials in the current encrypted form and an
            // explicit timeout.
            bw.Write(VERSION_2);
            // The field order here must match SerializeIn: port, TLS flag, chain flag, user name,
            // password, timeout.
            bw.Write(port);
            bw.Write(useSsl);
            bw.Write(validateChain);
            bw.Write(CryptographyCommands.Encrypt(userName));
            bw.Write(CryptographyCommands.Encrypt(pswd));
            bw.Write(timeout);
        }

        public override string this[string columnName]
        {
            get
            {
                // Returns a message for an invalid UserName or Pswd, and null both for a valid
                // value and for any other column.
                if (columnName == nameof(UserName)) return ValidateUserName();
                if (columnName == nameof(Pswd)) return ValidatePassword();
                return null;
            }
        }

        public string ValidateUserName()
        {
            if (!IsUserNameValid())
                return Resources.VALIDATION_ERROR_USERNAME;

            return null;
        }

        public bool IsUserNameValid()
        {
            // Null and empty both count as missing, but whitespace-only text passes.
            return !string.IsNullOrEmpty(userName);
        }

        public string ValidatePassword()
        {
            if (!IsPswdValid())
                return Resources.VALIDATION_ERROR_PSWD;

            return null;
        }

        public bool IsPswdValid()
        {
            return !string.IsNullOrEmpty(pswd);
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            // Compares only these six fields, using ordinal string equality for the credentials;
            // base class state takes no part.
            return obj is BaseTcpServerMonitorModel model && 
                   port == model.port &&
                   useSsl == model.useSsl &&
                   userName == model.userName &&
                   pswd == model.pswd &&
                   validateChain == model.validateChain && 
                   timeout == model.timeout;

        }

        public override int GetHashCode()
        {
            // Built from the port, which Equals compares, so equal models hash the same.
            return port.GetHashCode();
        }
    }
}
