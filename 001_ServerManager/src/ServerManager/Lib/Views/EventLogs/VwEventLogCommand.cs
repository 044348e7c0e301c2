/*
 * Carries event-log view requests and results in a binary wire format, and runs a background
 * reader that turns each request into pages of filtered entries. The input and output classes each
 * write their base data, then their own fields in a fixed order, and their BinaryReader
 * constructors read back in exactly that order. Reader owns a BackgroundWorker and a queue of
 * requests. PostCommand queues a request; the worker drains the queue and, for each READ, calls
 * ReadPage. ReadPage streams entries from every repository and reports batches and progress text
 * back to the owner through ReportProgress and LogReaderThreadCommandComplete.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Views.EventLogs
{
    /// <summary>
    /// Request for one page of events: which severity levels to show, an optional text filter and
    /// the paging settings held in the base class.
    /// </summary>
    public class EventLogInputData : BaseInputData
    {
		public bool ShowInfo;
		public bool ShowWarning;
		public bool ShowError;
        public bool ShowSuccessAudit;
        public bool ShowFailureAudit;
        public FilterCfg FilterCfg;
        /// <summary>
        /// The first constructor does not assign this, so it keeps its default (zero ticks) until
        /// set elsewhere; it is serialized as raw ticks either way.
        /// </summary>
        public DateTime StartDateTime;

        public EventLogInputData(Cmds cmd,
                                 int moveToPage,
                                 int daysPerPage,
                                 bool autoAdvance,
                                 bool showInfo,
                                 bool showWarning,
                                 bool showError,
                                 bool showSuccessAudit,
                                 bool showFailureAudit,
                                 FilterCfg filterCfg,
                                 DayTimeXCfg dayTimeXCfg) :
            base(cmd, moveToPage, daysPerPage, autoAdvance, dayTimeXCfg)
        {
            this.ShowInfo = showInfo;
            this.ShowWarning = showWarning;
            this.ShowError = showError;
            this.ShowSuccessAudit = showSuccessAudit;
            this.ShowFailureAudit = showFailureAudit;
            this.FilterCfg = filterCfg;
        }

        /// <summary>
        /// Reads fields in the same order SerializeOut writes them, so any field added to one side
        /// must be added at the same position on the other.
        /// </summary>
        public EventLogInputData(Dats dats, BinaryReader br) : 
            base(br)
        {
            this.ShowInfo = br.ReadBoolean();
            this.ShowWarning = br.ReadBoolean();
            this.ShowError = br.ReadBoolean();
            this.ShowSuccessAudit = br.ReadBoolean();
            this.ShowFailureAudit = br.ReadBoolean();
            // A leading boolean tells whether a FilterCfg follows; when it is false, FilterCfg
            // stays null and no filter is applied.
            if (br.ReadBoolean()) { this.FilterCfg = new FilterCfg(dats, br); }
            this.StartDateTime = new DateTime(br.ReadInt64());
        }

		/// <summary>
		/// Writes the base fields, the five level flags, a presence flag with the optional filter,
		/// then StartDateTime ticks.
		/// </summary>
		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			bw.Write(this.ShowInfo);
			bw.Write(this.ShowWarning);
			bw.Write(this.ShowError);
            bw.Write(this.ShowSuccessAudit);
            bw.Write(this.ShowFailureAudit);
            if (this.FilterCfg == null)
            {
                bw.Write(false);
            }
            else
            {
                bw.Write(true);
                this.FilterCfg.SerializeOut(bw);
            }
            bw.Write(this.StartDateTime.Ticks);
		}
    }

    /// <summary>
    /// Report variant of the request: it keeps a list of filter items and a FilterOption instead of
    /// a single FilterCfg.
    /// </summary>
    public class EventLogReportInputData : BaseInputData
    {
        public bool ShowInfo;
        public bool ShowWarning;
        public bool ShowError;
        public bool ShowSuccessAudit;
        public bool ShowFailureAudit;
        /// <summary>
        /// Must not be null when serialized, because SerializeOut reads Count without a check; the
        /// deserializing constructor always gives an empty list at least.
        /// </summary>
        public List<ReportFilterItemCfg> FilterItemCfgs;
        public DateTime StartDateTime;
        public FilterOptionTypes FilterOption;

        public EventLogReportInputData(Cmds cmd,
                                 int moveToPage,
                                 int daysPerPage,
                                 bool autoAdvance,
                                 bool showInfo,
                                 bool showWarning,
                                 bool showError,
                                 bool showSuccessAudit,
                                 bool showFailureAudit,
                                 List<ReportFilterItemCfg> filterItemCfgs,
                                 DayTimeXCfg dayTimeXCfg,
                                 FilterOptionTypes filterOption) : 
            base(cmd, moveToPage, daysPerPage, autoAdvance, dayTimeXCfg)
        {
            this.ShowInfo = showInfo;
            this.ShowWarning = showWarning;
            this.ShowError = showError;
            this.ShowSuccessAudit = showSuccessAudit;
            this.ShowFailureAudit = showFailureAudit;
            this.FilterItemCfgs = filterItemCfgs;
            this.FilterOption = filterOption;
        }

        public EventLogReportInputData(Dats dats, BinaryReader br) :
            base(br)
        {
            this.ShowInfo = br.ReadBoolean();
            this.ShowWarning = br.ReadBoolean();
            this.ShowError = br.ReadBoolean();
            this.ShowSuccessAudit = br.ReadBoolean();
            this.ShowFailureAudit = br.ReadBoolean();

            // The item count is stored in one byte, so the list must hold at most 255 items for a
            // reader to consume exactly what was written.
            byte filterItemCfgsCnt = br.ReadByte();
            this.FilterItemCfgs = new List<ReportFilterItemCfg>();
            for (int i = 0; i < filterItemCfgsCnt; i++)
            {
                this.FilterItemCfgs.Add(new ReportFilterItemCfg(dats, br));
            }
            this.StartDateTime = new DateTime(br.ReadInt64());
            this.FilterOption = (FilterOptionTypes)br.ReadByte();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write(this.ShowInfo);
            bw.Write(this.ShowWarning);
            bw.Write(this.ShowError);
            bw.Write(this.ShowSuccessAudit);
            bw.Write(this.ShowFailureAudit);
            // Byte count first, then each item in list order, matching the read loop above.
            bw.Write((byte)this.FilterItemCfgs.Count);
            foreach (ReportFilterItemCfg itemCfg in this.FilterItemCfgs)
            {
                itemCfg.SerializeOut(bw);
            }
            bw.Write(this.StartDateTime.Ticks);
            bw.Write((byte)this.FilterOption);
        }
    }

    /// <summary>
    /// One page or partial batch of results sent back to the view, together with the page window
    /// and page counts held in the base class.
    /// </summary>
    public class EventLogOutputData : BaseOutputData
    {
		public int TotalEntryCount;
		public List<MyListItem> Items;
        public RepositoryEventLogId RepLogId;

        public EventLogOutputData(RepositoryEventLogId repLogId, 
                                  Cmds cmdResponse, 
                                  long pageLatestDT, 
                                  long pageOldestDT,
                                  int currentPage,
                                  int totalPages,
                                  bool clear, 
                                  bool autoAdvance,
                                  int totalEntryCount,
                                  List<MyListItem> items) : 
            base(cmdResponse, pageLatestDT, pageOldestDT, currentPage, totalPages, clear, autoAdvance)
		{
            this.RepLogId = repLogId;
            this.TotalEntryCount = totalEntryCount;
			this.Items = items;
		}

        /// <summary>
        /// Carries a failure instead of data; ReadPage sends this when a read fails as a whole.
        /// </summary>
        public EventLogOutputData(Exception ex) :
            base(ex)
        {

        }

        /// <summary>
        /// Mirror of SerializeOut: optional repository id, total count, item count, then a version
        /// byte and the items.
        /// </summary>
        public EventLogOutputData(Dats dats, BinaryReader br) : 
            base(br)
        {
            if (br.ReadBoolean())
			{
                this.RepLogId = new RepositoryEventLogId(dats, br);
			}
            this.TotalEntryCount = br.ReadInt32();
			int cnt = br.ReadInt32();
			// The version byte is only present when there is at least one item, so with a count of
			// zero nothing more is read and Items stays null.
			if (cnt > 0)
			{
				ELFVersion ver = (ELFVersion)br.ReadByte();
				this.Items = new List<MyListItem>();
				for (int i = 0; i < cnt; i++)
				{
					// Each item is built with the RepLogId read above, which is null when the
					// writer had no id.
					this.Items.Add(new MyListItem(this.RepLogId, ver, br));
				}
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);
			if (this.RepLogId == null)
			{
				bw.Write(false);
			}
			else
			{
				bw.Write(true);
				this.RepLogId.SerializeOut(bw);
			}
            bw.Write(this.TotalEntryCount);
            // A null Items list is written as a count of zero, so after a round trip it comes back
            // as null, the same as an empty list.
            if (this.Items != null)
            {
                bw.Write(this.Items.Count);
                if (this.Items.Count > 0)
                {
                    // Every item is tagged as Version_6 when written, and the reader passes this
                    // version to each MyListItem it builds.
                    bw.Write((byte)ELFVersion.Version_6);
                }
                foreach (MyListItem i in this.Items)
                {
                    i.SerializeOut(bw);
                }
            }
            else
            {
                bw.Write((int)0);
            }
        }

    }

    /// <summary>
    /// Same payload as EventLogOutputData, but the base class holds latest and oldest positions
    /// instead of page dates and page numbers.
    /// </summary>
    public class EventLogOutputMaxRowData : BaseOutputMaxRowData
    {
        public int TotalEntryCount;
        public List<MyListItem> Items;
        public RepositoryEventLogId RepLogId;

        public EventLogOutputMaxRowData(RepositoryEventLogId repLogId,
                                  Cmds cmdResponse,
                                  int latestPosition,
                                  int oldestPosition,
                                  bool clear,
                                  bool autoAdvance,
                                  int totalEntryCount,
                                  List<MyListItem> items) :
            base(cmdResponse, latestPosition, oldestPosition, clear, autoAdvance)
        {
            this.RepLogId = repLogId;
            this.TotalEntryCount = totalEntryCount;
            this.Items = items;
        }

        public EventLogOutputMaxRowData(Exception ex) :
            base(ex)
        {

        }

        public EventLogOutputMaxRowData(Dats dats, BinaryReader br) :
            base(br)
        {
            if (br.ReadBoolean())
            {
                this.RepLogId = new RepositoryEventLogId(dats, br);
            }
            this.TotalEntryCount = br.ReadInt32();
            int cnt = br.ReadInt32();
            if (cnt > 0)
            {
                ELFVersion ver = (ELFVersion)br.ReadByte();
                this.Items = new List<MyListItem>();
                for (int i = 0; i < cnt; i++)
                {
                    this.Items.Add(new MyListItem(this.RepLogId, ver, br));
                }
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            if (this.RepLogId == null)
            {
                bw.Write(false);
            }
            else
            {
                bw.Write(true);
                this.RepLogId.SerializeOut(bw);
            }
            bw.Write(this.TotalEntryCount);
            if (this.Items != null)
            {
                bw.Write(this.Items.Count);
                if (this.Items.Count > 0)
                {
                    bw.Write((byte)ELFVersion.Version_6);
                }
                foreach (MyListItem i in this.Items)
                {
                    i.SerializeOut(bw);
                }
            }
            else
            {
                bw.Write((int)0);
            }
        }

    }


    /// <summary>
    /// Runs event-log reads on a background worker so callers never block; results and status text
    /// reach the owner through progress reports.
    /// </summary>
    public class Reader
    {
        private System.ComponentModel.BackgroundWorker t;
        /// <summary>
        /// Auto-reset signal: several posts before the worker wakes collapse into one wake-up,
        /// which is why the worker drains the whole queue each time.
        /// </summary>
        private System.Threading.AutoResetEvent threadEvent = new System.Threading.AutoResetEvent(false);
        /// <summary>
        /// Shared between callers and the worker thread; every access is made under a lock on this
        /// queue.
        /// </summary>
        private Queue<EventLogInputData> pendingCmds = new Queue<EventLogInputData>();
        private IEventLogReaderCtrl owner;
        private List<IRepositoryEventLog> repLogs;
        /// <summary>
        /// Guards against opening a second error box while Show is still running for an earlier
        /// exception.
        /// </summary>
        private bool autoRefreshMessageBoxIsVisible = false;

        /// <summary>
        /// Wraps the single repository in a list so the rest of the class handles one or many
        /// repositories the same way.
        /// </summary>
        public Reader(IEventLogReaderCtrl owner, IRepositoryEventLog repLog)
        {
            this.owner = owner;
            this.repLogs = new List<IRepositoryEventLog>();
            this.repLogs.Add(repLog);
            this.Initialize();
        }

        /// <summary>
        /// The list is used as given and set to null when the worker ends, so it should not be
        /// shared with other readers.
        /// </summary>
        public Reader(IEventLogReaderCtrl owner, List<IRepositoryEventLog> repLogs)
        {
            this.owner = owner;
            this.repLogs = repLogs;
            this.Initialize();
        }

        /// <summary>
        /// Wires the worker handlers and starts it at once, so the reader is running as soon as the
        /// constructor returns.
        /// </summary>
        private void Initialize()
        {
            this.t = new System.ComponentModel.BackgroundWorker();
            this.t.WorkerReportsProgress = true;
            this.t.WorkerSupportsCancellation = true;
            this.t.DoWork += new System.ComponentModel.DoWorkEventHandler(this.LogReaderThread);
            this.t.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.LogReaderThreadCommandComplete);
            this.t.RunWorkerAsync();
        }

        /// <summary>
        /// Asks for cancellation, then sets the event so a worker waiting in WaitOne wakes up, sees
        /// the pending cancel and exits.
        /// </summary>
        public void Close()
        {
            if (this.t.IsBusy)
            {
                string msg = "Closing reader thread...";
                this.owner.Status(Priority.Debug, msg);
                this.t.CancelAsync();
                this.threadEvent.Set();
            }
        }

        /// <summary>
        /// Enqueues and signals inside the same lock, so the worker cannot see the queue empty and
        /// miss this command.
        /// </summary>
        public void PostCommand(EventLogInputData d)
        {
            lock (this.pendingCmds)
            {
                this.pendingCmds.Enqueue(d);
                this.threadEvent.Set();
            }
        }

        /// <summary>
        /// Worker loop: waits for a signal, then takes commands one by one until the queue is empty
        /// or cancellation is requested.
        /// </summary>
        private void LogReaderThread(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                while (!this.t.CancellationPending)
                {
                    this.threadEvent.WaitOne();
                    while (!this.t.CancellationPending) // be sure to finish all commands in queue
                    {
                        EventLogInputData d;
                        lock (this.pendingCmds)
                        {
                            // The queue is empty, so go back to waiting for the next signal.
                            if (this.pendingCmds.Count == 0) { break; }

                            d = this.pendingCmds.Dequeue();
                        }

                        Cmds cmd = d.Cmd;

                        // Only READ is acted on; any other command is dequeued and dropped.
                        switch (cmd)
                        {
                            case Cmds.READ:
                                {
                                    this.ReadPage(d);

                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.owner.Status(Priority.Error, "Reader thread failed.  " + ex.Message);
            }
            finally
            {
                // Runs however the loop ends, by cancel or by error, closing every repository;
                // repLogs is null afterwards, so this reader cannot be reused.
                foreach (IRepositoryEventLog repLog in this.repLogs)
                {
                    repLog.Close();
                }
                this.repLogs = null;
            }
        }

        /// <summary>
        /// Progress handler: routes result objects to ReadStatus and plain strings to UpdateStatus.
        /// </summary>
        private void LogReaderThreadCommandComplete(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            try
            {
                // Only READ_STATUS and READ_COMPLETE responses are passed on; any other response
                // type is ignored here.
                if (e.UserState is EventLogOutputData)
                {
                    EventLogOutputData d = (EventLogOutputData)e.UserState;
                    switch (d.CmdResponse)
                    {
                        case Cmds.READ_STATUS:
                        case Cmds.READ_COMPLETE:
                            {
                                this.owner.ReadStatus(d);
                                break;
                            }
                    }
                }
                else if (e.UserState is string)
                {
                    this.owner.UpdateStatus((string)e.UserState);
                }
            }
            catch (Exception ex)
            {
                // Errors thrown by the owner are shown to the user instead of being lost, one box
                // at a time.
                if (!this.autoRefreshMessageBoxIsVisible)
                {
                    this.autoRefreshMessageBoxIsVisible = true;
                    CBMessageBox.Show(ex);
                    this.autoRefreshMessageBoxIsVisible = false;
                }
            }
        }


        /// <summary>
        /// Works out the date window for the requested page, reads and filters entries from each
        /// repository, sends full batches as it goes, then sends the final batch with the page
        /// count.
        /// </summary>
        private void ReadPage(EventLogInputData d)
        {
            try
            {
                // starting at midnight today
                DateTime now = DateTime.Now;
                // Despite the name, this is midnight at the start of today, so page 1 ends at the
                // last tick of today.
                DateTime ystrdayStart = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

                // work backwards to the beginning of the oldest page...
                long latestDT = ystrdayStart.Ticks + TimeSpan.TicksPerDay - 1;
                // Example: with DaysPerPage 2, latestDT is today at 23:59:59.9999999 and oldestDT
                // is yesterday at 00:00, which covers two whole days.
                long oldestDT = latestDT + 1 - d.DaysPerPage * TimeSpan.TicksPerDay;
                // Each page beyond the first shifts the window back one page length; with
                // DaysPerPage 2 and MoveToPage 3 both ends move back four days.
                for (int i = 1; i < d.MoveToPage; i++)
                {
                    oldestDT -= d.DaysPerPage * TimeSpan.TicksPerDay;
                    latestDT -= d.DaysPerPage * TimeSpan.TicksPerDay;
                }

                DateTime pageLatestDT = new DateTime(latestDT);
                DateTime pageOldestDT = new DateTime(oldestDT);
                List<MyListItem> pageEntries = new List<MyListItem>();

                bool clear = true;
                int totalPages = 0;
                int totalEntryCount = 0;
                foreach (IRepositoryEventLog repLog in this.repLogs)
                {
                    try
                    {
                        this.t.ReportProgress(0, "Opening repository: " + repLog.GetConnectionInformation() + "...");
                        // Each repository is opened only for the page window, so GetNext returns
                        // just that window's entries.
                        repLog.Open(pageOldestDT, pageLatestDT);

                        CBEventLogEntry rEntry;
                        this.t.ReportProgress(0, "Retrieving and filtering entries between " + pageOldestDT.ToString() + " and " + pageLatestDT.ToString() + "...");
                        while ((rEntry = repLog.GetNext()) != null)
                        {
                            // Counts every entry returned in the window, whether or not it passes
                            // the filters below.
                            totalEntryCount++;

                            // Level filter: an entry is kept only if its type matches a flag that
                            // is turned on; types that match no flag are always skipped.
                            if (     (d.ShowError && rEntry.Level == System.Diagnostics.EventLogEntryType.Error)
                                  || (d.ShowWarning && rEntry.Level == System.Diagnostics.EventLogEntryType.Warning)
                                  || (d.ShowFailureAudit && rEntry.Level == System.Diagnostics.EventLogEntryType.FailureAudit)
                                  || (d.ShowSuccessAudit && rEntry.Level == System.Diagnostics.EventLogEntryType.SuccessAudit)
                                  || (d.ShowInfo && rEntry.Level == System.Diagnostics.EventLogEntryType.Information)
                               )
                            {
                                // check if in a "skip" time range
                                if (d.DayTimeXCfg == null || !d.DayTimeXCfg.IsMatch(rEntry.DateTime))
                                {
                                    // DayTimeXCfg marks time ranges to skip; after that, a null
                                    // FilterCfg keeps every entry and otherwise BaseCfg must
                                    // match.
                                    if (d.FilterCfg == null)
                                    {
                                        pageEntries.Add(new MyListItem(rEntry, repLog));
                                    }
                                    else if (d.FilterCfg.BaseCfg.IsMatch(rEntry))
                                    {
                                        pageEntries.Add(new MyListItem(rEntry, repLog));
                                    }
                                }

                                // Large results are sent in batches of 10000 so the view can start
                                // showing rows before the read is done.
                                if (pageEntries.Count == 10000)
                                {
                                    // Total pages is still unknown (-1) at this point; clear is
                                    // true only for the first batch, so later batches are appended
                                    // to it.
                                    this.t.ReportProgress(0, new EventLogOutputData(null,
                                                                                    Cmds.READ_STATUS,
                                                                                    latestDT,
                                                                                    oldestDT,
                                                                                    d.MoveToPage,
                                                                                    -1, // unknown
                                                                                    clear,
                                                                                    d.AutoAdvance,
                                                                                    totalEntryCount,
                                                                                    pageEntries));
                                    clear = false;
                                    pageEntries = new List<MyListItem>();
                                }
                            }
                        }

                        // get the oldest entry's date
                        int repositoryTotalPages = 1;
                        // Zero ticks is treated as having no oldest entry, which gives a single
                        // page.
                        DateTime fneDT = repLog.GetOldestDateTime();
                        if (fneDT.Ticks == 0)
                        {
                            repositoryTotalPages = 1;
                        }
                        else
                        {
                            now = DateTime.Now;
                            ystrdayStart = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                            long oDT = ystrdayStart.Ticks + TimeSpan.TicksPerDay - 1; // latest dt to show on each page

                            // use days, spaced out in buckets of d.DaysPerPage, to calculate number of pages
                            TimeSpan entriesSpan = new TimeSpan(oDT - fneDT.Ticks);
                            // Pages are the whole days from the oldest entry to the end of today,
                            // plus one, divided by DaysPerPage and rounded up; for example a 4-day
                            // span gives 5 days and, with 2 days per page, 3 pages.
                            repositoryTotalPages = System.Math.DivRem(entriesSpan.Days + 1, d.DaysPerPage, out int remainder) + (remainder == 0 ? 0 : 1);
                            // The requested page is never reported as past the last page, even if
                            // the repository has no entries that far back.
                            repositoryTotalPages = Math.Max(d.MoveToPage, repositoryTotalPages);
                        }
                        // With several repositories, the page count is the largest count among
                        // them.
                        totalPages = Math.Max(totalPages, repositoryTotalPages); // just grab the repository that produces the most pages

                    }
                    catch (Exception ex)
                    {
                        // With only one repository its error fails the whole read and is sent as
                        // an error result; with several, the error is reported as text and the
                        // other repositories are still read.
                        if (this.repLogs.Count == 1)
                        {
                            throw;
                        }
                        this.t.ReportProgress(0, "Unable to read log.  Error: " + ex.Message);
                    }
                    finally
                    {
                        // Each repository is closed after its pass, even after an error, before
                        // the next one is opened.
                        repLog.Close();
                    }
                }

                // Clamps the page number to the page count, using 1 when no repository produced a
                // count; only the reported page number changes, since the window was computed
                // earlier.
                if (d.MoveToPage > totalPages)
                {
                    d.MoveToPage = totalPages > 0 ? totalPages : 1;
                }
                // Final result carrying any entries not yet sent; clear is still true if no batch
                // of 10000 went out, so the view replaces its rows.
                this.t.ReportProgress(0, new EventLogOutputData(null,
                                                Cmds.READ_COMPLETE,
                                                latestDT,
                                                oldestDT,
                                                d.MoveToPage,
                                                totalPages,
                                                clear,
                                                d.AutoAdvance,
                                                totalEntryCount,
                                                pageEntries));

            }
            catch (Exception ex)
            {
                // Failures that reach here are sent to the owner as an error result, so the worker
                // loop keeps running for later commands.
                this.t.ReportProgress(0, new EventLogOutputData(ex));
            }
        }

    }
}
