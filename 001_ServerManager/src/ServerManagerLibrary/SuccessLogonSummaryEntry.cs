/*
 * Captures a successful logon from the security log, built from a parsed 4624 or 4768 record or
 * read back from a binary stream. It keeps the wrapped log entry plus user, workstation, address
 * and logon type. Equality and hashing compare host, event id, user, workstation, address and
 * logon type, with the strings ignoring case. Records that differ only in description or other
 * entry details therefore count as equal, for example as set members or dictionary keys.
 */
using System.IO;


namespace ServerManagerLibrary
{
    public class SuccessLogonSummaryEntry : IBaseCBEventLogEntry
    {
        public string Description;
        public string UserName;
        public string ClientWorkstation;
        public string ClientIP;
        public int LogonType;

        public CBEventLogEntry Entry { get; set; }

        public SuccessLogonSummaryEntry(BinaryReader br)
        {
            SerializeIn(br);
        }

        public SuccessLogonSummaryEntry(SecurityEntry4624 secEntry)
        {
            Entry = secEntry.Entry;
            Description = secEntry.Description;
            UserName = secEntry.AccountName;
            ClientWorkstation = secEntry.WorkstationName;
            ClientIP = secEntry.SourceNetworkAddress;
            LogonType = secEntry.LogonType;
        }

        public SuccessLogonSummaryEntry(SecurityEntry4768 secEntry)
        {
            Entry = secEntry.Entry;
            Description = secEntry.Description;
            UserName = secEntry.AccountName;
            ClientWorkstation = secEntry.ClientAddress;
            ClientIP = secEntry.ClientAddress;
        }

        /// <summary>
        /// Short text for the numeric logon type, looked up on every read.
        /// </summary>
        public string LogonTypeShortDescription => LogonTypeDescription.GetShortDescription(LogonType);

        private void SerializeIn(BinaryReader br)
        {
            // The entry is created for the security log before its own data is read. Its Count is
            // stored separately, after the entry's data, matching SerializeOut.
            Entry = new CBEventLogEntry(I18NResources.EVENT_LOG_SECURITY, false);
            Entry.SerializeIn(br);
            Entry.Count = br.ReadInt32();
            Description = br.ReadString();
            UserName = br.ReadString();
            ClientWorkstation = br.ReadString();
            ClientIP = br.ReadString();
            LogonType = br.ReadInt32();

        }

        /// <summary>
        /// Writes the entry, its Count, the four strings and the logon type in exactly the order
        /// SerializeIn reads them.
        /// </summary>
        public void SerializeOut(BinaryWriter bw)
        {
            Entry.SerializeOut(bw);
            bw.Write(Entry.Count);
            bw.WriteString(Description);
            bw.WriteString(UserName);
            bw.WriteString(ClientWorkstation);
            bw.WriteString(ClientIP);
            bw.Write(LogonType);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SuccessLogonSummaryEntry other)) return false;
            if (other.Entry.EventId != Entry.EventId) return false;
            if (0 != string.Compare(other.Entry.DisplayHost, Entry.DisplayHost, true)) return false;
            if (0 != string.Compare(other.UserName, UserName, true)) return false;
            if (0 != string.Compare(other.ClientWorkstation, ClientWorkstation, true)) return false;
            if (0 != string.Compare(other.ClientIP, ClientIP, true)) return false;
            if (other.LogonType != LogonType) return false;
            return true;
        }

        /// <summary>
        /// Lower-cases the same strings that Equals compares ignoring case, so entries that compare
        /// equal produce equal hashes.
        /// </summary>
        public override int GetHashCode() { return Entry.DisplayHost.ToLower().GetHashCode() ^ Entry.EventId.GetHashCode() ^ UserName.ToLower().GetHashCode() ^ ClientWorkstation.ToLower().GetHashCode() ^ ClientIP.ToLower().GetHashCode() ^ LogonType.GetHashCode(); }
    }
}
