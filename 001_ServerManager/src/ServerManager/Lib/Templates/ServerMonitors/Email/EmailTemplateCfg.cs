using System;
using System.IO;

using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Email;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Email;

namespace ServerManager.Lib.Templates.ServerMonitors.Email
{
    /// <summary>
    /// Template that sends a test message through the host's SMTP server to TestEmail and reads it
    /// back through a POP3 or IMAP server within Timeout seconds. Credentials are stored
    /// encrypted.
    /// </summary>
    [Serializable]
    public class EmailTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        SecurityTypes securityType;
        ushort port;
        string userName;
        string password;
        string fromName;
        string fromEmail;
        string testEmail;
        EmailRecvTypes recvType;
        string recvServer;
        ushort recvPort;
        bool recvUseSsl;
        string recvUserName;
        string recvPassword;
        ushort timeout;

        public EmailTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public EmailTemplateCfg(TemplateCfg templateCfg, EmailTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            securityType = cfg.securityType;
            port = cfg.port;
            userName = cfg.userName;
            password = cfg.password;
            fromName = cfg.fromName;
            fromEmail = cfg.fromEmail;
            testEmail = cfg.testEmail;
            recvType = cfg.recvType;
            recvServer = cfg.recvServer;
            recvPort = cfg.recvPort;
            recvUseSsl = cfg.recvUseSsl;
            recvUserName = cfg.recvUserName;
            recvPassword = cfg.recvPassword;
            timeout = cfg.timeout;
        }

        public EmailTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("EmailTemplateCfg: Invalid version");

            securityType = (SecurityTypes)br.ReadByte();
            port = br.ReadUInt16();
            userName = CryptographyHelper.Decrypt(br.ReadString());
            password = CryptographyHelper.Decrypt(br.ReadString());
            fromName = br.ReadString();
            fromEmail = br.ReadString();
            testEmail = br.ReadString();
            recvType = (EmailRecvTypes)br.ReadByte();
            recvServer = br.ReadString();
            recvPort = br.ReadUInt16();
            recvUseSsl = br.ReadBoolean();
            recvUserName = CryptographyHelper.Decrypt(br.ReadString());
            recvPassword = CryptographyHelper.Decrypt(br.ReadString());
            timeout = br.ReadUInt16();
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            securityType = SecurityTypes.None;
            port = 25;
            userName = String.Empty;
            password = String.Empty;
            fromName = String.Empty;
            fromEmail = String.Empty;
            testEmail = String.Empty;
            recvType = EmailRecvTypes.POP3;
            recvServer = String.Empty;
            recvPort = 110;
            recvUseSsl = false;
            recvUserName = String.Empty;
            recvPassword = String.Empty;
            timeout = 60;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Email; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new EmailDefinition(); }
        }

        public SecurityTypes SecurityType
        {
            get { return securityType; }
            set { if (securityType != value) { securityType = value; isDirty = true; } }
        }

        /// <summary>
        /// The SMTP port of the monitored host.
        /// </summary>
        public ushort Port
        {
            get { return port; }
            set { if (port != value) { port = value; isDirty = true; } }
        }

        public string UserName
        {
            get { return userName; }
            set { if (userName != value) { userName = value; isDirty = true; } }
        }

        public string Password
        {
            get { return password; }
            set { if (password != value) { password = value; isDirty = true; } }
        }

        public string FromName
        {
            get { return fromName; }
            set { if (fromName != value) { fromName = value; isDirty = true; } }
        }

        public string FromEmail
        {
            get { return fromEmail; }
            set { if (fromEmail != value) { fromEmail = value; isDirty = true; } }
        }

        /// <summary>
        /// The mailbox the test message is sent to and read back from.
        /// </summary>
        public string TestEmail
        {
            get { return testEmail; }
            set { if (testEmail != value) { testEmail = value; isDirty = true; } }
        }

        public EmailRecvTypes RecvType
        {
            get { return recvType; }
            set { if (recvType != value) { recvType = value; isDirty = true; } }
        }

        public string RecvServer
        {
            get { return recvServer; }
            set { if (recvServer != value) { recvServer = value; isDirty = true; } }
        }

        public ushort RecvPort
        {
            get { return recvPort; }
            set { if (recvPort != value) { recvPort = value; isDirty = true; } }
        }

        public bool RecvUseSsl
        {
            get { return recvUseSsl; }
            set { if (recvUseSsl != value) { recvUseSsl = value; isDirty = true; } }
        }

        public string RecvUserName
        {
            get { return recvUserName; }
            set { if (recvUserName != value) { recvUserName = value; isDirty = true; } }
        }

        public string RecvPassword
        {
            get { return recvPassword; }
            set { if (recvPassword != value) { recvPassword = value; isDirty = true; } }
        }

        /// <summary>
        /// Seconds the send and receive may take together before the server counts as degraded.
        /// </summary>
        public ushort Timeout
        {
            get { return timeout; }
            set { if (timeout != value) { timeout = value; isDirty = true; } }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new EmailTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new EmailMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write((byte)securityType);
            bw.Write(port);
            bw.Write(CryptographyHelper.Encrypt(userName));
            bw.Write(CryptographyHelper.Encrypt(password));
            bw.Write(fromName);
            bw.Write(fromEmail);
            bw.Write(testEmail);
            bw.Write((byte)recvType);
            bw.Write(recvServer);
            bw.Write(recvPort);
            bw.Write(recvUseSsl);
            bw.Write(CryptographyHelper.Encrypt(recvUserName));
            bw.Write(CryptographyHelper.Encrypt(recvPassword));
            bw.Write(timeout);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (String.IsNullOrEmpty(fromEmail))
                throw new Exception("Please specify the sender's email address.");
            if (String.IsNullOrEmpty(testEmail))
                throw new Exception("Please specify the email address to send the test message to.");
            if (String.IsNullOrEmpty(recvServer))
                throw new Exception("Please specify the server to receive the test message from.");
            if (String.IsNullOrEmpty(recvUserName))
                throw new Exception("Please specify the username of the receiving mailbox.");
            if (timeout == 0)
                throw new Exception("Please specify a timeout of at least one second.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            EmailTemplateCfg cfg = obj as EmailTemplateCfg;
            if (cfg == null) return false;

            return securityType == cfg.securityType && port == cfg.port && userName == cfg.userName && password == cfg.password
                && fromName == cfg.fromName && fromEmail == cfg.fromEmail && testEmail == cfg.testEmail && recvType == cfg.recvType
                && recvServer == cfg.recvServer && recvPort == cfg.recvPort && recvUseSsl == cfg.recvUseSsl
                && recvUserName == cfg.recvUserName && recvPassword == cfg.recvPassword && timeout == cfg.timeout;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Name and description for the e-mail round-trip monitor; Type must match EmailTemplateCfg.Type.
    /// </summary>
    public class EmailDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "Email Monitor"; }
        }

        public string Description
        {
            get { return "Send a test email through a mail server and verify it arrives by POP3 or IMAP."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Email; }
        }
    }
}
