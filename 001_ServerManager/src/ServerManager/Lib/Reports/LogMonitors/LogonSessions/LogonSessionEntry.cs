using System;
using System.IO;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries.Security;

namespace ServerManager.Lib.Logs.EventLogs.Entries.LogonSession
{
    /// <summary>
    /// One logon session of the logon sessions report: the logon event (528, 540 or 4624) and,
    /// when the session has ended, the logoff event that carries the same logon id. Entry is the
    /// logon event.
    /// </summary>
    public class LogonSessionEntry : BaseSecurityEntry
    {
        public LogonSessionEntry(SecurityEntry528 logon) : this(logon, null) { }

        public LogonSessionEntry(SecurityEntry540 logon) : this(logon, null) { }

        public LogonSessionEntry(SecurityEntry4624 logon) : this(logon, null) { }

        public LogonSessionEntry(SecurityEntry528 logon, CBEventLogEntry logoff)
            : this(logon.Entry, logoff, logon.UserName, logon.Domain, logon.LogonType, logon.WorkstationName, logon.ClientAddress)
        {
        }

        public LogonSessionEntry(SecurityEntry540 logon, CBEventLogEntry logoff)
            : this(logon.Entry, logoff, logon.UserName, logon.Domain, logon.LogonType, logon.WorkstationName, logon.ClientAddress)
        {
        }

        public LogonSessionEntry(SecurityEntry4624 logon, CBEventLogEntry logoff)
            : this(logon.Entry, logoff, logon.AccountName, logon.AccountDomain, logon.LogonType, logon.WorkstationName, logon.ClientAddress)
        {
        }

        private LogonSessionEntry(CBEventLogEntry logon, CBEventLogEntry logoff, string userName, string domain,
            int logonType, string clientWorkstation, string clientIP)
            : base(logon)
        {
            this.logoff = logoff;
            UserName = userName;
            Domain = domain;
            LogonType = logonType;
            ClientWorkstation = clientWorkstation;
            ClientIP = clientIP;
            // Windows 2000/2003 name the logon process, later versions the process that logged on.
            ProcessName = Get("Process Name") ?? Get("Logon Process");
        }

        public string UserName { get; private set; }

        public string Domain { get; private set; }

        public int LogonType { get; private set; }

        public string ClientWorkstation { get; private set; }

        public string ClientIP { get; private set; }

        public string ProcessName { get; private set; }

        public DateTime LogonDT
        {
            get { return Entry.DateTime; }
        }

        public string LogonDTString
        {
            get { return LogonDT.ToString(); }
        }

        /// <summary>
        /// DateTime.MinValue while the session has no logoff event.
        /// </summary>
        public DateTime LogoffDT
        {
            get { return logoff == null ? DateTime.MinValue : logoff.DateTime; }
        }

        public string LogoffDTString
        {
            get { return logoff == null ? string.Empty : LogoffDT.ToString(); }
        }

        /// <summary>
        /// Zero while the session has no logoff event.
        /// </summary>
        public TimeSpan Duration
        {
            get { return logoff == null ? TimeSpan.Zero : LogoffDT - LogonDT; }
        }

        public string DurationString
        {
            get { return logoff == null ? string.Empty : Duration.ToString(@"d\.hh\:mm\:ss"); }
        }

        private readonly CBEventLogEntry logoff;

        public const byte VERSION_1 = 1;

        /// <summary>
        /// Loads an entry written by SerializeOut: the logon event first, then the fields and the
        /// logoff event when there is one.
        /// </summary>
        public LogonSessionEntry(byte version, ELFVersion elfVersion, BinaryReader br)
            : base(ReadLogon(version, elfVersion, br))
        {
            UserName = br.ReadString();
            Domain = br.ReadString();
            LogonType = br.ReadInt32();
            ClientWorkstation = br.ReadString();
            ClientIP = br.ReadString();
            ProcessName = br.ReadString();
            if (br.ReadBoolean())
            {
                logoff = new CBEventLogEntry("Security", elfVersion, br);
            }
        }

        private static CBEventLogEntry ReadLogon(byte version, ELFVersion elfVersion, BinaryReader br)
        {
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("LogonSessionEntry: Invalid version");
            }
            return new CBEventLogEntry("Security", elfVersion, br);
        }

        public void SerializeOut(BinaryWriter bw)
        {
            Entry.SerializeOut(bw);
            bw.Write(UserName ?? string.Empty);
            bw.Write(Domain ?? string.Empty);
            bw.Write(LogonType);
            bw.Write(ClientWorkstation ?? string.Empty);
            bw.Write(ClientIP ?? string.Empty);
            bw.Write(ProcessName ?? string.Empty);
            bw.Write(logoff != null);
            if (logoff != null)
            {
                logoff.SerializeOut(bw);
            }
        }
    }
}
