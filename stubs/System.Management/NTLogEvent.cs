// Part of the WMI stand-in (Wmi.cs): Win32_NTLogEvent and Win32_NTEventLogFile, the event logs of this machine as
// Mono serves them (System.Diagnostics.EventLog over the store that MONO_EVENTLOG_TYPE=local:<folder> names).
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace System.Management
{
    /// <summary>
    /// Win32_NTLogEvent: one instance per entry of each log. EventType 1 error, 2 warning, 3 information, 4 success
    /// audit, 5 failure audit; Mono's store keeps no user, so User is null. No keys are named: Mono numbers a log's
    /// entries anew from 1 after it is cleared, so Logfile and RecordNumber (the keys in WMI) would not tell a new
    /// entry from one seen before the clear.
    /// </summary>
    internal sealed class NTLogEventClass : LocalClass
    {
        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            foreach (EventLog log in EventLog.GetEventLogs())
            {
                using (log)
                {
                    foreach (EventLogEntry e in log.Entries)
                    {
                        byte type = WmiType(e.EntryType);
                        Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        values["Logfile"] = log.Log;
                        values["RecordNumber"] = (uint)e.Index;
                        values["EventCode"] = (ushort)e.InstanceId;
                        values["EventIdentifier"] = (uint)e.InstanceId;
                        values["EventType"] = type;
                        values["Type"] = new[] { null, "Error", "Warning", "Information", "Audit Success", "Audit Failure" }[type];
                        values["SourceName"] = e.Source;
                        values["Category"] = (ushort)e.CategoryNumber;
                        values["CategoryString"] = e.Category;
                        values["ComputerName"] = e.MachineName;
                        values["User"] = string.IsNullOrEmpty(e.UserName) ? null : e.UserName;
                        values["Message"] = e.Message;
                        values["InsertionStrings"] = e.ReplacementStrings;
                        values["Data"] = e.Data;
                        values["TimeGenerated"] = ManagementDateTimeConverter.ToDmtfDateTime(WholeSeconds(e.TimeGenerated));
                        values["TimeWritten"] = ManagementDateTimeConverter.ToDmtfDateTime(WholeSeconds(e.TimeWritten));
                        yield return values;
                    }
                }
            }
        }

        /// <summary>
        /// A Windows event record holds its times in whole seconds; Mono's store keeps milliseconds.
        /// </summary>
        private static DateTime WholeSeconds(DateTime t)
        {
            return t.AddTicks(-(t.Ticks % TimeSpan.TicksPerSecond));
        }

        private static byte WmiType(EventLogEntryType type)
        {
            switch (type)
            {
                case EventLogEntryType.Error: return 1;
                case EventLogEntryType.Warning: return 2;
                case EventLogEntryType.SuccessAudit: return 4;
                case EventLogEntryType.FailureAudit: return 5;
                default: return 3;
            }
        }
    }

    /// <summary>
    /// Win32_NTEventLogFile: one instance per log; Name is the log's folder in the store (one .log file per entry).
    /// BackupEventlog writes the log to ArchiveFileName in the older binary event log format (.evt), as Windows'
    /// BackupEventLog does; ClearEventlog backs up first where ArchiveFileName is given, then clears the log.
    /// </summary>
    internal sealed class NTEventLogFileClass : LocalClass
    {
        internal override IEnumerable<Dictionary<string, object>> GetInstances()
        {
            foreach (EventLog log in EventLog.GetEventLogs())
            {
                using (log)
                {
                    string folder = LogFolder(log.Log);
                    FileInfo[] files = new DirectoryInfo(folder).GetFiles("*.log");
                    Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    values["Name"] = folder;
                    values["LogfileName"] = log.Log;
                    values["FileSize"] = (ulong)files.Sum(f => f.Length);
                    values["NumberOfRecords"] = (uint)files.Length;
                    values["MaxFileSize"] = (uint)Math.Min(log.MaximumKilobytes, uint.MaxValue / 1024) * 1024;
                    values["OverwritePolicy"] = log.OverflowAction == OverflowAction.OverwriteAsNeeded ? "WhenNeeded" : log.OverflowAction == OverflowAction.OverwriteOlder ? "OutDated" : "Never";
                    values["OverwriteOutDated"] = log.OverflowAction == OverflowAction.OverwriteAsNeeded ? 0u : log.OverflowAction == OverflowAction.OverwriteOlder ? (uint)log.MinimumRetentionDays : uint.MaxValue;
                    values["Sources"] = Directory.GetDirectories(folder).Select(Path.GetFileName).ToArray();
                    values["CreationDate"] = ManagementDateTimeConverter.ToDmtfDateTime(Directory.GetCreationTime(folder));
                    values["LastModified"] = ManagementDateTimeConverter.ToDmtfDateTime(files.Length == 0 ? Directory.GetLastWriteTime(folder) : files.Max(f => f.LastWriteTime));
                    values["LastAccessed"] = ManagementDateTimeConverter.ToDmtfDateTime(Directory.GetLastAccessTime(folder));
                    yield return values;
                }
            }
        }

        /// <summary>
        /// ReturnValue 0, or the Windows error: 183 the archive exists, 3 its path is not found, 5 access denied, 87 no
        /// archive given to BackupEventlog.
        /// </summary>
        internal override Dictionary<string, object> InvokeMethod(string methodName, Dictionary<string, object> instance, Dictionary<string, object> inParameters)
        {
            bool clear = string.Equals(methodName, "ClearEventlog", StringComparison.OrdinalIgnoreCase);
            if (instance == null || !clear && !string.Equals(methodName, "BackupEventlog", StringComparison.OrdinalIgnoreCase))
                return null;
            object archive;
            inParameters.TryGetValue("ArchiveFileName", out archive);
            if (archive == null)
                inParameters.TryGetValue("0", out archive);
            uint rc = 0;
            using (EventLog log = new EventLog((string)instance["LogfileName"]))
            {
                if (!string.IsNullOrEmpty(archive as string))
                    rc = Backup(log, (string)archive);
                else if (!clear)
                    rc = 87;
                if (rc == 0 && clear)
                    log.Clear();
            }
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "ReturnValue", rc } };
        }

        private static uint Backup(EventLog log, string fileName)
        {
            try
            {
                // The archive's folder is made where missing (the backup template's default is a folder per host).
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName.Replace('\\', Path.DirectorySeparatorChar))));
                using (FileStream fs = new FileStream(fileName, FileMode.CreateNew))
                {
                    WriteEvt(log, new BinaryWriter(fs));
                }
                return 0;
            }
            catch (DirectoryNotFoundException)
            {
                return 3;
            }
            catch (UnauthorizedAccessException)
            {
                return 5;
            }
            catch (IOException) when (File.Exists(fileName))
            {
                return 183;
            }
        }

        /// <summary>
        /// The .evt layout: a 48-byte header, the records (56 fixed bytes; source and computer name, insertion strings
        /// as NUL-terminated UTF-16; the data; the record's length again at its end) and a 40-byte end-of-file record.
        /// </summary>
        private static void WriteEvt(EventLog log, BinaryWriter w)
        {
            const uint signature = 0x654C664C;
            uint oldest = 0, current = 1;
            w.Write(new byte[48]);
            foreach (EventLogEntry e in log.Entries)
            {
                MemoryStream ms = new MemoryStream();
                BinaryWriter r = new BinaryWriter(ms);
                string[] strings = e.ReplacementStrings ?? new string[0];
                byte[] data = e.Data ?? new byte[0];
                r.Write(new byte[56]);
                r.Write(Encoding.Unicode.GetBytes(e.Source + "\0" + e.MachineName + "\0"));
                uint stringOffset = (uint)ms.Position;
                foreach (string s in strings)
                    r.Write(Encoding.Unicode.GetBytes(s + "\0"));
                uint dataOffset = (uint)ms.Position;
                r.Write(data);
                while (ms.Position % 4 != 0)
                    r.Write((byte)0);
                uint length = (uint)ms.Position + 4;
                r.Write(length);
                ms.Position = 0;
                foreach (uint v in new uint[] { length, signature, (uint)e.Index, UnixTime(e.TimeGenerated), UnixTime(e.TimeWritten), (uint)e.InstanceId })
                    r.Write(v);
                foreach (ushort v in new ushort[] { (ushort)e.EntryType, (ushort)strings.Length, (ushort)e.CategoryNumber, 0 })
                    r.Write(v);
                foreach (uint v in new uint[] { 0, stringOffset, 0, stringOffset, (uint)data.Length, dataOffset })
                    r.Write(v);
                w.Write(ms.ToArray());
                if (oldest == 0)
                    oldest = (uint)e.Index;
                current = (uint)e.Index + 1;
            }
            uint end = (uint)w.BaseStream.Position;
            foreach (uint v in new uint[] { 40, 0x11111111, 0x22222222, 0x33333333, 0x44444444, 48, end, current, oldest, 40 })
                w.Write(v);
            uint size = (uint)w.BaseStream.Position;
            w.Seek(0, SeekOrigin.Begin);
            foreach (uint v in new uint[] { 48, signature, 1, 1, 48, end, current, oldest, size, 0, 0, 48 })
                w.Write(v);
            w.Flush();
        }

        private static uint UnixTime(DateTime t)
        {
            return (uint)(t.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// The folder of a log in Mono's store, matched without regard to case as Mono does.
        /// </summary>
        private static string LogFolder(string logName)
        {
            string type = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
            string store = type != null && type.StartsWith("local:") && type.Length > 6 ? type.Substring(6) : "/var/lib/mono/eventlog";
            foreach (string dir in Directory.GetDirectories(store))
            {
                if (string.Equals(Path.GetFileName(dir), logName, StringComparison.OrdinalIgnoreCase))
                    return dir;
            }
            return Path.Combine(store, logName);
        }
    }
}
