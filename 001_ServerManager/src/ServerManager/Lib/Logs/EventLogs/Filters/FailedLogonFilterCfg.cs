using System;
using System.Diagnostics;
using System.IO;

using ServerManager.Lib.Filters;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Filters
{
    /// <summary>
    /// Matches the failed logon and failed authentication audit events that the failed logons
    /// report reads, optionally of one user only (ignoring case), and says whether entries are
    /// grouped by user. Saved as a version byte followed by the fields.
    /// </summary>
    [Serializable]
    public class FailedLogonFilterCfg : BaseFilterCfg
    {
        private string user;
        private bool groupBy;

        const byte VERSION_1 = 1;

        public FailedLogonFilterCfg(FilterCfg filterCfg)
            : base(filterCfg)
        {
            SetDefaultValues();
            this.isNew = true;
            this.isDirty = true;
        }

        public FailedLogonFilterCfg(FilterCfg filterCfg, FailedLogonFilterCfg cfg, bool copy)
            : base(filterCfg, cfg)
        {
            this.user = cfg.User;
            this.groupBy = cfg.GroupBy;
        }

        public FailedLogonFilterCfg(FilterCfg filterCfg, BinaryReader br)
            : base(filterCfg)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
                throw new Exception("FailedLogonFilterCfg: Invalid version");

            this.user = br.ReadString();
            this.groupBy = br.ReadBoolean();
        }

        public override FilterTypes Type
        {
            get { return FilterTypes.EventLogFailedLogon; }
        }

        public string User
        {
            get { return this.user; }
            set
            {
                if (this.user == value)
                    return;
                this.user = value;
                isDirty = true;
            }
        }

        public bool GroupBy
        {
            get { return this.groupBy; }
            set
            {
                if (this.groupBy == value)
                    return;
                this.groupBy = value;
                isDirty = true;
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(user);
            bw.Write(groupBy);

            this.isNew = false;
            this.isDirty = false;
        }

        public override void SetDefaultValues()
        {
            this.User = string.Empty;
            this.GroupBy = false;
        }

        /// <summary>
        /// Only failure audits of the listed events count. The message is read only when a user
        /// is set.
        /// </summary>
        public override bool IsMatch(CBEventLogEntry entry)
        {
            if (entry.Level != EventLogEntryType.FailureAudit)
                return false;
            string userName;
            if (!TryGetUserName(entry, string.IsNullOrEmpty(user), out userName))
                return false;
            return string.IsNullOrEmpty(user) || string.Compare(userName, user, true) == 0;
        }

        /// <summary>
        /// The user of a failed logon or authentication event; false for any other event id.
        /// With idOnly the message is not parsed.
        /// </summary>
        private static bool TryGetUserName(CBEventLogEntry entry, bool idOnly, out string userName)
        {
            userName = null;
            switch (entry.EventId)
            {
                case 529: case 530: case 531: case 532: case 533: case 534: case 535: case 536: case 537: case 539:
                    if (!idOnly) userName = new SecurityEntryXPLogonFailure(entry).UserName;
                    return true;
                case 4625:
                    if (!idOnly) userName = new SecurityEntry4625(entry).AccountName;
                    return true;
                case 672:
                    if (!idOnly) userName = new SecurityEntry672(entry).UserName;
                    return true;
                case 4768:
                    if (!idOnly) userName = new SecurityEntry4768(entry).AccountName;
                    return true;
                case 675:
                    if (!idOnly) userName = new SecurityEntry675(entry).UserName;
                    return true;
                case 4771:
                    if (!idOnly) userName = new SecurityEntry4771(entry).AccountName;
                    return true;
                case 680:
                    if (!idOnly) userName = new SecurityEntry680(entry).LogonAccount;
                    return true;
                case 4776:
                    if (!idOnly) userName = new SecurityEntry4776(entry).LogonAccount;
                    return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;
            FailedLogonFilterCfg o = obj as FailedLogonFilterCfg;
            return o != null && string.Compare(user, o.User) == 0 && groupBy == o.GroupBy;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
