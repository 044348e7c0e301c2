/*
 * Abstract view model for a paged graph audit log table. Each navigation method builds a
 * GraphAuditLogReaderParams from the paging state, the text Filter and the success, notice and
 * failure flags. It awaits the subclass's ReadLogEntries and passes the response to
 * ProcessResults. Paging has two modes: Days moves by page number, and Entries moves by 1-based
 * entry position. IsWaitingForResult is shared by all the readers as a busy guard; here it is set
 * before a read and cleared only when a read throws. Hiding duplicates regroups the loaded rows by
 * host and correlation id, and showing them flattens the groups back into single rows.
 */
using ITAShared;
using ITAShared.Extensions;
using PortableDataTable;
using ServiceLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{

    public abstract class BaseGraphAuditLogTableDocViewModel : BaseTablePageCollectionDocViewModel<LogViewerOptionsViewModel, ILogDataRowViewModel>, IFilterViewModel, IFlagViewModel
    {
        /// <summary>
        /// Command supporting the <see cref="VectorRefreshStyle"/> refresh button located in the log viewer toolbar.
        /// </summary>
        public ICommand RefreshCommand { get { return new AsyncCommand(RefreshAsync); } }
        /// <summary>
        /// Backing field for IsDownloading; change it through the property so the dependent
        /// notifications are raised.
        /// </summary>
        private bool isDownloading;

        protected string Log;

        /// <summary>
        /// Public to read but settable only by subclasses.
        /// </summary>
        public bool IsDownloadEnabled { get; protected set; }

        /// <summary>
        /// Supplied by each subclass to do the actual read. Every refresh and navigation path
        /// awaits it and then hands the response to ProcessResults.
        /// </summary>
        protected abstract Task<TableReadResponse> ReadLogEntries(GraphAuditLogReaderParams readerParams);

        /// <summary>
        /// All three type filters start true, but the constructor overwrites them from the options'
        /// Info, Warning and Critical values.
        /// </summary>
        private bool showSuccess = true;
        private bool showNotice = true;
        private bool showFailure = true;

        protected BaseGraphAuditLogTableDocViewModel(LogViewerOptionsViewModel optionsVM)
            : base(optionsVM)
        {
            // Turns off two base features for this table, message preview and hide-duplicates
            // support.
            IsMessagePreviewSupported = false;
            IsHideDuplicatesSupported = false;
            showSuccess = optionsVM.Info;
            showNotice = optionsVM.Warning;
            showFailure = optionsVM.Critical;
            // The filter selector is bound to this view model and restricted to the GRAPHAUDIT log
            // type.
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.GRAPHAUDIT);
            // A missing FilterId becomes 0.
            filterId =  (uint)(optionsVM.FilterId ?? 0);
            // The getter is read only for whatever it does on access; the returned value is
            // discarded.
            _ = SelectFilterVM.SelectedItem;
        }

        #region tipType
        /// <summary>
        /// Get or set the info filter.
        /// </summary>
        public bool ShowSuccess
        {
            get
            {
                return showSuccess;
            }
            set
            {
                // A refresh starts only on a real change. Because it is fire-and-forget, any
                // exception from RefreshAsync, including the pending-read one, does not reach the
                // setter's caller.
                if (showSuccess != value)
                {
                    showSuccess = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Get or set the warn filter.
        /// </summary>
        public bool ShowNotice
        {
            get
            {
                return showNotice;
            }
            set
            {
                // Same pattern as ShowSuccess: an actual change starts a fire-and-forget refresh.
                if (showNotice != value)
                {
                    showNotice = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Get or set the error filter.
        /// </summary>
        public bool ShowFailure
        {
            get
            {
                return showFailure;
            }
            set
            {
                // Same pattern as ShowSuccess: an actual change starts a fire-and-forget refresh.
                if (showFailure != value)
                {
                    showFailure = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }
        #endregion

        public override bool IsFilterApplied
        {
            get
            {
                // Returns true if a text filter is set or any entry type is hidden. For example,
                // all three flags true with a null Filter gives false, and clearing ShowNotice
                // alone gives true.
                return Filter != null || showSuccess == false || showNotice == false || showFailure == false;
            }
        }

        public override async Task RefreshAsync()
        {
            // Unlike the navigation methods, which quietly return while a read is pending, refresh
            // reports the conflict as an exception.
            if (IsWaitingForResult)
            {
                throw new Exception(Resources.LOG_REPOSITORY_READ_PENDING_ERROR);
            }

            try
            {
                GraphAuditLogReaderParams readerParams;
                TableReadResponse results;

                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        // Days mode reloads the current page number, keeps the autoAdvance
                        // setting, and passes no date.
                        readerParams = new GraphAuditLogReaderParams(LogReaderStates.Current, LogViewerPageType, PageCollectionVM.CurrentPage, PageCollectionVM.PageSize, autoAdvance, showSuccess, showNotice, showFailure, Filter, null);
                        break;
                    case LogViewerPageTypes.Entries:
                        // Entries mode reloads from the newest position on the page. It falls back
                        // to 1 when that position is 0 or less, or beyond TotalEntryCount. For
                        // example, a latest position of 250 with only 200 entries reloads from 1.
                        var page = (PageCollectionVM.PageLatestPosition <= 0 || PageCollectionVM.PageLatestPosition > PageCollectionVM.TotalEntryCount ? 1 : PageCollectionVM.PageLatestPosition);
                        readerParams = new GraphAuditLogReaderParams(LogReaderStates.Current, LogViewerPageType, page, PageCollectionVM.PageSize, autoAdvance, showSuccess, showNotice, showFailure, Filter, null);
                        break;
                    default:
                        // Any other page type reads nothing and leaves the busy flag untouched.
                        return;
                }

                // The flag is raised only after the parameters are built, so the early return
                // above never leaves it stuck true.
                IsWaitingForResult = true;
                results = await ReadLogEntries(readerParams);
                await ProcessResults(results);
            }
            catch (Exception e)
            {
                // Clearing the flag on failure keeps later reads from being blocked; the exception
                // is rethrown with its stack intact.
                IsWaitingForResult = false;
                throw;
            }
        }

        public override async Task FirstPage()
        {
            try
            {
                if (IsWaitingForResult) { return; }
                // Here the flag is raised before the parameters are built, and no early return
                // follows it.
                IsWaitingForResult = true;

                // Jumping to the first page selects the top row.
                selectPosition = SelectPosition.Top;
                // Both paging modes start at page or position 1 with autoAdvance on. This is the
                // only reader that passes OptionsVM.Date instead of null.
                GraphAuditLogReaderParams readerParams = new GraphAuditLogReaderParams(LogReaderStates.Current, LogViewerPageType, 1, PageCollectionVM.PageSize, true, showSuccess, showNotice, showFailure, Filter, OptionsVM.Date);
                var results = await ReadLogEntries(readerParams);
                await ProcessResults(results);
            }
            catch (Exception e)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        public override async Task PreviousPage()
        {
            // Selects the top row of the previous page by default.
            await PreviousPage(SelectPosition.Top);
        }

        public override async Task PreviousPage(SelectPosition selectPosition)
        {
            try
            {
                if (IsWaitingForResult) { return; }

                this.selectPosition = selectPosition;
                GraphAuditLogReaderParams readerParams;
                TableReadResponse results;

                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        // Page 1 is already the first page in Days mode.
                        if (PageCollectionVM.CurrentPage == 1) { return; }

                        // Stepping backward always passes autoAdvance as false.
                        readerParams = new GraphAuditLogReaderParams(LogReaderStates.Current, LogViewerPageType, PageCollectionVM.CurrentPage - 1, PageCollectionVM.PageSize, false, showSuccess, showNotice, showFailure, Filter, null);
                        break;
                    case LogViewerPageTypes.Entries:
                        // Position 1 means the page already starts at the first entry.
                        if (PageCollectionVM.PageLatestPosition == 1) { return; }

                        // Steps back one page size from the newest position and clamps to 1. For
                        // example, latest 31 with size 25 gives 6, and latest 11 gives -14, which
                        // becomes 1.
                        var page = PageCollectionVM.PageLatestPosition - PageCollectionVM.PageSize;
                        if (page < 1) { page = 1;  }

                        readerParams = new GraphAuditLogReaderParams(LogReaderStates.Current, LogViewerPageType, page, PageCollectionVM.PageSize, false, showSuccess, showNotice, showFailure, Filter, null);
                        break;
                    default:
                        return;
                }

                IsWaitingForResult = true;
                results = await ReadLogEntries(readerParams);
                await ProcessResults(results);
            }
            catch (Exception e)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        public override async Task NextPage()
        {
            // Selects the top row of the next page by default.
            await NextPage(SelectPosition.Top);
        }

        public override async Task NextPage(SelectPosition selectPosition)
        {
            try
            {
                if (IsWaitingForResult) { return; }

                this.selectPosition = selectPosition;
                GraphAuditLogReaderParams readerParams;
                TableReadResponse results;

                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        // A missing or zero-tick PageLatestDT is treated as nothing loaded, so
                        // there is no next page to compute.
                        if (PageCollectionVM.PageLatestDT == null || PageCollectionVM.PageLatestDT.Value.Ticks == 0) { return; }

                        // Already on the last page.
                        if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages) { return; }
                        readerParams = new GraphAuditLogReaderParams(LogReaderStates.Current, LogViewerPageType, PageCollectionVM.CurrentPage + 1, PageCollectionVM.PageSize, autoAdvance, showSuccess, showNotice, showFailure, Filter, null);
                        break;
                    case LogViewerPageTypes.Entries:
                        // Position 0 means no page is loaded, and an oldest position equal to
                        // TotalEntryCount means the end has been reached.
                        if (PageCollectionVM.PageLatestPosition == 0) { return; }
                        if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount) { return; }

                        // The next page starts just past the oldest entry shown. For example,
                        // oldest 50 with 120 total starts at 51.
                        readerParams = new GraphAuditLogReaderParams(LogReaderStates.Current, LogViewerPageType, PageCollectionVM.PageOldestPosition + 1, PageCollectionVM.PageSize, autoAdvance, showSuccess, showNotice, showFailure, Filter, null);
                        break;
                    default:
                        return;
                }

                IsWaitingForResult = true;
                results = await ReadLogEntries(readerParams);
                await ProcessResults(results);
            }
            catch (Exception e)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        public override async Task LastPage()
        {
            try
            {
                if (IsWaitingForResult) { return; }

                // Jumping to the last page selects the bottom row.
                selectPosition = SelectPosition.Bottom;
                GraphAuditLogReaderParams readerParams;
                TableReadResponse results;

                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        if (PageCollectionVM.PageLatestDT == null || PageCollectionVM.PageLatestDT.Value.Ticks == 0) { return; }

                        if (PageCollectionVM.TotalPages == PageCollectionVM.CurrentPage) { return; }
                        // Days mode jumps straight to TotalPages, using the same guards as
                        // NextPage.
                        readerParams = new GraphAuditLogReaderParams(LogReaderStates.Current, LogViewerPageType, PageCollectionVM.TotalPages, PageCollectionVM.PageSize, autoAdvance, showSuccess, showNotice, showFailure, Filter, null);
                        break;
                    case LogViewerPageTypes.Entries:
                        if (PageCollectionVM.PageLatestPosition == 0) { return; }
                        if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount) { return; }

                        // Sets the start so the page ends on the final entry. For example, 120
                        // entries with size 25 gives 96, covering 96–120; 10 entries gives -14,
                        // which becomes 1.
                        var page = PageCollectionVM.TotalEntryCount - PageCollectionVM.PageSize + 1;
                        if (page < 1) { page = 1;  }

                        readerParams = new GraphAuditLogReaderParams(LogReaderStates.Current, LogViewerPageType, page, PageCollectionVM.PageSize, autoAdvance, showSuccess, showNotice, showFailure, Filter, null);
                        break;
                    default:
                        return;
                }

                IsWaitingForResult = true;
                results = await ReadLogEntries(readerParams);
                await ProcessResults(results);
            }
            catch (Exception e)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        protected override void HideDuplicates(ListSortDirection sortDirection)
        {
            // Regroups the rows currently shown, keeping any duplicate counts on them.
            HideDuplicates(GetAllEntries(false), sortDirection);
        }

        public override void HideDuplicates(List<ILogDataRowViewModel> allEntries)
        {
            // The public overload always groups newest first.
            HideDuplicates(allEntries, ListSortDirection.Descending);
        }

        private void HideDuplicates(IList<ILogDataRowViewModel> allEntries, ListSortDirection sortDirection)
        {
            ItemVMs.Clear();

            List<ILogDataRowViewModel> GroupedEntries = new List<ILogDataRowViewModel>();
            if (sortDirection == ListSortDirection.Descending)
            {
                // Rows are sorted by Time and then grouped by the (Host, CorrelationId) pair.
                // GroupBy keeps source order inside each group, so the first item is the newest
                // here and the oldest in the ascending branch. That first row stands for the
                // group, and its Duplicates list holds every row of the group, itself included.
                foreach (var Record in allEntries.OrderByDescending(i => i.Time).GroupBy<ILogDataRowViewModel, Tuple<string, string>>(i => new Tuple<string, string>(i.Host, i.CorrelationId)).Select(Record => new { Record.Key, Record }))
                {
                    ILogDataRowViewModel last = null;
                    foreach (var item in Record.Record)
                    {
                        last = item;
                        break;
                    }
                    if (last != null)
                    {
                        last.Duplicates = new List<ILogDataRowViewModel>();
                        last.Duplicates.AddRange(Record.Record);
                        GroupedEntries.Add(last);
                    }
                }
            }
            else if (sortDirection == ListSortDirection.Ascending)
            {
                // Mirror of the descending branch: the oldest row of each group becomes the
                // representative.
                foreach (var Record in allEntries.OrderBy(i => i.Time).GroupBy<ILogDataRowViewModel, Tuple<string, string>>(i => new Tuple<string, string>(i.Host, i.CorrelationId)).Select(Record => new { Record.Key, Record }))
                {
                    ILogDataRowViewModel last = null;
                    foreach (var item in Record.Record)
                    {
                        last = item;
                        break;
                    }
                    if (last != null)
                    {
                        last.Duplicates = new List<ILogDataRowViewModel>();
                        last.Duplicates.AddRange(Record.Record);
                        GroupedEntries.Add(last);
                    }
                }
            }

            foreach (var item in GroupedEntries)
            {
                // Each representative records its group size after all groups are built.
                item.InsertDuplicateCount();
            }

            // A Duplicates INT column goes in at index 0. ShowDuplicates removes column 0, so the
            // two calls are expected to alternate.
            DataTable.InsertColumn(0, Resources.DUPLICATES, DataTableDataTypes.INT);
            OnComplete(); // call before ItemVMs set in case of orientation change after event
            ItemVMs.ReplaceRange(GroupedEntries); // only triggers UI change notification on initial call since same collection afterwards
            NotifyPropertyChanged("PageDetail");
        }

        protected override void ShowDuplicates()
        {
            // Counts are cleared while flattening, so the rows go back to their ungrouped state.
            List<ILogDataRowViewModel> allEntries = GetAllEntries(true);

            ItemVMs.Clear();

            // Removes the column that HideDuplicates inserted at index 0.
            DataTable.RemoveColumn(0);
            OnComplete(); // call before ItemVMs set in case of orientation change after event
            ItemVMs.ReplaceRange(allEntries); // only triggers UI change notification on initial call since same collection afterwards
            NotifyPropertyChanged("PageDetail");
        }

        private List<ILogDataRowViewModel> GetAllEntries(bool ClearDuplicateCount)
        {
            // Snapshot of the displayed rows, taken so the callers' ItemVMs.Clear does not affect
            // the iteration.
            List<ILogDataRowViewModel> groupedEntries = new List<ILogDataRowViewModel>(ItemVMs);

            List<ILogDataRowViewModel> allEntries = new List<ILogDataRowViewModel>();

            foreach (var grouping in groupedEntries)
            {
                // make sure to clear back to undefined
                if (ClearDuplicateCount)
                {
                    grouping.ClearDuplicateCount();
                }

                // A representative expands to its whole group, which already includes itself. An
                // ungrouped row is added as is. For example, A with Duplicates [A, B] plus a plain
                // C yields A, B, C.
                if (grouping.Duplicates != null)
                {
                    allEntries.AddRange(grouping.Duplicates);
                }
                else
                {
                    allEntries.Add(grouping);
                }

                // Resetting Duplicates lets a later HideDuplicates build its groups from scratch.
                grouping.Duplicates = null;
            }

            return allEntries;
        }

        /// <summary>
        /// True if downloading the entire log
        /// </summary>
        public bool IsDownloading
        {
            get
            {
                return isDownloading;
            }
            // Besides IsDownloading, two derived properties are notified, because the tooltip and
            // icon style are computed from this flag.
            protected set
            {
                if (isDownloading != value)
                {
                    isDownloading = value;
                    NotifyPropertyChanged("IsDownloading");
                    NotifyPropertyChanged("VectorDownloadStyle");
                    NotifyPropertyChanged("DownloadTooltip");
                }
            }
        }

        /// <summary>
        /// Return the tooltip depending on what <see cref="IsDownloading"/> is set to.
        /// </summary>
        public string DownloadTooltip
        {
            get
            {
                // While a download runs, the same button offers cancelling instead.
                if (!IsDownloading)
                {
                    return Resources.DOWNLOAD_LATEST_ENTRIES;
                }
                else
                {
                    return Resources.CANCEL_DOWNLOAD;
                }
            }
        }

        /// <summary>
        /// Return the vector style name depending on what <see cref="IsDownloading"/> is set to.
        /// </summary>
        public string VectorDownloadStyle
        {
            get
            {
                if (!IsDownloading)
                {
                    // The name of a style is returned for the view to resolve, not a style object.
                    return "VectorDownloadStyle";
                }
                else
                {
                    return "VectorCancelStyle";
                }
            }
        }
    }
}
