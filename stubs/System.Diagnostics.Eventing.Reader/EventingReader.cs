// Stand-in for System.Diagnostics.Eventing.Reader, the Windows event log API (Windows 6.0 and later), which Mono's
// System.Core does not have: the types and members that the library and the service call. It is compiled into
// ServerManager.Lib, whose public copies take the place of the framework's types (warning CS0436), so that every
// type of the library loads; the service reaches them through the library (its reference alias ServerManagerLib).
// It answers for this machine from the event log that Mono serves (System.Diagnostics.EventLog over the store that
// MONO_EVENTLOG_TYPE=local:<folder> names): a log's records, a query's watcher raising its event for each entry
// written, a log's information and configuration. Another machine's event log cannot be reached from here. An .evtx
// file is the Windows event log's own binary format, which nothing on this machine reads or writes.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Xml;

namespace System.Diagnostics.Eventing.Reader
{
    public enum PathType
    {
        LogName = 1,
        FilePath = 2,
    }

    public enum SessionAuthentication
    {
        Default = 0,
        Negotiate = 1,
        Kerberos = 2,
        Ntlm = 3,
    }

    public enum EventLogMode
    {
        Circular = 0,
        AutoBackup = 1,
        Retain = 2,
    }

    [Flags]
    public enum StandardEventKeywords : long
    {
        AuditFailure = 0x10000000000000,
        AuditSuccess = 0x20000000000000,
    }

    public class EventLogException : Exception
    {
        public EventLogException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The computer whose event log is read. Only this machine is answered, as the user who runs the program: the
    /// credentials are not used.
    /// </summary>
    public class EventLogSession : IDisposable
    {
        private readonly string computerName;

        public EventLogSession(string path)
        {
            computerName = path;
        }

        public EventLogSession(string server, string domain, string user, SecureString password, SessionAuthentication logOnType)
            : this(server)
        {
        }

        /// <summary>
        /// The log of this machine's event log store, or EventLogException where the session names another machine or
        /// the store has no such log.
        /// </summary>
        internal EventLog OpenLog(string logName)
        {
            if (!IsLocal(computerName))
                throw new EventLogException(string.Format("The RPC server is unavailable. The event log of '{0}' cannot be reached from this machine.", computerName));
            if (string.IsNullOrEmpty(logName) || !EventLog.Exists(logName))
                throw new EventLogException(string.Format("The specified channel could not be found: there is no '{0}' event log on this machine.", logName));
            return new EventLog(logName);
        }

        private static bool IsLocal(string server)
        {
            if (string.IsNullOrEmpty(server) || server == "." || string.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase))
                return true;
            string host = Dns.GetHostName();
            if (string.Equals(server, host, StringComparison.OrdinalIgnoreCase) || server.StartsWith(host + ".", StringComparison.OrdinalIgnoreCase))
                return true;
            IPAddress ip;
            if (!IPAddress.TryParse(server, out ip))
                return false;
            return IPAddress.IsLoopback(ip) || NetworkInterface.GetAllNetworkInterfaces().Any(ni => ni.GetIPProperties().UnicastAddresses.Any(ua => ua.Address.Equals(ip)));
        }

        /// <summary>
        /// The folder of a log in Mono's store (MONO_EVENTLOG_TYPE=local:&lt;folder&gt;, else Mono's own default),
        /// matched without regard to case as Mono does.
        /// </summary>
        internal static string LogFolder(string logName)
        {
            string type = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
            string store = type != null && type.StartsWith("local:") && type.Length > 6 ? type.Substring(6) : "/var/lib/mono/eventlog";
            if (Directory.Exists(store))
            {
                foreach (string dir in Directory.GetDirectories(store))
                {
                    if (string.Equals(Path.GetFileName(dir), logName, StringComparison.OrdinalIgnoreCase))
                        return dir;
                }
            }
            return Path.Combine(store, logName);
        }

        public EventLogInformation GetLogInformation(string logName, PathType pathType)
        {
            using (EventLog log = OpenLog(logName))
            {
                return new EventLogInformation(LogFolder(log.Log));
            }
        }

        /// <summary>
        /// Export writes an .evtx file, which cannot be written here.
        /// </summary>
        public void ExportLogAndMessages(string path, PathType pathType, string query, string targetFilePath)
        {
            throw new NotSupportedException(string.Format("{0}: the Windows event log's binary format (.evtx) cannot be written on this machine.", targetFilePath));
        }

        public void ClearLog(string logName)
        {
            ClearLog(logName, null);
        }

