/*
 * Shared base for summary tabs, matching the summary document base except that it is constructed
 * with a tab caption. Subclasses provide RefreshAsync and SaveAs, which are exposed here as
 * commands, while the row actions work on ItemVMs.SelectedItems. For each selected row an action
 * targets the host when it is a monitor and otherwise the template. The asynchronous actions
 * collect their tasks and await them all at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public abstract class BaseSummaryTabViewModel : BaseTableTabViewModel<MonitorDataRowViewModel>, IMonitorCollectionViewModel, IComplete, IDataTable
    {
        #region Protected Methods
        protected abstract Task RefreshAsync();
        #endregion

        #region Public Methods
        public abstract void SaveAs(object sender);
        #endregion

        #region Commands
        /// <summary>
        /// Each read returns a fresh command that wraps RefreshAsync.
        /// </summary>
        public ICommand RefreshCommand { get { return new AsyncCommand(RefreshAsync); } }
        public ICommand SaveAsCommand { get { return new Command(SaveAs); } }
        /// <summary>
        /// Defaults to true; a tab can override it to hide its edit command.
        /// </summary>
        public virtual bool DisplayEditCommand { get { return true; } }
        #endregion

        #region Public Properties
        /// <summary>
        /// Left for subclasses to invoke when their work finishes.
        /// </summary>
        public Action OnComplete { get; set; }
        public bool SyncFromState { get; set; } = true;

        #endregion

        #region Constructors
        /// <summary>
        /// The caption is passed straight to the base tab view model.
        /// </summary>
        public BaseSummaryTabViewModel(string tabCaption):base(tabCaption)
        {
        }
        #endregion
        #region Commands
        /// <summary>
        /// Rows where neither the host nor the template is a monitor are skipped.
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
        /// All clear requests run together; with no selection the wait finishes immediately.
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
        /// Runs every selected row's MonitorModel with no IsMonitor filtering.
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
        /// Verbose runs go to the row's own view model, not to the main view model.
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
        /// Resets use the host-first rule and complete together.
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
        /// Title and filter for the save dialog.
        /// </summary>
        public string SaveAsTitle { get { return Resources.SAVE_AS_TITLE; } }
        public string SaveAsFilter { get { return I18NResources.SELECT_FILENAME_FILTER_OUTPUT; } }
        #endregion
    }
}
