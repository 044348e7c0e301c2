/*
 * Describes a connection to a remote server: host, port, user, password, domain and an optional
 * packet-encryption key, on top of the named-config data from BaseNameCfg. After the base data,
 * the binary form holds a version byte, host, port, user, password, domain and the flag. The key
 * follows only when the flag is set. User, password and key pass through CryptographyHelper on
 * both write and read. Setters mark the object dirty only on a real change, and SerializeOut
 * clears isNew and isDirty.
 */
using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Cryptography;

namespace ServerManager.Lib.Ipc
{
	[Serializable]
	public class IpcServerCfg : BaseNameCfg
	{
		#region Member Variables
        private string host;
        private ushort port;
        private string user;
        private string pswd;
        private string domain;
        private bool encrypt;
        private string encryptKey;
		#endregion

        #region Constants
        public const int DEFAULT_PORT = 6766;
        public const string DEFAULT_NAME = "Server Manager";
        public const string DEFAULT_NEW_NAME = "New " + DEFAULT_NAME;

        private const byte VERSION_1 = 1;
        #endregion

		#region Constructors
        /// <summary>
        /// SetDefaultValues does not touch host, so it stays null until set, and
        /// ValidateConfiguration rejects an empty host.
        /// </summary>
        public IpcServerCfg() : base(null)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public IpcServerCfg(IpcServerCfg cfg) : this(cfg, false) { }

        /// <summary>
        /// With copy true and the name already in IpcServersDat, the clone takes the next available
        /// name. With copy false it keeps whatever name the base constructor gives it.
        /// </summary>
        public IpcServerCfg(IpcServerCfg cfg, bool copy) : base(null, cfg, copy)
        {
            if (copy && IpcServersDat.Contains(name))
                name = IpcServersDat.GetNextAvailableName(name);

            host = cfg.Host;
            port = cfg.Port;
            user = cfg.User;
            pswd = cfg.Pswd;
            domain = cfg.Domain;
            encrypt = cfg.Encrypt;
            encryptKey = cfg.EncryptKey;
        }

		public IpcServerCfg(BinaryReader br) : base(null, br)
		{
            byte version = br.ReadByte();

            // Only version 1 is accepted. Both 0 and anything above 1 throw, so data from a later
            // layout is refused rather than misread.
            if (version > VERSION_1 || version == 0)
                throw new Exception("IpcServerCfg: Invalid version");

            host = br.ReadString();
            port = br.ReadUInt16();
            user = CryptographyHelper.Decrypt(br.ReadString());
            pswd = CryptographyHelper.Decrypt(br.ReadString());
            domain = br.ReadString();
            encrypt = br.ReadBoolean();

            // The key is present in the stream only when the flag is true, mirroring SerializeOut.
            if (encrypt)
                encryptKey = CryptographyHelper.Decrypt(br.ReadString());
            else
                encryptKey = string.Empty;
		}

		#endregion

		#region Properties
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

        public ushort Port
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

        public bool Encrypt
        {
            get { return encrypt; }

            set
            {
                if (encrypt != value)
                {
                    encrypt = value;
                    isDirty = true;
                }
            }
        }

        public string EncryptKey
        {
            get { return encryptKey; }

            set
            {
                if (encryptKey != value)
                {
                    encryptKey = value;
                    isDirty = true;
                }
            }
        }
		#endregion

		#region Methods
		public override string ToString()
		{
			return Name;
		}

		public override void SetDefaultValues()
		{
            Name = DEFAULT_NEW_NAME;
            Port = DEFAULT_PORT;
            User = string.Empty;
            Pswd = string.Empty;
            Domain = string.Empty;
            Encrypt = false;
            EncryptKey = string.Empty;
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

            // The version byte follows the base data, where the BinaryReader constructor expects
            // it.
            bw.Write(VERSION_1);
            bw.Write(host);
            bw.Write(port);
            bw.Write(CryptographyHelper.Encrypt(user));
            bw.Write(CryptographyHelper.Encrypt(pswd));
            bw.Write(domain);
            bw.Write(encrypt);

            if (encrypt)
                bw.Write(CryptographyHelper.Encrypt(encryptKey));

			isNew = false;
			isDirty = false;
		}

        /// <summary>
        /// An empty or null user is shown as the name of the account running this process.
        /// </summary>
        private string DisplayUser
        {
            get
            {
                if (string.IsNullOrEmpty(user))
                    return Environment.UserName;
                else
                    return user;
            }
        }

        /// <summary>
        /// For example: "User: admin  Host: srv01:6766".
        /// </summary>
        public string ConfigurationString
        {
            get { return string.Format("User: {0}  Host: {1}:{2}", DisplayUser, host, port); }
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();

            if (string.IsNullOrEmpty(host))
                throw new Exception("Please specify the server name the Contoso Server Manager Service is installed.");

            // The ushort type already caps the port at 65535, so only 0 needs a check.
            if (port == 0)
                throw new Exception("Please specify a port between 1 and 65535.");
        }
		#endregion
	
		/// <summary>Key of this server's dashboard document view.</summary>
		public string DashboardDocumentViewKey
		{
			// For example, an id of 5 gives "Dashboard5".
			get { return string.Format("Dashboard{0}", id); }
		}
	}
}
