/*
 * Imports saved Windows event log files (.evt or .evtx) on a background worker and stores their
 * entries in event log repositories, one per host and log name. DoWork opens the files from the
 * oldest last write time to the newest and reads each file one entry at a time through a parser.
 * It keeps the entries that pass the optional filter, sorts them newest first and writes them into
 * a repository session that is then committed. A failure or cancellation inside one file is
 * reported as an error status, and the loop moves on to the next file. Progress text goes out
 * through Status as worker progress, and RunWorkerCompleted reports the final outcome to the
 * observer and the owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Threading;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Properties;


namespace ServerManager.Lib.Logs.Evt
{
    public class EventLogImporter : BaseBackgroundWorker, IStatus
    {
        private const string COMPLETE_MSG = "Import complete.";
        /// <summary>
        /// Cancellation is raised as an exception with this text, so the per-file catch reports it
        /// as an import error; because the flag stays set, each later file stops the same way at
        /// its first entry.
        /// </summary>
        private const string CANCELED_MSG = "Import canceled.";

        /// <summary>
        /// A progress status is posted each time this many entries have been read from one file; a
        /// file of 1,000 entries gives four such messages.
        /// </summary>
        private const int MESSAGE_OUTPUT_FREQ = 250;

        /// <summary>
        /// Data store handle passed to the repository factory for every repository this importer
        /// creates.
        /// </summary>
        private Dats dats;

        private string[] fileNames;

        /// <summary>
        /// The host override applies only when overrideHost is true and host is not null or empty;
        /// otherwise the host comes from the first entry of each file.
        /// </summary>
        private bool overrideHost;
        private string host;

        /// <summary>
        /// Passed only to the parser for .evt files; .evtx files are parsed from the path alone.
        /// </summary>
        private string logType;

        /// <summary>
        /// When true, the existing repository content for the file's host and log is deleted before
        /// the new entries are committed, but only for files that yield at least one entry after
        /// filtering.
        /// </summary>
        private bool clear;

        /// <summary>
        /// Null keeps every entry; otherwise only entries matched by its BaseCfg are imported.
        /// </summary>
        private FilterCfg filterCfg;

        /// <summary>
        /// Only stores the arguments; the files are not touched until the worker runs DoWork.
        /// </summary>
        public EventLogImporter(Dats dats, string[] fileNames, bool overrideHost, string host, string logType, bool clear, FilterCfg filterCfg)
        {
            this.dats = dats;

            this.fileNames = fileNames;

            this.overrideHost = overrideHost;
            this.host = host;

            this.logType = logType;

            this.clear = clear;

            this.filterCfg = filterCfg;
        }

        public override Icon Icon
        {
            get
            {
                return Resources.evtx_importer;
            }
        }

        public override string InitialMessage
        {
            get
            {
                return "Importing...";
            }
        }

        public override bool DisplayViewButton
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on the worker thread. Each file is handled in its own try block, so one bad or
        /// canceled file does not stop the loop; only errors outside that block, such as building
        /// the FileInfo list, reach the outer catch.
        /// </summary>
        protected override void DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                IRepositoryEventLog repository = null;

                List<FileInfo> files = new List<FileInfo>();
                foreach (string fileName in fileNames)
                {
                    files.Add(new FileInfo(fileName));
                }

                foreach (FileInfo fileInfo in files.OrderBy(i => i.LastWriteTime))
                {
                    // cnt counts every entry read from this file, messageCnt counts toward the
                    // next progress message and is reset at MESSAGE_OUTPUT_FREQ, and outputCnt
                    // counts entries kept by the filter.
                    int cnt = 0;
                    int messageCnt = 0;
                    int outputCnt = 0;

                    List<CBEventLogEntry> items = new List<CBEventLogEntry>();

                    // Both values are taken from the first entry read and then kept for the whole
                    // file, so all entries of one file go into a single repository even if later
                    // entries name a different host or log.
                    string hostName = null;
                    string evtType = null;

                    try
                    {
                        this.Status(Priority.Info, string.Format("{0} - Opening...", fileInfo.Name));
                        
                        IRepositoryEventLog evtLog = null;
                        // The extension check ignores case, so .EVTX is accepted; any other
                        // extension throws and is reported as an import error for that file alone.
                        if (string.Compare(fileInfo.Extension, ".evtx", true) == 0)
                        {
                            evtLog = new EvtXParser(fileInfo.FullName);
                        }
                        else if (string.Compare(fileInfo.Extension, ".evt", true) == 0)
                        {
                            evtLog = new EvtParser(logType, fileInfo.FullName);
                        }
                        else
                        {
                            throw new Exception("Invalid file type.");
                        }

                        try
                        {
                            evtLog.Open();

                            // GetNext returns null once the file has no more entries, which ends
                            // the loop.
                            var entry = evtLog.GetNext();
                            while (entry != null)
                            {
                                if (this.canceled)
                                {
                                    throw new Exception(CANCELED_MSG);
                                }

                                cnt++;
                                messageCnt++;

                                if (hostName == null)
                                {
                                    if (this.overrideHost == true && string.IsNullOrEmpty(this.host) == false)
                                    {
                                        hostName = this.host;
                                    }
                                    else
                                    {
                                        hostName = entry.Host;
                                    }
                                }

                                if (evtType == null)
                                {
                                    evtType = entry.Log;
                                }

                                if (this.filterCfg == null)
                                {
                                    items.Add(entry);
                                }
                                else if (this.filterCfg.BaseCfg.IsMatch(entry))
                                {
                                    items.Add(entry);

                                    if (filterCfg != null)
                                    {
                                        outputCnt++;
                                    }
                                }

                                if (messageCnt == MESSAGE_OUTPUT_FREQ)
                                {
                                    Status(Priority.Info, String.Format("{0} - Importing...  Events: {1}", fileInfo.Name, cnt));
                                    messageCnt = 0;
                                }

                                entry = evtLog.GetNext();
                            }

                            Status(Priority.Info, String.Format("{0} - Sorting...  Events: {1}", fileInfo.Name, cnt));

                            // Entries are ordered by TimeGenerated descending, and entries with
                            // the same time by Id descending, so the newest entry is written
                            // first.
                            var sortedItems = items.OrderByDescending(i => i.TimeGenerated).ThenByDescending(i => i.Id);

                            try
                            {
                                // When no entry was read or none passed the filter, nothing is
                                // deleted, no repository is created and no result message is
                                // posted for this file.
                                if (sortedItems.Count() > 0)
                                {
                                    if (this.clear == true)
                                    {
                                        Status(Priority.Info, String.Format("{0} - Removing previously downloaded/imported entries...", fileInfo.Name));

                                        // Deletion uses its own repository instance; a second one
                                        // is created below for the write session.
                                        repository = EventLogRepositoryFactory.Create(this.dats, hostName, evtType);
                                        repository.Delete();
                                    }

                                    Status(Priority.Info, String.Format("{0} - Committing...", fileInfo.Name));

                                    repository = EventLogRepositoryFactory.Create(this.dats, hostName, evtType);
                                    // The session is used in the order StartSession, then
                                    // WriteToSession for each entry, then CommitSession.
                                    repository.StartSession();

                                    foreach (CBEventLogEntry item in sortedItems)
                                    {
                                        // Cancelling while writing throws before CommitSession is
                                        // reached, so this method does not commit the session.
                                        if (this.canceled)
                                        {
                                            throw new Exception(CANCELED_MSG);
                                        }

                                        repository.WriteToSession(item);
                                    }

                                    // The cancel flag is passed by reference so the commit can see
                                    // a cancel request made while it is running.
                                    repository.CommitSession(ref this.canceled);

                                    // outputCnt stays zero when no filter is set. Example with a
                                    // filter: cnt 500 and 320 matches reports 320 imported and 180
                                    // filtered out.
                                    if (outputCnt > 0)
                                    {
                                        Status(Priority.Notice, String.Format("{0} - Imported '{1}' entries.  Filtered out '{2}' entries.", fileInfo.Name, outputCnt, cnt - outputCnt));
                                    }
                                    else
                                    {
                                        Status(Priority.Notice, String.Format("{0} - Imported '{1}' entries.", fileInfo.Name, cnt));
                                    }
                                }
                            }
                            finally
                            {
                                // Closes the repository held in the variable, which is the last
                                // one created.
                                if (repository != null)
                                {
                                    repository.Close();
                                }
                            }
                        }
                        finally
                        {
                            evtLog.Close();
                        }
                    }
                    catch (Exception ex2)
                    {
                        // Catches parser, repository and cancellation errors for this file alone
                        // and reports them with the file name before the loop moves on.
                        Status(Priority.Error, String.Format("{0} - Unable to import.  Error: {1}", fileInfo.Name, ex2.Message));
                    }
                }
               
            }
            catch (Exception ex)
            {
                // Errors outside the per-file handling are passed as the user state of a progress
                // report with the value -1.
                this.t.ReportProgress(-1, ex);
            }
        }

        /// <summary>
        /// Builds a repository for one entry with the same host rule as DoWork: the override host
        /// when it is enabled and not empty, otherwise the entry's own host, with the entry's log
        /// name in both cases.
        /// </summary>
        private IRepositoryEventLog CreateRepositoryEventLog(CBEventLogEntry entry)
        {
            if (this.overrideHost == true && string.IsNullOrEmpty(this.host) == false)
            {
                return EventLogRepositoryFactory.Create(this.dats, this.host, entry.Log);
            }
            else
            {
                return EventLogRepositoryFactory.Create(this.dats, entry.Host, entry.Log);
            }
        }

        /// <summary>
        /// A stored lastError is rethrown so that success and failure each have one path. Success
        /// posts the completion status and calls OnComplete with Yes. Failure posts the error,
        /// shows it in a message box and calls OnError, and if that reporting throws, the inner
        /// catch shows that exception instead.
        /// </summary>
        protected override void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (this.lastError != null)
                {
                    throw this.lastError;
                }
                else
                {
                    this.observer.Status(Priority.Info, COMPLETE_MSG);
                    this.owner.OnComplete(DialogResult.Yes);
                }
            }
            catch (Exception ex2)
            {
                try
                {
                    this.observer.Status(Priority.Error, ex2.Message);
                    CBMessageBox.Show(ex2);
                    this.owner.OnError();
                }
                catch (Exception ex)
                {
                    CBMessageBox.Show(ex);
                }
            }
        }

        #region IStatus

        /// <summary>
        /// Posts the message as worker progress with percentage 0 and a LogMessage as user state,
        /// so DoWork can report from the worker thread.
        /// </summary>
        public void Status(Priority pri, string msg)
        {
            this.t.ReportProgress(0, new LogMessage(pri, msg));
        }

        #endregion

    }
}
