using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;

using ServerManager.Lib.Logs.EventLogs.Entries;

namespace ServerManager.Lib.Logs.Evt
{
    /// <summary>
    /// Reads a saved event log of the newer format (.evtx) through the Windows event log API; the
    /// log type is the one the records name.
    /// </summary>
    public class EvtXParser : BaseEventLogFileParser
    {
        public EvtXParser(string fileName)
            : base(fileName, null)
        {
        }

        protected override List<CBEventLogEntry> ReadEntries()
        {
            List<CBEventLogEntry> list = new List<CBEventLogEntry>();
            using (EventLogReader reader = new EventLogReader(fileName, PathType.FilePath))
            {
                for (EventRecord record = reader.ReadEvent(); record != null; record = reader.ReadEvent())
                {
                    using (record)
                    {
                        CBEventLogEntry e = new CBEventLogEntry(record, false);
                        if (logType == null)
                            logType = e.Log;
                        list.Add(e);
                    }
                }
            }
            return list;
        }
    }
}
