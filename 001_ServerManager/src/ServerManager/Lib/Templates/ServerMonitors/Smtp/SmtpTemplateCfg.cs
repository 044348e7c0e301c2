using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Smtp;
using ServerManager.Lib.Email;

namespace ServerManager.Lib.Templates.ServerMonitors.Smtp
{
    /// <summary>
    /// Template that connects to the SMTP server of the host and, when TestEmail is set, sends a test message. Credentials are stored encrypted.
    /// </summary>
    [Serializable]
    public class SmtpTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        SecurityTypes securityType;
        ushort port;
        string userName;
        string password;
        string fromName;
        string fromEmail;
        string testEmail;

        public SmtpTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public SmtpTemplateCfg(TemplateCfg templateCfg, SmtpTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            securityType = cfg.securityType;
            port = cfg.port;
            userName = cfg.userName;
            password = cfg.password;
            fromName = cfg.fromName;
            fromEmail = cfg.fromEmail;
            testEmail = cfg.testEmail;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public SmtpTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("SmtpTemplateCfg: Invalid version");

            securityType = (SecurityTypes)br.ReadByte();
            port = br.ReadUInt16();
            userName = CryptographyHelper.Decrypt(br.ReadString());
            password = CryptographyHelper.Decrypt(br.ReadString());
            fromName = br.ReadString();
            fromEmail = br.ReadString();
            testEmail = br.ReadString();
        }

        /// <summary>
        /// The older SMTP monitor kept its port.
        /// </summary>
        public SmtpTemplateCfg(TemplateCfg templateCfg, SM.ISM.Lib.Monitors9.Smtp.SmtpCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            securityType = SecurityTypes.None;
            port = legacyCfg.Port;
            userName = String.Empty;
            password = String.Empty;
            fromName = String.Empty;
            fromEmail = String.Empty;
            testEmail = String.Empty;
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
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Smtp; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new SmtpDefinition(); }
        }

        public SecurityTypes SecurityType
        {
            get { return securityType; }
            set { if (securityType != value) { securityType = value; isDirty = true; } }
        }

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
        /// Where a test message is sent; empty to only connect.
        /// </summary>
        public string TestEmail
        {
            get { return testEmail; }
            set { if (testEmail != value) { testEmail = value; isDirty = true; } }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new SmtpTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new SmtpMonitor(hostCfg, templateCfg, startDateTime, observer);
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

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (port == 0)
                throw new Exception("Please specify a port.");
            if (!String.IsNullOrEmpty(testEmail) && String.IsNullOrEmpty(fromEmail))
                throw new Exception("Please specify the sender's email address.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            SmtpTemplateCfg cfg = obj as SmtpTemplateCfg;
            return cfg != null
                && securityType == cfg.securityType
                && port == cfg.port
                && userName == cfg.userName
                && password == cfg.password
                && fromName == cfg.fromName
                && fromEmail == cfg.fromEmail
                && testEmail == cfg.testEmail;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Name and description for the SMTP Monitor type; Type must match SmtpTemplateCfg.Type.
    /// </summary>
    public class SmtpDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "SMTP Monitor"; }
        }

        public string Description
        {
            get { return "Verify the availability of an SMTP email server."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.Smtp; }
        }
    }
}
