/*
 * Holds the shared settings of syslog reports: a date criteria, a day/time schedule, and two
 * repository lists, one of host entries and one of host group entries, each tied to a data
 * provider. An instance is built with defaults, copied from another instance, read from a
 * versioned binary stream, or converted from an SM.LogManager syslog report config. The conversion
 * either fills the repository lists or links the report to hosts and groups through the link
 * tables it is given. SerializeOut writes the layout that the stream constructor reads back.
 * GetRepLogIds merges assigned hosts, direct entries and the hosts of each group into one list,
 * and CategoryDefinition lists the single syslog report definition.
 */
using System;
using System.Collections.Generic;

namespace ServerManager.Lib.Reports.LogMonitors.Syslogs
{
    [System.Serializable]
    abstract public class BaseSyslogReportCfg : BaseReportCfg
    {
        /// <summary>
        /// Both objects report their own dirty state, which IsDirty folds into the report's.
        /// </summary>
        protected History.DateCriteriaCfg dateCriteriaCfg;
        protected Schedules.DayTimeXCfg dayTimeXCfg;
        /// <summary>
        /// SerializeOut always writes VERSION_2; the reader accepts 1 and 2, and a version 1 stream
        /// has no group section.
        /// </summary>
        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;
        /// <summary>
        /// Host entries, each a data provider plus a host name; both lists are created here so
        /// every constructor can add to them directly.
        /// </summary>
        protected List<LogRepository.RepositorySyslogId> repLogIds = new List<LogRepository.RepositorySyslogId>();
        protected List<LogRepository.RepositoryGroupId> repGroupIds = new List<LogRepository.RepositoryGroupId>();

