/*
 * Shared base for summary documents whose table rows are monitor data rows. Subclasses supply
 * RefreshAsync and SaveAs, and this class wires them to commands and provides the row actions.
 * Each action walks ItemVMs.SelectedItems and, for every selected row, targets the host when it is
 * a monitor and otherwise the template, passing the work to the main view model. The asynchronous
 * actions start all their tasks before awaiting them together.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public abstract class BaseSummaryDocViewModel : BaseTableDocViewModel<MonitorDataRowViewModel>, IMonitorCollectionViewModel, IComplete, IDataTable
    {
        #region Protected Methods
        protected abstract Task RefreshAsync();
        #endregion

        #region Public Methods
        public abstract void SaveAs(object sender);
        #endregion

        #region Commands
        /// <summary>
        /// A new command object is created on every read of this property.
        /// </summary>
        public ICommand RefreshCommand { get { return new AsyncCommand(RefreshAsync); } }
        public ICommand SaveAsCommand { get { return new Command(SaveAs); } }
        /// <summary>
        /// True by default; subclasses can override it to hide the edit command.
        /// </summary>
        public virtual bool DisplayEditCommand { get { return true; } }
        #endregion

        #region Public Properties
        /// <summary>
        /// Optional callback invoked by subclasses; HostSummaryDocViewModel calls it after a full
        /// refresh has processed every status.
        /// </summary>
        public Action OnComplete { get; set; }
        public bool SyncFromState { get; set; } = true;
        #endregion

        #region Constructors
        public BaseSummaryDocViewModel()
        {
        }
        #endregion
        #region Commands
        /// <summary>
        /// The host is preferred over the template when both are monitors, and rows where neither
        /// is a monitor are skipped.
        /// </summary>
        public void ViewHistory()
        {
            foreach (MonitorDataRowViewModel itemVM in ItemVMs.SelectedItems)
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
        /// Clears run concurrently; an empty selection gives a wait that is already complete.
        /// </summary>
        public async Task ClearAlert()
        {
            List<Task> tasks = new List<Task>();

            foreach (MonitorDataRowViewModel itemVM in ItemVMs.SelectedItems)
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
        /// Executes every selected row through its MonitorModel, without the IsMonitor check that
        /// the other actions use.
        /// </summary>
        public async Task Execute()
        {
            List<Task> tasks = new List<Task>();

            foreach (MonitorDataRowViewModel itemVM in ItemVMs.SelectedItems)
            {
                tasks.Add(MainViewModel.Instance.Execute(itemVM.MonitorModel));
            }
            await Task.WhenAll(tasks);
        }
        /// <summary>
        /// ExecuteVerbose is called on the row's own host or template view model.
        /// </summary>
        public async Task ExecuteVerbose()
        {
            List<Task> tasks = new List<Task>();
            foreach (MonitorDataRowViewModel itemVM in ItemVMs.SelectedItems)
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
        /// Resets follow the same host-first rule and are awaited together.
        /// </summary>
        public async Task ResetState()
        {
            List<Task> tasks = new List<Task>();

            foreach (MonitorDataRowViewModel itemVM in ItemVMs.SelectedItems)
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

        #region Public Properties
        /// <summary>
        /// Title and file filter for the save dialog, both read from resources.
        /// </summary>
        public string SaveAsTitle { get { return Resources.SAVE_AS_TITLE; } }
        public string SaveAsFilter { get { return I18NResources.SELECT_FILENAME_FILTER_OUTPUT; } }
        #endregion
    }
}
