/*
 * Backs the error-report document. It loads a table report for the report model, then requests
 * each row's monitor status concurrently and adds one row view model for each host/template pair
 * whose status has a result. The first refresh subscribes to the main view model's monitor-state
 * event. After that, states ordered before Cleared remove the matching row, and other states
 * update or add rows; Dispose unsubscribes. SaveAs fills the table with the displayed rows only
 * for the duration of the export.
 */
using DrareNex.Administration.ServerManagerLibrary;
using System.Windows.Input;
using XPlatformShared;

namespace ServerManagerLibrary {
    public class ErrorReportDocViewModel : BaseSummaryDocViewModel, ISaveAs {
        private ErrorReportViewModel VM;
        private bool subscribeToStateUpdatedEvent;
        public override bool DisplayEditCommand => false;
        public ICommand PropertiesCommand => null;
        /// <summary>
        /// Single permit: RefreshAsync returns at once when a refresh already holds it, so
        /// overlapping calls are dropped rather than queued.
        /// </summary>
        readonly System.Threading.SemaphoreSlim semaphoreSlim = new System.Threading.SemaphoreSlim(1, 1);
        public ErrorReportDocViewModel(ErrorReportViewModel vm) {
            VM = vm;
            Text = vm.Text;

            IsMessagePreviewSupported = true;
            IsMessagePreviewEnabled = true;
            IsMessagePreviewOverridden = true;
        }
        public override void InitializationComplete() {
            // The Initialized guard means the first load starts only once; FireAndForget runs it
            // without awaiting.
            if (!Initialized) {
                base.InitializationComplete();
               
                RefreshAsync().FireAndForget(null);
            }
        }
        public override void Dispose() {
            // Runs even if no refresh ever subscribed; removing a handler that was never added
            // leaves the invocation list unchanged.
            MainViewModel.Instance.MonitorStateUpdatedEvent -= OnStateUpdatedEvent;
            base.Dispose();
        }

 

        public override string ImageLargeStyle => nameof(ImageStyles.ErrorsDocumentStyle);
        public string DetailTitle => Text;
        public string DetailSubTitle => Resources.ERROR_REPORT_DETAIL_SUB_TITLE1;
        public string SaveAsFileName => Resources.ERRORS + ".html";
        public override void SaveAs(object sender) {
            Commands.SaveAs.Invoke((ISaveAs)this);
        }
        public async System.Threading.Tasks.Task<int> SaveAs(string fileName) {
            var dt = DataTable;
            // Before any report has loaded there is nothing to export.
            if (dt == null) {
                throw new System.Exception(Resources.ERROR_NO_RESULTS);
            }
            dt.SetExtendedProperty("SummaryReportGroupByTypes",SummaryReportGroupByTypes.None);
            // The table is rebuilt from the current ItemVMs, so the export matches what is
            // displayed, including rows added later by state events.
            dt.Rows.Clear();
            foreach (var i in ItemVMs) {
                dt.AddRow(i.Row);
            }

            var pageCollectionModel=new PageCollectionModel {
                Name = VM.Name,
                PageType=LogViewerPageTypes.None,
                TotalEntryCount= dt.Rows.Count
            };
            var n=await MainViewModel.Instance.SaveAs(dt, pageCollectionModel, fileName);
            // Rows are cleared again after saving, so the table holds rows only during an export.
            dt.Rows.Clear();
            return n;
        }

