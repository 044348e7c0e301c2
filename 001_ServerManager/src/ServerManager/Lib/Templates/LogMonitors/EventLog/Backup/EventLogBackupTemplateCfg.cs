using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ServerManager.Lib.Actions;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Backup;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog.Backup
{
    /// <summary>
    /// Template that, on its schedule, backs up each of its event logs to a file (compressed,
    /// encrypted or signed as each log says), clears the log if asked, and deletes backups older
    /// than the log's TargetMaxDays.
    /// </summary>
    [Serializable]
    public class EventLogBackupTemplateCfg : BaseTemplateTypeCfg, ILogsCfg
    {
        private const byte VERSION_1 = 1;

        private bool ignoreLogNotFoundErrors;
        private List<LogCfg> logCfgs = new List<LogCfg>();

        public EventLogBackupTemplateCfg(TemplateCfg templateCfg)
            : base(templateCfg)
        {
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        public EventLogBackupTemplateCfg(TemplateCfg templateCfg, EventLogBackupTemplateCfg cfg)
            : base(templateCfg, cfg)
        {
            foreach (LogCfg o in cfg.logCfgs)
                this.logCfgs.Add(new LogCfg(o));
            this.ignoreLogNotFoundErrors = cfg.ignoreLogNotFoundErrors;
        }

        /// <summary>
        /// Reads after the base fields: version, log count, each LogCfg, the ignore-not-found flag.
        /// </summary>
        public EventLogBackupTemplateCfg(TemplateCfg templateCfg, BinaryReader br)
            : base(templateCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("EventLogBackupTemplateCfg: Invalid version");

            ushort count = br.ReadUInt16();
            for (ushort i = 0; i < count; i++)
                this.logCfgs.Add(new LogCfg(br));
            this.ignoreLogNotFoundErrors = br.ReadBoolean();
        }

        /// <summary>
        /// An older event log setting that backed up or cleared its log with its consolidation: its
        /// consolidation schedule, error actions and log.
        /// </summary>
        public EventLogBackupTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.EventLogs.LogCfg legacyCfg, SchedulesDat schedulesDat,
            ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.ConsolidationCfg.ScheduleCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
        {
            AddLegacyLog(legacyCfg.Name, legacyCfg);
        }

        public EventLogBackupTemplateCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.EventLogs.Templates.LogTemplateCfg legacyCfg, SchedulesDat schedulesDat,
            ScheduleGroupCfg scheduleGroupCfg, Dictionary<uint, ActionCfg> actionMappings)
            : base(templateCfg, legacyCfg.ConsolidationCfg.ScheduleCfg, schedulesDat, scheduleGroupCfg, legacyCfg.ErrorCfg, actionMappings)
        {
            AddLegacyLog(legacyCfg.Log, legacyCfg);
        }

        private void AddLegacyLog(string name, SM.LogManager.Lib.Logs.EventLogs.BaseLogCfg legacyCfg)
        {
            LogCfg logCfg = new LogCfg(name, legacyCfg.IsMSAppLog);
            logCfg.Backup = legacyCfg.EvtBackUpCfg.Backup;
            logCfg.Clear = legacyCfg.EvtBackUpCfg.Clear;
            this.logCfgs.Add(logCfg);
        }

        public override TemplateTypes Type
        {
            get { return TemplateTypes.EventLogBackup; }
        }

        public override ITemplateDefinition Definition
        {
            get { return new EventLogBackupDefinition(); }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty || this.logCfgs.Any(i => i.IsDirty); }
        }

        public List<ILogCfg> ILogCfgs
        {
            get { return this.logCfgs.Cast<ILogCfg>().ToList(); }
        }

        public bool IgnoreLogNotFoundErrors
        {
            get { return this.ignoreLogNotFoundErrors; }
            set { if (this.ignoreLogNotFoundErrors != value) { this.ignoreLogNotFoundErrors = value; this.isDirty = true; } }
        }

        public bool AddLog(string name)
        {
            return Add(name, false);
        }

        public bool AddMsAppLog(string name)
        {
            return Add(name, true);
        }

        private bool Add(string name, bool isMsAppLog)
        {
            if (ContainsLog(name))
                return false;
            this.logCfgs.Add(new LogCfg(name, isMsAppLog));
            this.isDirty = true;
            return true;
        }

        /// <summary>
        /// Log names match case-insensitively.
        /// </summary>
        public bool ContainsLog(string name)
        {
            return GetLog(name) != null;
        }

        public ILogCfg GetLog(string name)
        {
            return this.logCfgs.FirstOrDefault(i => String.Compare(i.Name, name, true) == 0);
        }

        public bool RemoveLog(string name)
        {
            int removed = this.logCfgs.RemoveAll(i => String.Compare(i.Name, name, true) == 0);
            if (removed > 0)
                this.isDirty = true;
            return removed > 0;
        }

        /// <summary>
        /// The logs in the order they were added; the list is the template's own.
        /// </summary>
        public List<LogCfg> LogCfgs
        {
            get { return this.logCfgs; }
        }

        public override BaseTemplateCfgCtrl CreateCfgCtrl()
        {
            return new TemplateCfgCtrl();
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg)
        {
            return new StateDat(hostCfg, this.templateCfg);
        }

        public override BaseMonitorStateDat GetState(HostCfg hostCfg, byte version, BinaryReader br)
        {
            return new StateDat(hostCfg, this.templateCfg, version, br);
        }

        public override MonitorResult ReadResult(BinaryReader br)
        {
            return new EventLogBackupResult(br);
        }

        public override MonitorResult CreateResult()
        {
            return new EventLogBackupResult();
        }

        public override BaseMonitor CreateMonitor(HostCfg hostCfg, DateTime startDateTime, IMonitorObserver observer)
        {
            return new EventLogBackupMonitor(hostCfg, this.templateCfg, startDateTime, observer);
        }

        public override ServerManager.Lib.Forms.BaseDocumentViewCtrl CreateMonitorDetailCtrl()
        {
            return new EventLogBackupDocumentViewCtrl();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);
            bw.Write((ushort)this.logCfgs.Count);
            foreach (LogCfg cfg in this.logCfgs)
                cfg.SerializeOut(bw);
            bw.Write(this.ignoreLogNotFoundErrors);

            this.isNew = false;
            this.isDirty = false;
        }

        /// <summary>
        /// A new backup template runs on the "Daily" schedule where it exists.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();

            ScheduleCfg scheduleCfg = this.templateCfg.Dats.SchedulesDat.GetItem("Daily");
            if (scheduleCfg != null)
                this.SchedulesCfg.ScheduleId = scheduleCfg.Id;
            this.ignoreLogNotFoundErrors = false;
        }

        public override void ValidateMonitor()
        {
            if (this.logCfgs.Count == 0)
                throw new Exception("Please select at least one log.");
            foreach (LogCfg logCfg in this.logCfgs)
                logCfg.ValidateConfiguration();
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj)) return false;

            EventLogBackupTemplateCfg cfg = obj as EventLogBackupTemplateCfg;
            return cfg != null && this.logCfgs.SequenceEqual(cfg.logCfgs) && this.ignoreLogNotFoundErrors == cfg.ignoreLogNotFoundErrors;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// One log of an event log backup template: whether and where it is backed up, whether it is
    /// cleared, and how the backup file is compressed, encrypted and signed.
    /// </summary>
    [Serializable]
    public class LogCfg : BaseCfg, ILogCfg
    {
        private const byte VERSION_1 = 1;
        private const ushort DEFAULT_TARGET_MAX_DAYS = 365;

        private string name;
        private bool isMsAppLog;
        private bool backup;
        private bool clear;
        private string fileName;
        private bool compress;
        private bool encrypt;
        private string encryptKey;
        private bool sign;
        private string signCertificate;
        private string signCertificatePassword;
        private bool targetDeleteFiles;
        private ushort targetMaxDays;

        public LogCfg(string name, bool isMsAppLog)
        {
            this.name = name;
            this.isMsAppLog = isMsAppLog;
            this.backup = true;
            this.clear = false;
            this.fileName = FileSystemHelper.CommonApplicationDataPath + "\\" + "EventLogBackups" + "\\" + "{HOST}" + "\\" + "{LOG}" + "_" + "{DATE}" + "{TIME}";
            this.compress = true;
            this.encrypt = false;
            this.encryptKey = String.Empty;
            this.sign = false;
            this.signCertificate = String.Empty;
            this.signCertificatePassword = String.Empty;
            this.targetDeleteFiles = true;
            this.targetMaxDays = DEFAULT_TARGET_MAX_DAYS;
            this.isNew = true;
            this.isDirty = true;
        }

        public LogCfg(LogCfg cfg)
            : base(cfg)
        {
            name = cfg.name;
            isMsAppLog = cfg.isMsAppLog;
            backup = cfg.backup;
            clear = cfg.clear;
            fileName = cfg.fileName;
            compress = cfg.compress;
            encrypt = cfg.encrypt;
            encryptKey = cfg.encryptKey;
            sign = cfg.sign;
            signCertificate = cfg.signCertificate;
            signCertificatePassword = cfg.signCertificatePassword;
            targetDeleteFiles = cfg.targetDeleteFiles;
            targetMaxDays = cfg.targetMaxDays;
        }

        /// <summary>
        /// The key is stored only while Encrypt is on, the certificate and its password only while
        /// Sign is on, as SerializeOut writes them.
        /// </summary>
        public LogCfg(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0) throw new Exception("LogCfg: Invalid version");

            name = br.ReadString();
            isMsAppLog = br.ReadBoolean();
            backup = br.ReadBoolean();
            clear = br.ReadBoolean();
            fileName = br.ReadString();
            compress = br.ReadBoolean();
            encrypt = br.ReadBoolean();
            encryptKey = encrypt ? br.ReadString() : String.Empty;
            sign = br.ReadBoolean();
            signCertificate = sign ? br.ReadString() : String.Empty;
            signCertificatePassword = sign ? br.ReadString() : String.Empty;
            targetDeleteFiles = br.ReadBoolean();
            targetMaxDays = br.ReadUInt16();
        }

        public string Key
        {
            get { return name; }
        }

        public string Caption
        {
            get { return name; }
        }

        public string Name
        {
            get { return name; }
        }

        public bool IsMsAppLog
        {
            get { return isMsAppLog; }
        }

        public bool Backup
        {
            get { return backup; }
            set { if (backup != value) { backup = value; isDirty = true; } }
        }

        public bool Clear
        {
            get { return clear; }
            set { if (clear != value) { clear = value; isDirty = true; } }
        }

        /// <summary>
        /// The backup file; {HOST}, {LOG}, {DATE} and {TIME} are filled in when the backup runs.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { if (fileName != value) { fileName = value; isDirty = true; } }
        }

        public bool Compress
        {
            get { return compress; }
            set { if (compress != value) { compress = value; isDirty = true; } }
        }

        public bool Encrypt
        {
            get { return encrypt; }
            set { if (encrypt != value) { encrypt = value; isDirty = true; } }
        }

        public string EncryptKey
        {
            get { return encryptKey; }
            set { if (encryptKey != value) { encryptKey = value; isDirty = true; } }
        }

        public bool Sign
        {
            get { return sign; }
            set { if (sign != value) { sign = value; isDirty = true; } }
        }

        public string SignCertificate
        {
            get { return signCertificate; }
            set { if (signCertificate != value) { signCertificate = value; isDirty = true; } }
        }

        public string SignCertificatePassword
        {
            get { return signCertificatePassword; }
            set { if (signCertificatePassword != value) { signCertificatePassword = value; isDirty = true; } }
        }

        /// <summary>
        /// Whether backups older than TargetMaxDays are deleted.
        /// </summary>
        public bool TargetDeleteFiles
        {
            get { return targetDeleteFiles; }
            set { if (targetDeleteFiles != value) { targetDeleteFiles = value; isDirty = true; } }
        }

        public ushort TargetMaxDays
        {
            get { return targetMaxDays; }
            set { if (targetMaxDays != value) { targetMaxDays = value; isDirty = true; } }
        }

        public override void ValidateConfiguration()
        {
            if (backup && String.IsNullOrEmpty(fileName))
                throw new Exception(String.Format("Please specify the backup file of the {0} log.", name));
            if (backup && encrypt && String.IsNullOrEmpty(encryptKey))
                throw new Exception(String.Format("Please specify the encryption key of the {0} log.", name));
            if (backup && sign && String.IsNullOrEmpty(signCertificate))
                throw new Exception(String.Format("Please specify the signing certificate of the {0} log.", name));
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(name);
            bw.Write(isMsAppLog);
            bw.Write(backup);
            bw.Write(clear);
            bw.Write(fileName);
            bw.Write(compress);
            bw.Write(encrypt);
            if (encrypt)
                bw.Write(encryptKey);
            bw.Write(sign);
            if (sign)
            {
                bw.Write(signCertificate);
                bw.Write(signCertificatePassword);
            }
            bw.Write(targetDeleteFiles);
            bw.Write(targetMaxDays);

            isNew = false;
            isDirty = false;
        }

        public override string ToString()
        {
            return name;
        }

        public override bool Equals(object obj)
        {
            if (this == obj) return true;

            LogCfg cfg = obj as LogCfg;
            return cfg != null && name == cfg.name && isMsAppLog == cfg.isMsAppLog && backup == cfg.backup && clear == cfg.clear
                && fileName == cfg.fileName && compress == cfg.compress && encrypt == cfg.encrypt && encryptKey == cfg.encryptKey
                && sign == cfg.sign && signCertificate == cfg.signCertificate && signCertificatePassword == cfg.signCertificatePassword
                && targetDeleteFiles == cfg.targetDeleteFiles && targetMaxDays == cfg.targetMaxDays;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
