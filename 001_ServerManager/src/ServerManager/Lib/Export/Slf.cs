/*
 * Writes syslog entries into a file through FileSystemSyslogRepository, either by reading every
 * entry from a source syslog repository or from entries held in syslog viewer action data. Each
 * path starts a session, writes each entry, then commits. Any exception after the session starts
 * closes it without committing and is rethrown.
 */
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.IO;
using System;

namespace ServerManager.Lib.Export
{
    public class Slf : BaseExport
    {
        public Slf(string fileName, IStatus observer) :
            base(fileName, observer)
        {
        }

        public override void Export(IRepositorySyslog repLog)
        {
            FileSystemSyslogRepository slf =
                new FileSystemSyslogRepository(repLog, fileName);
            slf.StartExport();
            try
            {
                // The source is opened inside its own try/finally so it is closed even when a
                // write fails, before the outer catch closes the session.
                repLog.Open();
                try
                {
                    // GetNext returns null at the end of the log; an empty log still commits an
                    // empty export.
                    for (SyslogEntry e = repLog.GetNext(); e != null; e = repLog.GetNext())
                    {
                        slf.WriteToSession(e);
                    }
                }
                finally
                {
                    repLog.Close();
                }
                slf.CommitExport();
            }
            catch (Exception)
            {
                // The session is closed without commit, and the original exception is rethrown
                // unchanged.
                slf.CloseSession();
                throw;
            }
        }

        public override void Export(
            bool unicode,
            SaveOptions saveOptions,
            ActionData actionData)
        {
            SyslogViewerActionData svActionData = actionData as SyslogViewerActionData;
            // Only SyslogViewerActionData is supported; anything else throws before any file work.
            if (svActionData == null)
            {
                throw new NotImplementedException();
            }
            FileSystemSyslogRepository slf =
                new FileSystemSyslogRepository(actionData.Dats, fileName);
            slf.StartExport();
            try
            {
                foreach (SyslogEntry e in svActionData.Entries)
                {
                    slf.WriteToSession(e);
                }
                slf.CommitExport();
            }
            catch (Exception)
            {
                slf.CloseSession();
                throw;
            }
        }
    }
}