        protected override async System.Threading.Tasks.Task RefreshAsync() {
            // Checked before WaitAsync so a second caller returns instead of waiting for the
            // running refresh.
            if (semaphoreSlim.CurrentCount == 0) return;       
            await semaphoreSlim.WaitAsync();
            try {
                // The flag keeps the handler from being added again on later refreshes.
                if (!subscribeToStateUpdatedEvent) {
                    MainViewModel.Instance.MonitorStateUpdatedEvent += OnStateUpdatedEvent;
                    subscribeToStateUpdatedEvent = true;
                }
                ItemVMs.Clear();
                var reportContentModel = await MainViewModel.Instance.GetReportContent<TableReportContentModel>(VM.Model, nameof(MonitorAction.ViewTempTableReport), null, null);
                // With no tables the method returns with ItemVMs empty and DataTable unchanged;
                // the finally still releases the semaphore.
                if (reportContentModel.DataTables.Count == 0) {
                    return;
                }
                // OnComplete fires only when the first table is loaded, not on later refreshes.
                if (DataTable == null) {
                    DataTable=reportContentModel.DataTables[0];
                    OnComplete?.Invoke();
                }else {
                    DataTable=reportContentModel.DataTables[0];
                }
                // Maps each status task back to its host and template, so results can be matched
                // when they complete in any order.
                var taskDictionary = new System.Collections.Generic.Dictionary<System.Threading.Tasks.Task<MonitorStatusModel>, System.Tuple<HostViewModel, TemplateViewModel>>();
                var taskList = new System.Collections.Generic.List<System.Threading.Tasks.Task<MonitorStatusModel>>();

                foreach (XPlatformShared.Data.DataRowEx row in DataTable.Rows) {
                    // Unboxing to uint throws InvalidCastException unless the stored value is
                    // exactly a uint.
                    var hostId = (uint)row.GetExtendedProperty("HostId");
                    var templateId = (uint)row.GetExtendedProperty("TemplateId");
                    var hostVM = MainViewModel.Instance.HostVMs.GetObjectViewModel(hostId);
                    var templateVM = MainViewModel.Instance.TemplateVMs.GetObjectViewModel(templateId);
                    // Replaces the host view model's MonitorModel with one built for this
                    // host/template pair before its status is requested.
                    hostVM.MonitorModel=new MonitorModel(hostVM.Model, templateVM.Model);
                    var task = MainViewModel.Instance.GetStatus(hostVM.MonitorModel);
                    taskDictionary.Add(task, new System.Tuple<HostViewModel, TemplateViewModel>(hostVM, templateVM));
                }
                taskList.AddRange(taskDictionary.Keys);
                // Statuses are handled in completion order. For example, if tasks finish second,
                // third, first, their rows are added in that order. Awaiting a faulted task
                // rethrows and ends the refresh.
                while (taskList.Count > 0) {
                    var task = await System.Threading.Tasks.Task.WhenAny(taskList);
                    taskList.Remove(task);
                    var monitorStatus = await task;
                    var item = taskDictionary[task];
                    if (monitorStatus != null) {
                        Refresh(item.Item1, item.Item2, monitorStatus);
                    }
                }
            }
            finally {
                semaphoreSlim.Release();
            }
        }
        void Refresh(HostViewModel hostVM, TemplateViewModel templateVM, MonitorStatusModel status) {
            if (status == null) return;
            System.Collections.Generic.List<MonitorDataRowViewModel> rowVMs = null;

            // Every existing row receives the status; the pair's ids are passed so each row can
            // check whether it matches.
            foreach (var row in ItemVMs) {
                row.OnMonitorStateUpdated(hostVM.Id, templateVM.Id, status);
            }

            rowVMs = null;
            // A new row is added only when a result exists and no row for this pair is present
            // yet, which avoids duplicate rows.
            if (status.SResultModel.ResultModel != null) {               
                if (GetChild(hostVM, templateVM) == null) {
                    if (rowVMs == null) {
                        rowVMs = new System.Collections.Generic.List<MonitorDataRowViewModel>();
                    }
                    rowVMs.Add(MonitorDataRowViewModel.Create(
                       this,
                        DataTable,
                        hostVM, templateVM,
                        status, status.SResultModel.ResultModel,
                        SummaryReportGroupByTypes.None));
                }
        
            }
            if (rowVMs != null) {
                  ItemVMs?.AddRange(rowVMs);
            }
        }
        private MonitorDataRowViewModel GetChild(HostViewModel hostVM, TemplateViewModel templateVM) {
            // Linear search matching on both host and template Id.
            foreach (MonitorDataRowViewModel item in ItemVMs) {
                if (item.HostVM.Id == hostVM.Id &&
                    item.TemplateVM.Id == templateVM.Id) {
                    return item;
                }
            }
            return null;
        }

        public void OnStateUpdatedEvent(uint[] keyIds, MonitorStatusModel status) {
            // Until a table has loaded, any state event triggers a full refresh instead of an
            // incremental update.
            if (DataTable == null) {
                RefreshAsync().FireAndForget(null);
                return;
            }
            if (ItemVMs == null) return;
            // keyIds[0] is the host id and keyIds[1] the template id; shorter arrays are ignored.
            if (keyIds == null || keyIds.Length < 2) return;
            if (status == null) return;
            uint hostId = keyIds[0];
            uint templateId = keyIds[1];

            if (status.State < MonitorRunState.Cleared) {

                // At most one row is removed per event. The break also stops the enumeration right
                // after the collection is modified. A row whose host or template model is null is
                // removed first, if one comes before the match.
                foreach (var item in ItemVMs) {
                    var host = item.HostVM.Model;
                    var template = item.TemplateVM.Model;
                    if (host == null || template == null) {
                        ItemVMs.Remove(item);
                        item.Dispose();
                        break;
                    }
                    else if (host.Id == hostId && template.Id == templateId) {
                        ItemVMs.Remove(item);
                        item.Dispose();
                        break;
                    }
                }
            }
            else {
                // For Cleared and later states, the status is applied through Refresh, which
                // updates existing rows or adds a new one.
                var hostVM = MainViewModel.Instance.HostVMs.GetObjectViewModel(hostId);
                var templateVM = MainViewModel.Instance.TemplateVMs.GetObjectViewModel(templateId);
                hostVM.MonitorModel = new MonitorModel(hostVM.Model, templateVM.Model);
                Refresh(hostVM, templateVM, status);
            }
        }

        public async System.Threading.Tasks.Task HostProperties() {
            // Opens each selected row's host document in turn, waiting for each one before the
            // next.
            foreach (MonitorDataRowViewModel item in SelectedItems) {
                await MainViewModel.Instance.ViewDoc(item.HostVM.Model);
            }
        }

        public void TemplateProperties() {
            foreach (MonitorDataRowViewModel item in SelectedItems) {
                // Opens the template document for each selected row.
                MainViewModel.Instance.ViewDoc(item.TemplateVM.Model);
            }
        }
    }


}
