/*
 * Shows a paged, filterable history of result entries for one parent object, combining server
 * reads with events pushed as they happen. After InitializationComplete, InitializeAsync
 * subscribes through MainViewModel.Instance and does a first read. Each page command builds
 * HistoryReaderParams from PageCollectionVM and the five show flags, awaits GetHistory, and hands
 * the TableReadResponse to ProcessResults and UpdateList, which fill ItemVMs and copy the paging
 * metadata back. Pushed events reach OnEventTriggered and are posted to AppendEvents, which
 * prepends rows only while page 1 is shown. IsWaitingForResult is the shared gate: reads set it,
 * ProcessResults or the catch blocks clear it, and most entry points return or throw while it is
 * set.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using XPlatformShared;
    using XPlatformShared.Data;
    using XPlatformShared.Protocols;

    public class HistoryViewModel : BaseCollectionViewModel<DataRowViewModel>, IFindViewModel, IComplete, IDataTable, ICopyOnlyMenuItem, ISingleLineRow
    {
        /// <summary>
        /// Each read of this property, and of the four page commands below, builds a new
        /// AsyncCommand around the matching async method, so bindings get a fresh command object
        /// every time they read it.
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                return new AsyncCommand(ClearHistory);
            }
        }

        /// <summary>
        /// Parent whose keys identify this history; it is passed to every MainViewModel call
        /// (subscribe, unsubscribe, clear, read) and is set to null on Dispose.
        /// </summary>
        private IKeyParameters ParentVM { get; set; }

        public ICommand FirstPageCommand
        {
            get
            {
                return new AsyncCommand(FirstPage);
            }
        }

        public ICommand PreviousPageCommand
        {
            get
            {
                return new AsyncCommand(PreviousPage);
            }
        }

        public ICommand NextPageCommand
        {
            get
            {
                return new AsyncCommand(NextPage);
            }
        }

        public ICommand LastPageCommand
        {
            get
            {
                return new AsyncCommand(LastPage);
            }
        }

        /// <summary>
        /// Column layout of the last read; ProcessResults replaces it on every response, and
        /// AppendEvents builds live rows against it, returning early while it is still null.
        /// </summary>
        public XPlatformShared.Data.DataTableEx DataTable { get; set; }
        public Action OnComplete { get; set; }

        public Action<SelectPosition, bool> SetFocus { get; set; } = null;

        public DateTime HistoryLogEntryVMLastSelectedAt { get; private set; }

        /// <summary>
        /// Level filters; all start true, are sent with every read, and AppendEvents also applies
        /// them to live rows.
        /// </summary>
        private bool showDebug = true;
        private bool showInfo = true;
        private bool showNotice = true;
        private bool showCritical = true;
        private bool showError = true;

        /// <summary>
        /// Id returned by SubscribeToHistoryEvent; 0 means no active subscription, which Disconnect
        /// relies on to skip unsubscribing.
        /// </summary>
        private uint subscriptionId = 0;

        /// <summary>
        /// Ten seconds expressed in ticks: 10 × 10,000,000 = 100,000,000.
        /// </summary>
        protected long SCROLL_DELAY = TimeSpan.FromSeconds(10).Ticks;

        private string findText;
        private bool matchCase;
        private bool useRegEx;

        /// <summary>
        /// Passed to Days and Entries reads as-is, including null; FirstPage sends true and
        /// PreviousPage sends false in its place.
        /// </summary>
        private bool? autoAdvance;

        /// <summary>
        /// Starts in Entries paging mode; no read happens here, it waits for
        /// InitializationComplete.
        /// </summary>
        public HistoryViewModel(IKeyParameters parentVM, bool displayKey, string objectKey)
        {
            this.ParentVM = parentVM;
            DisplayKey = displayKey;
            ObjectKey = objectKey;
            PageCollectionVM = new LogEntryPageCollectionViewModel(LogViewerPageTypes.Entries);
        }

       
        ~HistoryViewModel()
        {
        }

        public override void Dispose()
        {
            // The async method runs synchronously up to its first await, so UnSubscribe is already
            // called with the current ParentVM before the next line sets it to null.
            Disconnect().FireAndForget();

            this.ParentVM = null;
            base.Dispose();
        }

        /// <summary>
        /// This is used to intialized anything after properties are set.
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // Started without awaiting, so InitializationComplete returns before the subscription
            // and first read finish.
            this.InitializeAsync().FireAndForget();
        }

        public bool DisplayKey { get; private set; }

        public string ObjectKey { get; private set; }

        private DateTime? startDate;

        /// <summary>
        /// Returns at once if a read is already pending, so a repeated call does not subscribe
        /// twice while the first is in flight.
        /// </summary>
        private async Task InitializeAsync()
        {
            if (IsWaitingForResult)
            {
                return;
            }

            IsWaitingForResult = true;

            try
            {
                // Empties the list before subscribing so rows from an earlier session are not
                // mixed with the new read.
                Clear();
                // The returned id is kept for Disconnect; OnEventTriggered is the callback for
                // pushed events.
                subscriptionId = await MainViewModel.Instance.SubscribeToHistoryEvent(ParentVM, OnEventTriggered);
                // Must be cleared before RefreshAsync, which throws when IsWaitingForResult is
                // set; RefreshAsync then sets it again for its own read.
                IsWaitingForResult = false;
                await RefreshAsync();
            }

            finally
            {
                // Runs even if subscribing or reading fails, so the view is not left locked behind
                // a pending flag.
                IsWaitingForResult = false;
            }
        }

        /// <summary>
        /// Copies the id and zeroes the field before awaiting, so a second call made while
        /// UnSubscribe is pending sees 0 and does not unsubscribe the same id again.
        /// </summary>
        private async Task Disconnect()
        {
            if (subscriptionId > 0)
            {
                var suid = subscriptionId;
                subscriptionId = 0;
                await MainViewModel.Instance.UnSubscribe(ParentVM, suid);
            }

            Clear();
        }

        /// <summary>
        /// Clears the stored history through MainViewModel first and only then empties the local
        /// list; on failure the list is left as it was and the exception is shown to the user.
        /// </summary>
        public async Task ClearHistory()
        {
            try
            {
                await MainViewModel.Instance.ClearHistory(ParentVM);

                this.Clear();
            }

            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        /// <summary>
        /// Scans the event parameters for arrays of SResultModel; each array found is posted
        /// separately through MainViewModel's Context, so AppendEvents runs there rather than on
        /// the thread that raised the event.
        /// </summary>
        public void OnEventTriggered(ObjectInterfaceDefinition oid, Event e, object[] parameters)
        { 

            foreach (var parameter in parameters)
            {
                if (parameter is SResultModel[] rmArr)
                {
                    MainViewModel.Instance.Context.Post(x => AppendEvents(rmArr), null);
                }
            }
        }

        /// <summary>
        /// Prepends live rows, but only when a table and list exist and page 1 is shown; on any
        /// other page the events are dropped, and they appear only when a later read returns them.
        /// </summary>
        protected void AppendEvents(SResultModel[] srms)
        {
            if (this.ItemVMs == null)
            {
                return;
            }
            if (this.DataTable == null)
            {
                return;
            }

            if (PageCollectionVM.CurrentPage != 1)
            {
                return;
            }

            try
            {
                IEnumerable<SResultModel> rma = null;

                // Keeps at most one page of the batch, the last PageSize elements, then reverses
                // them so the batch's last element ends up first. Example: PageSize 50 and 60
                // events gives skipCount 10, so elements 10 to 59 are kept and element 59 comes
                // first.
                if (srms.Length > PageCollectionVM.PageSize)
                {
                    var skipCount = srms.Length - PageCollectionVM.PageSize;
                    rma = srms.Skip(skipCount).Take(srms.Length - skipCount).Reverse();
                }

                else
                {
                    rma = srms.Reverse();
                }

                var dvmArr = new List<DataRowViewModel>();

                foreach (var rm in rma)
                {
                    // Each level is checked against one of the show flags and skipped when that
                    // flag is false; levels not listed here are always kept.
                    var level = rm.ResultModel.State.ToLevel();

                    switch (level)
                    {
                        case Level.INFO:
                            if (showDebug == false)
                            {
                                continue;
                            }
                            break;
                        case Level.DEBUG:
                            if (showDebug == false)
                            {
                                continue;
                            }
                            break;
                        case Level.SUCCESS:
                        case Level.COMPLETE:
                            if (showInfo == false)
                            {
                                continue;
                            }
                            break;
                        case Level.WARNING:
                            if (showNotice == false)
                            {
                                continue;
                            }
                            break;
                        case Level.ERROR:
                        case Level.EXCEPTION:
                            if (showCritical == false)
                            {
                                continue;
                            }
                            break;
                        case Level.FATAL:
                            if (showError == false)
                            {
                                continue;
                            }
                            break;
                        default:
                            break;
                    }

                    var row = new DataRowEx(DataTable, rm.ToRow(DataTable));
                    // Live rows get position 0, while rows from a read are numbered from 1 in
                    // UpdateList.
                    var dvm = new DataRowViewModel(this, 0, DataTable.Columns, row);
                    dvmArr.Add(dvm);
                }

                // Inserted at index 0 as one block, keeping the reversed order within the batch
                // above the existing rows.
                ItemVMs.InsertRange(0, dvmArr);

                // Lets the list grow to 20% past a page before trimming. Example: PageSize 50
                // gives max 60; with 75 rows, removeCount is 15 and RemoveRange(50, 15) removes
                // indices 50 to 64, leaving 60 rows.
                var max = (int)((double)PageCollectionVM.PageSize * 1.2);

                if (ItemVMs.Count > max)
                {
                    var removeCount = ItemVMs.Count - max;
                    ItemVMs.RemoveRange(PageCollectionVM.PageSize, removeCount);
                }
            }

            catch (Exception ex)
            {
                // Failures are only logged, so a bad event does not break the subscription
                // callback.
                Logger.Instance.Log(ex);
            }
        }

        #region Publics

        /// <summary>
        /// Each Show setter ignores changes while a read is pending, so the flag cannot differ from
        /// the one the pending read was sent with. A real change notifies and starts a fresh read
        /// without awaiting it.
        /// </summary>
        public bool ShowDebug
        {
            get
            {
                return this.showDebug;
            }
            set
            {
                if (IsWaitingForResult == true)
                {
                    return;
                }

                if (this.showDebug != value)
                {
                    this.showDebug = value;
                    OnPropertyChanged(nameof(ShowDebug));
                    ApplyFiltersAsync().FireAndForget();
                }
            }
        }

        public bool ShowInfo
        {
            get
            {
                return this.showInfo;
            }
            set
            {
                if (IsWaitingForResult == true)
                {
                    return;
                }

                if (this.showInfo != value)
                {
                    this.showInfo = value;
                    OnPropertyChanged(nameof(ShowInfo));
                    ApplyFiltersAsync().FireAndForget();
                }
            }
        }

        public bool ShowNotice
        {
            get
            {
                return this.showNotice;
            }
            set
            {
                if (IsWaitingForResult == true)
                {
                    return;
                }

                if (this.showNotice != value)
                {
                    this.showNotice = value;
                    OnPropertyChanged(nameof(ShowNotice));
                    ApplyFiltersAsync().FireAndForget();
                }
            }
        }

        public bool ShowCritical
        {
            get
            {
                return this.showCritical;
            }
            set
            {
                if (IsWaitingForResult == true)
                {
                    return;
                }

                if (this.showCritical != value)
                {
                    this.showCritical = value;
                    OnPropertyChanged(nameof(ShowCritical));
                    ApplyFiltersAsync().FireAndForget();
                }
            }
        }

        public bool ShowError
        {
            get
            {
                return this.showError;
            }
            set
            {
                if (IsWaitingForResult == true)
                {
                    return;
                }

                if (this.showError != value)
                {
                    this.showError = value;
                    OnPropertyChanged(nameof(ShowError));
                    ApplyFiltersAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Returns without reading while a read is pending; otherwise it empties the list and
        /// re-reads the current page, because the flags are applied through the read parameters.
        /// </summary>
        private async Task ApplyFiltersAsync()
        {
            if (IsWaitingForResult)
            {
                return;
            }

            this.Clear();
            await RefreshAsync();
        }

        #endregion

        #region IFindViewModel

        public string FindText
        {
            get
            {
                return findText;
            }
            set
            {
                if (findText != value)
                {
                    findText = value;
                    OnPropertyChanged(nameof(FindText));
                }
            }
        }

        public bool MatchCase
        {
            get
            {
                return matchCase;
            }
            set
            {
                if (matchCase != value)
                {
                    matchCase = value;
                    OnPropertyChanged(nameof(MatchCase));
                }
            }
        }

        public bool UseRegEx
        {
            get
            {
                return useRegEx;
            }
            set
            {
                if (useRegEx != value)
                {
                    useRegEx = value;
                    OnPropertyChanged(nameof(UseRegEx));
                }
            }
        }

        /// <summary>
        /// Searches forward from the item after the selection and wraps around. Example: 5 items
        /// with index 2 selected checks 3 and 4, then 0, 1 and 2. The wrap pass runs only when
        /// selectedIndex is above 0. An empty FindText clears the selection and returns null.
        /// </summary>
        public IBaseViewModel Find(object selectedItem, IList items)
        {
            ClearSelectedItems();

            if (string.IsNullOrEmpty(findText))
            {
                return null;
            }

            int selectedIndex = GetSelectedIndex(selectedItem, items);

            // Builds the matcher once from the current FindText, MatchCase and UseRegEx, so
            // changing them mid-search has no effect on this call.
            IFilterService<TextLogEntry> filterModel = this.CreateFilterModel();

            int i = 0;
            foreach (DataRowViewModel vm in items)
            {
                if (i > selectedIndex)
                {
                    // Only each row's Message is matched; other columns are not searched.
                    TextLogEntry log = new TextLogEntry(vm.Message);

                    if (filterModel.IsMatch(log))
                    {
                        SelectItem(vm);
                        return vm;
                    }
                }
                i++;
            }

            if (selectedIndex > 0)
            {
                i = 0;
                foreach (DataRowViewModel vm in items)
                {
                    if (i <= selectedIndex)
                    {
                        TextLogEntry log = new TextLogEntry(vm.Message);

                        if (filterModel.IsMatch(log))
                        {
                            SelectItem(vm);
                            return vm;
                        }
                    }
                    i++;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches backward from the item before the selection, then wraps from the last item down
        /// to the selected index, the selected item included. Example: 5 items with index 2
        /// selected checks 1 and 0, then 4, 3 and 2.
        /// </summary>
        public IBaseViewModel FindPrevious(object selectedItem, IList items)
        {
            ClearSelectedItems();

            if (string.IsNullOrEmpty(findText))
            {
                return null;
            }

            var selectedIndex = GetSelectedIndex(selectedItem, items);

            IFilterService<TextLogEntry> filterModel = this.CreateFilterModel();

            for (int i = selectedIndex - 1; i >= 0; i--)
            {
                DataRowViewModel vm = (DataRowViewModel)items[i];
                TextLogEntry log = new TextLogEntry(vm.Message);

                if (filterModel.IsMatch(log))
                {
                    SelectItem(vm);
                    return vm;
                }
            }

            // The wrap pass is skipped when the selection is already the last item, since the
            // first loop has then covered every row.
            if (selectedIndex < items.Count - 1)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (i >= selectedIndex)
                    {
                        DataRowViewModel vm = (DataRowViewModel)items[i];
                        TextLogEntry log = new TextLogEntry(vm.Message);

                        if (filterModel.IsMatch(log))
                        {
                            SelectItem(vm);
                            return vm;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Selects every row whose message matches and returns the first selected row in list
        /// order, or null when none match or FindText is empty.
        /// </summary>
        public IBaseViewModel FindAll(IList items)
        {
            ClearSelectedItems();

            if (string.IsNullOrEmpty(findText))
            {
                return null;
            }

            DataRowViewModel firstSelectedVM = null;
            IFilterService<TextLogEntry> filterModel = this.CreateFilterModel();

            foreach (DataRowViewModel vm in items)
            {
                TextLogEntry log = new TextLogEntry(vm.Message);

                if (filterModel.IsMatch(log))
                {
                    SelectItem(vm);
                }

                // Checked after SelectItem, so the first match becomes the returned row.
                if (vm.IsSelected && firstSelectedVM == null)
                {
                    firstSelectedVM = vm;
                }
            }

            return firstSelectedVM;
        }

        private IFilterService<TextLogEntry> CreateFilterModel()
        {
            return FilterFactory.CreateTextLogService(findText, matchCase, useRegEx);
        }

        #endregion

        #region ILogEntryPageCollectionViewModel


        /// <summary>
        /// Allowed page sizes for the current page type, as reported by
        /// LogViewerPageTypesExtensions.
        /// </summary>
        public int[] AvailableXPerPage
        {
            get
            {
                return LogViewerPageTypesExtensions.AvailableValues(this.LogViewerPageType);
            }
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool SyncFromState
        {
            get
            {
                return false;
            }
        }

        public LogEntryPageCollectionViewModel PageCollectionVM { get; set; }

        /// <summary>
        /// Read from PageCollectionVM, so it is Entries unless PageCollectionVM is replaced.
        /// </summary>
        public LogViewerPageTypes LogViewerPageType
        {
            get
            {
                return PageCollectionVM.PageType;
            }
        }

        /// <summary>
        /// The Enable* values come from PageCollectionVM; UpdateList raises change notifications
        /// for all four after each read, because setting PageCollectionVM fields does not notify
        /// through this class.
        /// </summary>
        public bool EnableFirstPage
        {
            get
            {
                return PageCollectionVM.EnableFirstPage;
            }
        }

        public bool EnablePreviousPage
        {
            get
            {
                return PageCollectionVM.EnablePreviousPage;
            }
        }

        public bool EnableNextPage
        {
            get
            {
                return PageCollectionVM.EnableNextPage;
            }
        }

        public bool EnableLastPage
        {
            get
            {
                return PageCollectionVM.EnableLastPage;
            }
        }

        /// <summary>
        /// Changing the page size starts a fresh read of the current page without awaiting it.
        /// </summary>
        public int XPerPage
        {
            get
            {
                return PageCollectionVM.PageSize;
            }

            set
            {
                if (PageCollectionVM.PageSize != value)
                {
                    PageCollectionVM.PageSize = value;
                    NotifyPropertyChanged(nameof(XPerPage));

                    RefreshAsync().FireAndForget();
                }
            }
        }

        #endregion

        /// <summary>
        /// Reads one page of history for ParentVM through MainViewModel using the given paging and
        /// filter parameters.
        /// </summary>
        private Task<TableReadResponse> ReadLogEntries(HistoryReaderParams readerParams)
        {
            return MainViewModel.Instance.GetHistory(this.ParentVM, readerParams);
        }

        /// <summary>
        /// Remembered across the await of a read and passed to SetFocus in UpdateList, so the view
        /// knows whether to focus the top or the bottom of the new page.
        /// </summary>
        SelectPosition selectPosition = SelectPosition.Top;

        /// <summary>
        /// Re-reads the current page. Unlike the page commands it throws instead of returning when
        /// a read is pending, so InitializeAsync clears the flag before calling it.
        /// </summary>
        private async Task RefreshAsync()
        {
            if (IsWaitingForResult)
            {
                throw new Exception(Resources.LOG_REPOSITORY_READ_PENDING_ERROR);
            }

            try
            {
                HistoryReaderParams readerParams = null;
                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        readerParams = new HistoryReaderParams(LogReaderStates.READ, LogViewerPageType, PageCollectionVM.CurrentPage, PageCollectionVM.PageSize, this.autoAdvance,
                            this.showDebug, this.showInfo, this.showNotice, this.showCritical, this.showError, null);
                        break;
                    case LogViewerPageTypes.Entries:
                        // Reuses the current page's latest position only while it lies in 1 to
                        // TotalEntryCount. Example: latest 120 with 100 entries in total falls
                        // back to 1, so a shrunken history restarts at the first page.
                        var pos = PageCollectionVM.PageLatestPosition > 0 && PageCollectionVM.PageLatestPosition <= PageCollectionVM.TotalEntryCount ? PageCollectionVM.PageLatestPosition : 1;
                        readerParams = new HistoryReaderParams(LogReaderStates.READ, LogViewerPageType, pos, PageCollectionVM.PageSize, this.autoAdvance,
                            this.showDebug, this.showInfo, this.showNotice, this.showCritical, this.showError, null);
                        break;
                    // Any other page type reads nothing and leaves IsWaitingForResult unchanged.
                    default:
                        return;
                }


                // Set only after the parameters are built, so early returns never leave the flag
                // set; ProcessResults clears it for READ_COMPLETE and ERROR.
                IsWaitingForResult = true;
                var result = await ReadLogEntries(readerParams);
                await ProcessResults(result);
            }

            catch (Exception)
            {
                // On failure the flag is cleared before rethrowing so the view does not stay
                // locked.
                this.IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// Always reads from position or page 1 with autoAdvance true and focuses the top row; this
        /// is the only read that passes startDate.
        /// </summary>
        public async Task FirstPage()
        {
            try
            {
                if (this.IsWaitingForResult == true)
                {
                    return;
                }

                selectPosition = SelectPosition.Top;

                IsWaitingForResult = true;
                var readerParams = new HistoryReaderParams(LogReaderStates.READ, LogViewerPageType, 1, PageCollectionVM.PageSize, true,
                    this.showDebug, this.showInfo, this.showNotice, this.showCritical, this.showError, null, this.startDate);
                var result = await ReadLogEntries(readerParams);
                await ProcessResults(result);
            }

            catch (Exception)
            {
                this.IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// Parameterless overload for PreviousPageCommand; it focuses the top of the new page.
        /// </summary>
        public async Task PreviousPage()
        {
            await PreviousPage(SelectPosition.Top);
        }


        public async Task PreviousPage(SelectPosition selectPosition)
        {
            try
            {
                if (this.IsWaitingForResult == true)
                {
                    return;
                }

                this.selectPosition = selectPosition;

                HistoryReaderParams readerParams = null;

                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        // Nothing to do on the first page in Days mode.
                        if (PageCollectionVM.CurrentPage == 1)
                        {
                            return;
                        }

                        readerParams = new HistoryReaderParams(LogReaderStates.READ, LogViewerPageType, PageCollectionVM.CurrentPage - 1, PageCollectionVM.PageSize, false,
                        this.showDebug, this.showInfo, this.showNotice, this.showCritical, this.showError, null, null);
                        break;
                    case LogViewerPageTypes.Entries:

                        if (PageCollectionVM.PageLatestPosition == 1)
                        {
                            return;
                        }


                        // Steps back one page size from this page's latest position, clamped to 1.
                        // Example: latest 101 with page size 50 reads from 51; latest 30 gives
                        // -20, so it reads from 1.
                        int pos = PageCollectionVM.PageLatestPosition - PageCollectionVM.PageSize;
                        if (pos < 1)
                        {
                            pos = 1;
                        }
                        readerParams = new HistoryReaderParams(LogReaderStates.READ, LogViewerPageType, pos, PageCollectionVM.PageSize, false,
                        this.showDebug, this.showInfo, this.showNotice, this.showCritical, this.showError, null);
                        break;
                    default:
                        return;
                }

                IsWaitingForResult = true;
                var result = await ReadLogEntries(readerParams);
                await ProcessResults(result);
            }

            catch (Exception)
            {
                this.IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// Parameterless overload for NextPageCommand; it focuses the top of the new page.
        /// </summary>
        public async Task NextPage()
        {
            await NextPage(SelectPosition.Top);
        }


        public async Task NextPage(SelectPosition selectPosition)
        {
            try
            {
                if (this.IsWaitingForResult == true)
                {
                    return;
                }


                this.selectPosition = selectPosition;

                HistoryReaderParams readerParams = null;

                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        // Days paging needs a latest date with non-zero ticks from an earlier
                        // read; without one there is no page to step from.
                        if (PageCollectionVM.PageLatestDT == null)
                        {
                            return;
                        }
                        else if (PageCollectionVM.PageLatestDT.Value.Ticks == 0L)
                        {
                            return;
                        }

                        // Stops on the last page.
                        if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages)
                        {
                            return;
                        }

                        readerParams = new HistoryReaderParams(LogReaderStates.READ, LogViewerPageType, PageCollectionVM.CurrentPage + 1, PageCollectionVM.PageSize, autoAdvance,
                            this.showDebug, this.showInfo, this.showNotice, this.showCritical, this.showError, null, null);
                        break;
                    case LogViewerPageTypes.Entries:
                        // A latest position of 0 means no page has been read yet.
                        if (PageCollectionVM.PageLatestPosition == 0)
                        {
                            return;
                        }

                        // Stops when this page already ends at the last entry.
                        if (PageCollectionVM.PageOldestPosition == PageCollectionVM.TotalEntryCount)
                        {
                            return;
                        }

                        // The next page starts just after this page's oldest position. Example: a
                        // page covering 1 to 50 makes the next read start at 51.
                        readerParams = new HistoryReaderParams(LogReaderStates.READ, LogViewerPageType, PageCollectionVM.PageOldestPosition + 1, PageCollectionVM.PageSize, autoAdvance,
                            this.showDebug, this.showInfo, this.showNotice, this.showCritical, this.showError, null);
                        break;
                    default:
                        return;
                }

                IsWaitingForResult = true;
                var result = await ReadLogEntries(readerParams);
                await ProcessResults(result);
            }

            catch (Exception)
            {
                this.IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// Jumps to the final page and focuses its bottom row, with the same guards as NextPage.
        /// </summary>
        public async Task LastPage()
        {
            try
            {
                if (this.IsWaitingForResult == true)
                {
                    return;
                }

                selectPosition = SelectPosition.Bottom;

                HistoryReaderParams readerParams = null;

                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        if (PageCollectionVM.PageLatestDT == null)
                        {
                            return;
                        }
                        else if (PageCollectionVM.PageLatestDT.Value.Ticks == 0L)
                        {
                            return;
                        }

                        if (PageCollectionVM.TotalPages == PageCollectionVM.CurrentPage)
                        {
                            return;
                        }

                        // Requests the page number equal to TotalPages, as reported by the last
                        // response.
                        readerParams = new HistoryReaderParams(LogReaderStates.READ, LogViewerPageType, PageCollectionVM.TotalPages, PageCollectionVM.PageSize, autoAdvance,
                        this.showDebug, this.showInfo, this.showNotice, this.showCritical, this.showError, null);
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

                        // Starts one page size before the end so the page ends on the last entry.
                        // Example: 230 entries with page size 50 reads from 181, covering 181 to
                        // 230; fewer entries than a page clamps to 1.
                        int pos = PageCollectionVM.TotalEntryCount - PageCollectionVM.PageSize + 1;
                        if (pos < 1)
                        {
                            pos = 1;
                        }
                        readerParams = new HistoryReaderParams(LogReaderStates.READ, LogViewerPageType, pos, PageCollectionVM.PageSize, autoAdvance,
                        this.showDebug, this.showInfo, this.showNotice, this.showCritical, this.showError, null);
                        break;
                    default:
                        return;
                }

                IsWaitingForResult = true;
                var result = await ReadLogEntries(readerParams);
                await ProcessResults(result);
            }

            catch (Exception)
            {
                this.IsWaitingForResult = false;
                throw;
            }
        }

        /// <summary>
        /// A null result returns without touching the table or the flag.
        /// </summary>
        protected async Task ProcessResults(TableReadResponse result)
        {
            if (result == null)
            {
                return;
            }

            // Stored before the state switch, so the table is replaced for every non-null
            // response, including states that are not handled below.
            this.DataTable = result.DataTable;

            switch (result.State)
            {
                // READ_STATUS fills the list but leaves IsWaitingForResult set; only READ_COMPLETE
                // and ERROR clear it.
                case LogReaderStates.READ_STATUS:
                    await UpdateList(result);
                    break;

                case LogReaderStates.READ_COMPLETE:
                    await UpdateList(result);
                    this.IsWaitingForResult = false;
                    break;

                // An error response still applies whatever rows and positions it carries before
                // the exception is shown.
                case LogReaderStates.ERROR:
                    await UpdateList(result);
                    this.IsWaitingForResult = false;

                    if (result.Exception != null)
                    {
                        Commands.DisplayException(result.Exception);
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies one response: optionally empties the list, appends its rows, copies its paging
        /// data into PageCollectionVM, then notifies the view. Exceptions are logged and not
        /// rethrown, so ProcessResults still clears the pending flag.
        /// </summary>
        protected async Task UpdateList(TableReadResponse result)
        {
            try
            {
                if (result.Clear)
                {
                    this.ItemVMs.Clear();
                }

                if (result.DataTable != null)
                {
                    var entries = new List<DataRowViewModel>();

                    // Row view models are built on a worker thread; the list is changed only after
                    // the await, back on the caller's context.
                    await Task.Run(() =>
                    {
                        // Rows are numbered from 1 within each response, in table order.
                        uint position = 0;

                        foreach (var row in result.DataTable.Rows)
                        {
                            entries.Add(new DataRowViewModel(this, ++position, result.DataTable.Columns, row));
                        }
                    });


                    this.ItemVMs.AddRange(entries);
                }

                // Copied from every response; the page commands use these values to build the next
                // read.
                PageCollectionVM.PageLatestPosition = result.LatestPosition;
                PageCollectionVM.PageOldestPosition = result.OldestPosition;
                PageCollectionVM.TotalEntryCount = result.TotalEntryCount;
                PageCollectionVM.CurrentPage = result.CurrentPage;
                PageCollectionVM.PageLatestDT = result.PageLatestDT;
                PageCollectionVM.PageOldestDT = result.PageOldestDT;

                // A TotalPages of 0 keeps the earlier count instead of overwriting it.
                if (result.TotalPages > 0)
                {
                    PageCollectionVM.TotalPages = result.TotalPages;
                }

                PageCollectionVM.FilteredCount = result.FilteredCount;


                NotifyPropertyChanged(nameof(EnableFirstPage));
                NotifyPropertyChanged(nameof(EnablePreviousPage));
                NotifyPropertyChanged(nameof(EnableNextPage));
                NotifyPropertyChanged(nameof(EnableLastPage));

                this.OnComplete?.Invoke();
                // Passes the remembered top or bottom position and whether the list was emptied,
                // so the view can decide how to restore focus.
                this.SetFocus?.Invoke(this.selectPosition, result.Clear);
            }

            catch (Exception ex)
            {
                Logger.Instance.Log(ex);
            }
        }
    }
}
