using System;
using System.IO;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;
using ServerManager.Lib.Reports.DiskMonitors.AccessPermissions;
using ServerManager.Lib.Reports.LogMonitors.ObjectAccess;

namespace ServerManager.Lib.Logs.EventLogs.Entries.ObjectAccess
{
    /// <summary>
    /// One row of the object access report, read from an object access event (4663) or a handle
    /// request (4656). When the report counts, equivalent events are merged into one row through
    /// AddEntry and Count tells how many there were.
    /// </summary>
    public class ObjectAccessEntry : GenericSecurityEntry
    {
        public ObjectAccessEntry(SecurityEntry4663 item)
            : this(item.Entry, item.SubjectAccountName, item.SubjectAccountDomain, item.ObjectType, item.ObjectName)
        {
        }

        public ObjectAccessEntry(SecurityEntry4656 item)
            : this(item.Entry, item.SubjectAccountName, item.SubjectAccountDomain, item.ObjectType, item.ObjectName)
        {
        }

        private ObjectAccessEntry(CBEventLogEntry entry, string userName, string domain, string objectType, string objectName)
            : base(entry)
        {
            UserName = userName;
            Domain = domain;
            ObjectType = objectType;
            ObjectName = objectName;
            Process = Get("Process Information", "Process Name");
            Accesses = Get("Access Request Information", "Accesses");
            AccessMask = (AccessMask)ToCode(Get("Access Request Information", "Access Mask"));
            Count = 1;
        }

        public string UserName { get; private set; }

        public string Domain { get; private set; }

        public string ObjectType { get; private set; }

        public string ObjectName { get; private set; }

        public string Process { get; private set; }

        public string Accesses { get; private set; }

        public AccessMask AccessMask { get; private set; }

        /// <summary>
        /// How many events this row stands for.
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// Merges another row's events into this one.
        /// </summary>
        public void AddEntry(ObjectAccessEntry other)
        {
            Count += other.Count;
        }

        /// <summary>
        /// True when both rows come from the same computer and event and agree on every field.
        /// </summary>
        public bool IsEquivelent(ObjectAccessEntry other)
        {
            return IsEquivelent(other, GroupBy.None);
        }

        /// <summary>
        /// Like IsEquivelent(other), without the field the rows are grouped by, which the caller
        /// compares itself.
        /// </summary>
        public bool IsEquivelent(ObjectAccessEntry other, GroupBy groupBy)
        {
            return Same(Entry.Host, other.Entry.Host)
                && Entry.EventId == other.Entry.EventId
                && Same(Domain, other.Domain)
                && Same(ObjectType, other.ObjectType)
                && (groupBy == GroupBy.UserName || Same(UserName, other.UserName))
                && (groupBy == GroupBy.Object || Same(ObjectName, other.ObjectName))
                && (groupBy == GroupBy.Process || Same(Process, other.Process))
                && (groupBy == GroupBy.AccessMask || (AccessMask == other.AccessMask && Same(Accesses, other.Accesses)));
        }

        private static bool Same(string a, string b)
        {
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public const byte VERSION_1 = 1;

        /// <summary>
        /// Loads an entry written by SerializeOut: the event first, then the fields.
        /// </summary>
        public ObjectAccessEntry(byte version, ELFVersion elfVersion, BinaryReader br)
            : base(ReadEntry(version, elfVersion, br))
        {
            UserName = br.ReadString();
            Domain = br.ReadString();
            ObjectType = br.ReadString();
            ObjectName = br.ReadString();
            Process = br.ReadString();
            Accesses = br.ReadString();
            AccessMask = (AccessMask)br.ReadUInt32();
            Count = br.ReadInt32();
        }

        private static CBEventLogEntry ReadEntry(byte version, ELFVersion elfVersion, BinaryReader br)
        {
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("ObjectAccessEntry: Invalid version");
            }
            return new CBEventLogEntry("Security", elfVersion, br);
        }

        public void SerializeOut(BinaryWriter bw)
        {
            Entry.SerializeOut(bw);
            bw.Write(UserName ?? string.Empty);
            bw.Write(Domain ?? string.Empty);
            bw.Write(ObjectType ?? string.Empty);
            bw.Write(ObjectName ?? string.Empty);
            bw.Write(Process ?? string.Empty);
            bw.Write(Accesses ?? string.Empty);
            bw.Write((uint)AccessMask);
            bw.Write(Count);
        }

        public override string ToString()
        {
            return String.Format("Computer: {0}\r\nTime: {1}\r\nEvent ID: {2}\r\nDescription: {3}\r\nUser: {4}\r\nDomain: {5}" +
                "\r\nObject: {6}\r\nProcess: {7}\r\nAccesses: {8}\r\nCount: {9}\r\n",
                Entry.DisplayHost, Entry.DateTime, Entry.EventId, Description, UserName, Domain,
                ObjectName, Process, Accesses, Count);
        }
    }
}
