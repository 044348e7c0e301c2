/*
 * Presents syslog entries as a paged table that can be filtered by severity (info, warning,
 * critical) and by a saved filter, and can collapse repeated entries. Each navigation method
 * builds ReaderParams from the page collection's current position, passes them to the subclass's
 * ReadLogEntries and hands the response to ProcessResults. Paging works in two modes: Days mode
 * counts by page numbers, while Entries mode counts by entry positions, where 1 is the first
 * entry. The IsWaitingForResult flag is shared by all reads and makes a second read give up while
 * one is pending. HideDuplicates and ShowDuplicates rebuild ItemVMs and add or remove the leading
 * Duplicates column, so the two must alternate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Base view model for syslog table documents; subclasses supply only the read itself through
    /// ReadLogEntries.
    /// </summary>
    public abstract class BaseSyslogTableDocViewModel : BaseTablePageCollectionDocViewModel<LogViewerOptionsViewModel, ILogDataRowViewModel>, IFilterViewModel, IFlagViewModel
    {
        /// <summary>
        /// The getter builds a new AsyncCommand each time it is read; each one runs RefreshAsync.
        /// </summary>
        public ICommand RefreshCommand =>
            new AsyncCommand(RefreshAsync);

        /// <summary>
        /// These three start as true but the constructor overwrites them from the options; together
        /// they say which severities the reads include.
        /// </summary>
        private bool showInfo = true;
        private bool showWarning = true;
        private bool showCritical = true;
        /// <summary>
        /// Loaded lazily by the first FirstPage call and then reused.
        /// </summary>
        private SyslogServerModel syslogServerModel;

        /// <summary>
        /// Takes the initial severity switches and filter id from the options before the filter
        /// selector is read.
        /// </summary>
        protected BaseSyslogTableDocViewModel(LogViewerOptionsViewModel optionsVM) : base(optionsVM)
        {
            showInfo = optionsVM.Info;
            showWarning = optionsVM.Warning;
            showCritical = optionsVM.Critical;
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Syslog);
            // A null FilterId becomes 0.
            filterId = (uint)(optionsVM.FilterId ?? 0);
            // The value is discarded; the getter is evaluated only after filterId has been set
            // above.
            _ = SelectFilterVM.SelectedItem;
        }

        /// <summary>
        /// Must return the rows for the given parameters; every navigation method awaits it and
        /// then calls ProcessResults.
        /// </summary>
        protected abstract Task<TableReadResponse> ReadLogEntries(ReaderParams readerParams);

        public bool ShowInfo
        {
            get
            {
                return showInfo;
            }
            set
            {
                // The table reloads only on a real change, so setting the same value again causes
                // no read.
                if (showInfo != value)
                {
                    showInfo = value;
                    // Not awaited: the setter returns at once and the reload runs in the
                    // background.
                    RefreshAsync().FireAndForget();
                }
            }
        }

        public bool ShowWarning
        {
            get
            {
                return showWarning;
            }
            set
            {
                if (showWarning != value)
                {
                    showWarning = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        public bool ShowCritical
        {
            get
            {
                return showCritical;
            }
            set
            {
                if (showCritical != value)
                {
                    showCritical = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        public override bool IsFilterApplied
        {
            get
            {
                // Something counts as filtered when a filter is selected or any severity is
                // switched off. For example, with no filter and only ShowWarning false, this
                // returns true.
                return !((Filter == null) && (showInfo && showWarning && showCritical));
            }
        }

        /// <summary>
        /// Reloads the current page with the current switches and filter. Unlike the navigation
        /// methods, which return quietly, it throws when a read is still pending.
        /// </summary>
        public override async Task RefreshAsync()
        {
            if (IsWaitingForResult)
            {
                throw new Exception(Resources.LOG_REPOSITORY_READ_PENDING_ERROR);
            }
            try
            {
                ReaderParams readerParams;
                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        readerParams = new ReaderParams(diff: LogReaderStates.Unchanged,
                                                        logViewerPageType: LogViewerPageType,
                                                        currentPage: PageCollectionVM.CurrentPage,
                                                        pageSize: PageCollectionVM.PageSize,
                                                        autoAdvance: autoAdvance,
                                                        showInfo: showInfo,
                                                        showWarning: showWarning,
                                                        showCritical: showCritical,
                                                        filter: Filter,
                                                        date: null);
                        break;
                    case LogViewerPageTypes.Entries:
                        // Keeps the first position of the current page when it is still inside
                        // 1..TotalEntryCount, otherwise starts again at 1. For example, latest
                        // position 250 with only 200 entries reloads from 1.
                        int refreshPosition = (PageCollectionVM.PageLatestPosition > 0 && PageCollectionVM.PageLatestPosition <= PageCollectionVM.TotalEntryCount) ? PageCollectionVM.PageLatestPosition : 1;
                        readerParams = new ReaderParams(diff: LogReaderStates.Unchanged,
                                                       logViewerPageType: LogViewerPageType,
                                                       currentPage: refreshPosition,
                                                       pageSize: PageCollectionVM.PageSize,
                                                       autoAdvance: autoAdvance,
                                                       showInfo: showInfo,
                                                       showWarning: showWarning,
                                                       showCritical: showCritical,
                                                       filter: Filter,
                                                       date: null);
                        break;
                    default:
                        // Page types other than Days and Entries load nothing.
                        return;
                }
                // Set only after the parameters are built, so the early returns above never leave
                // the flag set.
                IsWaitingForResult = true;
                var tableReadResponse = await ReadLogEntries(readerParams);
                await ProcessResults(tableReadResponse);
            }
            catch (Exception)
            {
                // On failure the flag is cleared before rethrowing, so a failed read does not
                // block later navigation.
                IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// Loads the first page with autoAdvance forced on and with the date from the options. It
        /// is the only read here that passes a date.
        /// </summary>
        public override async Task FirstPage()
        {
            try
            {
                if (IsWaitingForResult)
                {
                    return;
                }
                // The flag is set before the server model is fetched, so a second call during that
                // fetch also returns quietly.
                IsWaitingForResult = true;
                if (syslogServerModel == null)
                {
                    syslogServerModel = await MainViewModel.Instance.GetSyslogServerModel();
                }
                // Rows are selected from the top after this load.
                selectPosition = SelectPosition.Top;
                var readerParams = new ReaderParams(diff: LogReaderStates.Unchanged,
                                                    logViewerPageType: LogViewerPageType,
                                                    currentPage: 1,
                                                    pageSize: PageCollectionVM.PageSize,
                                                    autoAdvance: true,
                                                    showInfo: showInfo,
                                                    showWarning: showWarning,
                                                    showCritical: showCritical,
                                                    filter: Filter,
                                                    date: OptionsVM.Date);
                var tableReadResponse = await ReadLogEntries(readerParams);
                await ProcessResults(tableReadResponse);
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// Moves back one page with the selection placed at the top.
        /// </summary>
        public override async Task PreviousPage()
        {
            await PreviousPage(SelectPosition.Top);
        }

        /// <summary>
        /// Moves back one page and records where the selection should land. Previous reads always
        /// pass autoAdvance false.
        /// </summary>
        public override async Task PreviousPage(SelectPosition selectPosition)
        {
            try
            {
                if (IsWaitingForResult)
                {
                    return;
                }
                this.selectPosition = selectPosition;
                ReaderParams readerParams;
                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        // Already on the first day page, so nothing is loaded.
                        if (PageCollectionVM.CurrentPage == 1)
                        {
                            return;
                        }
                        readerParams = new ReaderParams(diff: LogReaderStates.Unchanged,
                                                        logViewerPageType: LogViewerPageType,
                                                        currentPage: PageCollectionVM.CurrentPage - 1,
                                                        pageSize: PageCollectionVM.PageSize,
                                                        autoAdvance: false,
                                                        showInfo: showInfo,
                                                        showWarning: showWarning,
                                                        showCritical: showCritical,
                                                        filter: Filter,
                                                        date: null);
                        break;
                    case LogViewerPageTypes.Entries:
                        // The page already starts at the first entry, so nothing is loaded.
                        if (PageCollectionVM.PageLatestPosition == 1)
                        {
                            return;
                        }
                        // Starts the earlier page one page size before the current start, but
                        // never below 1. For example, start 31 with page size 50 gives -19, so the
                        // read begins at 1.
                        int previousPosition = PageCollectionVM.PageLatestPosition - PageCollectionVM.PageSize;
                        if (previousPosition < 1)
                        {
                            previousPosition = 1;
                        }
                        readerParams = new ReaderParams(diff: LogReaderStates.Unchanged,
                                                        logViewerPageType: LogViewerPageType,
                                                        currentPage: previousPosition,
                                                        pageSize: PageCollectionVM.PageSize,
                                                        autoAdvance: false,
                                                        showInfo: showInfo,
                                                        showWarning: showWarning,
                                                        showCritical: showCritical,
                                                        filter: Filter,
                                                        date: null);
                        break;
                    default:
                        return;
                }
                IsWaitingForResult = true;
                var tableReadResponse = await ReadLogEntries(readerParams);
                await ProcessResults(tableReadResponse);
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// Moves forward one page with the selection placed at the top.
        /// </summary>
        public override async Task NextPage()
        {
            await NextPage(SelectPosition.Top);
        }

        /// <summary>
        /// Moves forward one page; the selection position is recorded before any early return.
        /// </summary>
        public override async Task NextPage(SelectPosition selectPosition)
        {
            try
            {
                if (IsWaitingForResult)
                {
                    return;
                }
                this.selectPosition = selectPosition;
                ReaderParams readerParams;
                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        // A missing PageLatestDT, or one with zero ticks, means no day page is
                        // loaded yet, so there is nothing to advance from.
                        if (PageCollectionVM.PageLatestDT == null || PageCollectionVM.PageLatestDT.Value.Ticks == 0)
                        {
                            return;
                        }
                        // Already on the last day page.
                        if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages)
                        {
                            return;
                        }
                        readerParams = new ReaderParams(diff: LogReaderStates.Unchanged,
                                                        logViewerPageType: LogViewerPageType,
                                                        currentPage: PageCollectionVM.CurrentPage + 1,
                                                        pageSize: PageCollectionVM.PageSize,
                                                        autoAdvance: autoAdvance,
                                                        showInfo: showInfo,
                                                        showWarning: showWarning,
                                                        showCritical: showCritical,
                                                        filter: Filter,
                                                        date: null);
                        break;
                    case LogViewerPageTypes.Entries:
                        // Position 0 means no entries page is loaded yet.
                        if (PageCollectionVM.PageLatestPosition == 0)
                        {
                            return;
                        }
                        // The current page already reaches the last entry.
                        if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount)
                        {
                            return;
                        }
                        // The next page begins just after the oldest entry shown. For example, a
                        // page ending at position 100 leads to a read from 101.
                        readerParams = new ReaderParams(diff: LogReaderStates.Unchanged,
                                                        logViewerPageType: LogViewerPageType,
                                                        currentPage: PageCollectionVM.PageOldestPosition + 1,
                                                        pageSize: PageCollectionVM.PageSize,
                                                        autoAdvance: autoAdvance,
                                                        showInfo: showInfo,
                                                        showWarning: showWarning,
                                                        showCritical: showCritical,
                                                        filter: Filter,
                                                        date: null);
                        break;
                    default:
                        return;
                }
                IsWaitingForResult = true;
                var tableReadResponse = await ReadLogEntries(readerParams);
                await ProcessResults(tableReadResponse);
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// Jumps to the last page with the selection placed at the bottom. It uses the same guards
        /// as NextPage, so it loads nothing when the last page is already shown.
        /// </summary>
        public override async Task LastPage()
        {
            try
            {
                if (IsWaitingForResult)
                {
                    return;
                }
                selectPosition = SelectPosition.Bottom;
                ReaderParams readerParams;
                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        if (PageCollectionVM.PageLatestDT == null || PageCollectionVM.PageLatestDT.Value.Ticks == 0)
                        {
                            return;
                        }
                        if (PageCollectionVM.TotalPages == PageCollectionVM.CurrentPage)
                        {
                            return;
                        }
                        readerParams = new ReaderParams(diff: LogReaderStates.Unchanged,
                                                        logViewerPageType: LogViewerPageType,
                                                        currentPage: PageCollectionVM.TotalPages,
                                                        pageSize: PageCollectionVM.PageSize,
                                                        autoAdvance: autoAdvance,
                                                        showInfo: showInfo,
                                                        showWarning: showWarning,
                                                        showCritical: showCritical,
                                                        filter: Filter,
                                                        date: null);
                        break;
                    case LogViewerPageTypes.Entries:
                        if (PageCollectionVM.PageLatestPosition == 0)
                        {
                            return;
                        }
                        if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount)
                        {
                            return;
                        }
                        // Starts the last page so that it ends exactly at the final entry. For
                        // example, 230 entries with page size 50 start at 181 and show 181..230;
                        // fewer entries than one page clamp the start to 1.
                        int nextPosition = PageCollectionVM.TotalEntryCount - PageCollectionVM.PageSize + 1;
                        if (nextPosition < 1)
                        {
                            nextPosition = 1;
                        }
                        readerParams = new ReaderParams(diff: LogReaderStates.Unchanged,
                                                        logViewerPageType: LogViewerPageType,
                                                        currentPage: nextPosition,
                                                        pageSize: PageCollectionVM.PageSize,
                                                        autoAdvance: autoAdvance,
                                                        showInfo: showInfo,
                                                        showWarning: showWarning,
                                                        showCritical: showCritical,
                                                        filter: Filter,
                                                        date: null);
                        break;
                    default:
                        return;
                }
                IsWaitingForResult = true;
                var tableReadResponse = await ReadLogEntries(readerParams);
                await ProcessResults(tableReadResponse);
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// Regroups from the current rows; GetAllEntries(false) first expands any groups that are
        /// already collapsed, so grouping twice does not nest groups.
        /// </summary>
        protected override void HideDuplicates(ListSortDirection sortDirection)
        {
            HideDuplicates(GetAllEntries(false), sortDirection);
        }

        /// <summary>
        /// Groups the given entries with the newest entry of each group kept as its representative.
        /// </summary>
        public override void HideDuplicates(List<ILogDataRowViewModel> allEntries)
        {
            HideDuplicates(allEntries, ListSortDirection.Descending);
        }

        /// <summary>
        /// Collapses entries that share Host, Priority and Facility into one row. The rows are
        /// ordered by Time before grouping, and LINQ's GroupBy keeps that order within each group,
        /// so the representative is the oldest entry when ascending and the newest when descending.
        /// Each representative's Duplicates list holds the whole group, including the
        /// representative itself. For example, three matching entries at 10:00, 10:05 and 10:10
        /// sorted descending give one row for 10:10 whose list holds all three.
        /// </summary>
        private void HideDuplicates(IList<ILogDataRowViewModel> allEntries, ListSortDirection sortDirection)
        {
            ItemVMs.Clear();
            var uniqueEntries = new List<ILogDataRowViewModel>();
            if (sortDirection == ListSortDirection.Ascending)
            {
                var priorityGroup = allEntries
                    .OrderBy(i => i.Time)
                    .GroupBy(i => new
                    {
                        i.Host,
                        i.Priority,
                        i.Facility
                    })
                    .Select(Record => new
                    {
                        Record.Key,
                        Record
                    });
                foreach (var group in priorityGroup)
                {
                    // The first record of the group, in time order, becomes the visible row.
                    ILogDataRowViewModel entryVM = null;
                    foreach (var record in group.Record)
                    {
                        entryVM = record;
                        break;
                    }
                    if (entryVM != null)
                    {
                        // A new list is created each time, so a list from an earlier grouping is
                        // never appended to.
                        entryVM.Duplicates = new List<ILogDataRowViewModel>();
                        entryVM.Duplicates.AddRange(group.Record);
                        uniqueEntries.Add(entryVM);
                    }
                }
            }
            else
            {
                // ListSortDirection has only these two values, so one of the branches always runs.
                if (sortDirection == ListSortDirection.Descending)
                {
                    var priorityGroup = allEntries
                        .OrderByDescending(i => i.Time)
                        .GroupBy(i => new
                        {
                            i.Host,
                            i.Priority,
                            i.Facility
                        })
                        .Select(Record => new
                        {
                            Record.Key,
                            Record
                        });
                    foreach (var group in priorityGroup)
                    {
                        ILogDataRowViewModel entryVM = null;
                        foreach (var record in group.Record)
                        {
                            entryVM = record;
                            break;
                        }
                        if (entryVM != null)
                        {
                            entryVM.Duplicates = new List<ILogDataRowViewModel>();
                            entryVM.Duplicates.AddRange(group.Record);
                            uniqueEntries.Add(entryVM);
                        }
                    }
                }
            }
            foreach (var item in uniqueEntries)
            {
                // Each representative is updated only after all groups are built, so its duplicate
                // count reflects its full group.
                item.InsertDuplicateCount();
            }
            // Adds a leading integer column for the counts; ShowDuplicates removes column 0, so
            // the two calls must alternate.
            DataTable.InsertColumn(0, Resources.DUPLICATES, XPlatformShared.Data.DataTableDataTypes.INT32);
            OnComplete();
            // Rows are swapped in one ReplaceRange call after the column change, and then the page
            // summary is refreshed.
            ItemVMs.ReplaceRange(uniqueEntries);
            NotifyPropertyChanged(nameof(PageDetail));
        }

        /// <summary>
        /// Undoes HideDuplicates: every collapsed group is expanded back into its member rows and
        /// the leading count column is dropped.
        /// </summary>
        protected override void ShowDuplicates()
        {
            // Must run before ItemVMs.Clear, because GetAllEntries reads the current rows.
            var allEntries = GetAllEntries(true);
            ItemVMs.Clear();
            DataTable.RemoveColumn(0);
            OnComplete();
            ItemVMs.ReplaceRange(allEntries);
            NotifyPropertyChanged(nameof(PageDetail));
        }

        /// <summary>
        /// Flattens the current rows. A row with a Duplicates list contributes that whole list,
        /// which already contains the row itself; any other row contributes only itself. Every
        /// row's Duplicates is then cleared. For example, one representative with three duplicates
        /// plus one plain row yields four rows. The rows are copied first, so ItemVMs can be
        /// cleared afterwards.
        /// </summary>
        private List<ILogDataRowViewModel> GetAllEntries(bool ClearDuplicateCount)
        {
            var originalList = new List<ILogDataRowViewModel>(ItemVMs);
            var restoredList = new List<ILogDataRowViewModel>();
            foreach (var itemVM in originalList)
            {
                if (ClearDuplicateCount)
                {
                    itemVM.ClearDuplicateCount();
                }
                if (itemVM.Duplicates != null)
                {
                    restoredList.AddRange(itemVM.Duplicates);
                }
                else
                {
                    restoredList.Add(itemVM);
                }
                itemVM.Duplicates = null;
            }
            return restoredList;
        }
    }
}
