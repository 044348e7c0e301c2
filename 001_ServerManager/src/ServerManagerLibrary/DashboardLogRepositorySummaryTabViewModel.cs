/*
 * Builds and fills a sortable summary table of log repository logs for one data provider, one row
 * per host and log, and backs the tab's find, delete, detail and save-as commands.
 * InitializationComplete defines the columns once, posts OnComplete to the UI context and starts
 * RefreshAsync without awaiting it. RefreshAsync clears the table, fetches the log index and
 * starts one background task per host and log across five log types. Each task fetches a table
 * summary and posts it back to the UI context, where OnSummaryEventTriggered appends a row and row
 * view model and adds to the totals. IsWaitingForResultEx stops a second refresh from starting
 * while one is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using XPlatformShared.Commands;
using XPlatformShared.Conversions;
using XPlatformShared.Data;
using XPlatformShared.Helpers;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Callback shape that receives the item whose delete finished.
    /// </summary>
    public delegate void DeleteCompleted(object selectedItem);

    /// <summary>
    /// Dashboard Log Repository Summary tab view model class.
    /// </summary>
    public class DashboardLogRepositorySummaryTabViewModel : BaseCollectionTabItemViewModel<DataRowViewModel>, IComplete, IDataTable, IDeletePromptAsync, IDeleteCollectionViewModel, IFindViewModel, ISaveAs
    {
        /// <summary>
        /// Number of indexes in LogIndex.
        /// </summary>
        private readonly int INDEX_COUNT = 6;
        
        /// <summary>
        /// We need to track IDs manually as we remove them
        /// from ItemVMs.
        /// </summary>
        private uint ItemId;

        /// <summary>
        /// Gets or sets the DataTable.
        /// </summary>
        public DataTableEx DataTable { get; private set; }

        /// <summary>
        /// Gets or sets the OnComplete.
        /// </summary>
        public Action OnComplete { get; set; }

        /// <summary>
        /// Gets the ToolViewModels.
        /// </summary>
        public ObservableCollection<ToolItemViewModel> ToolViewModels
        {
            get
            {
                // This tab offers no tool items.
                return null;
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                // A new command wrapper is made on every read; overlapping runs are stopped inside
                // RefreshAsync, not here.
                return new AsyncCommand(RefreshAsync);
            }
        }

        /// <summary>
        /// Gets the SaveAsCommand.
        /// </summary>
        public ICommand SaveAsCommand
        {
            get
            {
                return new Command(SaveAs);
            }
        }

        /// <summary>
        /// Gets the DataPropertiesCommand.
        /// </summary>
        public ICommand DataPropertiesCommand
        {
            get
            {
                return new Command(DataProperties);
            }
        }

        /// <summary>
        /// Gets the DeleteCommand.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                // Runs one confirmation prompt over the current selection, then deletes each
                // selected log.
                return new AsyncCommand(DeletePromptAsync);
            }
        }

        /// <summary>
        /// Gets or sets the DataProviderModel.
        /// </summary>
        private DataProviderModel DataProviderModel { get; set; }

        /// <summary>
        /// Gets or sets the OnDeleteCompeted.
        /// </summary>
        public Action<object> OnDeleteCompeted { get; set; }

        /// <summary>
        /// Gets or sets the SyncFromState.
        /// </summary>
        public bool SyncFromState { get; set; } = true;

        /// <summary>
        /// The cunstructor sets the default values.
        /// </summary>
        /// <param name="vm">A DashboardDocViewModel.</param>
        /// <param name="title">The title</param>
        /// <param name="dataProviderModel">The DataProviderModel.</param>
        public DashboardLogRepositorySummaryTabViewModel(DashboardDocViewModel vm, string title, DataProviderModel dataProviderModel)
            : base(title, vm)
        {
            // Read by InitializationComplete to decide on the index-size column and by
            // RefreshAsync for the provider id.
            DataProviderModel = dataProviderModel;
        }

        /// <summary>
        /// Disposes local and remote objects.
        /// </summary>
        public override void Dispose()
        {
            // Cleared before base disposal, so deletes that finish afterwards find no callback and
            // report nothing.
            OnDeleteCompeted = null;
            base.Dispose();
        }

        /// <summary>
        /// Signals that initialization is complete.
        /// </summary>
        public override void InitializationComplete()
        {
            // Setup runs only once; a repeat call leaves the existing table, rows and refresh
            // untouched.
            if (!Initialized)
            {
                base.InitializationComplete();

                DataTable = new DataTableEx()
                {
                    TableName = Resources.SUMMARY,
                };
                DataTable.AddColumn(new DataColumnEx(Resources.HOST, DataTableDataTypes.String));
                DataTable.AddColumn(new DataColumnEx(Resources.LOG, DataTableDataTypes.String));
                // Kept in a local so its name can be used as the default sort column below.
                var countColumnEx = new DataColumnEx(Resources.COUNT, DataTableDataTypes.UnsignedLong);
                DataTable.AddColumn(countColumnEx);
                DataTable.AddColumn(new DataColumnEx(Resources.LATEST_ENTRY, DataTableDataTypes.DateTime));
                DataTable.AddColumn(new DataColumnEx(Resources.OLDEST_ENTRY, DataTableDataTypes.DateTime));
                DataTable.AddColumn(new DataColumnEx(Resources.DATA_SIZE, DataTableDataTypes.DataSize));
                // Optional column; OnSummaryEventTriggered makes the same check so every row has
                // one cell per column, and the two must change together.
                if (DataProviderModel.SupportsIndexSize())
                {
                    DataTable.AddColumn(new DataColumnEx(Resources.INDEX_SIZE, DataTableDataTypes.DataSize));
                }
                DataTable.AddColumn(new DataColumnEx(Resources.TABLE, DataTableDataTypes.String));
                // Sorts descending by entry count, so the logs with the most entries appear first.
                DataTable.SortDirection = ListSortDirection.Descending;
                DataTable.SortByColumn = countColumnEx.ColumnName;

                // Posted to the UI synchronization context rather than called inline, so it runs
                // after this method returns; OnComplete must be assigned by then.
                MainViewModel.Instance.Context.Post(x =>
                    {
                        OnComplete();
                    }, null);

                // Started without being awaited, so initialization returns while the summaries
                // load.
                RefreshAsync().FireAndForget();
            }
        }

        /// <summary>
        /// Called only through the post in GetIndexItemsTask, so ItemVMs, DataTable and
        /// TotalEntryCount are changed on the UI context. Cell order must match the column order
        /// built in InitializationComplete.
        /// </summary>
        private void OnSummaryEventTriggered(LogRepositoryLogModel model, TableMetaDataModel summary)
        {
            try
            {
                // Fetch tasks are not cancelled on disposal, so summaries can still arrive
                // afterwards; they are dropped here.
                if (ItemVMs == null)
                {
                    // The view has been disposed of.
                    return;
                }

                var row = new DataRowEx(DataTable);
                // Shows the known host's display text when the host is found, otherwise the raw
                // host value from the model.
                var hostModel = MainViewModel.Instance.HostVMs.GetObjectModel(model.Host);
                if (hostModel != null)
                {
                    row.Add(hostModel.ToString());
                }
                else
                {
                    row.Add(model.Host);
                }
                row.Add(model.Log);
                row.Add(summary.NumberOfEntries);
                row.Add(summary.LatestDT);
                row.Add(summary.OldestDT);
                row.Add(summary.DataSize);
                if (DataProviderModel.SupportsIndexSize())
                {
                    row.Add(summary.IndexSize);
                }
                row.Add(summary.Table);

                DataTable.AddRow(row);

                // The row view model keeps the log model, which DataProperties and
                // DeletePromptAsync read back through its Model property.
                var itemVM = new DashboardLogRepositoryLogDataRowViewModel(
                    this,
                    model,
                    ++ItemId,
                    DataTable.Columns,
                    row);

                ItemVMs.Add(itemVM);
                // Running sum shown by TableDetail; for example, summaries of 100 and 250 entries
                // give 350.
                TotalEntryCount += summary.NumberOfEntries;
            }
            catch (Exception ex)
            {
                // The error is shown and that row is skipped; the posting lambda still advances
                // ProgressValue after this returns.
                Commands.DisplayException.Invoke(ex);
            }
        }

        /// <summary>
        /// Gets the Id.
        /// </summary>
        public override uint Id
        {
            get
            {
                // This tab reports 0 as its id.
                return 0;
            }
        }

        /// <summary>
        /// Refreshes the summary.
        /// </summary>
        public async Task RefreshAsync()
        {
            // A null ItemVMs means the tab has been disposed, so nothing is fetched.
            if (ItemVMs == null)
            {
                return;
            }

            // A call made while a refresh is running returns at once and is not queued.
            if (IsWaitingForResultEx)
            {
                return;
            }

            IsWaitingForResultEx = true;
            try
            {
                // Rows and counters are cleared before the fetch, so the table stays empty if the
                // index check below fails.
                ItemVMs.Clear();
                DataTable.Rows.Clear();
                ProgressValue = 0;
                TotalEntryCount = 0;
                var logIndices = await MainViewModel.Instance.GetLogIndex(DataProviderModel.Id);
                // A missing index, or one with a different entry count, ends the refresh with an
                // empty table; the finally block still clears the busy flag.
                if (logIndices == null || logIndices.Length != INDEX_COUNT)
                {
                    return;
                }

                // Index positions 0 to 4 are read in order as event log, syslog, text log, graph
                // audit log and SNMP trap; changing that pairing mislabels the rows.
                var tasks = new List<Task>();
                // GetIndexItemsTask is a lazy iterator, so each task starts while this loop
                // enumerates it, and all are running before ProgressMaximum is set.
                foreach (var itemTask in GetIndexItemsTask(DataProviderModel, logIndices[0], LogTypes.EventLog, MainViewModel.Instance.GetTableSummaryAsync))
                {
                    tasks.Add(itemTask);
                }

                foreach (var itemTask in GetIndexItemsTask(DataProviderModel, logIndices[1], LogTypes.Syslog, MainViewModel.Instance.GetTableSummaryAsync))
                {
                    tasks.Add(itemTask);
                }

                foreach (var itemTask in GetIndexItemsTask(DataProviderModel, logIndices[2], LogTypes.TextLog, MainViewModel.Instance.GetTableSummaryAsync))
                {
                    tasks.Add(itemTask);
                }

                foreach (var itemTask in GetIndexItemsTask(DataProviderModel, logIndices[3], LogTypes.GraphAuditLog, MainViewModel.Instance.GetTableSummaryAsync))
                {
                    tasks.Add(itemTask);
                }

                foreach (var itemTask in GetIndexItemsTask(DataProviderModel, logIndices[4], LogTypes.SnmpTrap, MainViewModel.Instance.GetTableSummaryAsync))
                {
                    tasks.Add(itemTask);
                }

                // One unit per host and log pair; for example, 3 hosts with 4 logs each give 12.
                // Each task posts exactly one ProgressValue increment, whether it succeeds or
                // fails, so progress reaches this value. TableDetail shows this value as the row
                // count.
                ProgressMaximum = tasks.Count;

                // Keeps IsWaitingForResultEx set until every fetch has finished; the rows
                // themselves are added by callbacks queued on the UI context, not by this await.
                await Task.WhenAll(tasks);
            }
            finally
            {
                // Cleared on every exit path, including the early return and any exception, so
                // later refreshes are not blocked.
                IsWaitingForResultEx = false;
            }
        }

        /// <summary>
        /// Yields one Task.Run per log of every host in the index. Each task builds the log model,
        /// awaits the summary delegate off the UI thread and posts the row and the progress step
        /// back. On failure only the progress step is posted, so that log is left out and no error
        /// is shown.
        /// </summary>
        private IEnumerable<Task> GetIndexItemsTask(DataProviderModel dpModel, LogIndexModel model, LogTypes logType, Func<LogRepositoryLogModel, Task<TableMetaDataModel>> GetLogSummary)
        {
            foreach (var hostKvp in model.Index)
            {
                foreach (var log in hostKvp.Value)
                {
                    // The local function captures this iteration's host key and log, so each task
                    // works on its own pair.
                    async Task task()
                    {
                        try
                        {
                            var logRepositoryLogModel = new LogRepositoryLogModel(dpModel.Id, logType, hostKvp.Key, log);
                            var summary = await GetLogSummary(logRepositoryLogModel);
                            MainViewModel.Instance.Context.Post(x =>
                            {
                                OnSummaryEventTriggered(logRepositoryLogModel, summary);
                                ++ProgressValue;
                            }, null);
                        }
                        catch(Exception)
                        {
                            MainViewModel.Instance.Context.Post(x =>
                            {
                                ++ProgressValue;
                            }, null);
                        }
                    }

                    // Task.Run starts the work as soon as the caller pulls this item from the
                    // sequence.
                    yield return Task.Run(task);
                }
            }
        }

        #region Find

        /// <summary>
        /// Gets or sets the FindText.
        /// </summary>
        private string findText;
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
                    OnPropertyChanged("FindText");
                }
            }
        }

        /// <summary>
        /// Gets or sets the matchCase.
        /// </summary>
        private bool matchCase;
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
                    OnPropertyChanged("MatchCase");
                }
            }
        }

        /// <summary>
        /// Gets or sets the useRegEx.
        /// </summary>
        private bool useRegEx;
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
                    OnPropertyChanged("UseRegEx");
                }
            }
        }

        /// <summary>
        /// Find the next item.
        /// </summary>
        /// <param name="selectedItem">The currently selected item.</param>
        /// <param name="items">The items collection so we may loop to the top eventually if not found.</param>
        /// <returns>The next item.</returns>
        public IBaseViewModel Find(object selectedItem, IList items)
        {
            // The selection is cleared first, so empty search text or no match leaves nothing
            // selected.
            ClearSelectedItems();

            // If we do not have any text to search for, we fail.
            if (string.IsNullOrEmpty(findText))
            {
                return null;
            }

            // Both passes below compare list positions against this index.
            int selectedIndex = GetSelectedIndex(selectedItem, items);

            // Search forward from currently selected item.
            int i = 0;
            foreach (var item in items)
            {
                // The first pass tests only items after the selection; for example, with 5 items
                // and the selection at 2, it tests 3 and 4. Every item must be a DataRowViewModel
                // or the cast throws.
                if ((i > selectedIndex) && (((DataRowViewModel)item).IsMatch(findText, matchCase, useRegEx)))
                {
                    SelectItem((DataRowViewModel)item);

                    return (DataRowViewModel)item;
                }
                i++;
            }

            // search back to the currently selected item
            if (selectedIndex > 0)
            {
                // The wrap-around pass covers positions 0 up to and including the selection, so
                // the selected item can match again; a selection at 2 tests 0, 1 and 2. With an
                // index of 0 or below this pass is skipped, and with -1 the first pass has already
                // tested every item.
                i = 0;
                foreach (var item in items)
                {
                    if ((i <= selectedIndex) && (((DataRowViewModel)item).IsMatch(findText, matchCase, useRegEx)))
                    {
                        SelectItem((DataRowViewModel)item);

                        return (DataRowViewModel)item;
                    }
                    i++;
                }
            }

            return null;
        }

        /// <summary>
        /// Find the previous item.
        /// </summary>
        /// <param name="selectedItem">The currently selected item.</param>
        /// <param name="items">The collection of items for enumerating to the top eventually if not found.</param>
        /// <returns>The previous item.</returns>
        public IBaseViewModel FindPrevious(object selectedItem, IList items)
        {
            ClearSelectedItems();

            // If we do not have any text to search for, we fail.
            if (string.IsNullOrEmpty(findText))
            {
                return null;
            }

            int selectedIndex = GetSelectedIndex(selectedItem, items);

            // Search backwards from the currently selected item.
            for (int i = selectedIndex - 1; i >= 0; i--)
            {
                // The backward pass starts just before the selection; a selection at 3 tests 2, 1
                // and 0.
                var itemVM = (DataRowViewModel)items[i];

                if (itemVM.IsMatch(findText, matchCase, useRegEx))
                {
                    SelectItem(itemVM);

                    return itemVM;
                }
            }

            // search forward to the currently selected item
            if (selectedIndex < items.Count - 1)
            {
                // Wraps from the last item down to the selection inclusive; with 6 items and the
                // selection at 3 it tests 5, 4 and 3. The pass is skipped when the selection is
                // already the last item.
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (i >= selectedIndex) // Only go forward to the currently selected item
                    {
                        var itemVM = (DataRowViewModel)items[i];

                        if (itemVM.IsMatch(findText, matchCase, useRegEx))
                        {
                            SelectItem(itemVM);

                            return itemVM;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Select all matching items.
        /// </summary>
        /// <param name="items">The collection of items to select.</param>
        /// <returns>The first selected item.</returns>
        public IBaseViewModel FindAll(IList items)
        {
            ClearSelectedItems();

            // If we do not have any text to search for, we fail.
            if (string.IsNullOrEmpty(findText))
            {
                return null;
            }

            DataRowViewModel firstSelectedVM = null;

            // Loop through all items and select, tracking the first one.
            foreach (DataRowViewModel itemVM in items)
            {
                // Every match is added to the selection; the cast in the loop header throws if
                // items holds any other type.
                if (itemVM.IsMatch(findText, matchCase, useRegEx))
                {
                    SelectItem(itemVM);
                }

                // The return value is the first item, in list order, that is selected after its
                // match check, or null when none is.
                if (itemVM.IsSelected)
                {
                    if (firstSelectedVM == null)
                    {
                        firstSelectedVM = itemVM;
                    }
                }
            }

            return firstSelectedVM;
        }

        #endregion

        #region Data Detail

        /// <summary>
        /// Gets or sets the ProgressMaximum.
        /// </summary>
        private int progressMaximum;
        public int ProgressMaximum
        {
            get
            {
                return progressMaximum;
            }
            set
            {
                if (progressMaximum != value)
                {
                    progressMaximum = value;
                    OnPropertyChanged("ProgressMaximum");
                    // TableDetail reads this value as its row count, so its change is raised too.
                    OnPropertyChanged("TableDetail");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ProgressValue.
        /// </summary>
        private int progressValue;
        public int ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                if (progressValue != value)
                {
                    progressValue = value;  // needs to be set first
                    OnPropertyChanged("ProgressValue");
                }
            }
        }

        /// <summary>
        /// Gets or sets the IsWaitingForResultEx.
        /// </summary>
        private bool isWaitingForResultEx;
        public bool IsWaitingForResultEx
        {
            get
            {
                return isWaitingForResultEx;
            }
            set
            {
                if (isWaitingForResultEx != value)
                {
                    isWaitingForResultEx = value;
                    NotifyPropertyChanged("isWaitingForResultEx");
                }
            }
        }

        /// <summary>
        /// Gets or sets the TotalEntryCount.
        /// </summary>
        private ulong totalEntryCount;
        public ulong TotalEntryCount
        {
            get
            {
                return totalEntryCount;
            }
            set
            {
                if (totalEntryCount != value)
                {
                    totalEntryCount = value;  // needs to be set first
                    OnPropertyChanged("TotalEntryCount");
                    // Raised again for TableDetail, which includes this total.
                    OnPropertyChanged("TableDetail");
                }
            }
        }

        /// <summary>
        /// Gets the table detail.
        /// </summary>
        public string TableDetail
        {
            get
            {
                // For example, 12 logs holding 350 entries show 12 as the row count and 350 as the
                // total, with labels from Resources and the provider model formatted through
                // ToString.
                return string.Format("{0}:  {1}    {2}: {3}    {4}: {5}", Resources.NAME, DataProviderModel, Resources.ROWS, ProgressMaximum, Resources.TOTAL_COUNT, TotalEntryCount.ToIntegerString());
            }
        }

        /// <summary>
        /// Opens one detail view per selected row; every selected item must be a
        /// DashboardLogRepositoryLogDataRowViewModel or the cast throws.
        /// </summary>
        public void DataProperties(object sender)
        {
            foreach (var itemVM in SelectedItems)
            {
                var sumVM = (DashboardLogRepositoryLogDataRowViewModel)itemVM;
                MainViewModel.Instance.ViewDetail(new LogRepositoryLogViewModel(sumVM.Model));
            }
        }

        /// <summary>
        /// Asks once for the whole selection, then deletes the logs one at a time, awaiting each
        /// delete before the next starts. Only successful deletes are passed to OnDeleteCompeted.
        /// This method does not remove rows from the table itself.
        /// </summary>
        public async Task DeletePromptAsync()
        {
            // The selection is read once. selectedModels is a lazy query, run when the prompt text
            // is built.
            var selectedItems = SelectedItems;
            var selectedModels = selectedItems.Select(i => ((DashboardLogRepositoryLogDataRowViewModel)i).Model);
            if (Commands.AskQuestion(Resources.DELETE_CONFIRM + "\r\n\r\n" + StringUtil.ToListString(selectedModels)))
            {
                foreach (DashboardLogRepositoryLogDataRowViewModel itemVM in selectedItems)
                {
                   var logVM = new LogRepositoryLogViewModel(itemVM.Model);
                   var success = await logVM.DeleteEx();
                   if (success)
                    {
                        if (OnDeleteCompeted != null)
                        {
                            OnDeleteCompeted(itemVM);
                        }
                    }
                }
            }
        }

        #endregion

        public string SaveAsTitle => Resources.SAVE_AS_TITLE;

        public string SaveAsFilter => I18NResources.SELECT_FILENAME_FILTER_OUTPUT;

        public void SaveAs(object sender)
        {
            // Hands this tab to the shared save-as command; SaveAs(string) below writes the file.
            Commands.SaveAs(this);
        }

        public Task<int> SaveAs(string fileName)
        {
            // The page model takes its name from the primary log repository, not from this tab's
            // provider, and narrows the ulong total to int.
            var model = new PageCollectionModel()
            {
                Name = MainViewModel.Instance.DataProviderVMs.PrimaryLogRepositoryModel.Name,
                PageType = LogViewerPageTypes.None,
                TotalEntryCount = (int)totalEntryCount,
            };
            // Saves the rows that DataTable holds when this runs.
            return MainViewModel.Instance.SaveAs(DataTable, model, fileName);
        }
    }
}
