/*
 * Base view model for a paged table document. Subclasses supply page navigation and refresh; this
 * class turns read responses into row view models, keeps the page collection's positions and
 * counts in step, and builds the status text. Responses enter through ProcessResults, which stores
 * the table, rebuilds the item list in UpdateList, and on completion runs UpdatePageDetail, which
 * may move on to the next page when a page comes back empty. Changing page size, filter or goto
 * date starts a refresh or a jump to the first page without awaiting it. Progress messages reach a
 * verbose tool view that the constructor inserts at the front of the tool list.
 */
using I18N;
using ZalroTro;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Data;
using I18NResources = I18N.Resources;

namespace ServerManagerLibrary
{
    public abstract partial class BaseTablePageCollectionDocViewModel<OVM, IVM> : BaseTableDocViewModel<IVM>, IBaseLogEntryPageCollectionDetailViewModel, INotifyPropertyChanged, ICompleteEx, IComplete, IDataTable, ISaveAs, IFilterSelectedDataRow
        where OVM : BaseLogViewerOptionsViewModel
        where IVM : IDataRowViewModel
    {
        /// <summary>
        /// Navigation is left to subclasses. The commands, GotoDateValue and Advance call these
        /// methods, and several callers start them with FireAndForget instead of awaiting them.
        /// </summary>
        public abstract Task FirstPage();

        public abstract Task PreviousPage();

        public abstract Task PreviousPage(SelectPosition direction);

        public abstract Task NextPage();

        public abstract Task NextPage(SelectPosition direction);

        public abstract Task LastPage();

        public abstract Task RefreshAsync();

        /// <summary>
        /// Chooses between the filtered and unfiltered wording of the empty-page and auto-advance
        /// messages in UpdatePageDetail and Advance.
        /// </summary>
        public abstract bool IsFilterApplied { get; }

        public HostModel HostModel { get; set; }

        public LogEntryPageCollectionViewModel PageCollectionVM { get; set; }

        /// <summary>
        /// The auto-advance flags are set to true only when the options enable them. Otherwise they
        /// stay null, which makes Advance ask the user the first time an empty page is hit.
        /// </summary>
        protected BaseTablePageCollectionDocViewModel(OVM optionsVM)
        {
            OptionsVM = optionsVM;
            this.PageCollectionVM = new LogEntryPageCollectionViewModel(optionsVM.PageType);

            if (optionsVM.AutoAdvance)
                autoAdvance = true;

            if (optionsVM.AutoAdvanceKeyboard)
                autoAdvanceKeyboard = true;

            this.VerboseVM = new BaseVerboseViewModel();
            this.VerboseWindowVM = new VerboseWindowViewModel(VerboseVM);
            // Inserting at index 0 places the verbose tool ahead of any tool views already in the
            // list.
            this.ToolViewModels.Insert(0, VerboseWindowVM);
        }

        /// <summary>
        /// The options view model passed to the constructor is disposed here, before the base class
        /// disposes its own state.
        /// </summary>
        public override void Dispose()
        {
            if (OptionsVM != null)
                OptionsVM.Dispose();

            base.Dispose();
        }

        #region ICommands

        /// <summary>
        /// Each getter builds a new command object on every read. The async commands call the
        /// abstract navigation methods.
        /// </summary>
        public ICommand FirstPageCommand { get { return new AsyncCommand(() => { return FirstPage(); }); } }
        public ICommand PreviousPageCommand { get { return new AsyncCommand(() => { return PreviousPage(); }); } }
        public ICommand NextPageCommand { get { return new AsyncCommand(() => { return NextPage(); }); } }
        public ICommand LastPageCommand { get { return new AsyncCommand(() => { return LastPage(); }); } }
        public ICommand GotoDateCommand { get { return new Command(GotoDate); } }

        #endregion

        public Action OnComplete { get; set; }

        public string SaveAsTitle { get { return Resources.SAVE_AS_TITLE; } }

        public string SaveAsFilter { get { return I18NResources.SELECT_FILENAME_FILTER_OUTPUT; } }

        public ICommand SaveAsCommand { get { return new Command(SaveAs); } }

        public void SaveAs(object sender)
        {
            Commands.SaveAs(this);
        }

        /// <summary>
        /// Exports the current DataTable together with the page collection model. The returned
        /// count comes from the main view model's SaveAs.
        /// </summary>
        public Task<int> SaveAs(string fileName)
        {
            return MainViewModel.Instance.SaveAs(DataTable, PageCollectionVM.Model, fileName);
        }

        public ICommand EmailCommand { get { return new Command(Email); } }

        public void Email(object sender)
        {
            Email();
        }

        public void Email()
        {
            MainViewModel.Instance.ViewEmailDoc(PageCollectionVM.Model, DataTable);
        }

        /// <summary>
        /// When true, UpdateList sorts and regroups the table before it builds the rows.
        /// </summary>
        public bool SyncFromState { get; set; } = true;

        public bool IsHideDuplicatesVisible { get; set; } = true;

        private bool displayDatePopup = false;

        public LogViewerPageTypes LogViewerPageType { get { return PageCollectionVM.PageType; } }
        /// <summary>
        /// Setting the same size does nothing. A different size is stored in the page collection,
        /// announced, and followed by a refresh that is not awaited.
        /// </summary>
        public int XPerPage
        {
            get { return PageCollectionVM.PageSize; }
            set
            {
                if (PageCollectionVM.PageSize != value)
                {
                    PageCollectionVM.PageSize = value;
                    NotifyPropertyChanged("XPerPage");
                    RefreshAsync().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Null means undecided. Advance then asks the user and stores the answer, so the question
        /// is repeated only while the answer has no value.
        /// </summary>
        protected bool? autoAdvance;
        public bool? AutoAdvance
        {
            get { return autoAdvance; }
            set { if (autoAdvance != value) { autoAdvance = value; OnPropertyChanged(); } }
        }

        protected bool? autoAdvanceKeyboard;
        public bool? AutoAdvanceKeyboard
        {
            get { return autoAdvanceKeyboard; }
            set { if (autoAdvanceKeyboard != value) { autoAdvanceKeyboard = value; OnPropertyChanged(); } }
        }

        public OVM OptionsVM { get; private set; }

        /// <summary>
        /// The allowed page sizes depend on the page type, meaning days or entries.
        /// </summary>
        public int[] AvailableXPerPage { get { return LogViewerPageType.AvailableValues(); } }

        public bool IsDaysPerPage { get { return LogViewerPageType == LogViewerPageTypes.Days; } }

        /// <summary>
        /// Days mode shows page x of y plus date information. Entries mode shows the position
        /// range, the total and the filtered count. Any other page type gives null.
        /// </summary>
        public string PageDetail
        {
            get
            {
                switch (LogViewerPageType)
                {
                    case LogViewerPageTypes.Days:
                        DateTime? dtFirst = PageCollectionVM.PageLatestDT;
                        DateTime? dtLast = PageCollectionVM.PageOldestDT;

                        // With no newest date, or one with zero ticks, today's date is shown in
                        // its place.
                        if (dtFirst == null || dtFirst.Value.Ticks == 0)
                            return string.Format("{0}: {1} {2} {3}    {4}: {5}    {6}: {7}    {8}: {9}"
                                , Resources.PAGE, PageCollectionVM.CurrentPage, Resources.OF, PageCollectionVM.TotalPages
                                , Resources.DATE, DateTime.Now.ToShortDateString()
                                , Resources.DISPLAYING, ItemVMs.Count
                                , Resources.FILTERED, PageCollectionVM.FilteredCount);

                        // A newest date without an oldest one leaves the date out entirely.
                        if (dtLast == null || dtLast.Value.Ticks == 0)
                            return string.Format("{0}: {1} {2} {3}    {4}: {5}    {6}: {7}"
                                , Resources.PAGE, PageCollectionVM.CurrentPage, Resources.OF, PageCollectionVM.TotalPages
                                , Resources.DISPLAYING, ItemVMs.Count
                                , Resources.FILTERED, PageCollectionVM.FilteredCount);

                        // A span under one day shows the single newest date. A wider span shows
                        // a range. Zero ticks is handled above as "no date", so a date of
                        // DateTime.MinValue never reaches this comparison.
                        if (dtFirst.Value.Ticks - dtLast.Value.Ticks < TimeSpan.TicksPerDay)
                            return string.Format("{0}: {1} {2} {3}    {4}: {5}    {6}: {7}    {8}: {9}"
                                , Resources.PAGE, PageCollectionVM.CurrentPage, Resources.OF, PageCollectionVM.TotalPages
                                , Resources.DATE, dtFirst.Value.ToShortDateString()
                                , Resources.DISPLAYING, ItemVMs.Count
                                , Resources.FILTERED, PageCollectionVM.FilteredCount);

                        // Example: a newest entry at 18:00 and an oldest at 02:00 on the same day
                        // are 16 hours apart, so the single-date branch above is taken. Entries 30
                        // hours apart reach this line and show "newest - oldest".
                        return string.Format("{0}: {1} {2} {3}    {4}: {5} - {6}    {7}: {8}    {9}: {10}"
                            , Resources.PAGE, PageCollectionVM.CurrentPage, Resources.OF, PageCollectionVM.TotalPages
                            , Resources.DATE_RANGE, dtFirst.Value.ToShortDateString(), dtLast.Value.ToShortDateString()
                            , Resources.DISPLAYING, ItemVMs.Count
                            , Resources.FILTERED, PageCollectionVM.FilteredCount);

                    case LogViewerPageTypes.Entries:
                        return string.Format("{0}: {1} - {2}    {3}: {4}    {5}: {6}    {7}: {8}"
                            , Resources.RANGE, PageCollectionVM.PageLatestPosition, PageCollectionVM.PageOldestPosition
                            , Resources.DISPLAYING, ItemVMs.Count
                            , Resources.TOTAL, PageCollectionVM.TotalEntryCount
                            , Resources.FILTERED, PageCollectionVM.FilteredCount);

                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// A null response is ignored. The table is stored before the state check, so status,
        /// complete and error responses all replace DataTable. Any other state changes nothing
        /// else. Exceptions thrown by UpdatePageDetail pass to the caller after IsWaitingForResult
        /// has been cleared.
        /// </summary>
        protected virtual async Task ProcessResults(TableReadResponse d)
        {
            if (d == null)
                return;

            this.DataTable = d.DataTable;

            switch (d.State)
            {
                case LogReaderStates.READ_STATUS:
                    await UpdateList(d);
                    break;

                case LogReaderStates.READ_COMPLETE:
                    await UpdateList(d);
                    IsWaitingForResult = false;
                    UpdatePageDetail(d);
                    break;

                case LogReaderStates.ERROR:
                    await UpdateList(d);
                    IsWaitingForResult = false;
                    if (d.Exception != null)
                        Commands.DisplayException(d.Exception);
                    break;
            }
        }

        /// <summary>
        /// The order here is: clear if asked, invoke OnComplete, build the row view models on a
        /// worker thread, add them, copy the paging values, raise notifications, then set focus.
        /// Any exception is logged and swallowed, which skips the steps after it.
        /// </summary>
        private async Task UpdateList(TableReadResponse d)
        {
            try
            {
                if (d.Clear)
                    ItemVMs.Clear();

                OnComplete?.Invoke();

                if (d.DataTable != null)
                {
                    // A table with exactly two columns turns message preview off.
                    if (d.DataTable.Columns.Count == 2)
                        IsMessagePreviewEnabled = false;
                    List<IVM> entries = new List<IVM>();
                    await Task.Run(() =>
                    {
                        // ProcessResults has just set this.DataTable to d.DataTable. Sorting it
                        // therefore reorders the same rows that the loop below enumerates.
                        if (this.SyncFromState) // Skip if just updating View
                            this.DataTable.SortAndOrderByGroups();
                        // The id is pre-incremented, so rows are numbered from 1 in table order.
                        uint id = 0;
                        foreach (DataRowEx row in d.DataTable.Rows)
                            entries.Add((IVM)CreateDataRowViewModel(this, ++id, d.DataTable.Columns, row));
                    });

                    // With duplicate hiding on, the new rows go through HideDuplicates instead of
                    // being appended directly.
                    if (IsHideDuplicatesEnabled)
                    {
                        HideDuplicates(entries);
                    }
                    else
                    {
                        ItemVMs.AddRange(entries);
                    }
                }

                PageCollectionVM.PageLatestPosition = d.LatestPosition;
                PageCollectionVM.PageOldestPosition = d.OldestPosition;
                PageCollectionVM.TotalEntryCount = d.TotalEntryCount;
                PageCollectionVM.CurrentPage = d.CurrentPage;
                PageCollectionVM.PageLatestDT = d.PageLatestDT;
                PageCollectionVM.PageOldestDT = d.PageOldestDT;
                // A response reporting 0 pages keeps the previously known page count.
                if (d.TotalPages > 0)
                    PageCollectionVM.TotalPages = d.TotalPages;
                PageCollectionVM.FilteredCount = d.FilteredCount;

                // These properties are computed from the page collection, so bindings must be told
                // to read them again.
                NotifyPropertyChanged("PageDetail");
                NotifyPropertyChanged("EnableFirstPage");
                NotifyPropertyChanged("EnablePreviousPage");
                NotifyPropertyChanged("EnableNextPage");
                NotifyPropertyChanged("EnableLastPage");

                // Focus uses the current selectPosition and whether the list was cleared.
                SetFocus?.Invoke(selectPosition, d.Clear);
            }
            catch (Exception e)
            {
                Logger.Instance.Log(e);
            }
        }

        /// <summary>
        /// Re-sorts the current table and rebuilds every row view model. Unlike UpdateList, it
        /// ignores SyncFromState and does not catch exceptions. With duplicate hiding off, the
        /// whole list is replaced in one call.
        /// </summary>
        public async Task OnDataTableSorted()
        {
            List<IVM> entries = new List<IVM>();
            await Task.Run(() =>
            {
                DataTable.SortAndOrderByGroups();
                uint id = 0;
                foreach (DataRowEx row in DataTable.Rows)
                    entries.Add((IVM)CreateDataRowViewModel(this, ++id, DataTable.Columns, row));
            });
            if (IsHideDuplicatesEnabled)
            {
                ItemVMs.Clear();
                HideDuplicates(entries);
            }
            else
            {
                ItemVMs.ReplaceRange(entries);
            }
        }

        /// <summary>
        /// Hook for subclasses to supply their own row type. The result is cast to IVM by the
        /// callers, so it must implement IVM or the cast throws InvalidCastException.
        /// </summary>
        protected virtual IDataRowViewModel CreateDataRowViewModel(ICollectionViewModel parentVM, uint id, List<DataColumnEx> columnModels, DataRowEx row)
        {
            return new DataRowViewModel(parentVM, id, columnModels, row);
        }

        /// <summary>
        /// These read through to the page collection. UpdateList raises their change notifications
        /// after each response.
        /// </summary>
        public bool EnableFirstPage { get { return PageCollectionVM.EnableFirstPage; } }
        public bool EnablePreviousPage { get { return PageCollectionVM.EnablePreviousPage; } }
        public bool EnableNextPage { get { return PageCollectionVM.EnableNextPage; } }
        public bool EnableLastPage { get { return PageCollectionVM.EnableLastPage; } }

        public bool DisplayDatePopup
        {
            get { return displayDatePopup; }
            set
            {
                if (displayDatePopup != value)
                {
                    displayDatePopup = value;
                    OnPropertyChanged("DisplayDatePopup");
                }
            }
        }

        /// <summary>
        /// The date is held in OptionsVM.Date. A changed value, including null, closes the popup
        /// and restarts from the first page without awaiting it.
        /// </summary>
        public DateTime? GotoDateValue
        {
            get
            {
                return OptionsVM.Date;
            }
            set
            {
                if (OptionsVM.Date != value)
                {
                    OptionsVM.Date = value;
                    DisplayDatePopup = false;
                    OnPropertyChanged("GotoDateValue");
                    FirstPage().FireAndForget();
                }
            }
        }

        /// <summary>
        /// Each call toggles the popup; the date setter closes it again.
        /// </summary>
        public void GotoDate(object sender)
        {
            try
            {
                DisplayDatePopup = !DisplayDatePopup;
            }
            catch (Exception e)
            {
                Commands.DisplayException(e);
            }
        }

        /// <summary>
        /// Runs after a completed read. An empty page may trigger an automatic move to the next
        /// page; otherwise an empty final page is reported by throwing.
        /// </summary>
        protected void UpdatePageDetail(BaseReadResponse d)
        {
            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:

                    // Example: the view is on page 2, the response is page 2 of 5 with no items,
                    // and AutoAdvance is set, so Advance runs. The return skips the empty-page
                    // check.
                    if (PageCollectionVM.CurrentPage <= d.CurrentPage && ItemVMs.Count == 0 && d.AutoAdvance && d.TotalPages > d.CurrentPage)
                    {
                        Advance().FireAndForget();
                        return;
                    }

                    // Reaching the last page with no items throws, with a message that depends on
                    // whether a filter is applied.
                    if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages && ItemVMs.Count == 0)
                    {
                        if (IsFilterApplied)
                            throw new Exception(Resources.NO_ENTRIES_FOUND_FILTERED);
                        else
                            throw new Exception(Resources.NO_ENTRIES_FOUND);
                    }

                    break;

                case LogViewerPageTypes.Entries:

                    // Example: the response's latest position is 200 of 1000 entries, no items
                    // were shown and auto-advance is set, so the next page is requested.
                    if (PageCollectionVM.PageOldestPosition <= d.OldestPosition && ItemVMs.Count == 0 && d.AutoAdvance && d.TotalEntryCount > d.LatestPosition)
                    {
                        Advance().FireAndForget();
                        return;
                    }

                    // Once the oldest position reaches the total entry count with nothing shown,
                    // no further entries exist, so this throws.
                    if (PageCollectionVM.PageOldestPosition >= d.TotalEntryCount && ItemVMs.Count == 0)
                    {
                        if (IsFilterApplied)
                            throw new Exception(Resources.NO_ENTRIES_FOUND_FILTERED);
                        else
                            throw new Exception(Resources.NO_ENTRIES_FOUND);
                    }

                    break;
            }
        }

        #region Filter

        /// <summary>
        /// A new single-item collection is built on each read. It wraps the main view model's
        /// filter tree root.
        /// </summary>
        public ObservableCollection<TreeNodeViewModel> FilterVMs { get { return new ObservableCollection<TreeNodeViewModel>(new TreeNodeViewModel[] { MainViewModel.Instance.FilterVMs }); } }
        /// <summary>
        /// 0 means no filter, in which case Filter returns null.
        /// </summary>
        protected uint filterId = 0;
        public uint? FilterId
        {
            get { return filterId; }
            // Null is ignored. A changed id first pulls an Entries view back from a position past
            // the end, then refreshes without awaiting.
            set
            {
                if (value != null && filterId != value.Value)
                {
                    filterId = value.Value;
                    IfOnEmptyLastPageMoveToFirstPage();
                    RefreshAsync().FireAndForget();
                }
            }
        }

        public void OnFilterClearCommand()
        {
            FilterId = 0;
        }

        public FilterModel Filter
        {
            get
            {
                if (filterId > 0)
                    return MainViewModel.Instance.FilterVMs.GetObjectModel(filterId);

                return null;
            }
        }

        /// <summary>
        /// Refreshes so the rows reflect the edited filter.
        /// </summary>
        public void OnFilterUpdated()
        {
            RefreshAsync().FireAndForget();
        }
        #endregion

        protected void OnProgress(int commandId, Level level, string message, int progress)
        {
            // Posting to the main context adds the entry on that context's thread, not on the
            // thread that reports progress.
            MainViewModel.Instance.Context.Post(x =>
            {
                VerboseVM.Add(new ServerLogEntryViewModel(level, message));
            }, null);
        }


        /// <summary>
        /// Days mode needs no adjustment. In Entries mode, a latest position past the entry count
        /// is reset to 0 so the refresh starts from the beginning.
        /// </summary>
        private void IfOnEmptyLastPageMoveToFirstPage()
        {
            switch (LogViewerPageType)
            {
                case LogViewerPageTypes.Days:
                    break;

                case LogViewerPageTypes.Entries:
                    if (PageCollectionVM.PageLatestPosition > PageCollectionVM.TotalEntryCount)
                        PageCollectionVM.PageLatestPosition = 0;

                    break;
            }
        }
        /// <summary>
        /// These flag methods do nothing by default and complete at once; subclasses may override
        /// them.
        /// </summary>
        public virtual Task Flag()
        {
            return Task.CompletedTask;
        }
        public virtual Task FlagComplete()
        {
            return Task.CompletedTask;
        }
        public virtual Task FlagClear()
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// A closed document never advances. When the choice is undecided, the user is asked with a
        /// message that depends on the filter. Only an explicit true moves to the next page.
        /// </summary>
        protected async Task Advance()
        {
            if (!IsOpen) return;

            if (!autoAdvance.HasValue)
            {
                string msg = IsFilterApplied ? Resources.LOG_VIEWER_AUTO_ADVANCE_FILTER : Resources.LOG_VIEWER_AUTO_ADVANCE;
                autoAdvance = Commands.AskQuestion(msg);
            }

            if (autoAdvance.HasValue && autoAdvance.Value)
                await NextPage();
        }
    }
}
