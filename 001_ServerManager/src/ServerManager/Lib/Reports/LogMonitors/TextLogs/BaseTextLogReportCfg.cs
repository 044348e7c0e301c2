using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.History;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Reports.LogMonitors.TextLogs
{
    /// <summary>
    /// Settings shared by the text log reports: the stored text logs to read (repository, host,
    /// log), the date range and the day and time filter. Text log reports name their logs
    /// directly, not through host assignments.
    /// </summary>
    [Serializable]
    public abstract class BaseTextLogReportCfg : BaseReportCfg
    {
        private const byte VERSION_1 = 1;

        protected DateCriteriaCfg dateCriteriaCfg;
        protected DayTimeXCfg dayTimeXCfg;
        protected List<RepositoryTextLogId> repLogIds = new List<RepositoryTextLogId>();

        protected BaseTextLogReportCfg(ReportCfg reportCfg)
            : base(reportCfg)
        {
            this.dateCriteriaCfg = new DateCriteriaCfg();
            this.dayTimeXCfg = new DayTimeXCfg();
        }

        protected BaseTextLogReportCfg(ReportCfg reportCfg, BaseTextLogReportCfg cfg)
            : base(reportCfg, cfg)
        {
            this.dateCriteriaCfg = new DateCriteriaCfg(cfg.dateCriteriaCfg);
            this.dayTimeXCfg = new DayTimeXCfg(cfg.dayTimeXCfg);
            this.repLogIds.AddRange(cfg.repLogIds);
        }

        protected BaseTextLogReportCfg(ReportCfg reportCfg, BinaryReader br)
            : base(reportCfg, br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("BaseTextLogReportCfg: Invalid version");
            }
            this.dateCriteriaCfg = new DateCriteriaCfg(br);
            this.dayTimeXCfg = new DayTimeXCfg(br);
            ushort count = br.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                RepositoryTextLogId repLogId = new RepositoryTextLogId(reportCfg.Dats, br);
                // A log whose repository no longer exists is dropped.
                if (repLogId.DataProviderCfg != null)
                {
                    this.repLogIds.Add(repLogId);
                }
            }
        }

        /// <summary>
        /// Imports a text log report of the old log manager: the date range and day and time
        /// filter are copied, and each old host ("web01" or "3\web01", the provider prefix is
        /// dropped) is linked to the report, created in the host store when it is new. The old
        /// report names no logs, so no text logs are selected yet.
        /// </summary>
        protected BaseTextLogReportCfg(ReportCfg reportCfg, SM.LogManager.Lib.Reports.TextLogs.BaseTextLogReportCfg cfg,
            ServerManager.Lib.Dat.HostsDat hostsDat, ServerManager.Lib.Dat.HostReportLinksDat hostReportLinksDat,
            Dictionary<uint, Data.DataProviderCfg> dataProviderMappings)
            : base(reportCfg)
        {
            this.dateCriteriaCfg = new DateCriteriaCfg(cfg.DateCriteriaCfg);
            this.dayTimeXCfg = new DayTimeXCfg(cfg.DayTimeXCfg);
            foreach (string host in cfg.Hosts)
            {
                string h = host.Contains("\\") ? host.Split('\\')[1] : host;
                Hosts.HostCfg hostCfg = hostsDat.GetItem(h);
                if (hostCfg == null)
                {
                    hostCfg = new Hosts.HostCfg(reportCfg.Dats, h);
                    hostsDat.SetItem(hostCfg, false);
                }
                hostReportLinksDat.AddItem(hostCfg, reportCfg, false);
            }
        }

        public override bool IsDirty
        {
            get { return base.IsDirty || this.dateCriteriaCfg.IsDirty || this.dayTimeXCfg.IsDirty || isDirty; }
        }

        public DateCriteriaCfg DateCriteriaCfg
        {
            get { return this.dateCriteriaCfg; }
        }

        public DayTimeXCfg DayTimeXCfg
        {
            get { return this.dayTimeXCfg; }
        }

        public List<RepositoryTextLogId> RepLogIds
        {
            get { return this.repLogIds; }
            set { this.repLogIds = value ?? new List<RepositoryTextLogId>(); isDirty = true; }
        }

        public bool AddRepLog(RepositoryTextLogId repLogId)
        {
            if (ContainsRepLog(repLogId))
            {
                return false;
            }
            this.repLogIds.Add(repLogId);
            isDirty = true;
            return true;
        }

        public bool ContainsRepLog(RepositoryTextLogId repLogId)
        {
            return this.repLogIds.Exists(i => SameLog(i, repLogId));
        }

        public bool RemoveRepLog(RepositoryTextLogId repLogId)
        {
            if (this.repLogIds.RemoveAll(i => SameLog(i, repLogId)) == 0)
            {
                return false;
            }
            isDirty = true;
            return true;
        }

        public override void ValidateConfiguration()
        {
            if (this.repLogIds.Count == 0)
            {
                throw new Exception("Select at least one text log for the report.");
            }
            this.dateCriteriaCfg.ValidateConfiguration();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(VERSION_1);
            this.dateCriteriaCfg.SerializeOut(bw);
            this.dayTimeXCfg.SerializeOut(bw);
            bw.Write((ushort)this.repLogIds.Count);
            foreach (RepositoryTextLogId repLogId in this.repLogIds)
            {
                repLogId.SerializeOut(bw);
            }
        }

        public override void SetDefaultValues()
        {
            this.dateCriteriaCfg = new DateCriteriaCfg();
            this.dayTimeXCfg = new DayTimeXCfg();
            isDirty = true;
        }

        private static bool SameLog(RepositoryTextLogId a, RepositoryTextLogId b)
        {
            return a.DataProviderCfg != null && b.DataProviderCfg != null && a.DataProviderCfg.Id == b.DataProviderCfg.Id &&
                string.Equals(a.Host, b.Host, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(a.Log, b.Log, StringComparison.OrdinalIgnoreCase);
        }
    }
}
