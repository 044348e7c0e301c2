using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Text;

using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.Logs.Evt
{
    /// <summary>
    /// Reads a saved event log of the older format (.evt): a 48-byte EventLogHeader, the records
    /// (EventLogRecord, then source and computer name, user SID, insertion strings and data at the
    /// offsets the record gives) and the 40-byte end-of-file record. The file does not name its
    /// log, so the log type is given by the caller.
    /// </summary>
    public class EvtParser : BaseEventLogFileParser
    {
        private const uint SIGNATURE = 0x654C664C; // "LfLe"
        private const uint EOF_MARKER = 0x11111111;

        public EvtParser(string logType, string fileName)
            : base(fileName, logType)
        {
        }

        protected override List<CBEventLogEntry> ReadEntries()
        {
            List<CBEventLogEntry> list = new List<CBEventLogEntry>();
            byte[] file = File.ReadAllBytes(fileName);

            using (BinaryReader br = new BinaryReader(new MemoryStream(file)))
            {
                if (file.Length < EventLogHeader.SIZE || BitConverter.ToUInt32(file, 4) != SIGNATURE)
                    throw new Exception(string.Format("Not an event log file: {0}", fileName));

                long pos = BitConverter.ToUInt32(file, 16); // StartOffset
                while (pos + EventLogRecord.SIZE <= file.Length)
                {
                    br.BaseStream.Position = pos;
                    EventLogRecord r = new EventLogRecord(br);
                    // The end-of-file record has the length of the footer followed by 0x11111111.
                    if (r.Reserved == EOF_MARKER || r.Reserved != SIGNATURE || r.Length < EventLogRecord.SIZE || pos + r.Length > file.Length)
                        break;

                    list.Add(ReadEntry(file, pos, r));
                    pos += r.Length;
                }
            }
            return list;
        }

        private CBEventLogEntry ReadEntry(byte[] file, long pos, EventLogRecord r)
        {
            int offset = (int)pos + EventLogRecord.SIZE;
            string source = ReadString(file, ref offset);
            string computer = ReadString(file, ref offset);

            DateTime generated = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(r.TimeGenerated).ToLocalTime();
            CBEventLogEntry e = new CBEventLogEntry(logType, computer, generated);
            e.RecordNumber = r.RecordNumber;
            e.EventIdentifier = r.EventID;
            e.Source = source;
            e.CategoryId = r.EventCategory;
            e.Category = r.EventCategory == 0 ? "None" : string.Format("({0})", r.EventCategory);
            e.Level = ToLevel(r.EventType);

            if (r.UserSidLength > 0)
                e.User = new SecurityIdentifier(file, (int)(pos + r.UserSidOffset)).Value;

            string[] strings = new string[r.NumStrings];
            int stringOffset = (int)(pos + r.StringOffset);
            for (int i = 0; i < strings.Length; i++)
                strings[i] = ReadString(file, ref stringOffset);
            e.InsertionStrings = strings;

            e.Data = new byte[r.DataLength];
            Array.Copy(file, pos + r.DataOffset, e.Data, 0, r.DataLength);
            return e;
        }

        /// <summary>
        /// A NUL-terminated UTF-16 string; offset moves past its terminator.
        /// </summary>
        private static string ReadString(byte[] file, ref int offset)
        {
            int start = offset;
            while (offset + 1 < file.Length && (file[offset] != 0 || file[offset + 1] != 0))
                offset += 2;
            string s = Encoding.Unicode.GetString(file, start, offset - start);
            offset += 2;
            return s;
        }

        private static EventLogEntryType ToLevel(ushort eventType)
        {
            switch (eventType)
            {
                case 0x01: return EventLogEntryType.Error;
                case 0x02: return EventLogEntryType.Warning;
                case 0x08: return EventLogEntryType.SuccessAudit;
                case 0x10: return EventLogEntryType.FailureAudit;
                default: return EventLogEntryType.Information;
            }
        }
    }
}
