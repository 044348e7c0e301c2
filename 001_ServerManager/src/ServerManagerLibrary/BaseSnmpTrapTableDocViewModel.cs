/*
 * Drives a paged table of SNMP trap log rows. Each navigation method builds an
 * SnmpTrapReaderParams for the current paging mode, either by day page or by entry position, and
 * sets IsWaitingForResult. It then passes the params to the subclass's ReadLogEntries and the
 * response to ProcessResults. IsWaitingForResult is the shared guard: navigation methods return
 * early and RefreshAsync throws while it is set. Duplicate hiding groups loaded rows by TrapOid
 * and Oid, shows one row per group, and adds a count column at index 0 that ShowDuplicates removes
 * again.
 */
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
    public abstract class BaseSnmpTrapTableDocViewModel : BaseTablePageCollectionDocViewModel<
        SnmpTrapViewerOptionsViewModel, ILogDataRowViewModel>, IFilterViewModel, IFlagViewModel
    {
        /// <summary>
        /// Fetched by FirstPage on its first call and reused afterwards; no other member here reads
        /// or writes it.
        /// </summary>
        SnmpTrapServerModel snmpTrapServerModel;

        public ICommand RefreshCommand
        {
            // A new AsyncCommand wrapping RefreshAsync is built on every read of the property.
            get { return new AsyncCommand(RefreshAsync); }
        }

        bool showSuccess = true;
        public bool ShowSuccess
        {
            get
            {
                return showSuccess;
            }

            set
            {
                // Reloads only on a real change. The task goes to FireAndForget rather than being
                // awaited, so the setter returns before the read finishes; ShowNotice and
                // ShowFailure follow the same pattern.
                if (showSuccess != value)
                {
                    showSuccess = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        bool showNotice = true;
        public bool ShowNotice
        {
            get
            {
                return showNotice;
            }

            set
            {
                if (showNotice != value)
                {
                    showNotice = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        bool showFailure = true;
        public bool ShowFailure
        {
            get
            {
                return showFailure;
            }

            set
            {
                if (showFailure != value)
                {
                    showFailure = value;
                    RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Any non-null Filter counts as applied, whatever it contains.
        /// </summary>
        public override bool IsFilterApplied => Filter != null;

        protected BaseSnmpTrapTableDocViewModel(SnmpTrapViewerOptionsViewModel optionsVM) : base(optionsVM)
        {
            IsMessagePreviewSupported = false;
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.SnmpTrap);
            // A null FilterId becomes 0.
            filterId = (uint)(optionsVM.FilterId ?? 0);
            // The value is discarded, so only what the SelectedItem getter does when read matters
            // here.
            _ = SelectFilterVM.SelectedItem;
        }

        public override async Task RefreshAsync()
        {
            // Unlike the navigation methods, a refresh during a pending read throws instead of
            // returning; because the method is async, the exception ends up in the returned task,
            // including for the property setters.
            if (IsWaitingForResult)
            {
                throw new Exception(Resources.LOG_REPOSITORY_READ_PENDING_ERROR);
            }

            SnmpTrapReaderParams readerParams;
            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    readerParams = new SnmpTrapReaderParams(LogReaderStates.Timeout, LogViewerPageType,
                        PageCollectionVM.CurrentPage, PageCollectionVM.PageSize, autoAdvance, Filter);
                    break;
                case LogViewerPageTypes.Entries:
                    // Keeps the page's latest position if it still lies within 1..TotalEntryCount,
                    // otherwise restarts at 1; e.g. latest 51 with a total that has dropped to 40
                    // reloads from position 1.
                    var position = PageCollectionVM.PageLatestPosition > 0 &&
                        PageCollectionVM.PageLatestPosition <= PageCollectionVM.TotalEntryCount
                        ? PageCollectionVM.PageLatestPosition : 1;
                    readerParams = new SnmpTrapReaderParams(LogReaderStates.Timeout, LogViewerPageType,
                        position, PageCollectionVM.PageSize, autoAdvance, Filter);
                    break;
                default:
                    return;
            }

            // Set just before the read, so any navigation call made while it is pending returns
            // early.
            IsWaitingForResult = true;
            var response = await ReadLogEntries(readerParams);
            await ProcessResults(response);
        }

        public override async Task FirstPage()
        {
            if (IsWaitingForResult) return;

            if (snmpTrapServerModel == null)
            {
                snmpTrapServerModel = await MainViewModel.Instance.GetSnmpTrapServerModel();
            }

            selectPosition = SelectPosition.Top;
            // Always starts at page or position 1 with auto-advance on, and is the only request
            // here that passes OptionsVM.Date.
            var readerParams = new SnmpTrapReaderParams(LogReaderStates.Timeout, LogViewerPageType,
                1, PageCollectionVM.PageSize, true, Filter, OptionsVM.Date);
            IsWaitingForResult = true;
            var response = await ReadLogEntries(readerParams);
            await ProcessResults(response);
        }

        public override async Task PreviousPage()
        {
            await PreviousPage(SelectPosition.Top);
        }

        public override async Task PreviousPage(SelectPosition selectPosition)
        {
            if (IsWaitingForResult) return;

            this.selectPosition = selectPosition;
            SnmpTrapReaderParams readerParams;
            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    if (PageCollectionVM.CurrentPage == 1) return;

                    readerParams = new SnmpTrapReaderParams(LogReaderStates.Timeout, LogViewerPageType,
                        PageCollectionVM.CurrentPage - 1, PageCollectionVM.PageSize, false, Filter);
                    break;
                case LogViewerPageTypes.Entries:
                    if (PageCollectionVM.PageLatestPosition == 1) return;

                    // Steps back one page size from the latest position, clamped at 1: latest 101
                    // with size 50 gives 51, while latest 31 gives -19 and so 1. Backward reads
                    // pass false for auto-advance, where forward reads pass autoAdvance.
                    var pos = PageCollectionVM.PageLatestPosition - PageCollectionVM.PageSize;
                    if (pos < 1) pos = 1;

                    readerParams = new SnmpTrapReaderParams(LogReaderStates.Timeout, LogViewerPageType,
                        pos, PageCollectionVM.PageSize, false, Filter);
                    break;
                default:
                    return;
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
            SnmpTrapReaderParams readerParams;
            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    // A null or zero-tick latest date means no page is loaded, so there is nothing
                    // to advance from; the last page also stops here.
                    if (PageCollectionVM.PageLatestDT == null ||
                        PageCollectionVM.PageLatestDT.Value.Ticks == 0) return;
                    if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages) return;

                    readerParams = new SnmpTrapReaderParams(LogReaderStates.Timeout, LogViewerPageType,
                        PageCollectionVM.CurrentPage + 1, PageCollectionVM.PageSize, autoAdvance, Filter);
                    break;
                case LogViewerPageTypes.Entries:
                    // Position 0 means no page is loaded.
                    if (PageCollectionVM.PageLatestPosition == 0) return;
                    // Entries mode stops once the page's oldest position reaches the total count.
                    if (PageCollectionVM.PageOldestPosition >= PageCollectionVM.TotalEntryCount) return;

                    // The next page starts just past this page's oldest entry: oldest 50 reads
                    // from 51.
                    readerParams = new SnmpTrapReaderParams(LogReaderStates.Timeout, LogViewerPageType,
                        PageCollectionVM.PageOldestPosition + 1, PageCollectionVM.PageSize, autoAdvance, Filter);
                    break;
                default:
                    return;
            }

            IsWaitingForResult = true;
            var response = await ReadLogEntries(readerParams);
            await ProcessResults(response);
        }

        public override async Task LastPage()
        {
            if (IsWaitingForResult) return;

            selectPosition = SelectPosition.Bottom;
            SnmpTrapReaderParams readerParams;
            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    if (PageCollectionVM.PageLatestDT == null ||
                        PageCollectionVM.PageLatestDT.Value.Ticks == 0) return;
                    if (PageCollectionVM.TotalPages == PageCollectionVM.CurrentPage) return;

                    readerParams = new SnmpTrapReaderParams(LogReaderStates.Timeout, LogViewerPageType,
                           PageCollectionVM.TotalPages, PageCollectionVM.PageSize, autoAdvance, Filter);
                    break;
                case LogViewerPageTypes.Entries:
                    if (PageCollectionVM.PageLatestPosition == 0) return;
                    if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount) return;

                    // Starts one page size before the end: total 120 with size 50 gives 71, so a
                    // page of 50 from 71 reaches 120; total 30 gives -19, clamped to 1.
                    var pos = PageCollectionVM.TotalEntryCount - PageCollectionVM.PageSize + 1;
                    if (pos < 1) pos = 1;

                    readerParams = new SnmpTrapReaderParams(LogReaderStates.Timeout, LogViewerPageType,
                        pos, PageCollectionVM.PageSize, autoAdvance, Filter);
                    break;
                default:
                    return;
            }

            IsWaitingForResult = true;
            var response = await ReadLogEntries(readerParams);
            await ProcessResults(response);
        }

        protected override void HideDuplicates(ListSortDirection sortDirection)
        {
            // Flattens existing groups back into single rows first, without clearing counts, so
            // regrouping covers every loaded entry rather than only group leaders.
            HideDuplicates(GetAllEntries(false), sortDirection);
        }

        public override void HideDuplicates(List<ILogDataRowViewModel> allEntries)
        {
            HideDuplicates(allEntries, ListSortDirection.Descending);
        }

        private void HideDuplicates(IList<ILogDataRowViewModel> allEntries, ListSortDirection sortDirection)
        {
            // Find all duplicates and the number of them and remove them from the data set
            var newEntries = new List<ILogDataRowViewModel>();
            // Sorting by Time before GroupBy decides the visible row: GroupBy keeps source order
            // within each group, so the first element is the earliest when ascending and the
            // newest when descending. Example: three traps with the same TrapOid and Oid at 10:00,
            // 10:05 and 10:07, descending, show the 10:07 row holding all three.
            if (sortDirection == ListSortDirection.Ascending)
            {
                var group = allEntries.OrderBy(i => i.Time).GroupBy(i => new { i.TrapOid, i.Oid }).Select(
                    Record => new { EntryKey = Record.Key, Record });
                foreach (var item in group)
                {
                    ILogDataRowViewModel displayItem = null;
                    foreach (var entry in item.Record)
                    {
                        displayItem = entry;
                        break; // always get the first one
                    }
                    if (displayItem != null)
                    {
                        displayItem.Duplicates = new List<ILogDataRowViewModel>();
                        // The group includes the displayed row itself, so a group of one still
                        // gets a one-item list.
                        displayItem.Duplicates.AddRange(item.Record);
                        newEntries.Add(displayItem);
                    }
                }
            }
            else if (sortDirection == ListSortDirection.Descending)
            {
                var group = allEntries.OrderByDescending(i => i.Time).GroupBy(i => new { i.TrapOid, i.Oid }).Select(
                    Record => new { EntryKey = Record.Key, Record });
                foreach (var item in group)
                {
                    ILogDataRowViewModel displayItem = null;
                    foreach (var entry in item.Record)
                    {
                        displayItem = entry;
                        break; // always get the first one
                    }
                    if (displayItem != null)
                    {
                        displayItem.Duplicates = new List<ILogDataRowViewModel>();
                        displayItem.Duplicates.AddRange(item.Record);
                        newEntries.Add(displayItem);
                    }
                }
            }

            foreach (ILogDataRowViewModel entry in newEntries) entry.InsertDuplicateCount();
            // Column 0 added here is the one ShowDuplicates removes, so it holds the duplicate
            // count only between a hide and the next show.
            DataTable.InsertColumn(0, Resources.DUPLICATES, DataTableDataTypes.Int);

            OnComplete();
            // Replaces the whole visible list with one row per group; grouped-away rows stay
            // reachable only through each leader's Duplicates.
            ItemVMs.ReplaceRange(newEntries);
            NotifyPropertyChanged("PageDetail");
        }

        protected override void ShowDuplicates()
        {
            // Expands every group and clears the counts before the rows are put back.
            var newEntries = GetAllEntries(true);
            ItemVMs.Clear();
            // Removes the count column inserted by HideDuplicates.
            DataTable.RemoveColumn(0);

            OnComplete();
            ItemVMs.ReplaceRange(newEntries);
            NotifyPropertyChanged("PageDetail");
        }

        private List<ILogDataRowViewModel> GetAllEntries(bool ClearDuplicateCount)
        {
            // Snapshot of ItemVMs, so the loop runs over a fixed copy while entries are changed.
            var existingEntries = new List<ILogDataRowViewModel>(ItemVMs);
            var newEntries = new List<ILogDataRowViewModel>();
            // Add the duplicates back in
            foreach (ILogDataRowViewModel entry in existingEntries)
            {
                if (ClearDuplicateCount)
                {
                    entry.ClearDuplicateCount();
                }
                // A leader's Duplicates already contains the leader, so it is added through that
                // list and not again on its own; rows without a group are added as they are.
                if (entry.Duplicates != null)
                {
                    newEntries.AddRange(entry.Duplicates);
                }
                else
                {
                    newEntries.Add(entry);
                }

                // Cleared so a later HideDuplicates starts every row without a group and nothing
                // is expanded twice.
                entry.Duplicates = null;
            }

            return newEntries;
        }

        /// <summary>
        /// Each subclass performs the actual read for the given params; every caller here passes
        /// its result straight to ProcessResults.
        /// </summary>
        protected abstract Task<TableReadResponse> ReadLogEntries(SnmpTrapReaderParams readerParams);
    }
}
