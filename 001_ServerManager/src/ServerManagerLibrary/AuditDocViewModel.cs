/*
 * Backs a paged, filterable grid of audit work items. InitializationComplete builds the state
 * filter; PostInitializationCompmlete then loads the saved column layout from a JSON file, or the
 * default one, and requests page one. Each paging call builds an AuditReaderParams, awaits
 * MainViewModel.Instance.GetAuditTableAsync and passes the response to ProcessResults.
 * ProcessResults rebuilds DataTable from ColumnsModel and lets UpdateList turn the rows into
 * AuditItemViewModels, refresh the column filters and copy the paging figures into
 * PageCollectionVM. IsWaitingForResult, shared by all of these, blocks overlapping reads until a
 * read completes or fails.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared;
using XPlatformShared.Data;
using XPlatformShared.Interfaces;
using XPlatformShared.ViewModels;

namespace ServerManagerLibrary
{
    public class AuditDocViewModel : BaseTablePageCollectionDocViewModel<AuditViewerOptionsViewModel, AuditItemViewModel>,
        ICollectionViewModel,
        INotifyPropertyChangedViewModel,
        IColumnFilterViewModel,
        IComplete,
        IDataTable,
        IDeletePromptAsync,
        IDeleteCollectionViewModel,
        IFindViewModel,
        IGroupByViewModel
    {
        /// <summary>
        /// Column filters sent with every read: created in InitializationComplete and later
        /// extended by UpdateColumnFilterVMs with NAME and ASSIGNED_TO entries.
        /// </summary>
        private DataTableFilterModel filterModel;
        /// <summary>
        /// Cached user names; null until QueryAvailableUsers finishes, and an item view model
        /// receives them at creation only when this is already set.
        /// </summary>
        private string[] availableUsers = null;

        /// <summary>
        /// Path of the JSON file that holds ColumnsModel; it is set by PostInitializationCompmlete,
        /// and SaveState needs it set first.
        /// </summary>
        private string SerializeFileName;

        public override string HelpTopic { get { return "Audit Work Items"; } }

        public override string ImageLargeStyle { get { return "AuditDocStyle"; } }

        public string DetailTitle { get { return Resources.AUDIT_ITEMS_DOC_DETAIL; } }

        public string DetailSubTitle { get { return Resources.AUDIT_ITEMS_DOC_SUB_DETAIL; } }

        public ICommand RefreshCommand { get { return new AsyncCommand(RefreshAsync); } }

        public ICommand EditCommand { get { return new Command(Edit); } }

        public bool IsRowSelected { get { return SelectedItems.Count > 0; } }

        public bool EnableClear { get { return ItemVMs.Count > 0; } }
        public ColumnsModel ColumnsModel { get; private set; }

        /// <summary>
        /// Filter view models by column key: STATE is built once from filterModel, while NAME and
        /// ASSIGNED_TO are built from the distinct values in the current table.
        /// </summary>
        public Dictionary<string, ColumnFilterViewModel> ColumnFilterVMs { get; set; } = new Dictionary<string, ColumnFilterViewModel>();

        public AuditDocViewModel()
            : base(new AuditViewerOptionsViewModel())
        {
            Title = Resources.NODE_AUDIT_ITEMS;
        }

        /// <summary>
        /// Overwrites the file with the current column layout, which PostInitializationCompmlete
        /// reads back on the next start.
        /// </summary>
        public void SaveState()
        {
            System.IO.File.WriteAllText(SerializeFileName, JsonConvert.SerializeObject(ColumnsModel));
        }

        public override void InitializationComplete()
        {
            // A second call returns here, so filterModel is not replaced and the filter choices
            // already made are kept.
            if (Initialized)
                return;

            base.InitializationComplete();

            //Set filters here
            filterModel = new DataTableFilterModel();

            // The state filter starts with New, Assigned and Rejected enabled and Complete and
            // Closed disabled; UpdateList later wraps this model in the STATE
            // ColumnFilterViewModel.
            ColumnFilterModel stateFilterModel = new ColumnFilterModel() { Key = "STATE", Text = Resources.STATE };
            stateFilterModel.Add(new ColumnFilterItemModel { Enabled = true, Key = "New", ImageStyle = AuditStateTypes.New.ImageStyle(), Text = AuditStateTypes.New.ToString() }, true);
            stateFilterModel.Add(new ColumnFilterItemModel { Enabled = true, Key = "Assigned", ImageStyle = AuditStateTypes.Assigned.ImageStyle(), Text = AuditStateTypes.Assigned.ToString() }, true);
            stateFilterModel.Add(new ColumnFilterItemModel { Enabled = false, Key = "Complete", ImageStyle = AuditStateTypes.Complete.ImageStyle(), Text = AuditStateTypes.Complete.ToString() }, true);
            stateFilterModel.Add(new ColumnFilterItemModel { Enabled = true, Key = "Rejected", ImageStyle = AuditStateTypes.Rejected.ImageStyle(), Text = AuditStateTypes.Rejected.ToString() }, true);
            stateFilterModel.Add(new ColumnFilterItemModel { Enabled = false, Key = "Closed", ImageStyle = AuditStateTypes.Closed.ImageStyle(), Text = AuditStateTypes.Closed.ToString() }, true);
            filterModel.Add(stateFilterModel, true);
        }

        /// <summary>
        /// Must follow InitializationComplete, because FirstPage sends filterModel and
        /// ProcessResults builds the table from the ColumnsModel loaded here; the first page is
        /// requested without being awaited.
        /// </summary>
        public void PostInitializationCompmlete(string serializeFileName)
        {
            SerializeFileName = serializeFileName;

            if (!System.IO.File.Exists(SerializeFileName))
            {
                ColumnsModel = AuditItemModel.CreateDefaultColumnsModel();
            }
            else
            {
                // An existing file takes precedence over the default layout, so saved column
                // changes persist between runs.
                ColumnsModel = JsonConvert.DeserializeObject<ColumnsModel>(System.IO.File.ReadAllText(SerializeFileName));
            }

            FirstPage().FireAndForget();
        }

        protected override IDataRowViewModel CreateDataRowViewModel(ICollectionViewModel parentVM, uint id, List<DataColumnEx> columnModels, DataRowEx row)
        {
            // Reads back the model that AddAsync and UpdateList store on each row under the Id
            // extended property; a value of any other type gives null.
            AuditItemModel model = row.GetExtendedProperty("Id") as AuditItemModel;
            return new AuditItemViewModel(parentVM, columnModels, row, model);
        }

        public ColumnFilterViewModel GetColumnFilterVM(string key)
        {
            // An unknown key gives null rather than an exception.
            if (ColumnFilterVMs.ContainsKey(key))
            {
                return ColumnFilterVMs[key];
            }

            return null;
        }

        public async Task<AuditItemViewModel> AddAsync()
        {
            AuditItemModel auditItemModel = new AuditItemModel()
            {
                ObjectType = AuditExecutableTypes.User,
                Name = Resources.AUDIT_NEW_DEFAULT_NAME
            };

            // The model returned by the server call replaces the local one, so the row and the
            // view model use whatever that call hands back.
            auditItemModel = await MainViewModel.Instance.SetAuditAsync(auditItemModel);

            DataRowEx row = new DataRowEx(DataTable, auditItemModel.ToRow(DataTable));
            row.SetExtendedProperty("Id", auditItemModel);
            DataTable.AddRow(row);

            AuditItemViewModel itemViewModel = new AuditItemViewModel(this, DataTable.Columns, row, auditItemModel);
            // A new item gets user names only if the cache is already filled; QueryAvailableUsers
            // covers the items created before that.
            if (availableUsers != null)
            {
                itemViewModel.SetAvailableUsers(availableUsers);
            }

            ItemVMs.Add(itemViewModel);
            return itemViewModel;
        }

        public void Apply()
        {
            // The column layout is written to disk before the grid is reloaded with it.
            SaveState();
            RefreshAsync().FireAndForget();
        }

        public Task ApplyFilterAsync()
        {
            // Filter changes reuse RefreshAsync, which rereads the current page with filterModel.
            return RefreshAsync();
        }

        async private Task QueryAvailableUsers()
        {
            availableUsers = await MainViewModel.Instance.GetActiveDirectoryUsers();

            // Pushes the fetched names into every item already shown; items created later pick
            // them up from availableUsers.
            foreach (var itemViewModel in ItemVMs)
            {
                itemViewModel.SetAvailableUsers(availableUsers);
            }
        }

        public void Edit(object sender)
        {
            MainViewModel.Instance.ViewPropertiesDoc(this);
        }

        public void Delete(object sender)
        {
            DeletePromptAsync().FireAndForget();
        }

        public Action<object> OnDeleteCompeted { get; set; }

        public int Count { get { return ItemVMs.Count; } }

        public async Task DeletePromptAsync()
        {
            // Returns quietly while a read is pending.
            if (IsWaitingForResult)
                return;

            try
            {
                List<object> selectedItems = SelectedItems;
                // The cast runs lazily when the question text is built, so the selection must hold
                // only AuditItemViewModels.
                IEnumerable<AuditItemModel> selectedModels = selectedItems.Select(i => ((AuditItemViewModel)i).Model);

                if (Commands.AskQuestion(Resources.DELETE_CONFIRM + "\r\n\r\n" + selectedModels.ToListString()))
                {
                    // Items are deleted one at a time: each server call is awaited before
                    // OnDeleteCompeted is notified and that item's document is closed, so a
                    // failure stops the loop and leaves the later items in place.
                    foreach (AuditItemViewModel itemVM in selectedItems)
                    {
                        await MainViewModel.Instance.DeleteAsync(itemVM.Model);
                        OnDeleteCompeted?.Invoke(itemVM);
                        MainViewModel.Instance.CloseAuditItemDoc(itemVM);
                    }
                }

                IsWaitingForResult = true;
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        public int IndexOf(object sender)
        {
            // Anything other than an AuditItemViewModel gives -1.
            AuditItemViewModel vm = sender as AuditItemViewModel;
            if (vm != null)
                return ItemVMs.IndexOf(vm);

            return -1;
        }

        public void RemoveItem(object sender)
        {
            AuditItemViewModel vm = sender as AuditItemViewModel;
            if (vm != null)
                ItemVMs.Remove(vm);
        }

        public IBaseViewModel GetItem(int index)
        {
            return ItemVMs[index];
        }

        public override bool IsFilterApplied { get { return false; } }

        public async override Task RefreshAsync()
        {
            // Unlike the paging methods, which return quietly, a pending read makes a refresh
            // throw.
            if (IsWaitingForResult)
                throw new Exception(Resources.LOG_REPOSITORY_READ_PENDING_ERROR);

            try
            {
                AuditReaderParams parms;

                // Only day paging is handled; it rereads the current page, and any other page type
                // leaves the grid untouched.
                if (LogViewerPageType == LogViewerPageTypes.Days)
                {
                    parms = new AuditReaderParams(0, LogViewerPageType,
                        PageCollectionVM.CurrentPage,
                        PageCollectionVM.PageSize,
                        autoAdvance,
                        filterModel);
                }
                else
                {
                    return;
                }

                // After a successful call the flag stays set until ProcessResults sees
                // READ_COMPLETE or ERROR; the catch clears it only when the call itself throws.
                IsWaitingForResult = true;
                AuditReadResponse response = await MainViewModel.Instance.GetAuditTableAsync(parms, OnProgress);
                ProcessResults(response);
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        public async override Task FirstPage()
        {
            try
            {
                if (IsWaitingForResult)
                    return;

                IsWaitingForResult = true;
                selectPosition = SelectPosition.Top;

                // Always asks for page 1 and, unlike the other reads, sends OptionsVM.Date and
                // runs for every page type.
                AuditReaderParams parms = new AuditReaderParams(0, LogViewerPageType, 1, PageCollectionVM.PageSize, autoAdvance, filterModel, OptionsVM.Date);
                ProcessResults(await MainViewModel.Instance.GetAuditTableAsync(parms, OnProgress));
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        public override Task PreviousPage()
        {
            return PreviousPage(SelectPosition.Top);
        }

        public async override Task PreviousPage(SelectPosition selectPosition)
        {
            try
            {
                if (IsWaitingForResult)
                    return;

                this.selectPosition = selectPosition;
                AuditReaderParams parms;

                if (LogViewerPageType == LogViewerPageTypes.Days)
                {
                    // For example, on page 3 this requests page 2; on page 1 nothing is read.
                    if (PageCollectionVM.CurrentPage == 1)
                        return;

                    // false is passed here where the other reads pass autoAdvance.
                    parms = new AuditReaderParams(0, LogViewerPageType,
                        PageCollectionVM.CurrentPage - 1,
                        PageCollectionVM.PageSize,
                        false,
                        filterModel);
                }
                else
                {
                    return;
                }

                IsWaitingForResult = true;
                AuditReadResponse response = await MainViewModel.Instance.GetAuditTableAsync(parms, OnProgress);
                ProcessResults(response);
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        public override Task NextPage()
        {
            return NextPage(SelectPosition.Top);
        }

        public async override Task NextPage(SelectPosition selectPosition)
        {
            try
            {
                if (IsWaitingForResult)
                    return;

                this.selectPosition = selectPosition;
                AuditReaderParams parms;
                AuditReadResponse response;

                if (LogViewerPageType == LogViewerPageTypes.Days)
                {
                    // Moving on is refused when the page has no latest timestamp or a zero one, or
                    // when it is already the last page; from page 2 of 5 this requests page 3.
                    if (!PageCollectionVM.PageLatestDT.HasValue || PageCollectionVM.PageLatestDT.Value.Ticks == 0)
                        return;

                    if (PageCollectionVM.CurrentPage == PageCollectionVM.TotalPages)
                        return;

                    parms = new AuditReaderParams(0, LogViewerPageType,
                        PageCollectionVM.CurrentPage + 1,
                        PageCollectionVM.PageSize,
                        autoAdvance,
                        filterModel);
                }
                else
                {
                    return;
                }

                IsWaitingForResult = true;
                response = await MainViewModel.Instance.GetAuditTableAsync(parms, OnProgress);
                ProcessResults(response);
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        public async override Task LastPage()
        {
            try
            {
                if (IsWaitingForResult)
                    return;

                // The bottom row is selected, and the request jumps straight to TotalPages, for
                // example from page 2 to page 5 of 5.
                selectPosition = SelectPosition.Bottom;
                AuditReaderParams parms;
                AuditReadResponse response;

                if (LogViewerPageType == LogViewerPageTypes.Days)
                {
                    if (!PageCollectionVM.PageLatestDT.HasValue || PageCollectionVM.PageLatestDT.Value.Ticks == 0)
                        return;

                    if (PageCollectionVM.TotalPages == PageCollectionVM.CurrentPage)
                        return;

                    parms = new AuditReaderParams(0, LogViewerPageType,
                        PageCollectionVM.TotalPages,
                        PageCollectionVM.PageSize,
                        autoAdvance,
                        filterModel);
                }
                else
                {
                    return;
                }

                IsWaitingForResult = true;
                response = await MainViewModel.Instance.GetAuditTableAsync(parms, OnProgress);
                ProcessResults(response);
            }
            catch (Exception)
            {
                IsWaitingForResult = false;
                throw;
            }
        }

        private void ProcessResults(AuditReadResponse response)
        {
            // The table is rebuilt from ColumnsModel for every response, even one whose state
            // matches no case, so rows never pile up across reads.
            DataTable = AuditItemModel.CreateDataTable(ColumnsModel);

            switch (response.State)
            {
                // Progress responses update the list but keep IsWaitingForResult set, so
                // navigation stays blocked until a completing or failing response arrives.
                case LogReaderStates.READ_STATUS:
                    UpdateList(response);
                    break;
                case LogReaderStates.READ_COMPLETE:
                    UpdateList(response);
                    IsWaitingForResult = false;
                    UpdatePageDetail(response);
                    break;
                case LogReaderStates.ERROR:
                    UpdateList(response);
                    IsWaitingForResult = false;
                    // The rows of an error response are still shown before the exception is
                    // displayed.
                    if (response.Exception != null)
                        Commands.DisplayException(response.Exception);
                    break;
            }
        }

        private void UpdateList(AuditReadResponse response)
        {
            // Any failure while building the list is logged instead of thrown, so ProcessResults
            // still goes on to clear the waiting flag.
            try
            {
                // When Clear is false the current items are not cleared here; the new list goes to
                // ReplaceRange in either case.
                if (response.Clear)
                {
                    ItemVMs.Clear();
                }

                var list = new List<AuditItemViewModel>();
                if (response.Rows != null)
                {
                    foreach (var item in response.Rows)
                    {
                        // Each row stores its model under Id so that CreateDataRowViewModel can
                        // recover it.
                        DataRowEx row = new DataRowEx(DataTable, item.ToRow(DataTable));
                        row.SetExtendedProperty("Id", item);
                        DataTable.AddRow(row);
                        AuditItemViewModel itemViewModel = new AuditItemViewModel(this, DataTable.Columns, row, item);
                        if (availableUsers != null)
                        {
                            itemViewModel.SetAvailableUsers(availableUsers);
                        }
                        list.Add(itemViewModel);
                    }
                }

                ItemVMs.ReplaceRange(list);

                foreach (var column in DataTable.Columns)
                {
                    // STATE keeps the fixed choices from InitializationComplete, so its view model
                    // is created only once, while NAME and ASSIGNED_TO are rebuilt from the loaded
                    // rows.
                    if (column.Key == "STATE")
                    {
                        if (!ColumnFilterVMs.ContainsKey(column.Key))
                        {
                            ColumnFilterModel cfm = filterModel.Get("STATE");
                            if (cfm != null)
                            {
                                ColumnFilterViewModel cfvm = new ColumnFilterViewModel(this, cfm);
                                foreach (var cfim in cfm.Items)
                                {
                                    cfvm.Add(cfim);
                                }
                                ColumnFilterVMs.Add(column.Key, cfvm);
                            }
                        }
                    }
                    else if (column.Key == "NAME" || column.Key == "ASSIGNED_TO")
                    {
                        UpdateColumnFilterVMs(column);
                    }
                }

                // The paging figures are copied from the response so that NextPage and LastPage
                // can test PageLatestDT and TotalPages.
                PageCollectionVM.PageLatestPosition = response.LatestPosition;
                PageCollectionVM.PageOldestPosition = response.OldestPosition;
                PageCollectionVM.TotalEntryCount = response.TotalEntryCount;
                PageCollectionVM.CurrentPage = response.CurrentPage;
                PageCollectionVM.PageLatestDT = response.PageLatestDT;
                PageCollectionVM.PageOldestDT = response.PageOldestDT;

                // A count of zero keeps the previous TotalPages; for example, 5 stays 5 when the
                // response reports 0.
                if (response.TotalPages > 0)
                    PageCollectionVM.TotalPages = response.TotalPages;

                PageCollectionVM.FilteredCount = response.FilteredCount;
                NotifyPropertyChanged("PageDetail");
                NotifyPropertyChanged("EnableFirstPage");
                NotifyPropertyChanged("EnablePreviousPage");
                NotifyPropertyChanged("EnableNextPage");
                NotifyPropertyChanged("EnableLastPage");
                OnComplete();
                // SetFocus receives the position chosen by the paging method that started this
                // read.
                SetFocus?.Invoke(selectPosition, response.Clear);

                // A null or empty user list starts another fetch after each read, so an empty
                // answer is requested again every time.
                if (availableUsers == null || availableUsers.Length == 0)
                {
                    QueryAvailableUsers().FireAndForget();
                }
            }
            catch (Exception ex)
            { Logger.Instance.Log(ex); }
        }
        /// <summary>
        /// Rebuilds the NAME and ASSIGNED_TO choices from the current DataTable without rereading
        /// from the server.
        /// </summary>
        public void UpdateColumnFilterVMs()
        {
            foreach (var column in DataTable.Columns)
            {
                if (column.Key == "NAME" || column.Key == "ASSIGNED_TO")
                    UpdateColumnFilterVMs(column);
            }
        }

        private void UpdateColumnFilterVMs(DataColumnEx dc)
        {
            string imageStyle = null;
            // Only the assigned-to choices get an image style; NAME choices have none.
            if (dc.Key == "ASSIGNED_TO")
                imageStyle = "AssignedToStyle";

            ColumnFilterModel columnFilterModel = new ColumnFilterModel(dc);
            // Each distinct column value becomes a filter choice that uses the value as both key
            // and text.
            var uniqueIds = DataTable.SelectDistict<string>(dc);
            foreach (string uid in uniqueIds)
            {
                columnFilterModel.Items.Add(new ColumnFilterItemModel { Key = uid, Text = uid, ImageStyle = imageStyle });
            }

            // The first time a column is seen, its new model joins filterModel so that reads send
            // it; later calls only pass the new values to the existing view model, and the model
            // built above is dropped.
            if (!ColumnFilterVMs.ContainsKey(dc.Key))
            {
                ColumnFilterVMs.Add(dc.Key, new ColumnFilterViewModel(this, columnFilterModel));
                filterModel.Items.Add(columnFilterModel);
            }
            else
                ColumnFilterVMs[dc.Key].Update(uniqueIds);
        }

    }
}
