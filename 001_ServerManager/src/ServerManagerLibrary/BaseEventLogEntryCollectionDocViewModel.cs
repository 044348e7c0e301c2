/*
 * Pages through event log entries, with filters for each severity and audit type and a grouping
 * that can hide duplicate events. The severity flags start from the options view model, and a
 * change to any of them starts a refresh. Each navigation method builds an EventLogReaderParams
 * for the current page type (Days or Entries), sets IsWaitingForResult, awaits the ReadLogEntries
 * call that a subclass supplies, and passes the response to ProcessResults. Duplicate hiding
 * groups the loaded entries by host, log, source and event id. GetAllEntries flattens those groups
 * back into one list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public abstract class BaseEventLogEntryCollectionDocViewModel : BaseLogEntryPageCollectionDocViewModel<EventLogEntryViewModel, CBEventLogEntry, EventLogViewerOptionsViewModel>, IFilterViewModel
    {
        /// <summary>
        /// Backing fields for the severity and audit filters. They are read straight into every
        /// EventLogReaderParams, so the next read uses whatever they hold, whether or not a refresh
        /// has run yet.
        /// </summary>
        protected bool showInfo;
        protected bool showWarning;
        protected bool showError;
        protected bool showSuccessAudit;
        protected bool showFailureAudit;
        bool isDownloading;
        protected string Log;

        /// <summary>
        /// Supplies the entries for one page from the subclass's source. Each navigation method
        /// sets IsWaitingForResult just before awaiting this call and hands the response to
        /// ProcessResults.
        /// </summary>
        protected abstract Task<EventLogRepositoryReadResponse> ReadLogEntries(EventLogReaderParams readerParams);

        /// <summary>
        /// A new AsyncCommand is built on every get, so bindings that read this property more than
        /// once get separate command instances.
        /// </summary>
        public ICommand RefreshCommand => new AsyncCommand(() => RefreshAsync());

        public bool IsDownloadEnabled { get; protected set; }

        public ExecutableStatusViewModel StatusVM { get; protected set; }

        /// <summary>
        /// Copies the option flags into the fields directly, not through the properties, so that
        /// building the view model does not start a refresh.
        /// </summary>
        protected BaseEventLogEntryCollectionDocViewModel(EventLogViewerOptionsViewModel optionsVM) : base(optionsVM)
        {
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.EventLog);
            showInfo = optionsVM.Information;
            showWarning = optionsVM.Warning;
            // The error filter starts from the Critical option, and the warning filter (exposed as
            // ShowNotice) starts from Warning.
            showError = optionsVM.Critical;
            showSuccessAudit = optionsVM.SuccessAudit;
            showFailureAudit = optionsVM.FailureAudit;
            // A null FilterId becomes 0 before the cast to uint.
            filterId = (uint)((int?)optionsVM.FilterId ?? default(int));
        }

        public override void Dispose()
        {
            // The options and status view models are disposed here before the base class cleans
            // up. The null-conditional calls skip either one that was never set.
            OptionsVM?.Dispose();
            StatusVM?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Each entry view model gets this collection as its parent.
        /// </summary>
        public override EventLogEntryViewModel CreateViewModel(CBEventLogEntry entry) => new EventLogEntryViewModel(this, entry);

        public bool IsDownloading
        {
            get
            {
                return isDownloading;
            }
            protected set
            {
                // Notifies only on a real change. VectorDownloadStyle and DownloadTooltip are
                // derived from IsDownloading, so they are notified as well for the download button
                // to swap between its download and cancel looks.
                if (isDownloading != value)
                {
                    isDownloading = value;
                    NotifyPropertyChanged(nameof(IsDownloading));
                    NotifyPropertyChanged(nameof(VectorDownloadStyle));
                    NotifyPropertyChanged(nameof(DownloadTooltip));
                }
            }
        }

        public string DownloadTooltip => IsDownloading ? Resources.CANCEL_DOWNLOAD : Resources.DOWNLOAD_LATEST_ENTRIES;

        public string VectorDownloadStyle => IsDownloading ? "VectorCancelStyle" : "VectorDownloadStyle";

        public bool ShowInfo
        {
            get
            {
                return showInfo;
            }
            set
            {
                // Only a real change reloads the page. The refresh is fire-and-forget, so the
                // setter returns before the new entries arrive.
                if (showInfo != value)
                {
                    showInfo = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Exposed as ShowNotice but backed by the showWarning field, which is sent as the warning
        /// flag in each read.
        /// </summary>
        public bool ShowNotice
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

        public bool ShowError
        {
            get
            {
                return showError;
            }
            set
            {
                if (showError != value)
                {
                    showError = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        public bool ShowSuccessAudit
        {
            get
            {
                return showSuccessAudit;
            }
            set
            {
                if (showSuccessAudit != value)
                {
                    showSuccessAudit = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        public bool ShowFailureAudit
        {
            get
            {
                return showFailureAudit;
            }
            set
            {
                if (showFailureAudit != value)
                {
                    showFailureAudit = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// True when a text filter is set or any one of the five severity or audit types is hidden.
        /// With all five shown and no Filter, it is false.
        /// </summary>
        public override bool IsFilterApplied => Filter != null || !ShowInfo || !ShowNotice || ! ShowError || !ShowSuccessAudit || !ShowFailureAudit;

        /// <summary>
        /// The filter service is built from the find text, match-case and regex settings current at
        /// the time of the call.
        /// </summary>
        protected override IFilterService<CBEventLogEntry> CreateFilterModel() => FilterFactory.CreateEventLogService(findText, matchCase, useRegEx);

        /// <summary>
        /// Reloads the current page without moving. Days mode rereads CurrentPage and Entries mode
        /// rereads from PageLatestPosition. A null autoAdvance is sent as false.
        /// </summary>
        public override async Task RefreshAsync()
        {
            // Unlike the navigation methods, which return quietly while a read is pending, this
            // one throws. That includes calls made by the filter setters.
            if (IsWaitingForResult)
            {
                throw new Exception(Resources.LOG_REPOSITORY_READ_PENDING_ERROR);
            }

            EventLogReaderParams readerParams;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    readerParams = new EventLogReaderParams(
                        LogReaderStates.Normal,
                        LogViewerPageType,
                        PageCollectionVM.CurrentPage,
                        PageCollectionVM.PageSize,
                        autoAdvance ?? false,
                        showInfo,
                        showWarning,
                        showError,
                        showSuccessAudit,
                        showFailureAudit,
                        Filter);
                    break;

                case LogViewerPageTypes.Entries:
                    readerParams = new EventLogReaderParams(
                        LogReaderStates.Normal,
                        LogViewerPageType,
                        PageCollectionVM.PageLatestPosition,
                        PageCollectionVM.PageSize,
                        autoAdvance ?? false,
                        showInfo,
                        showWarning,
                        showError,
                        showSuccessAudit,
                        showFailureAudit,
                        Filter);
                    break;
                // An unknown page type returns without setting IsWaitingForResult, so no read is
                // started.
                default:
                    return;
            }

            IsWaitingForResult = true;
            // The flag is set before the await so that a second navigation call arriving during
            // the read is turned away by the guard checks.
            var response = await ReadLogEntries(readerParams);

            ProcessResults(response);
        }

        /// <summary>
        /// Jumps to page or position 1 in either page type, selects the top row, and forces
        /// autoAdvance to true. Only this read also passes OptionsVM.Date.
        /// </summary>
        public override async Task FirstPage()
        {
            if (IsWaitingForResult)
            {
                return;
            }

            selectPosition = SelectPosition.Top;

            EventLogReaderParams readerParams = new EventLogReaderParams(
                LogReaderStates.Normal,
                LogViewerPageType,
                 1,
                PageCollectionVM.PageSize,
                true,
                showInfo,
                showWarning,
                showError,
                showSuccessAudit,
                showFailureAudit,
                Filter,
                OptionsVM.Date);

            IsWaitingForResult = true;

            ProcessResults(await ReadLogEntries(readerParams));
        }

        /// <summary>
        /// The parameterless overload selects the top row of the new page.
        /// </summary>
        public override async Task PreviousPage()
        {
            await PreviousPage(SelectPosition.Top);
        }

        public override async Task PreviousPage(SelectPosition selectPosition)
        {
            if (IsWaitingForResult)
            {
                return;
            }

            // Stored before the guards, so a call that returns early for lack of a previous page
            // still changes the selection position for the next load.
            this.selectPosition = selectPosition;

            EventLogReaderParams readerParams;
            EventLogRepositoryReadResponse response;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // Page 1 has no page before it.
                    if (PageCollectionVM.CurrentPage == 1)
                    {
                        return;
                    }

                    readerParams = new EventLogReaderParams(
                        LogReaderStates.Normal,
                        LogViewerPageType,
                        PageCollectionVM.CurrentPage - 1,
                        PageCollectionVM.PageSize,
                        false,
                        showInfo,
                        showWarning,
                        showError,
                        showSuccessAudit,
                        showFailureAudit,
                        Filter);
                    break;

                case LogViewerPageTypes.Entries:
                    // A page that starts at position 1 has nothing before it.
                    if (PageCollectionVM.PageLatestPosition == 1)
                    {
                        return;
                    }

                    // Steps back one page from the page's first position and clamps at 1. With a
                    // PageLatestPosition of 30 and a PageSize of 25, the read starts at 5. With
                    // 10, the result of -15 is clamped to 1, and the read overlaps the current
                    // page.
                    int position = PageCollectionVM.PageLatestPosition - PageCollectionVM.PageSize;

                    if (position < 1)
                    {
                        position = 1;
                    }

                    readerParams = new EventLogReaderParams(
                        LogReaderStates.Normal,
                        LogViewerPageType,
                        position,
                        PageCollectionVM.PageSize,
                        false,
                        showInfo,
                        showWarning,
                        showError,
                        showSuccessAudit,
                        showFailureAudit,
                        Filter);
                    break;

                default:
                    return;
            }

            IsWaitingForResult = true;
            response = await ReadLogEntries(readerParams);

            ProcessResults(response);
        }

        public override async Task NextPage()
        {
            await NextPage(SelectPosition.Top);
        }

        /// <summary>
        /// Like PreviousPage, this stores the selection position before any guard. Here autoAdvance
        /// is passed through as it stands rather than defaulted to false.
        /// </summary>
        public override async Task NextPage(SelectPosition selectPosition)
        {
            if (IsWaitingForResult)
            {
                return;
            }

            this.selectPosition = selectPosition;

            EventLogReaderParams readerParams;
            EventLogRepositoryReadResponse response;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // A missing PageLatestDT, or one with zero ticks (the default DateTime), means
                    // no dated page is loaded, so there is nothing to advance from.
                    if (!PageCollectionVM.PageLatestDT.HasValue || PageCollectionVM.PageLatestDT.Value.Ticks == 0)
                    {
                        return;
                    }

                    if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages)
                    {
                        return;
                    }

                    readerParams = new EventLogReaderParams(
                        LogReaderStates.Normal,
                        LogViewerPageType,
                        PageCollectionVM.CurrentPage + 1,
                        PageCollectionVM.PageSize,
                        autoAdvance,
                        showInfo,
                        showWarning,
                        showError,
                        showSuccessAudit,
                        showFailureAudit,
                        Filter);
                    break;

                case LogViewerPageTypes.Entries:
                    // A PageLatestPosition of 0 is taken to mean no page is loaded.
                    if (PageCollectionVM.PageLatestPosition == 0)
                    {
                        return;
                    }

                    // A page spans PageLatestPosition up to PageOldestPosition. When its oldest
                    // position equals TotalEntryCount, the last entry is already shown.
                    if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount)
                    {
                        return;
                    }

                    // The next page starts one past the current page's oldest position. With
                    // oldest 50 and PageSize 25, the read starts at 51.
                    readerParams = new EventLogReaderParams(
                        LogReaderStates.Normal,
                        LogViewerPageType,
                        PageCollectionVM.PageOldestPosition + 1,
                        PageCollectionVM.PageSize,
                        autoAdvance,
                        showInfo,
                        showWarning,
                        showError,
                        showSuccessAudit,
                        showFailureAudit,
                        Filter);
                    break;

                default:
                    return;
            }

            IsWaitingForResult = true;
            response = await ReadLogEntries(readerParams);

            ProcessResults(response);
        }

        /// <summary>
        /// Moves to the final page and selects its bottom row. It uses the same guards as NextPage,
        /// so it does nothing when no page is loaded or the last page is already shown.
        /// </summary>
        public override async Task LastPage()
        {
            if (IsWaitingForResult)
            {
                return;
            }

            selectPosition = SelectPosition.Bottom;

            EventLogReaderParams readerParams;
            EventLogRepositoryReadResponse response;

            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    if (!PageCollectionVM.PageLatestDT.HasValue || PageCollectionVM.PageLatestDT.Value.Ticks == 0)
                    {
                        return;
                    }

                    if (PageCollectionVM.TotalPages == PageCollectionVM.CurrentPage)
                    {
                        return;
                    }

                    readerParams = new EventLogReaderParams(
                        LogReaderStates.Normal,
                        LogViewerPageType,
                        PageCollectionVM.TotalPages,
                        PageCollectionVM.PageSize,
                        autoAdvance,
                        showInfo,
                        showWarning,
                        showError,
                        showSuccessAudit,
                        showFailureAudit,
                        Filter);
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

                    // Starts the final page so that it ends exactly at TotalEntryCount. With 100
                    // entries and PageSize 25, the read starts at 76 and covers 76 to 100. With 10
                    // entries, the result of -14 is clamped to 1.
                    int position = PageCollectionVM.TotalEntryCount - PageCollectionVM.PageSize + 1;

                    if(position < 1)
                    {
                        position = 1;
                    }

                    readerParams = new EventLogReaderParams(
                        LogReaderStates.Normal,
                        LogViewerPageType,
                        position,
                        PageCollectionVM.PageSize,
                        autoAdvance,
                        showInfo,
                        showWarning,
                        showError,
                        showSuccessAudit,
                        showFailureAudit,
                        Filter);
                    break;

                default:
                    return;
            }

            IsWaitingForResult = true;
            response = await ReadLogEntries(readerParams);

            ProcessResults(response);
        }

        /// <summary>
        /// Flattens any existing groups first, so that regrouping in a new sort direction works on
        /// every loaded entry and not just the current group heads.
        /// </summary>
        protected override void HideDuplicates(ListSortDirection sortDirection)
        {
            HideDuplicates(GetAllEntries(), sortDirection);
        }

        /// <summary>
        /// The public overload always groups with the newest entry first.
        /// </summary>
        public override void HideDuplicates(List<EventLogEntryViewModel> allEntries)
        {
            HideDuplicates(allEntries, ListSortDirection.Descending);
        }

        private void HideDuplicates(List<EventLogEntryViewModel> allEntries, ListSortDirection sortDirection)
        {
            List<EventLogEntryViewModel> list = new List<EventLogEntryViewModel>();

            if (sortDirection == ListSortDirection.Ascending)
            {
                // GroupBy keeps the order of first appearance and the order of items within each
                // group. After this ascending sort, the first item of each group is its earliest
                // entry, and each group appears at the position of its earliest entry.
                foreach (var Record in allEntries.OrderBy(i => i.Time).GroupBy(i => new { i.Host, i.Log, i.Source, i.EventId }).Select(Record => new { Record.Key, Record }))
                {
                    EventLogEntryViewModel vm = null;

                    // Takes the first item of the group as its visible representative.
                    foreach (EventLogEntryViewModel item in Record.Record)
                    {
                        vm = item;
                        break;
                    }

                    if (vm != null)
                    {
                        // The representative's Duplicates list holds the whole group, the
                        // representative included. GetAllEntries relies on that to rebuild the
                        // full list without adding the representative twice.
                        vm.Duplicates = new List<EventLogEntryViewModel>();
                        vm.Duplicates.AddRange(Record.Record);

                        list.Add(vm);
                    }
                }
            }
            else if (sortDirection == ListSortDirection.Descending)
            {
                // The same grouping after a descending sort, so each group is shown by its most
                // recent entry.
                foreach (var Record in allEntries.OrderByDescending(i => i.Time).GroupBy(i => new { i.Host, i.Log, i.Source, i.EventId }).Select(Record => new { Record.Key, Record }))
                {
                    EventLogEntryViewModel vm = null;

                    foreach (EventLogEntryViewModel item in Record.Record)
                    {
                        vm = item;
                        break;
                    }

                    if (vm != null)
                    {
                        vm.Duplicates = new List<EventLogEntryViewModel>();
                        vm.Duplicates.AddRange(Record.Record);

                        list.Add(vm);
                    }
                }
            }
            
            // Entries ends up holding one entry per group. PageDetail is notified because the
            // visible count has changed.
            Entries.ReplaceRange(list);
            NotifyPropertyChanged(nameof(PageDetail));
        }

        /// <summary>
        /// Brings back every grouped entry, and also clears each entry's Duplicates.
        /// </summary>
        protected override void ShowDuplicates()
        {
            Entries.ReplaceRange(GetAllEntries());
            NotifyPropertyChanged(nameof(PageDetail));
        }

        /// <summary>
        /// Expands each group back into its members. For Entries [A with Duplicates A, B, C; D], it
        /// returns [A, B, C, D].
        /// </summary>
        private List<EventLogEntryViewModel> GetAllEntries()
        {
            // The copy of Entries is a snapshot, so the returned list does not depend on any later
            // change to Entries.
            List<EventLogEntryViewModel> list1 = new List<EventLogEntryViewModel>(Entries);
            List<EventLogEntryViewModel> list2 = new List<EventLogEntryViewModel>();

            foreach (EventLogEntryViewModel vm in list1)
            {
                if (vm.Duplicates != null)
                {
                    list2.AddRange(vm.Duplicates);
                }
                else
                {
                    list2.Add(vm);
                }

                // Clears each entry's grouping so that the flattened entries no longer carry a
                // Duplicates list, and a later HideDuplicates builds its groups afresh.
                vm.Duplicates = null;
            }

            return list2;
        }
    }
}
