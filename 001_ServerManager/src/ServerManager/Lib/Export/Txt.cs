/*
 * Writes logs as plain text. For action-driven export, the work is handed to ActionData along with
 * this exporter. For each repository log kind, the file is overwritten and starts with labelled
 * host and log lines padded to line up, followed by a blank line. Each entry's ToString is then
 * written on its own line.
 */
using System.IO;

using ServerManager.Lib.Actions;
using ServerManager.Lib.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;

namespace ServerManager.Lib.Export {
    public class Txt : BaseExport {
        public Txt(string fileName, IStatus observer)
            : base(fileName, observer) { }

        /// <summary>
        /// overrideData is ignored, and the unicode flag is passed to actionData unchanged.
        /// </summary>
        public override void Export(bool unicode, SaveOptions saveOptions, ActionData actionData, object overrideData) {
            actionData.Export(unicode, saveOptions, this);
        }

        #region IRepositoryEventLog

        /// <summary>
        /// Overrides the plain overloads, so calls that carry overrideData reach these through the
        /// base class forwarding. The file is always overwritten and written as UTF-8, the
        /// non-Unicode default.
        /// </summary>
        public override void Export(IRepositoryEventLog repLog) {
            using (StreamWriter sw = GetStreamWriter(SaveOptions.OVERWRITE)) {
                sw.WriteLine("Computer: " + repLog.Host);
                sw.WriteLine("Log:      " + repLog.Log);
                sw.WriteLine();

                // Close runs in finally, so the log is released even if a write fails.
                repLog.Open();
                try {
                    for (CBEventLogEntry eEntry = repLog.GetNext(); eEntry != null; eEntry = repLog.GetNext())
                        sw.WriteLine(eEntry.ToString());
                } finally {
                    repLog.Close();
                }
            }
        }

        #endregion

        #region IRepositorySyslog

        public override void Export(IRepositorySyslog repLog) {
            using (StreamWriter sw = GetStreamWriter(SaveOptions.OVERWRITE)) {
                sw.WriteLine("Host: " + repLog.Host);
                sw.WriteLine("Log:  " + repLog.Log);
                sw.WriteLine();

                repLog.Open();
                try {
                    for (SyslogEntry eEntry = repLog.GetNext(); eEntry != null; eEntry = repLog.GetNext())
                        sw.WriteLine(eEntry.ToString());
                } finally {
                    repLog.Close();
                }
            }
        }

        #endregion

        #region IRepositoryTextLog

        public override void Export(IRepositoryTextLog repLog) {
            using (StreamWriter sw = GetStreamWriter(SaveOptions.OVERWRITE)) {
                sw.WriteLine("Computer: " + repLog.Host);
                sw.WriteLine("Log:      " + repLog.FullName);
                sw.WriteLine();

                repLog.Open();
                try {
                    for (TextLogEntry tEntry = repLog.GetNext(); tEntry != null; tEntry = repLog.GetNext())
                        sw.WriteLine(tEntry.ToString());
                } finally {
                    repLog.Close();
                }
            }
        }

        #endregion
    }
}
