/*
 * Opens the output file for every file exporter and routes each export request to an overload for
 * the kind of log being exported. The IRepositoryLog overloads check the log against the
 * event-log, syslog and text-log interfaces and call the matching typed overload. The base typed
 * overloads throw, so each subclass overrides only the log kinds it can write. The overloads that
 * take overrideData drop it by default and fall back to the plain overloads. GetStreamWriter
 * creates the target folder, picks an encoding from the exporter type and the unicode flag, and
 * opens the file according to SaveOptions.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

using ServerManager.Lib.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.TextLogs;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Net;

namespace ServerManager.Lib.Export {
    public abstract class BaseExport {
        /// <summary>
        /// Status sink passed to the backup helper; the base class uses it for nothing else.
        /// </summary>
        protected IStatus observer;
        protected string fileName;

        protected BaseExport(string fileName, IStatus observer) {
            this.observer = observer;
            this.fileName = fileName;
        }

        public string FileName {
            get {
                return (fileName);
            }
        }

        /// <summary>
        /// Exports with unicode set to false, which selects the encodings described in
        /// GetStreamWriter.
        /// </summary>
        public void Export(SaveOptions saveOptions, ActionData actionData) {
            Export(false, saveOptions, actionData);
        }

        /// <summary>
        /// Subclasses that support action-driven export must override this, because the base
        /// version throws NotImplementedException.
        /// </summary>
        public virtual void Export(bool unicode, SaveOptions saveOptions, ActionData actionData) {
            throw new NotImplementedException();
        }

        public void Export(SaveOptions saveOptions, ActionData actionData, object overrideData) {
            this.Export(false, saveOptions, actionData, overrideData);
        }

        /// <summary>
        /// By default overrideData is ignored and the call is forwarded to the overload above, so
        /// exporters with no extra options need to override only that one.
        /// </summary>
        public virtual void Export(bool unicode, SaveOptions saveOptions, ActionData actionData, object overrideData) {
            this.Export(unicode, saveOptions, actionData);
        }

        /// <summary>
        /// The three interface checks are independent of one another. A log that implements several
        /// of these interfaces is exported once for each match, and a log that implements none is
        /// skipped without an error.
        /// </summary>
        public virtual void Export(IRepositoryLog repLog) {
            IRepositoryEventLog eLog = repLog as IRepositoryEventLog;
            if (eLog != null)
                Export(eLog);

            IRepositorySyslog sLog = repLog as IRepositorySyslog;
            if (sLog != null)
                Export(sLog);

            IRepositoryTextLog tLog = repLog as IRepositoryTextLog;
            if (tLog != null)
                Export(tLog);
        }

        public virtual void Export(IRepositoryLog repLog, object overrideData) {
            IRepositoryEventLog eLog = repLog as IRepositoryEventLog;
            if (eLog != null)
                Export(eLog, overrideData);

            IRepositorySyslog sLog = repLog as IRepositorySyslog;
            if (sLog != null)
                Export(sLog, overrideData);

            IRepositoryTextLog tLog = repLog as IRepositoryTextLog;
            if (tLog != null)
                Export(tLog, overrideData);
        }

        /// <summary>
        /// Each of these base versions throws, so any log kind that a subclass does not override is
        /// reported as unsupported for the target file.
        /// </summary>
        public virtual void Export(IRepositoryEventLog repLog) {
            throw new Exception(string.Format("Unable to export Event Log to {0}.", fileName));
        }

        public virtual void Export(IRepositorySyslog repLog) {
            throw new Exception(string.Format("Unable to export Syslog to {0}.", fileName));
        }

        public virtual void Export(IRepositoryTextLog repLog) {
            throw new Exception(string.Format("Unable to export Text Log to {0}.", fileName));
        }

        /// <summary>
        /// Drops overrideData and falls back to the plain overload for the same log kind.
        /// </summary>
        public virtual void Export(IRepositoryEventLog repLog, object overrideData) {
            this.Export(repLog);
        }

        public virtual void Export(IRepositorySyslog repLog, object overrideData) {
            this.Export(repLog);
        }

        public virtual void Export(IRepositoryTextLog repLog, object overrideData) {
            this.Export(repLog);
        }

        /// <summary>
        /// Protected shortcut for exporters that write plain text; it always uses the non-Unicode
        /// encoding choice.
        /// </summary>
        protected StreamWriter GetStreamWriter(SaveOptions saveOptions) {
            return GetStreamWriter(false, saveOptions);
        }

        public StreamWriter GetStreamWriter(bool unicode, SaveOptions saveOptions) {
            FileInfo fi = new FileInfo(fileName);

            // Creates a missing parent folder so that opening a writer on the path does not fail.
            DirectoryInfo dir = fi.Directory;
            if (!dir.Exists)
                dir.Create();

            // Csv files use ASCII by default and UTF-8 when unicode is set. Every other exporter
            // uses UTF-8 by default and UTF-16 (Encoding.Unicode) when unicode is set. For
            // example, a Txt export with unicode=true is written as UTF-16.
            Encoding encoding = Encoding.UTF8;
            if (this is Csv) {
                if (!unicode)
                    encoding = Encoding.ASCII;
            } else {
                if (unicode)
                    encoding = Encoding.Unicode;
            }

            StreamWriter sw = null;

            // OVERWRITE and BACKUP truncate the file, while APPEND writes at its end. Any other
            // value leaves sw null, and null is what gets returned.
            switch (saveOptions) {
                case SaveOptions.OVERWRITE:
                    sw = new StreamWriter(fileName, false, encoding);
                    break;
                case SaveOptions.BACKUP:
                    // Runs before the truncating writer is opened, so the existing file is still
                    // intact when the backup happens.
                    BackupPreviousFile();
                    sw = new StreamWriter(fileName, false, encoding);
                    break;
                case SaveOptions.APPEND:
                    sw = new StreamWriter(fileName, true, encoding);
                    break;
            }

            return (sw);
        }

        protected void BackupPreviousFile() {
            CBFile.BackupPreviousFile(fileName, observer);
        }
    }
}