        /// <summary>
        /// Backs the log up to backupPath (where given) first, then clears it.
        /// </summary>
        public void ClearLog(string logName, string backupPath)
        {
            if (backupPath != null)
                ExportLogAndMessages(logName, PathType.LogName, "*", backupPath);
            using (EventLog log = OpenLog(logName))
            {
                log.Clear();
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A log's size, entry count and times, from its folder in the store (one .log file per entry).
    /// </summary>
    public sealed class EventLogInformation
    {
        internal EventLogInformation(string folder)
        {
            FileInfo[] files = new DirectoryInfo(folder).GetFiles("*.log");
            FileSize = files.Sum(f => f.Length);
            RecordCount = files.Length;
            CreationTime = Directory.GetCreationTime(folder);
            LastWriteTime = files.Length == 0 ? Directory.GetLastWriteTime(folder) : files.Max(f => f.LastWriteTime);
            LastAccessTime = Directory.GetLastAccessTime(folder);
        }

        public long? FileSize { get; private set; }
        public long? RecordCount { get; private set; }
        public DateTime? CreationTime { get; private set; }
        public DateTime? LastWriteTime { get; private set; }
        public DateTime? LastAccessTime { get; private set; }
    }

    /// <summary>
    /// A log's settings as Mono's event log gives them; SaveChanges hands changes on to it (Mono's store keeps every
    /// entry and has no size limit, and refuses to change either).
    /// </summary>
    public class EventLogConfiguration
    {
        private readonly string logName;
        private readonly EventLogSession session;
        private readonly EventLogMode savedMode;
        private readonly long savedSize;

        public EventLogConfiguration(string logName, EventLogSession session)
        {
            this.logName = logName;
            this.session = session;
            using (EventLog log = session.OpenLog(logName))
            {
                LogFilePath = EventLogSession.LogFolder(log.Log);
                savedMode = LogMode = log.OverflowAction == OverflowAction.OverwriteAsNeeded ? EventLogMode.Circular : EventLogMode.Retain;
                savedSize = MaximumSizeInBytes = log.MaximumKilobytes > long.MaxValue / 1024 ? long.MaxValue : log.MaximumKilobytes * 1024;
            }
        }

        public string LogFilePath { get; private set; }
        public EventLogMode LogMode { get; set; }
        public long MaximumSizeInBytes { get; set; }

        public void SaveChanges()
        {
            using (EventLog log = session.OpenLog(logName))
            {
                if (MaximumSizeInBytes != savedSize)
                    log.MaximumKilobytes = MaximumSizeInBytes / 1024;
                if (LogMode != savedMode)
                    log.ModifyOverflowPolicy(LogMode == EventLogMode.Circular ? OverflowAction.OverwriteAsNeeded : OverflowAction.DoNotOverwrite, 7);
            }
        }
    }

    /// <summary>
    /// A log and the entries selected: the query is an XPath, or a QueryList whose Select holds it. The forms the
    /// library writes are answered: all entries ("*") and those of the last N milliseconds
    /// ("*[System[TimeCreated[timediff(@SystemTime) &lt;= N]]]").
    /// </summary>
    public class EventLogQuery
    {
        private static readonly Regex timeDiff = new Regex(@"^\*\[System\[TimeCreated\[timediff\(@SystemTime\)\s*<=\s*(\d+)\]\]\]$");

        public EventLogQuery(string path, PathType pathType, string query)
        {
            Path = path;
            PathType = pathType;
            Query = query;
        }

        public EventLogSession Session { get; set; }
        internal string Path { get; private set; }
        internal PathType PathType { get; private set; }
        internal string Query { get; private set; }

        /// <summary>
        /// The log the query reads; an .evtx file is refused.
        /// </summary>
        internal EventLog OpenLog()
        {
            if (PathType == PathType.FilePath)
                throw new NotSupportedException(string.Format("{0}: the Windows event log's binary format (.evtx) cannot be read on this machine.", Path));
            return (Session ?? new EventLogSession(null)).OpenLog(Path);
        }

        internal Func<EventLogEntry, bool> Filter()
        {
            string xpath = (Query ?? "*").Trim();
            if (xpath.StartsWith("<"))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xpath);
                XmlNode select = doc.SelectSingleNode("//Select");
                xpath = select == null ? string.Empty : select.InnerText.Trim();
            }
            if (xpath == "*")
                return e => true;
            Match m = timeDiff.Match(xpath);
            if (!m.Success)
                throw new EventLogException(string.Format("The specified query is invalid here: {0}", xpath));
            long ms = long.Parse(m.Groups[1].Value);
            return e => (DateTime.Now - e.TimeGenerated).TotalMilliseconds <= ms;
        }
    }

