/*
 * Writes event log entries into a file through FileSystemEventLogRepository, either by reading
 * every entry from a source log repository or from the entries held in event log viewer action
 * data. Both paths follow the same session order: StartExport, WriteToSession per entry, then
 * CommitExport. Any exception after the session starts closes the session without committing and
 * is rethrown.
 */
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.IO;
using System;

namespace ServerManager.Lib.Export
{
    public class Elf : BaseExport
    {
        public Elf(string fileName, IStatus observer) :
            base(fileName, observer)
        {
        }

        public override void Export(IRepositoryEventLog repLog)
        {
            FileSystemEventLogRepository elf =
                new FileSystemEventLogRepository(repLog, fileName);
            elf.StartExport();
            try
            {
                // The source log is opened inside its own try/finally so it is closed even when a
                // write fails, before the outer catch closes the export session.
                repLog.Open();
                try
                {
                    // GetNext returns null once the log is exhausted, which ends the loop; an
                    // empty log commits an export with no entries.
                    for (CBEventLogEntry e = repLog.GetNext(); e != null; e = repLog.GetNext())
                    {
                        elf.WriteToSession(e);
                    }
                }
                finally
                {
                    repLog.Close();
                }
                // Commit happens only after every entry is written and the source log is closed.
                elf.CommitExport();
            }
            catch (Exception)
            {
                // The session is closed without commit, and the bare throw rethrows the original
                // exception unchanged.
                elf.CloseSession();
                throw;
            }
        }

        public override void Export(
            bool unicode,
            SaveOptions saveOptions,
            ActionData actionData)
        {
            EventLogViewerActionData elvActionData = actionData as EventLogViewerActionData;
            // Only EventLogViewerActionData is supported; any other action data throws before any
            // file work starts.
            if (elvActionData == null)
            {
                throw new NotImplementedException();
            }
            FileSystemEventLogRepository elf =
                new FileSystemEventLogRepository(actionData.Dats, fileName);
            elf.StartExport();
            try
            {
                foreach (CBEventLogEntry e in elvActionData.Entries)
                {
                    elf.WriteToSession(e);
                }
                elf.CommitExport();
            }
            catch (Exception)
            {
                elf.CloseSession();
                throw;
            }
        }
    }
}