        public BaseSyslogReportCfg(ReportCfg reportCfg) :
            base(reportCfg)
        {
            // SetDefaultValues assigns through the private setters, which also set isDirty; the
            // explicit flags then mark the report as new and unsaved.
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public BaseSyslogReportCfg(ReportCfg reportCfg, BaseSyslogReportCfg cfg) 
            : base(reportCfg, cfg)
        {
            // Criteria and schedule are built anew from the source's objects, and the lists are
            // new List instances, so adding to or removing from one config's lists does not change
            // the other's.
            this.dateCriteriaCfg = new ServerManager.Lib.History.DateCriteriaCfg(cfg.DateCriteriaCfg);
            this.dayTimeXCfg = new ServerManager.Lib.Schedules.DayTimeXCfg(cfg.DayTimeXCfg);
            this.repLogIds.AddRange(cfg.RepLogIds);
            this.repGroupIds.AddRange(cfg.RepGroupIds);
        }

        /// <summary>
        /// The base class reads its data first; then come a version byte, the criteria, the
        /// schedule, a ushort count of (uint provider id, string host) pairs and, from version 2, a
        /// ushort count of (uint provider id, uint group id) pairs.
        /// </summary>
        public BaseSyslogReportCfg(ReportCfg reportCfg, System.IO.BinaryReader br): 
            base(reportCfg, br)
        {
            Dat.Dats dats = reportCfg.Dats;
            byte version = br.ReadByte();
            // Only versions 1 and 2 are accepted; 0 or anything above 2 throws before any more of
            // the stream is read.
            if ((version > VERSION_2) || (version == 0)) throw (new Exception("BaseSyslogReportCfg: Invalid version"));
            this.dateCriteriaCfg = new ServerManager.Lib.History.DateCriteriaCfg(br);
            this.dayTimeXCfg = new ServerManager.Lib.Schedules.DayTimeXCfg(br);
            ushort count = br.ReadUInt16();
            for (int i = 0; i < count; i++)
            {
                uint dataProviderId = br.ReadUInt32();
                string host = br.ReadString();
                // A pair whose provider is no longer in DataProvidersDat is skipped, but its bytes
                // have already been read, so the following entries stay aligned.
                Data.DataProviderCfg dataProviderCfg = reportCfg.Dats.DataProvidersDat.GetItem(dataProviderId);
                if (dataProviderCfg != null)
                {
                    this.repLogIds.Add(new ServerManager.Lib.LogRepository.RepositorySyslogId(dataProviderCfg, host));
                }
            }
            // For a version 1 stream nothing more is read and repGroupIds stays empty.
            if (version > VERSION_1)
            {
                count = br.ReadUInt16();
                for (int i = 0; i < count; i++)
                {
                    uint dataProviderId = br.ReadUInt32();
                    uint groupId = br.ReadUInt32();
                    Data.DataProviderCfg dataProviderCfg = dats.DataProvidersDat.GetItem(dataProviderId);
                    // A group id that GetItem does not find gives null, and the pair is skipped
                    // like one with an unknown provider.
                    Groups.HostGroupCfg groupCfg = (Groups.HostGroupCfg)dats.HostGroupsDat.GetItem(groupId);
                    if (dataProviderCfg != null && groupCfg != null)
                    {
                        this.repGroupIds.Add(new ServerManager.Lib.LogRepository.RepositoryGroupId(dataProviderCfg, groupCfg));
                    }
                }
            }
        }

        /// <summary>
        /// Converts a SM.LogManager config whose Hosts and Groups entries are either "name" or
        /// "providerId\name"; plain names belong to the primary data provider.
        /// </summary>
        public BaseSyslogReportCfg(
            ReportCfg reportCfg,
            SM.LogManager.Lib.Reports.Syslogs.BaseSyslogReportCfg cfg,
            ServerManager.Lib.Dat.HostsDat hostsDat,
            ServerManager.Lib.Dat.HostGroupsDat hostGroupsDat,
            ServerManager.Lib.Dat.HostGroupReportLinksDat hostGroupReportLinksDat,
            ServerManager.Lib.Dat.HostReportLinksDat hostReportLinksDat,
            Dictionary<uint, Data.DataProviderCfg> dataProviderMappings
            ) 
        : base(reportCfg)
        {
            dateCriteriaCfg = new ServerManager.Lib.History.DateCriteriaCfg(cfg.DateCriteriaCfg);
            dayTimeXCfg = new ServerManager.Lib.Schedules.DayTimeXCfg(cfg.DayTimeXCfg);
            Data.DataProviderCfg dataProviderCfg = reportCfg.Dats.DataProvidersDat.PrimaryDataProviderCfg;
            bool hasUnmappedProviders = false;
            // First pass: hasUnmappedProviders becomes true only when a prefixed entry's provider
            // id is in dataProviderMappings and maps to a provider other than the primary. For
            // example, with primary id 1 and mapping 7→3, "7\web01" sets it, while "web01" or
            // "9\web01" with 9 unmapped do not. A non-numeric prefix makes Convert.ToUInt32 throw.
            foreach (string host in cfg.Hosts)
            {
                if (host.Contains("\\"))
                {
                    uint providerId = Convert.ToUInt32(host.Split('\\')[0]);
                    if (dataProviderMappings.ContainsKey(providerId) && dataProviderMappings[providerId].Id != dataProviderCfg.Id)
                    {
                        hasUnmappedProviders = true;
                    }
                }
            }
            foreach (string group in cfg.Groups)
            {
                if (group.Contains("\\"))
                {
                    uint providerId = Convert.ToUInt32(group.Split('\\')[0]);
                    if (dataProviderMappings.ContainsKey(providerId) && dataProviderMappings[providerId].Id != dataProviderCfg.Id)
                    {
                        hasUnmappedProviders = true;
                    }
                }
            }
            // In this style the entry's provider id, translated through dataProviderMappings when
            // mapped, is looked up in DataProvidersDat.
            // Entries whose provider or group is not found there are dropped without notice.
            if (hasUnmappedProviders)
            {
                foreach (string host in cfg.Hosts)
                {
                    uint providerId;
                    string h;
                    if (!host.Contains("\\"))
                    {
                        // An entry without a prefix is given the primary provider.
                        providerId = dataProviderCfg.Id;
                        h = host;
                    }
                    else
                    {
                        string[] pair = host.Split('\\');
                        providerId = Convert.ToUInt32(pair[0]);
                        // A mapped prefix is replaced by the mapped provider's id; an unmapped
                        // prefix is used as the id unchanged.
                        if (dataProviderMappings.ContainsKey(providerId)) providerId = dataProviderMappings[providerId].Id;
                        // Only the text between the first and second backslash is kept, so "7\a\b"
                        // gives host "a".
                        h = pair[1];
                    }
                    Data.DataProviderCfg dataProviderCfg2 = reportCfg.Dats.DataProvidersDat.GetItem(providerId);
                    if (dataProviderCfg2 != null)
                    {
                        repLogIds.Add(new LogRepository.RepositorySyslogId(dataProviderCfg2, h));
                    }
                }
                foreach (string group in cfg.Groups)
                {
                    uint providerId;
                    string g;
                    if (!group.Contains("\\"))
                    {
                        providerId = dataProviderCfg.Id;
                        g = group;
                    }
                    else
                    {
                        string[] pair = group.Split('\\');
                        providerId = Convert.ToUInt32(pair[0]);
                        if (dataProviderMappings.ContainsKey(providerId)) providerId = dataProviderMappings[providerId].Id;
                        g = pair[1];
                    }
                    Data.DataProviderCfg dataProviderCfg2 = reportCfg.Dats.DataProvidersDat.GetItem(providerId);
                    // Groups are looked up by name in hostGroupsDat, not by id.
                    Groups.HostGroupCfg hostGroupCfg = (Groups.HostGroupCfg)hostGroupsDat.GetItem(g);
                    if (dataProviderCfg2 != null && hostGroupCfg != null)
                    {
                        repGroupIds.Add(new LogRepository.RepositoryGroupId(dataProviderCfg2, hostGroupCfg));
                    }
                }
            }
            else
            {
                // Here every prefixed entry is unmapped or maps to the primary provider, so the
                // repository lists stay empty and the report is linked to hosts and groups
                // instead.
                foreach (string host in cfg.Hosts)
                {
                    string h;
                    if (!host.Contains("\\"))
                    {
                        h = host;
                    }
                    else
                    {
                        h = host.Split('\\')[1];
                    }
                    Hosts.HostCfg newHostCfg = hostsDat.GetItem(h);
                    // A host not yet in hostsDat is created and stored before it is linked, so
                    // every host entry produces a link.
                    if (newHostCfg == null)
                    {
                        newHostCfg = new Hosts.HostCfg(reportCfg.Dats, h);
                        hostsDat.SetItem(newHostCfg, false);
                    }
                    hostReportLinksDat.AddItem(newHostCfg, reportCfg, false);
                }
                foreach (string group in cfg.Groups)
                {
                    string g;
                    if (!group.Contains("\\"))
                    {
                        g = group;
                    }
                    else
                    {
                        g = group.Split('\\')[1];
                    }
                     Groups.HostGroupCfg hostGroupCfg = (Groups.HostGroupCfg)hostGroupsDat.GetItem(g);
                    // Groups missing from hostGroupsDat are skipped; unlike hosts, they are not
                    // created.
                    if (hostGroupCfg != null)
                    {
                        hostGroupReportLinksDat.AddItem(hostGroupCfg, reportCfg, false);
                    }
                }
            }
        }

        public override bool IsDirty
        {
            get
            {
                // True when the base, the criteria, the schedule or this object's own flag is
                // dirty, checked in that order.
                return base.IsDirty
                    ? true
                    : dateCriteriaCfg.IsDirty
                    ? true
                    : dayTimeXCfg.IsDirty
                    ? true
                    : isDirty;
            }
        }

        public Lib.History.DateCriteriaCfg DateCriteriaCfg
        {
            get { return this.dateCriteriaCfg; }
            // Stores a newly constructed default DateCriteriaCfg and sets isDirty;
            // SetDefaultValues reaches the field through this setter.
            private set
            {
                this.dateCriteriaCfg = new ServerManager.Lib.History.DateCriteriaCfg();
                this.isDirty = true;
            }
        }

        public Lib.Schedules.DayTimeXCfg DayTimeXCfg
        {
            get { return this.dayTimeXCfg; }
            private set
            {
                this.dayTimeXCfg = new ServerManager.Lib.Schedules.DayTimeXCfg();
                this.isDirty = true;
            }
        }

        public List<LogRepository.RepositorySyslogId> RepLogIds
        {
            get { return this.repLogIds; }
            // The caller's list itself is stored, so later Add and Remove calls work on that same
            // list.
            set { this.repLogIds = value; this.isDirty = true; }
        }
        /// <summary>
        /// Duplicates are found with Equals; a duplicate returns false and leaves the dirty flag as
        /// it was.
        /// </summary>
        public bool AddRepLog(LogRepository.RepositorySyslogId repLogId)
        {
            foreach (LogRepository.RepositorySyslogId rLogId in this.repLogIds)
            {
                if (rLogId.Equals(repLogId)) return false;
            }
            this.repLogIds.Add(repLogId);
            this.isDirty = true;
            return true;
        }
        public bool ContainsRepLog(LogRepository.RepositorySyslogId repLogId)
        {
            foreach (LogRepository.RepositorySyslogId rLogId in this.repLogIds)
            {
                if (rLogId.Equals(repLogId)) return true;
            }
            return false;
        }
        /// <summary>
        /// Removes only the first equal entry and returns at once, so the foreach does not go on
        /// after the list has changed.
        /// </summary>
        public bool RemoveRepLog(LogRepository.RepositorySyslogId repLogId)
        {
            foreach (LogRepository.RepositorySyslogId rLogId in this.repLogIds)
            {
                if (rLogId.Equals(repLogId))
                {
                    this.repLogIds.Remove(rLogId);
                    this.isDirty = true;
                    return true;
                }
            }
            return false;
        }
        public bool ClearRepLogs()
        {
            // Clearing an empty list returns false and does not mark the config dirty.
            if (this.repLogIds.Count == 0) return false;
            this.repLogIds.Clear();
            this.isDirty = true;
            return true;
        }
        public List<LogRepository.RepositoryGroupId> RepGroupIds
        {
            get { return this.repGroupIds; }
            set { this.repGroupIds = value; this.isDirty = true; }
        }
        /// <summary>
        /// Same rules as AddRepLog: Equals finds duplicates, and only a real addition sets isDirty.
        /// </summary>
        public bool AddRepGroup(LogRepository.RepositoryGroupId repGroupId)
        {
            foreach (LogRepository.RepositoryGroupId rGroupId in this.repGroupIds)
            {
                if (rGroupId.Equals(repGroupId)) return false;
            }
            this.repGroupIds.Add(repGroupId);
            this.isDirty = true;
            return true;
        }
        public bool ContainsRepGroup(LogRepository.RepositoryGroupId repGroupId)
        {
            foreach (LogRepository.RepositoryGroupId rGroupId in this.repGroupIds)
            {
                if (rGroupId.Equals(repGroupId)) return true;
            }
            return false;
        }
        /// <summary>
        /// Like RemoveRepLog, it removes the first equal entry and returns before the enumeration
        /// would continue.
        /// </summary>
        public bool RemoveRepGroup(LogRepository.RepositoryGroupId repGroupId)
        {
            foreach (LogRepository.RepositoryGroupId rGroupId in this.repGroupIds)
            {
                if (rGroupId.Equals(repGroupId))
                {
                    this.repGroupIds.Remove(rGroupId);
                    this.isDirty = true;
                    return true;
                }
            }
            return false;
        }
        public bool ClearRepGroups()
        {
            if (this.repGroupIds.Count == 0) return false;
            this.repGroupIds.Clear();
            this.isDirty = true;
            return true;
        }

        /// <summary>
        /// Builds a new list on each call: hosts assigned to the report under the primary provider,
        /// then the direct entries, then every host assigned to each group under that group's
        /// provider. Entries are not merged, so a host assigned to the report and also listed
        /// directly with the primary provider appears twice.
        /// </summary>
        public virtual List<LogRepository.RepositorySyslogId> GetRepLogIds()
        {
            List<LogRepository.RepositorySyslogId> logIds = new List<LogRepository.RepositorySyslogId>();
            Data.DataProviderCfg dataProviderCfg = reportCfg.Dats.DataProvidersDat.PrimaryDataProviderCfg;
            foreach (Hosts.HostCfg hostCfg in reportCfg.GetAssignedHostTree())
            {
                LogRepository.RepositorySyslogId logId = new LogRepository.RepositorySyslogId(dataProviderCfg, hostCfg.Key);
                logIds.Add(logId);
            }
            logIds.AddRange(this.repLogIds);
            foreach (LogRepository.RepositoryGroupId repGroupId in this.repGroupIds)
            {
                foreach (Hosts.HostCfg hostCfg in repGroupId.GroupCfg.GetAssignedHostTree())
                {
                    LogRepository.RepositorySyslogId logId = new LogRepository.RepositorySyslogId(repGroupId.DataProviderCfg, hostCfg.Key);
                    logIds.Add(logId);
                }
            }
            return logIds;
        }



        public override void SerializeOut(System.IO.BinaryWriter bw)
        {
            base.SerializeOut(bw);
            // Must stay field-for-field in step with the stream constructor; the group section is
            // always written, as version 2 requires.
            bw.Write(VERSION_2);
            this.dateCriteriaCfg.SerializeOut(bw);
            this.dayTimeXCfg.SerializeOut(bw);
            bw.Write((ushort)this.repLogIds.Count);
            foreach (LogRepository.RepositorySyslogId repLogId in this.repLogIds)
            {
                // Entries are saved by provider id and host name or group id; on reading, ids no
                // longer found are dropped.
                bw.Write(repLogId.DataProviderCfg.Id);
                bw.Write(repLogId.Host);
            }
            bw.Write((ushort)this.repGroupIds.Count);
            foreach (LogRepository.RepositoryGroupId repGroupId in this.repGroupIds)
            {
                bw.Write(repGroupId.DataProviderCfg.Id);
                bw.Write(repGroupId.GroupCfg.Id);
            }
        }

        public override void SetDefaultValues()
        {
            // Each assignment goes through the private setter, which installs a fresh default
            // object and marks the config dirty.
            this.DateCriteriaCfg = new ServerManager.Lib.History.DateCriteriaCfg();
            this.DayTimeXCfg = new ServerManager.Lib.Schedules.DayTimeXCfg();
        }
    }

    /// <summary>
    /// Describes the fixed "Syslogs" category: always available, with no subcategories.
    /// </summary>
    public class CategoryDefinition : IReportCategoryDefinition
    {
        public string Name
        {
            get { return "Syslogs"; }
        }

        public string Description
        {
            get { return "Contains various Syslog reports."; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public List<IReportCategoryDefinition> SubCategoryDefinitions
        {
            get
            {
                return new List<IReportCategoryDefinition>( );
            }
        }

        public List<IReportDefinition> Definitions
        {
            get
            {
                // A new list with one SyslogDefinition is built on every get.
                List<IReportDefinition> reportDefinitions = new List<IReportDefinition>();
                reportDefinitions.Add(new Standard.SyslogDefinition());
                return reportDefinitions;
            }
        }
    }

}