    /// <summary>
    /// The entries the query selects, oldest first, as they are when the reader is created.
    /// </summary>
    public class EventLogReader : IDisposable
    {
        private readonly string logName;
        private readonly List<EventLogEntry> entries;
        private int position;

        public EventLogReader(string path, PathType pathType)
            : this(new EventLogQuery(path, pathType, null))
        {
        }

        public EventLogReader(EventLogQuery eventQuery)
        {
            Func<EventLogEntry, bool> filter = eventQuery.Filter();
            using (EventLog log = eventQuery.OpenLog())
            {
                logName = log.Log;
                entries = log.Entries.Cast<EventLogEntry>().Where(filter).ToList();
            }
        }

        public int BatchSize { get; set; }

        public EventRecord ReadEvent()
        {
            return position < entries.Count ? new EventRecord(logName, entries[position++]) : null;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// One entry of the store as the event log API gives a classic event: Id the low 16 bits of the event id, Level
    /// 2 error, 3 warning, 4 information and 0 for audits, whose keyword tells success or failure. Mono's store keeps
    /// no user, so UserId is null.
    /// </summary>
    public class EventRecord : IDisposable
    {
        private readonly EventLogEntry entry;

        internal EventRecord(string logName, EventLogEntry entry)
        {
            LogName = logName;
            this.entry = entry;
        }

        public string LogName { get; private set; }
        public long? RecordId { get { return entry.Index; } }
        public string MachineName { get { return entry.MachineName; } }
        public string ProviderName { get { return entry.Source; } }
        public int Id { get { return (int)(entry.InstanceId & 0xFFFF); } }
        public int? Task { get { return entry.CategoryNumber; } }
        public string TaskDisplayName { get { return entry.CategoryNumber == 0 ? null : entry.Category; } }
        public DateTime? TimeCreated { get { return entry.TimeGenerated; } }
        public SecurityIdentifier UserId { get { return null; } }

        public long? Keywords
        {
            get
            {
                if (entry.EntryType == EventLogEntryType.SuccessAudit)
                    return (long)StandardEventKeywords.AuditSuccess;
                return entry.EntryType == EventLogEntryType.FailureAudit ? (long)StandardEventKeywords.AuditFailure : 0;
            }
        }

        public byte? Level
        {
            get
            {
                switch (entry.EntryType)
                {
                    case EventLogEntryType.Error: return 2;
                    case EventLogEntryType.Warning: return 3;
                    case EventLogEntryType.SuccessAudit:
                    case EventLogEntryType.FailureAudit: return 0;
                    default: return 4;
                }
            }
        }

        public IList<EventProperty> Properties
        {
            get { return (entry.ReplacementStrings ?? new string[0]).Select(s => new EventProperty(s)).ToList(); }
        }

        public string FormatDescription()
        {
            return entry.Message;
        }

        public void Dispose()
        {
        }
    }

    public sealed class EventProperty
    {
        internal EventProperty(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    /// <summary>
    /// Raises EventRecordWritten for each entry written to the query's log while it is enabled (and selected by the
    /// query), through Mono's EventLog.EntryWritten, which watches the log's folder in the store.
    /// </summary>
    public class EventLogWatcher : IDisposable
    {
        private readonly EventLog log;
        private readonly Func<EventLogEntry, bool> filter;

        public EventLogWatcher(EventLogQuery eventQuery)
        {
            filter = eventQuery.Filter();
            log = eventQuery.OpenLog();
            // Mono's EventLog finalizer stops its FileSystemWatcher, which may have been finalized first (an
            // ObjectDisposedException that ends the process); Dispose still closes it.
            GC.SuppressFinalize(log);
            log.EntryWritten += OnEntryWritten;
        }

        public event EventHandler<EventRecordWrittenEventArgs> EventRecordWritten;

        public bool Enabled
        {
            get { return log.EnableRaisingEvents; }
            set { log.EnableRaisingEvents = value; }
        }

        private void OnEntryWritten(object sender, EntryWrittenEventArgs e)
        {
            EventHandler<EventRecordWrittenEventArgs> handler = EventRecordWritten;
            if (handler != null && filter(e.Entry))
                handler(this, new EventRecordWrittenEventArgs(new EventRecord(log.Log, e.Entry)));
        }

        public void Dispose()
        {
            log.EnableRaisingEvents = false;
            log.Dispose();
        }
    }

    public sealed class EventRecordWrittenEventArgs : EventArgs
    {
        internal EventRecordWrittenEventArgs(EventRecord record)
        {
            EventRecord = record;
        }

        public EventRecord EventRecord { get; private set; }
    }
}
