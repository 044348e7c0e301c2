/*
 * Shows the result tables of one report as rows of view models, with a tab per table when the
 * report returns more than one table. It also offers find-next, find-previous and find-all over
 * those rows, a message preview for the selected row, save-as and email, and verbose and message
 * tool windows. InitializationComplete starts RefreshAsync, which fetches the content through
 * MainViewModel, rebuilds the tabs and then calls PopulateItemVMs to wrap each row of the selected
 * table. selectedTabIndex is shared state: it indexes both Model.DataTables and TabItemViewModels,
 * and changing it through SelectedTabIndex rebuilds the rows. The find methods build a text filter
 * from findText, matchCase and useRegEx each time they run.
 */
using ITAssetManager.Models;
using ITAssetManager.ViewModels;
using ServerManagerLibrary.Models;
using ServerManagerLibrary.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Most members either forward to ItemVMs, the row collection for the current table, or to
    /// MainViewModel.Instance, which does the fetching, saving, emailing and cancelling.
    /// </summary>
    public class TableReportContentViewModel : GroupByDocumentViewModel, IReportContentViewModel, ICollectionViewModel, INotifyPropertyChangedViewModel, System.ComponentModel.INotifyPropertyChanged, IGroupByViewModel, ISaveAs, ISelectedItemMessageViewModel, IFindGroupByViewModel, IFindViewModel, ICompleteEx, IComplete, IDataTable
    {
        #region ViewModel Variables

        /// <summary>
        /// Index into both Model.DataTables and TabItemViewModels. PopulateItemVMs and PageDetail
        /// index with it directly, so it must be within Model.DataTables whenever they run.
        /// </summary>
        protected int selectedTabIndex = 0;
        protected bool isHideDuplicatesEnabled = false;
        /// <summary>
        /// Read by CreateFilterModel on every find call. A null or empty findText makes Find,
        /// FindPrevious and FindAll return null without searching.
        /// </summary>
        protected string findText = null;
        protected bool matchCase = false;
        protected bool useRegEx = false;

        #endregion

        public ReportViewModel VM { get; private set; }
        public TableReportContentModel Model { get; private set; }

        /// <summary>
        /// Uses an as cast, so this is null when the report model's TypeModel is not an
        /// IColumnsModel.
        /// </summary>
        public IColumnsModel TypeModel => VM.Model.TypeModel as IColumnsModel;

        public ReportModel ReportModel => VM.Model;

        #region View Models

        public bool IsCollectionView => TabItemViewModels != null;

        /// <summary>
        /// RefreshAsync fills this only when there are two or more tables. With a single table it
        /// is left empty.
        /// </summary>
        public ObservableCollection<TabItemViewModel> TabItemViewModels { get; set; } = new ObservableCollection<TabItemViewModel>();

        /// <summary>
        /// PopulateItemVMs replaces this whole collection and moves the PropertyChangedEx handler
        /// onto the new instance. OnDataTableSorted refills the existing instance instead.
        /// </summary>
        public MyObservableCollection<DataRowViewModel> ItemVMs { get; private set; } = new MyObservableCollection<DataRowViewModel>();

        public bool IsMessagePreviewSupported { get; set; } = true;

        protected bool isMessagePreviewEnabled = true;

        public bool IsHideDuplicatesSupported { get; set; } = true;

        #region Tool ViewModels

        public ObservableCollection<ToolItemViewModel> ToolViewModels { get; private set; } = new ObservableCollection<ToolItemViewModel>();

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// The listed report types get no message preview and no MessageWindowVM, so
        /// MessageWindowVM stays null for them. The verbose window is created in every case, but it
        /// is added to ToolViewModels only when displayVerboseOutput is true.
        /// </summary>
        public TableReportContentViewModel(ReportViewModel vm, bool displayVerboseOutput = true)
        {
            VM = vm;
            Title = DetailTitle;
            VerboseVM = new BaseVerboseViewModel();
            switch (vm.Model.Type)
            {
                case ReportTypes.TypesByDevice:
                case ReportTypes.InfectionsByDevice:
                case ReportTypes.StatusSummariesByDevice:
                case ReportTypes.ObjectsByDevice:
                case ReportTypes.DeviceHistoriesByDevice:
                case ReportTypes.DeviceMessageSummariesByDevice:
                case ReportTypes.TaskMessageSummariesByDevice:
                case ReportTypes.TaskSummariesByDevice:
                case ReportTypes.DailyMessageSummariesByDevice:
                case ReportTypes.DeviceCounts:
                case ReportTypes.DeviceSummaries:
                case ReportTypes.DevicesByInventoryGroup:
                case ReportTypes.DevicesAwaitingUpload:
                case ReportTypes.ActionJobHistory:
                case ReportTypes.ActionReport:
                case ReportTypes.Summary:
                    IsMessagePreviewSupported = false;
                    break;
                default:
                    MessageWindowVM = new MessageWindowViewModel(this);
                    ToolViewModels.Add(MessageWindowVM);
                    break;
            }
            VerboseWindowVM = new VerboseWindowViewModel(VerboseVM);
            if (displayVerboseOutput)
            {
                // Inserted at index 0, so the verbose window comes before the message window in
                // ToolViewModels.
                ToolViewModels.Insert(0, VerboseWindowVM);
            }

            // Hooks the initial collection so that selection changes reach the message window
            // before any table is loaded.
            ItemVMs.PropertyChangedEx += ItemVMs_PropertyChangedEx;
        }

        ~TableReportContentViewModel()
        {

        }
        /// <summary>
        /// Clears OnComplete first so no completion callback can run during teardown. It then
        /// disposes the row, tab and tool view models and nulls both collections. The message and
        /// verbose window view models are disposed through ToolViewModels when they were added to
        /// it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            OnComplete = null;

            Clear();

            if (ItemVMs != null)
            {
                ItemVMs.PropertyChangedEx -= ItemVMs_PropertyChangedEx;
            }

            VerboseVM?.Dispose();

            if (TabItemViewModels != null)
            {
                foreach (var vm in TabItemViewModels)
                {
                    vm.Dispose();
                }

                TabItemViewModels = null;
            }

            if (ToolViewModels != null)
            {
                foreach (var vm in ToolViewModels)
                {
                    vm.Dispose();
                }

                ToolViewModels = null;
            }
        }

        /// <summary>
        /// Reacts only to SelectedItem changes. It refreshes the message window, which is absent
        /// for the report types listed in the constructor, and then re-raises the same property
        /// name from this view model so bindings on SelectedItem update.
        /// </summary>
        private void ItemVMs_PropertyChangedEx(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedItem))
            {
                MessageWindowVM?.OnSelectedItemChanged();

                NotifyPropertyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// The Initialized guard makes repeated calls start only one refresh. The refresh is not
        /// awaited here.
        /// </summary>
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                // When the field is still 0, the setter only marks the first tab as checked and
                // skips PopulateItemVMs, which would need a loaded Model.
                SelectedTabIndex = 0;

                RefreshAsync().FireAndForget();
            }
        }

        /// <summary>
        /// If a fetch is still running when the document closes, MainViewModel is asked to cancel
        /// the request identified by VM.Id.
        /// </summary>
        public override void Close()
        {
            base.Close();

            if (IsWaitingForResult)
            {
                MainViewModel.Instance.ManualCancel(VM.Id).FireAndForget();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter resyncs IsChecked on every tab even when the value is unchanged, but rebuilds
        /// rows only on a real change. Example: with 3 tabs, setting 2 checks tab 2 and unchecks
        /// tabs 0 and 1. A value of -1 unchecks them all.
        /// </summary>
        public int SelectedTabIndex
        {
            get => selectedTabIndex;
            set
            {
                for (var i = 0; i < TabItemViewModels.Count; i++)
                {
                    if (i != value)
                    {
                        TabItemViewModels[i].IsChecked = false;
                    }
                    else
                    {
                        TabItemViewModels[i].IsChecked = true;
                    }
                }

                if (value != selectedTabIndex)
                {
                    selectedTabIndex = value;

                    NotifyPropertyChanged();

                    PopulateItemVMs();
                }
            }
        }

        /// <summary>
        /// The getter returns null when the index is outside the tab list. The setter uses IndexOf,
        /// so a view model not in TabItemViewModels becomes index -1.
        /// </summary>
        public TabItemViewModel SelectedTabVM
        {
            get
            {
                if (selectedTabIndex <= -1 || TabItemViewModels.Count <= selectedTabIndex)
                {
                    return null;
                }

                return TabItemViewModels[selectedTabIndex];
            }
            set => SelectedTabIndex = TabItemViewModels.IndexOf(value);
        }

        /// <summary>
        /// Disposes each row view model before emptying the collection, so cleared rows are not
        /// left undisposed.
        /// </summary>
        private void Clear()
        {
            if (ItemVMs != null)
            {
                foreach (var vm in ItemVMs)
                {
                    vm.Dispose();
                }

                ItemVMs.Clear();
            }
        }

        #endregion

        public override uint Id => VM.Id;

        public virtual string DetailTitle => VM.Name + " - " + Resources.REPORT_CONTENT_TITLE;

        public virtual string DetailSubTitle => VM.DetailSubTitle;

        public virtual string ImageLargeStyle => "ReportDocumentStyle";

        #region Commands

        /// <summary>
        /// Each read of these command properties creates a new command instance.
        /// </summary>
        public ICommand EditCommand => new Command(Edit);

        public ICommand RefreshCommand => new AsyncCommand(RefreshAsync);

        public ICommand SaveAsCommand => new Command(SaveAs);

        public ICommand EmailCommand => new Command(Email);

        #region ISaveAs

        public string SaveAsTitle => Resources.SAVE_AS_TITLE;
        public string SaveAsFilter => I18NResources.SELECT_FILENAME_FILTER_OUTPUT;

        #endregion

        public string EditTooltip => Resources.TOOLTIP_VIEW_REPORT_PROPERTIES;

        #endregion

        #region History Properties

        public DateTime LastFindDT { get; set; }
        public Action OnComplete { get; set; }
        public bool SyncFromState { get; set; }
        /// <summary>
        /// Derived from the report type alone, so every report of the same type yields the same
        /// key.
        /// </summary>
        public override string StateKey => ReportModel.Type.ToString();

        #endregion

        public MessageWindowViewModel MessageWindowVM { get; set; }

        #region IMessageViewModel

        public BaseVerboseViewModel VerboseVM { get; protected set; }
        public VerboseWindowViewModel VerboseWindowVM { get; protected set; }

        #endregion

        public Action<SelectPosition, bool> SetFocus { get; set; }

        #region ICancelable

        public CancellationTokenSource CancellationTokenSource { get; set; }

        #endregion

        #region TableReportContentModel

        /// <summary>
        /// Returns null instead of throwing when there is no model, no table list, or the index is
        /// past the last table.
        /// </summary>
        public DataTableEx DataTable
        {
            get
            {
                if (Model != null && Model.DataTables != null && Model.DataTables.Count > selectedTabIndex)
                {
                    return Model.DataTables[selectedTabIndex];
                }
                return null;
            }
        }

        private void Edit(object sender)
        {
            try
            {
                MainViewModel.Instance.ViewDoc(VM);
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        /// <summary>
        /// IsWaitingForResult works as a re-entry guard, so a second call during a fetch returns at
        /// once. The finally block resets it even when the fetch fails or the no-results exception
        /// is thrown, and that exception propagates to the caller. Fetch progress is reported to
        /// VerboseVM.OnProgress.
        /// </summary>
        public async Task RefreshAsync()
        {
            if (IsWaitingForResult)
            {
                return;
            }

            IsWaitingForResult = true;

            try
            {
                Clear();

                // A report with Id 0 is fetched with "ViewTempTableReport"; any other Id uses
                // "ViewTableReport".
                string command = VM.Id == 0 ? "ViewTempTableReport" : "ViewTableReport";
                Model = await MainViewModel.Instance.GetReportContent<TableReportContentModel>(VM.Model, command, VerboseVM.OnProgress);

                TabItemViewModels?.Clear();
                if (Model.DataTables.Count > 1)
                {
                    if (TabItemViewModels == null)
                    {
                        TabItemViewModels = new ObservableCollection<TabItemViewModel>();
                    }
                    foreach (DataTableEx dt in Model.DataTables)
                    {
                        TabItemViewModels.Add(new TabItemViewModel(dt.TableName));
                    }

                    // Keeps the tab of the previously selected index checked when that index still
                    // exists in the new result.
                    if (TabItemViewModels.Count > selectedTabIndex)
                    {
                        TabItemViewModels[selectedTabIndex].IsChecked = true;
                    }
                }

                NotifyPropertyChanged(nameof(IsCollectionView));

                if (Model.DataTables == null || Model.DataTables.Count == 0)
                {
                    throw new Exception(Resources.ERROR_NO_RESULTS);
                }
                else if (selectedTabIndex >= Model.DataTables.Count)
                {
                    SelectedTabIndex = 0;  // calls PopulateItemVMs
                }
                else
                {
                    PopulateItemVMs();
                }
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }


        /// <summary>
        /// Wraps every row of the selected table in a view model and swaps in a fresh collection.
        /// The change handler is detached from the old collection so it no longer forwards
        /// selection changes. PageDetail and ItemVMs are then announced, and OnComplete runs last,
        /// once the new rows are in place.
        /// </summary>
        private void PopulateItemVMs()
        {
            var dt = Model.DataTables[selectedTabIndex];
            var itemVMs = new List<DataRowViewModel>();
            var id = (uint)0;
            foreach (DataRowEx row in dt.Rows)
            {
                // The pre-increment numbers rows from 1 in table order. The find helpers compare
                // rows by this Id.
                itemVMs.Add(CreateInstance(dt, ++id, row));
            }

            if (ItemVMs != null)
            {
                ItemVMs.PropertyChangedEx -= ItemVMs_PropertyChangedEx;
            }
            ItemVMs = new MyObservableCollection<DataRowViewModel>(itemVMs);
            ItemVMs.PropertyChangedEx += ItemVMs_PropertyChangedEx;

            NotifyPropertyChanged(nameof(PageDetail));
            NotifyPropertyChanged(nameof(ItemVMs));
            OnComplete?.Invoke();
        }

        /// <summary>
        /// Sorts the table and builds the new row view models on a thread-pool thread. After the
        /// await, ReplaceRange refills the existing collection, so the change handler stays
        /// attached. Ids restart at 1 in the sorted order.
        /// </summary>
        public async Task OnDataTableSorted()
        {
            var dt = Model.DataTables[selectedTabIndex];
            var itemVMs = new List<DataRowViewModel>();
            uint id = 0;

            await Task.Run(() =>
            {
                dt.SortAndOrderByGroups();
                foreach (DataRowEx row in dt.Rows)
                {
                    itemVMs.Add(CreateInstance(dt, ++id, row));
                }
            });

            ItemVMs.ReplaceRange(itemVMs);
        }

        /// <summary>
        /// Overridable hook for subclasses to supply a derived row view model. Each row receives
        /// this view model, its 1-based id, the table's columns and the row.
        /// </summary>
        protected virtual DataRowViewModel CreateInstance(DataTableEx dt, uint id, DataRowEx row)
        {
            return new DataRowViewModel(this, id, dt.Columns, row);
        }

        #endregion

        #region Commands

        public void SaveAs(object sender)
        {
            Commands.SaveAs(this);
        }

        /// <summary>
        /// Delegates the write to MainViewModel with both the report definition and the fetched
        /// content, and returns its Task&lt;int&gt; result unchanged.
        /// </summary>
        public Task<int> SaveAs(string fileName)
        {
            return MainViewModel.Instance.SaveAs(ReportModel, Model, fileName);
        }

        public void Email(object sender)
        {
            Email();
        }

        public void Email()
        {
            MainViewModel.Instance.ViewEmailDoc(ReportModel, Model);
        }

        #endregion

        /// <summary>
        /// Null until content has loaded; otherwise the row count of the selected table after the
        /// localized entries label.
        /// </summary>
        public virtual string PageDetail => Model == null ? null : Resources.ENTRIES + ": " + Model.DataTables[selectedTabIndex].Rows.Count.ToIntegerString();

        #region ICompleteFilterable

        public DateTime ItemLastSelectedAt { get; private set; }

        /// <summary>
        /// Looks up the column named by Resources.MESSAGE in the selected table and reads that
        /// column's value from the selected row. It returns null when there is no content, no such
        /// column, no selection, too few values, or a value that is not a string.
        /// </summary>
        public string SelectedItemMessage
        {
            get
            {
                if (Model == null || Model.DataTables == null || Model.DataTables.Count == 0)
                {
                    return null;
                }

                var column = Model.DataTables[selectedTabIndex].GetColumn(Resources.MESSAGE);
                if (column != null)
                {
                    var vm = ItemVMs.SelectedItem;
                    if (vm != null && vm.Values.Count > column.Index)
                    {
                        return vm.Values[column.Index] as string;
                    }
                }
                return null;
            }
        }

        public bool IsMessagePreviewEnabled
        {
            get => isMessagePreviewEnabled;
            set
            {
                if (isMessagePreviewEnabled != value)
                {
                    isMessagePreviewEnabled = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsMessagePreviewOverridden { get; set; }

        /// <summary>
        /// Also raises EnableCopy, because copying depends on there being a selection.
        /// </summary>
        public void ClearSelectedItems()
        {
            ItemVMs.ClearSelectedItems();
            NotifyPropertyChanged(nameof(EnableCopy));
        }

        public List<object> SelectedItems => ItemVMs.SelectedItems;

        /// <summary>
        /// When several rows are selected, the first entry of SelectedItems counts as the selected
        /// item.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                var items = ItemVMs.SelectedItems;
                if (items.Count > 0)
                {
                    return items[0];
                }
                return null;
            }
        }

        public bool EnableCopy => ItemVMs.SelectedItems.Count > 0;

        public override void Copy(object sender)
        {
            ItemVMs.Copy(sender);
        }

        /// <summary>
        /// Records local-time stamps of the selection and raises EnableCopy so the copy command
        /// re-evaluates.
        /// </summary>
        public void SelectItem(object sender)
        {
            ItemVMs.SelectItem(sender);

            ItemLastSelectedAt = DateTime.Now;

            LastFindDT = DateTime.Now;

            NotifyPropertyChanged(nameof(EnableCopy));
        }

        public string FindText
        {
            get => findText;
            set
            {
                if (findText != value)
                {
                    findText = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool MatchCase
        {
            get => matchCase;
            set
            {
                if (matchCase != value)
                {
                    matchCase = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool UseRegEx
        {
            get => useRegEx;
            set
            {
                if (useRegEx != value)
                {
                    useRegEx = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Returns -1 when the item is not a row view model. Otherwise it returns the position of
        /// the row with a matching Id, or items.Count when no row matches. Example: rows with Ids 1
        /// to 5 and selected Id 3 give index 2.
        /// </summary>
        private int GetSelectedIndex(object selectedItem, System.Collections.IList items)
        {
            if (!(selectedItem is DataRowViewModel selectedRow))
            {
                return -1;
            }
            var selectedIndex = 0;
            foreach (DataRowViewModel row in items)
            {
                if (row.Id == selectedRow.Id)
                {
                    break;
                }
                selectedIndex++;
            }
            return selectedIndex;
        }

        /// <summary>
        /// Clears the selection first, then searches forward from just after the selected index and
        /// wraps to the start, including the selected row itself. Example: 5 rows, selected index
        /// 2, checks 3 and 4, then 0, 1 and 2. With index -1 or items.Count, the first pass alone
        /// covers every row or none. Only rows whose TextLogEntry is a TextLogEntry are tested.
        /// </summary>
        public IBaseViewModel Find(object selectedItem, System.Collections.IList items)
        {
            ClearSelectedItems();
            if (string.IsNullOrEmpty(findText))
            {
                return null;
            }
            var selectedIndex = GetSelectedIndex(selectedItem, items);

            var filter = CreateFilterModel();

            var searchIndex = 0;
            foreach (DataRowViewModel row in items)
            {
                if (searchIndex > selectedIndex)
                {
                    if (row.TextLogEntry is TextLogEntry entry)
                    {
                        if (filter.IsMatch(entry))
                        {
                            SelectItem(row);
                            return row;
                        }
                    }
                }
                searchIndex += 1;
            }

            // wrap
            if (selectedIndex > 0)
            {
                searchIndex = 0;
                foreach (DataRowViewModel row in items)
                {
                    if (searchIndex <= selectedIndex)
                    {
                        if (row.TextLogEntry is TextLogEntry entry)
                        {
                            if (filter.IsMatch(entry))
                            {
                                SelectItem(row);
                                return row;
                            }
                        }
                    }
                    searchIndex += 1;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches backward from the row before the selected one, then wraps from the last row
        /// down to the selected row. Example: 5 rows, selected index 2, checks 1 and 0, then 4, 3
        /// and 2. At the last index the wrap is skipped. With -1 the first loop does nothing and
        /// the wrap checks every row from the end.
        /// </summary>
        public IBaseViewModel FindPrevious(object selectedItem, System.Collections.IList items)
        {
            ClearSelectedItems();
            if (string.IsNullOrEmpty(findText))
            {
                return null;
            }
            var selectedIndex = GetSelectedIndex(selectedItem, items);
            var filter = CreateFilterModel();
            for (var i = selectedIndex - 1; i >= 0; i--)
            {
                var row = (DataRowViewModel)items[i];
                if (row.TextLogEntry is TextLogEntry entry && filter.IsMatch(entry))
                {
                    {
                        SelectItem(row);
                        return row;
                    }
                }
            }

            // wrap
            if (selectedIndex < items.Count - 1)
            {
                for (var i = items.Count - 1; i >= 0; i--)
                {
                    if (i >= selectedIndex)
                    {
                        var row = (DataRowViewModel)items[i];
                        if (row.TextLogEntry is TextLogEntry entry && filter.IsMatch(entry))
                        {
                            SelectItem(row);
                            return row;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Selects every matching row and returns the first selected row in list order, or null
        /// when nothing is selected.
        /// </summary>
        public IBaseViewModel FindAll(System.Collections.IList items)
        {
            ClearSelectedItems();
            if (string.IsNullOrEmpty(findText))
            {
                return null;
            }
            DataRowViewModel foundRow = null;
            var filter = CreateFilterModel();
            foreach (DataRowViewModel row in items)
            {
                if (row.TextLogEntry is TextLogEntry entry)
                {
                    if (filter.IsMatch(entry))
                    {
                        SelectItem(row);
                    }
                    if (row.IsSelected && foundRow == null)
                    {
                        foundRow = row;
                    }
                }
            }

            return foundRow;
        }


        #endregion

        #region Find Methods
        /// <summary>
        /// Built anew on each call, so a change to FindText, MatchCase or UseRegEx applies to the
        /// next search.
        /// </summary>
        private IFilterService<TextLogEntry> CreateFilterModel()
        {
            return FilterFactory.CreateTextLogService(findText, matchCase, useRegEx);
        }
        #endregion
    }
}
