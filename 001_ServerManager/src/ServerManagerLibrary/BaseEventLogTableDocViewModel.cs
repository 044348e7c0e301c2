/*
 * Abstract view model for a paged event-log table. It keeps five level toggles, builds an
 * EventLogReaderParams for the requested page, passes it to the subclass's ReadLogEntries and
 * hands the response to ProcessResults. Paging depends on LogViewerPageType: Days mode addresses
 * pages by page number, and Entries mode addresses them by an entry position that starts at 1.
 * Each navigation method does nothing while IsWaitingForResult is set, and it sets the flag just
 * before awaiting the read. Duplicate hiding groups the current rows into one representative per
 * group, which carries the whole group in Duplicates, and showing duplicates flattens them back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using EvriVio;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public abstract class BaseEventLogTableDocViewModel : BaseTablePageCollectionDocViewModel<EventLogViewerOptionsViewModel, ILogDataRowViewModel>, IFilterViewModel, IFlagViewModel
    {
        /// <summary>
        /// Every EventLogReaderParams receives these flags in this order. showWarning backs
        /// ShowNotice, and showError is seeded from the options' Critical flag.
        /// </summary>
        protected bool showInfo, showWarning, showError, showSuccessAudit, showFailureAudit;
        protected string Log;
        #region Commands

        private bool isDownloading;
        
        #endregion

        #region Properties
        /// <summary>
        /// A new AsyncCommand wrapping RefreshAsync is created on every read of this property.
        /// </summary>
        public ICommand RefreshCommand => new AsyncCommand(RefreshAsync);
        public bool IsDownloadEnabled { get; protected set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Copies the options' level flags into this instance once, so later option changes do not
        /// reach an existing table.
        /// </summary>
        protected BaseEventLogTableDocViewModel(EventLogViewerOptionsViewModel optionsVM) : base(optionsVM)
        {
            var ov = optionsVM;
            
            showInfo = ov.Information;
            showWarning = ov.Warning;
            showError = ov.Critical;
            showSuccessAudit = ov.SuccessAudit;
            showFailureAudit = ov.FailureAudit;

            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Security);
            // A null FilterId in the options becomes 0.
            filterId = ov.FilterId ?? 0;

            // The value is discarded, so this line only runs the SelectedItem getter, and it does
            // so after filterId has been set.
            var _ = SelectFilterVM.SelectedItem;
        }

        #endregion
        /// <summary>
        /// A change also notifies VectorDownloadStyle and DownloadTooltip because both are computed
        /// from this flag. Without those notifications, bound views would keep the old style and
        /// tooltip.
        /// </summary>
        public bool IsDownloading
        {
            get => isDownloading;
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

        public string DownloadTooltip
        {
            get
            {
                if (IsDownloading) return Resources.CANCEL_DOWNLOAD;
                return Resources.DOWNLOAD_LATEST_ENTRIES;
            }
        }

        public string VectorDownloadStyle
        {
            get
            {
                if (IsDownloading) return "VectorCancelStyle";
                return "VectorDownloadStyle";
            }
        }
        #region Filter

        public bool ShowInfo
        {
            get => showInfo;
            set
            {
                if (showInfo == value) return;
                showInfo = value;
                // Every real change of a toggle starts a refresh. RefreshAsync throws while a read
                // is pending, so toggling during a load makes that refresh fail inside
                // FireAndForget instead of waiting.
                RefreshAsync().FireAndForget(null);
            }
        }

        /// <summary>
        /// Despite its name, this toggle reads and writes showWarning.
        /// </summary>
        public bool ShowNotice

        {
            get => showWarning;
            set
            {
                if (showWarning == value) return;
                showWarning = value;
                RefreshAsync().FireAndForget(null);
            }
        }

        public bool ShowError
        {
            get => showError;
            set
            {
                if (showError == value) return;
                showError = value;
                RefreshAsync().FireAndForget(null);
            }
        }

        public bool ShowSuccessAudit
        {
            get => showSuccessAudit;
            set
            {
                if (showSuccessAudit == value) return;
                showSuccessAudit = value;
                RefreshAsync().FireAndForget(null);
            }
        }

        public bool ShowFailureAudit
        {
            get => showFailureAudit;
            set
            {
                if (showFailureAudit == value) return;
                showFailureAudit = value;
                RefreshAsync().FireAndForget(null);
            }
        }

        /// <summary>
        /// True when a Filter is set or any level is hidden. For example, all five toggles on with
        /// a null Filter gives false.
        /// </summary>
        public override bool IsFilterApplied => Filter != null || !ShowInfo || !ShowNotice || !ShowError ||
                                                 !ShowSuccessAudit || !ShowFailureAudit;

        #endregion

        /// <summary>
        /// Rereads the current view: Days mode uses CurrentPage and Entries mode uses
        /// PageLatestPosition. Unlike the paging methods, this one throws instead of returning when
        /// a read is already pending.
        /// </summary>
        public override async Task RefreshAsync()
        {
            if (IsWaitingForResult) throw new Exception(Resources.LOG_REPOSITORY_READ_PENDING_ERROR);
            EventLogReaderParams readerParams;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    readerParams = new EventLogReaderParams(LogReaderStates.FilteredPage, LogViewerPageType,
                        PageCollectionVM.CurrentPage,
                        PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showError, showSuccessAudit,
                        showFailureAudit, Filter);
                    break;
                case LogViewerPageTypes.Entries:
                    readerParams = new EventLogReaderParams(LogReaderStates.FilteredPage, LogViewerPageType,
                        PageCollectionVM.PageLatestPosition,
                        PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showError, showSuccessAudit,
                        showFailureAudit, Filter);
                    break;
                // An unknown page type returns before the waiting flag is set, so later navigation
                // is not blocked.
                default: return;
            }

            IsWaitingForResult = true;

            var response = await ReadLogEntries(readerParams);

            await ProcessResults(response);
        }

        /// <summary>
        /// Subclasses supply the actual read for their log source.
        /// </summary>
        protected abstract Task<TableReadResponse> ReadLogEntries(EventLogReaderParams readerParams);


        #region Pagination

        /// <summary>
        /// Always requests page or position 1, and it is the only read here that passes
        /// OptionsVM.Date. The catch clears IsWaitingForResult and rethrows, so a failed read does
        /// not leave every navigation method returning early.
        /// </summary>
        public override async Task FirstPage()
        {
            try
            {
                if (IsWaitingForResult) return;
                IsWaitingForResult = true;
                selectPosition = SelectPosition.Top;
                var readerParams = new EventLogReaderParams(LogReaderStates.FilteredPage, LogViewerPageType,
                    1,
                    PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showError, showSuccessAudit,
                    showFailureAudit, Filter, OptionsVM.Date);

                var response = await ReadLogEntries(readerParams);

                await ProcessResults(response);
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        public override async Task PreviousPage()
        {
            await PreviousPage(SelectPosition.Top);
        }

        /// <summary>
        /// Passes false for autoAdvance, whereas the other reads pass the autoAdvance field.
        /// </summary>
        public override async Task PreviousPage(SelectPosition selectPosition)
        {
            if (IsWaitingForResult) return;
            this.selectPosition = selectPosition;
            EventLogReaderParams readerParams;
            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // Page 1 has no page before it.
                    if (PageCollectionVM.CurrentPage == 1) return;
                        readerParams = new EventLogReaderParams(LogReaderStates.FilteredPage, LogViewerPageType,
                            PageCollectionVM.CurrentPage - 1,
                            PageCollectionVM.PageSize, false, showInfo, showWarning, showError, showSuccessAudit,
                            showFailureAudit, Filter);
                    break;
                case LogViewerPageTypes.Entries:
                    if (PageCollectionVM.PageLatestPosition == 1) return;
                    // make sure it doesn't go negative
                    var newPosition =
                        PageCollectionVM.PageLatestPosition - PageCollectionVM.PageSize;
                    // Example: PageLatestPosition 31 with PageSize 50 gives -19, which is clamped
                    // to 1. PageLatestPosition 101 gives 51.
                    if (newPosition < 1) newPosition = 1;
                        readerParams = new EventLogReaderParams(LogReaderStates.FilteredPage, LogViewerPageType,
                            newPosition,
                            PageCollectionVM.PageSize, false, showInfo, showWarning, showError, showSuccessAudit,
                            showFailureAudit, Filter);
                    break;
                default: return;
            }

            IsWaitingForResult = true;

            var response = await ReadLogEntries(readerParams);

            await ProcessResults(response);
        }

        public override async Task NextPage()
        {
            await NextPage(SelectPosition.Top);
        }

        public override async Task NextPage(SelectPosition selectPosition)
        {
            if (IsWaitingForResult) return;
            this.selectPosition = selectPosition;
            
            EventLogReaderParams readerParams;
            TableReadResponse response;
            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // No next page exists when no page timestamp has been loaded yet (missing or
                    // zero ticks), or when the current page is already the last one.
                    if (!PageCollectionVM.PageLatestDT.HasValue ||
                        PageCollectionVM.PageLatestDT.Value.Ticks == 0) 
                        return;

                    if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages ) return;
                        readerParams = new EventLogReaderParams(LogReaderStates.FilteredPage,
                            LogViewerPageType,
                            PageCollectionVM.CurrentPage + 1, PageCollectionVM.PageSize, autoAdvance,
                            showInfo, showWarning, showError, showSuccessAudit, showFailureAudit,Filter);
                    break;
                case LogViewerPageTypes.Entries:
                    // A latest position of 0 means nothing is loaded, and an oldest position equal
                    // to TotalEntryCount means the last entry is already shown. Otherwise the next
                    // page starts just after the oldest shown entry, so oldest 50 gives 51.
                    if (PageCollectionVM.PageLatestPosition == 0) return;
                    if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount) return;
                        readerParams = new EventLogReaderParams(LogReaderStates.FilteredPage,
                            LogViewerPageType,
                            PageCollectionVM.PageOldestPosition + 1, PageCollectionVM.PageSize, autoAdvance,
                            showInfo, showWarning, showError, showSuccessAudit, showFailureAudit,Filter);
                    break;
                default: return;
            }

            IsWaitingForResult = true;

            response = await ReadLogEntries(readerParams);

            await ProcessResults(response);
        }

        public override async Task LastPage()
        {
            if (IsWaitingForResult) return;

            // Bottom tells result processing to put the selection at the end of the last page.
            selectPosition = SelectPosition.Bottom;
            EventLogReaderParams readerParams;
            TableReadResponse response;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    if (!PageCollectionVM.PageLatestDT.HasValue ||
                        PageCollectionVM.PageLatestDT.Value.Ticks == 0)
                        return;
                    if (PageCollectionVM.TotalPages == PageCollectionVM.CurrentPage) return;
                    
                    readerParams = new EventLogReaderParams(LogReaderStates.FilteredPage,
                        LogViewerPageType, PageCollectionVM.TotalPages,
                        PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showError, showSuccessAudit,
                        showFailureAudit, Filter);
                    break;
                case LogViewerPageTypes.Entries:
                    if (PageCollectionVM.PageLatestPosition == 0) return;
                    if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount)
                        return;
                    // make sure it doesn't go negative
                    var newPos = PageCollectionVM.TotalEntryCount - PageCollectionVM.PageSize + 1;
                    // Example: 120 entries with PageSize 50 gives 71, so positions 71 to 120 are
                    // shown. With 30 entries the value is -19 and is clamped to 1.
                    if (newPos < 1) newPos = 1;
                    readerParams = new EventLogReaderParams(LogReaderStates.FilteredPage,
                        LogViewerPageType, newPos,
                        PageCollectionVM.PageSize, autoAdvance, showInfo, showWarning, showError, showSuccessAudit,
                        showFailureAudit,Filter);
                    break;
                default: return;
            }

            IsWaitingForResult = true;

            response = await ReadLogEntries(readerParams);

            await ProcessResults(response);
        }

        #endregion

        protected override void HideDuplicates(ListSortDirection sortDirection)
        {
            // Starts from every current row, including the rows folded into Duplicates, so hiding
            // again with another direction regroups the full set.
            HideDuplicates(GetAllEntries(false), sortDirection);
        }

        public override void HideDuplicates(List<ILogDataRowViewModel> allEntries)
        {
            // The public overload always groups in descending time order.
            HideDuplicates(allEntries, ListSortDirection.Descending);
        }
        /// <summary>
        /// Rows are sorted by Time and then grouped by Host, Log, Source and EventId. GroupBy keeps
        /// encounter order, so the first row of a group is the earliest (Ascending) or latest
        /// (Descending) row, and that row becomes the representative.
        /// </summary>
        private void HideDuplicates(List<ILogDataRowViewModel> allEntries, ListSortDirection sortDirection)
        {
            ItemVMs.Clear();
            var deduplicatedList = new List<ILogDataRowViewModel>();

            if (sortDirection == ListSortDirection.Ascending)
            {
                foreach (var Record in
                    from i in allEntries.OrderBy(i => i.Time) group i by
                        new {i.Host, i.Log, i.Source, i.EventId}
                    into Record
                    select new {Record.Key, Record})
                {
                    ILogDataRowViewModel Row = null;
                    foreach (var i in Record.Record)
                    {
                        Row = i;
                        break;
                    }

                    if (Row != null)
                    {
                        // The representative's Duplicates list includes the representative itself,
                        // so a group of three identical events yields a list of three.
                        Row.Duplicates = new List<ILogDataRowViewModel>();
                        Row.Duplicates.AddRange(Record.Record);
                        deduplicatedList.Add(Row);
                    }
                }
            }
            else if (sortDirection == ListSortDirection.Descending)
            {
                foreach (var Record in
                    from i in allEntries.OrderByDescending(i => i.Time) group i by
                        new {i.Host, i.Log, i.Source, i.EventId}
                    into Record
                    select new {Record.Key, Record})
                {
                    ILogDataRowViewModel Row = null;
                    foreach (var i in Record.Record)
                    {
                        Row = i;
                        break;
                    }

                    if (Row == null) continue;
                    Row.Duplicates = new List<ILogDataRowViewModel>();
                    Row.Duplicates.AddRange(Record.Record);
                    deduplicatedList.Add(Row);
                }
            }

            foreach (var i in deduplicatedList) i.InsertDuplicateCount();
            // Inserts a Duplicates number column at index 0, and ShowDuplicates removes column 0.
            // These two steps must stay paired or the wrong column gets removed.
            DataTable.InsertColumn(0, Resources.DUPLICATES, DataTableDataTypes.Number);
            OnComplete();
            ItemVMs.ReplaceRange(deduplicatedList);
            NotifyPropertyChanged("PageDetail");
        }

        protected override void ShowDuplicates()
        {
            // Flattens the groups, clears each row's duplicate count and drops the inserted column
            // before the rows are shown again.
            var allEntries = GetAllEntries(true);

            ItemVMs.Clear();
            DataTable.RemoveColumn(0);
            OnComplete();
            ItemVMs.ReplaceRange(allEntries);
            NotifyPropertyChanged("PageDetail");
        }

        private List<ILogDataRowViewModel> GetAllEntries(bool ClearDuplicateCount)
        {
            // Iterates a copy because callers clear ItemVMs right after this method returns.
            var deduplicatedItemVMs = new List<ILogDataRowViewModel>(ItemVMs);

            var allEntries = new List<ILogDataRowViewModel>();
            foreach (var i in deduplicatedItemVMs)
            {
                if (ClearDuplicateCount) i.ClearDuplicateCount();

                // A representative is already a member of its own Duplicates list, so adding that
                // list alone keeps each row from appearing twice. Rows without a group are added
                // as they are.
                if (i.Duplicates != null)
                    allEntries.AddRange(i.Duplicates);
                else
                    allEntries.Add(i);
                // Nulling Duplicates means a second call treats each row as ungrouped and does not
                // expand a group twice.
                i.Duplicates = null;
            }

            return allEntries;
        }
    }
}
