/*
 * Shows one host's templates as table rows, each carrying that template's latest monitor status.
 * The constructor wraps the host in a view model added to HostVMs, takes the table schema from the
 * host model and subscribes to state updates and host events. InitializationComplete then starts
 * the first refresh once. Live state events, newly added templates and manual refreshes all go
 * through Refresh, which creates a row the first time a template reports a result and otherwise
 * forwards the status to the existing rows. SaveAs copies the rows into the shared table for
 * export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class HostSummaryDocViewModel : BaseSummaryDocViewModel, ISaveAs
    {
        #region Private Properties
        private HostViewModel VM { get; set; }
        #endregion

        #region Commands
        public ICommand PropertiesCommand { get { return new Command(Edit); } }
        #endregion

        #region Constructors
        public HostSummaryDocViewModel(HostModel model)
        {
            VM = new HostViewModel(null, model, false);
            MainViewModel.Instance.HostVMs.AddObjectViewModel(VM);
            Text = DetailTitle;
            DisplaySubTitle = false;
            IsMessagePreviewSupported = true;
            IsMessagePreviewEnabled = true;
            IsMessagePreviewOverridden = true;
            // Table with the host's column layout; SaveAs fills it only for the duration of an
            // export.
            DataTable = model.GetDataTable();

            MainViewModel.Instance.MonitorStateUpdatedEvent += Instance_MonitorStateUpdatedEvent;
            VM.PropertyChanged += HostVM_PropertyChanged;
            VM.OnChildAdded += HostVM_OnChildCreated;
            VM.OnChildDeleted += HostVM_OnChildDeleted;
        }
        #endregion

        #region Public Methods
        public override void InitializationComplete()
        {
            // Prevents a second refresh if InitializationComplete is called again.
            if (!Initialized)
            {
                base.InitializationComplete();
                // The refresh is started without being awaited.
                RefreshAsync().FireAndForget();
            }
        }
        public override void Dispose()
        {
            MainViewModel.Instance.MonitorStateUpdatedEvent -= Instance_MonitorStateUpdatedEvent;
            VM.PropertyChanged -= HostVM_PropertyChanged;
            VM.OnChildAdded -= HostVM_OnChildCreated;
            VM.OnChildDeleted -= HostVM_OnChildDeleted;
            
            base.Dispose();
        }
        #endregion

        #region Public Properties
        public override string ImageLargeStyle { get { return "HostDocumentStyle"; } }
        /// <summary>
        /// Rebuilt on each read from the host's LongDisplay and the resource title.
        /// </summary>
        public string DetailTitle { get { return VM.Model.LongDisplay + " " + Resources.HOST_SUMMARY_TITLE; } }
        public string DetailSubTitle { get { return null; } }
        #endregion

        #region Public Methods
        public override void SaveAs(object sender)
        {
            Commands.SaveAs.Invoke(this);
        }
        /// <summary>
        /// Fills DataTable from the current rows only for the export and empties it again once the
        /// save returns. The grouping property is set to None because this table is not grouped,
        /// and the main view model's result is returned unchanged.
        /// </summary>
        public async Task<int> SaveAs(string fileName)
        {
            DataTableEx dt = DataTable;
            dt.SetExtendedProperty("SummaryReportGroupByTypes", (byte)SummaryReportGroupByTypes.None);
            dt.Rows.Clear();
            foreach (MonitorDataRowViewModel itemVM in ItemVMs)
            {
                dt.AddRow(itemVM.Row);
            }

            // TotalEntryCount equals the number of rows copied; for example, 5 rows give 5.
            PageCollectionModel pcm = new PageCollectionModel()
            {
                Name = VM.Name,
                PageType = LogViewerPageTypes.None,
                TotalEntryCount = dt.Rows.Count
            };

            int result = await MainViewModel.Instance.SaveAs(dt, pcm, fileName);
            dt.Rows.Clear();
            return result;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// keyIds is [hostId, templateId], and events for other hosts or malformed arrays are
        /// ignored. Only the first row with the template triggers Refresh, which itself updates
        /// every row, so one call is enough. A template that has no row is not added here.
        /// </summary>
        private void Instance_MonitorStateUpdatedEvent(uint[] keyIds, MonitorStatusModel status)
        {
            if (keyIds == null || keyIds.Length != 2) return;

            uint hostId = keyIds[0];
            uint templateId = keyIds[1];
            if (hostId != VM.Id) return;
            foreach (MonitorDataRowViewModel itemVM in ItemVMs)
            {
                if (itemVM.TemplateVM.Id == templateId)
                {
                    Refresh(itemVM.TemplateVM, status);
                    break;
                }
            }
        }
        /// <summary>
        /// A new template gets a row as soon as a status with a result is available.
        /// </summary>
        private void HostVM_OnChildCreated(TemplateViewModel templateVM)
        {
            GetStatus(templateVM).FireAndForget();
        }
        private void HostVM_OnChildDeleted(TemplateViewModel templateVM)
        {
            // Matches are collected first because ItemVMs cannot be changed while it is being
            // enumerated.
            if (ItemVMs != null)
            {
                List<MonitorDataRowViewModel> itemVMs = new List<MonitorDataRowViewModel>();
                foreach (MonitorDataRowViewModel itemVM in ItemVMs)
                {
                    if (itemVM.TemplateVM.Id == templateVM.Id)
                    {
                        itemVMs.Add(itemVM);
                    }
                }
                ItemVMs.RemoveRange(itemVMs);
            }
        }

        /// <summary>
        /// Only a change to the host's Text updates the document title.
        /// </summary>
        private void HostVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                Text = DetailTitle;
                NotifyPropertyChanged("Text");
                NotifyPropertyChanged("DetailTitle");
            }      
        }
        /// <summary>
        /// Returns at once if a refresh is already running, and the finally block resets
        /// IsWaitingForResult even if a request throws. All rows are dropped, a status request
        /// starts for each template child of the host that has a registered view model, and results
        /// are applied in completion order. OnComplete runs only after every status has been
        /// handled.
        /// </summary>
        protected override async Task RefreshAsync()
        {
            if (IsWaitingForResult) return;

            IsWaitingForResult = true;
            try
            {
                 ItemVMs.Clear();

                // Maps each pending status task back to its template view model.
                Dictionary<Task<MonitorStatusModel>, TemplateViewModel> taskDictionary = new Dictionary<Task<MonitorStatusModel>, TemplateViewModel>();
                List<Task<MonitorStatusModel>> taskList = new List<Task<MonitorStatusModel>>();
                foreach (NodeModel node in await MainViewModel.Instance.GetModels(VM.Model))
                {
                    if (node.Type == NodeTypes.template)
                    {
                        TemplateViewModel templateVM = MainViewModel.Instance.TemplateVMs.GetObjectViewModel(node.Id);
                        if (templateVM != null)
                        {
                            // Pairs this host with the template on the template's view model
                            // before its status is requested.
                            templateVM.MonitorModel = new MonitorModel(VM.Model, templateVM.Model);
                            taskDictionary.Add(MainViewModel.Instance.GetStatus(templateVM), templateVM);
                        }
                    }
                }
                taskList.AddRange(taskDictionary.Keys);
                while (taskList.Count > 0)
                {
                    // Example: with three requests, the fastest one finishes first and its row
                    // appears before the others.
                    Task<MonitorStatusModel> task = await Task.WhenAny(taskList);
                    taskList.Remove(task);

                    MonitorStatusModel status = await task;
                    TemplateViewModel templateVM = taskDictionary[task];
                    // Null statuses are skipped and leave no row.
                    if (status != null)
                    {
                        Refresh(templateVM, status);
                    }
                }
                OnComplete?.Invoke();
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        private void Edit(object sender)
        {
            MainViewModel.Instance.ViewDoc(VM);
        }

        /// <summary>
        /// Uses the template's cached Status when there is one and otherwise asks the main view
        /// model; a null result leaves the rows unchanged.
        /// </summary>
        private async Task GetStatus(TemplateViewModel templateVM)
        {
            MonitorStatusModel status;
            if (templateVM.Status != null)
            {
                status = templateVM.Status;
            }
            else
            {
                status = await MainViewModel.Instance.GetStatus(templateVM);
            }
            Refresh(templateVM, status);

        }
        /// <summary>
        /// Every row receives the host id, template id and status. Then, if the status carries a
        /// ResultModel and no row exists yet for this template, a row is created from it. Example:
        /// the first status with a result for template 7 adds a row, and later statuses only update
        /// that row.
        /// </summary>
        private void Refresh(TemplateViewModel templateVM, MonitorStatusModel status)
        {
            if (status == null) return;
            List<MonitorDataRowViewModel> newGroupVMs;
            foreach (MonitorDataRowViewModel itemVM in ItemVMs)
            {
                itemVM.OnMonitorStateUpdated(VM.Id, templateVM.Id, status);
            }
            newGroupVMs = null;

            if (status.SResultModel.ResultModel != null)
            {
                if (GetChild(templateVM) == null)
                {
                    if (newGroupVMs == null)
                    {
                        newGroupVMs = new List<MonitorDataRowViewModel>();
                    }
                    newGroupVMs.Add(MonitorDataRowViewModel.Create(this, DataTable, VM, templateVM, status, status.SResultModel.ResultModel, SummaryReportGroupByTypes.None));
                }
            }

            if (newGroupVMs != null)
            {
                ItemVMs?.AddRange(newGroupVMs);
            }
        }


 
        /// <summary>
        /// Returns the first row whose template id matches, or null if there is none.
        /// </summary>
        private MonitorDataRowViewModel GetChild(TemplateViewModel templateVM)
        {
            foreach(MonitorDataRowViewModel itemVM in ItemVMs)
            {
                if(itemVM.TemplateVM.Id == templateVM.Id)
                {
                    return itemVM;
                }
            }
            return null;
        }
        #endregion
    }
}
