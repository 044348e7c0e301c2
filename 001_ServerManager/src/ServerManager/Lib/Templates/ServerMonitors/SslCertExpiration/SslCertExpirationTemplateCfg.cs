using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.SslCertExpiration;

namespace ServerManager.Lib.Templates.ServerMonitors.SslCertExpiration
{
    /// <summary>
    /// Template that reads the SSL certificate the host presents over HTTPS and alerts Days before it expires.
    /// </summary>
    [Serializable]
    public class SslCertExpirationTemplateCfg : BaseServerMonitorTemplateCfg
    {
        private const byte VERSION_1 = 1;

        ushort days;

        public SslCertExpirationTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public SslCertExpirationTemplateCfg(TemplateCfg templateCfg, SslCertExpirationTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            days = cfg.days;
        }

        /// <summary>
        /// Reads the fields in the order SerializeOut writes them.
        /// </summary>
        public SslCertExpirationTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("SslCertExpirationTemplateCfg: Invalid version");

            days = br.ReadUInt16();
        }

        /// <summary>
        /// The older SSL certificate monitor kept its number of days.
        /// </summary>
        public SslCertExpirationTemplateCfg(TemplateCfg templateCfg, SM.ISM.Lib.Monitors9.SSLCert.SSLCertCfg legacyCfg, TemplatesDat templatesDat, SchedulesDat schedulesDat, ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> triggerActionMappings, Dictionary<uint, ActionCfg> recoveryActionMappings)
            : base(templateCfg, legacyCfg, schedulesDat, scheduleGroupCfg, triggerActionMappings, recoveryActionMappings)
        {
            days = (ushort)legacyCfg.Days;
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            days = 30;
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.SslCertExpiration; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new SslCertExpirationDefinition(); }
        }

        /// <summary>
        /// How many days before its expiration a certificate is reported.
        /// </summary>
        public ushort Days
        {
            get { return days; }
            set { if (days != value) { days = value; isDirty = true; } }
        }

        public override BaseServerMonitorTemplateCfgCtrl CreateServerMonitorTemplateCfgCtrl()
        {
            return new SslCertExpirationTemplateCfgCtrl();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new SslCertExpirationMonitor(hostCfg, templateCfg, startDateTime, observer);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write(days);

            isNew = false;
            isDirty = false;
        }

        public override void ValidateMonitor()
        {
            if (days == 0)
                throw new Exception("Please specify the number of days.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            SslCertExpirationTemplateCfg cfg = obj as SslCertExpirationTemplateCfg;
            return cfg != null
                && days == cfg.days;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Name and description for the SSL Certificate Expiration Monitor type; Type must match SslCertExpirationTemplateCfg.Type.
    /// </summary>
    public class SslCertExpirationDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "SSL Certificate Expiration Monitor"; }
        }

        public string Description
        {
            get { return "Verify the SSL certificate of a web server is not about to expire."; }
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.SslCertExpiration; }
        }
    }
}
