/*
 * Builds one group of a summary report as a list of row view models, one for each row of the
 * group's data table. Each row pairs a host view model with a template view model and starts from
 * the monitor level found in the row. The two-argument constructor fills the rows and subscribes
 * to the application-wide monitor-state event, and matching updates are routed to the row with the
 * same host and template ids. The selection commands fan out per selected row to the main view
 * model and await all of them together. Dispose unsubscribes and hands back every host and
 * template view model the rows hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public abstract class BaseGenericSummaryReportGroupViewModel :
        BaseCollectionViewModel<MonitorDataRowViewModel>,
        IComplete, IDataTable, IMonitorCollectionViewModel
    {
        #region Public Properties
        public SummaryReportModel ReportModel { get; private set; }
        public SummaryReportGroupModel GroupModel { get; private set; }
        public DataTableEx DataTable { get { return GroupModel?.DataTable; } }
        public Action OnComplete { get; set; }
        /// <summary>
        /// When set, every row uses a template view model built from this model instead of looking
        /// one up by the row's TemplateId.
        /// </summary>
        public TemplateModel TemporaryTemplateModel { get; set; } = null;
        public bool SyncFromState { get; set; } = true;
        #endregion

        #region Constructors
        public BaseGenericSummaryReportGroupViewModel(ReportModel baseReportModel, SummaryReportGroupModel groupModel)
        {
            // The cast throws if the report's TypeModel is not a SummaryReportModel.
            ReportModel = (SummaryReportModel)baseReportModel.TypeModel;
            GroupModel = groupModel;

            // Runs while TemporaryTemplateModel is still null, so the rows built here always look
            // up their templates by the row's TemplateId.
            Initialize();

            MainViewModel.Instance.MonitorStateUpdatedEvent += OnMonitorStateUpdated;
        }
        /// <summary>
        /// Stores the models only: no rows are built and no state handler is added here, so
        /// Initialize must be called to fill ItemVMs.
        /// </summary>
        public BaseGenericSummaryReportGroupViewModel(ReportModel baseReportModel, SummaryReportGroupModel groupModel, TemplateModel temporaryTemplateModel)
        {
            TemporaryTemplateModel = temporaryTemplateModel;
            ReportModel = (SummaryReportModel)baseReportModel.TypeModel;
            GroupModel = groupModel;
        }
        #endregion

        #region Public Methods
        public override void Dispose()
        {
            // Removing a handler that was never added has no effect, so this also runs for
            // instances made by the three-argument constructor.
            MainViewModel.Instance.MonitorStateUpdatedEvent -= OnMonitorStateUpdated;
            // Each host and template view model came from Initialize, so each is handed back here
            // before its row is disposed.
            foreach (MonitorDataRowViewModel vm in ItemVMs)
            {
                MainViewModel.Instance.HostVMs.ReleaseBoundObjectViewModel(vm.HostVM);
                MainViewModel.Instance.TemplateVMs.ReleaseBoundObjectViewModel(vm.TemplateVM);
                vm.Dispose();
            }
            base.Dispose();
        }
        /// <summary>
        /// Expects every row to carry a HostId extended property and, unless a temporary template
        /// is set, a TemplateId property. Both are unboxed to uint, so a missing or differently
        /// typed value throws.
        /// </summary>
        public void Initialize()
        {
            ImageStyle = "TemplateSmallLightVCenterStyle";
            foreach (DataRowEx row in GroupModel.DataTable.Rows)
            {
                uint hostId = (uint)row.GetExtendedProperty("HostId");
                uint templateId = 0;
                if (TemporaryTemplateModel == null)
                {
                    templateId = (uint)row.GetExtendedProperty("TemplateId");
                }
                HostViewModel hostVM = MainViewModel.Instance.HostVMs.CreateBoundObjectViewModel(hostId);
                TemplateViewModel templateVM;
                if (TemporaryTemplateModel == null)
                {
                    templateVM = MainViewModel.Instance.TemplateVMs.CreateBoundObjectViewModel(templateId);
                }
                else
                {
                    // A fresh template view model is created for each row and is not registered
                    // with TemplateVMs.
                    templateVM = new TemplateViewModel(null, TemporaryTemplateModel, false);
                }
                Initialize(hostVM, templateVM, row);
            }
        }
        /// <summary>
        /// Adds a row only when both view models exist. If either lookup returned null, the row is
        /// dropped and the other view model is released, so nothing obtained is left without a
        /// holder.
        /// </summary>
        private void Initialize(HostViewModel hostVM, TemplateViewModel templateVM, DataRowEx row)
        {
            if (hostVM != null && templateVM != null)
            {
                hostVM.MonitorModel = new MonitorModel(hostVM.Host, templateVM.Model);
                foreach (object obj in row.Cells)
                {
                    // The first Level cell found sets the host's state; later Level cells are
                    // ignored, and a row with no Level leaves the state unchanged.
                    if (obj is Level)
                    {
                        Level level = (Level)obj;
                        hostVM.MonitorState = MonitorStatesHelper.MapToState(level);
                        break;
                    }
                }

                // The report's GroupBy setting is passed to each row along with the table columns.
                ItemVMs.Add(new MonitorDataRowViewModel(this, hostVM, templateVM, null, DataTable.Columns, row, ReportModel.GroupBy));
            }
            else
            {
                if (hostVM != null)
                {
                    MainViewModel.Instance.HostVMs.ReleaseBoundObjectViewModel(hostVM);
                }
                if (templateVM != null)
                {
                    MainViewModel.Instance.TemplateVMs.ReleaseBoundObjectViewModel(templateVM);
                }
            }
        }
        #endregion

        #region Public Properties
        public string GroupByTitle { get; protected set; }
        public string ImageStyle { get; protected set; }
        /// <summary>
        /// True when either the report's Message flag or its TriggerMessage flag is set; subclasses
        /// may override this.
        /// </summary>
        public virtual bool DisplayMessage { get { return ReportModel.Message || ReportModel.TriggerMessage; } }
        #endregion

        #region Private Methods
        /// <summary>
        /// keyIds is expected as [hostId, templateId], and Contains checks that shape before the
        /// indices are read. Example: [12, 40] refreshes every row whose host id is 12 and whose
        /// template id is 40.
        /// </summary>
        private void OnMonitorStateUpdated(uint[] keyIds, MonitorStatusModel status)
        {
            if (!Contains(keyIds)) return;

            uint hostId = keyIds[0];
            uint templateId = keyIds[1];
            // Loops over a copy, so changes to ItemVMs during a refresh do not break the
            // enumeration.
            MonitorDataRowViewModel[] vms = ItemVMs.ToArray();
            foreach (MonitorDataRowViewModel itemVM in vms)
            {
                if (itemVM.HostVM.Id == hostId &&
                   itemVM.TemplateVM.Template.Id == templateId)
                {
                    Refresh(itemVM, status);
                }
            }
        }
        /// <summary>
        /// Returns false for null or for any array that is not exactly two long, so the caller can
        /// index 0 and 1 without further checks.
        /// </summary>
        private bool Contains(uint[] keyIds)
        {
            if (keyIds == null || keyIds.Length != 2) return false;

            uint hostId = keyIds[0];
            uint templateId = keyIds[1];
            foreach (MonitorDataRowViewModel itemVM in ItemVMs)
            {
                if (itemVM.HostVM.Id == hostId &&
                   itemVM.TemplateVM.Template.Id == templateId)
                {
                    return true;
                }
            }
            return false;
        }
        private void Refresh(MonitorDataRowViewModel itemVM, MonitorStatusModel status)
        {
            // A null status is ignored and the row stays as it was.
            if (status == null) return;

            HostViewModel hostVM = itemVM.HostVM;
            TemplateViewModel templateVM = itemVM.TemplateVM;

            itemVM.OnMonitorStateUpdated(hostVM.Id, templateVM.Id, status);
        }
        #endregion

        #region Commands
        /// <summary>
        /// For each selected row the host is used when it is a monitor; the template is used only
        /// otherwise, and rows where neither is a monitor are skipped.
        /// </summary>
        public void ViewHistory()
        {
            foreach (MonitorDataRowViewModel itemVM in SelectedItems)
            {
                if (itemVM.HostVM.IsMonitor)
                {
                    MainViewModel.Instance.ViewHistory(itemVM.HostVM as IMonitorViewModel);
                }
                else if (itemVM.TemplateVM.IsMonitor)
                {
                    MainViewModel.Instance.ViewHistory(itemVM.TemplateVM as IMonitorViewModel);
                }
            }
        }
        /// <summary>
        /// Starts one clear for each eligible selected row and awaits them together; with no
        /// selection the list is empty and the task completes at once.
        /// </summary>
        public async Task ClearAlert()
        {
            List<Task> tasks = new List<Task>();

            foreach (MonitorDataRowViewModel itemVM in SelectedItems)
            {
                if (itemVM.HostVM.IsMonitor)
                {
                    tasks.Add(MainViewModel.Instance.ClearAlert(itemVM.HostVM));
                }
                else if (itemVM.TemplateVM.IsMonitor)
                {
                    tasks.Add(MainViewModel.Instance.ClearAlert(itemVM.TemplateVM as IKeyParameters));
                }
            }

            await Task.WhenAll(tasks);
        }
        /// <summary>
        /// Unlike the other commands, this one executes every selected row through its
        /// MonitorModel, without checking IsMonitor.
        /// </summary>
        public async Task Execute()
        {
            List<Task> tasks = new List<Task>();

            foreach (MonitorDataRowViewModel itemVM in SelectedItems)
            {
                tasks.Add(MainViewModel.Instance.Execute(itemVM.MonitorModel));
            }
            await Task.WhenAll(tasks);
        }
        /// <summary>
        /// Verbose execution runs on the host or template view model itself rather than through the
        /// main view model.
        /// </summary>
        public async Task ExecuteVerbose()
        {
            List<Task> tasks = new List<Task>();
            foreach (MonitorDataRowViewModel itemVM in SelectedItems)
            {
                if (itemVM.HostVM.IsMonitor)
                {
                    tasks.Add(itemVM.HostVM.ExecuteVerbose());
                }
                else if (itemVM.TemplateVM.IsMonitor)
                {
                    tasks.Add(itemVM.TemplateVM.ExecuteVerbose());
                }
            }
            await Task.WhenAll(tasks);
        }
        /// <summary>
        /// Uses the same host-first choice as ClearAlert and awaits all resets together.
        /// </summary>
        public async Task ResetState()
        {
            List<Task> tasks = new List<Task>();

            foreach (MonitorDataRowViewModel itemVM in SelectedItems)
            {
                if (itemVM.HostVM.IsMonitor)
                {
                    tasks.Add(MainViewModel.Instance.ResetState(itemVM.HostVM));
                }
                else if (itemVM.TemplateVM.IsMonitor)
                {
                    tasks.Add(MainViewModel.Instance.ResetState(itemVM.TemplateVM));
                }
            }
            await Task.WhenAll(tasks);
        }
        #endregion
    }
}
