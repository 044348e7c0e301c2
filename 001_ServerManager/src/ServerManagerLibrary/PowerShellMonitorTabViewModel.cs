/*
 * Edits the PowerShell monitor settings of one or more models together. On first initialization it
 * picks a default host and rebuilds the process/file selector when the selected host changes.
 * Every initialization rebuilds the columns view model and the warning and critical filter view
 * models. LoadColumns runs the script on the host, overwrites every model's column list with the
 * returned columns, and rebuilds both. ExecuteAsync returns the raw script output.
 * IsWaitingForResult keeps either of the two from starting while one is running.
 */
using EvriVio;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public class PowerShellMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<PowerShellMonitorModel>, ITemplateTestPropertiesViewModel
    {
        #region Properties

        public SelectFileViewModel SelectFileVM { get; private set; }
        public ColumnsViewModelEx ColumnsVM { get; private set; }
        public FilterEnabledViewModel WarningFilterVM { get; private set; }
        public FilterEnabledViewModel CriticalFilterVM { get; private set; }
        /// <summary>
        /// Holds the last table returned by LoadColumns; its columns become each model's column
        /// definitions.
        /// </summary>
        private DataTableEx DataTable { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Returns a new AsyncCommand on each read, wrapping ExecuteAsync.
        /// </summary>
        public ICommand ExecuteCommand
        {
            get
            {
                return (new AsyncCommand(ExecuteAsync));
            }
        }

        #endregion

        #region Constructors

        public PowerShellMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, PowerShellMonitorModel model) :
            base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }

        public PowerShellMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<PowerShellMonitorModel> models) :
            base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }

        #endregion

        #region Overrides / Methods

        /// <summary>
        /// The filter view models are created in InitializeFilterVMs and may still be null, hence
        /// the null-conditional calls before the base dispose.
        /// </summary>
        public override void Dispose()
        {
            WarningFilterVM?.Dispose();
            CriticalFilterVM?.Dispose();

            base.Dispose();
        }

        public override string HelpTopic
        {
            get { return ("Template PowerShell Monitor"); }
        }

        public override bool DisplayHost
        {
            get
            {
                return (false);
            }
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                // Configure HostId
                // Configure a default Host

                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }

                // Subscribed only inside the first-initialization block, so repeated
                // InitializationComplete calls add no duplicate handlers.
                SelectHostVM.PropertyChanged += OnSelectHostVMPropertyChangedEx;

                InitializeSelectProcessVM();
            }

            // Runs on every call, so the column and filter view models always reflect the models'
            // current columns.
            InitializeColumnsVM();
            InitializeFilterVMs();
        }

        private void InitializeColumnsVM()
        {
            List<ListModel<ColumnModel>> columnsModels = new List<ListModel<ColumnModel>>();

            foreach (PowerShellMonitorModel model in Models)
            {
                columnsModels.Add(model.ColumnsModel.Columns);
            }

            List<ColumnsModel> models = new List<ColumnsModel>();

            foreach (PowerShellMonitorModel model in Models)
            {
                models.Add(model.ColumnsModel);
            }

            // Read-only and fixed in order, because columns come from the script's output;
            // LoadColumnsCommand runs LoadColumns to discover them.
            ColumnsVM = new ColumnsViewModelEx(models, columnsModels, null)
            {
                IsMovable = false,
                IsReadOnly = true,
                LoadColumnsCommand = new AsyncCommand(LoadColumns)
            };

            ColumnsVM.PropertyChanged += ColumnsVM_PropertyChanged;

            NotifyPropertyChanged("ColumnsVM");
        }

        /// <summary>
        /// Filter properties come only from the first model's columns, because of the break.
        /// Dictionary.Add throws if that model has two columns with the same Key. Both filter view
        /// models share this dictionary.
        /// </summary>
        private void InitializeFilterVMs()
        {
            Dictionary<string, GenericPropertyModel> properties = new Dictionary<string, GenericPropertyModel>();

            foreach (PowerShellMonitorModel model in Models)
            {
                foreach (ColumnModel columnModel in model.ColumnsModel.Columns.Items)
                {
                    properties.Add(columnModel.Key, new GenericPropertyModel(columnModel.Key, columnModel.DataType));
                }

                break;
            }

            List<FilterEnabledModel> models = new List<FilterEnabledModel>();

            foreach (PowerShellMonitorModel model in Models)
            {
                models.Add(model.WarningFilterModel);
            }

            WarningFilterVM = new FilterEnabledViewModel(models, false, properties);
            NotifyPropertyChanged("WarningFilterVM");
            models = new List<FilterEnabledModel>();

            foreach (PowerShellMonitorModel model in Models)
            {
                models.Add(model.CriticalFilterModel);
            }

            CriticalFilterVM = new FilterEnabledViewModel(models, true, properties);
            NotifyPropertyChanged("CriticalFilterVM");
        }

        /// <summary>
        /// Falls back to MainViewModel's ServiceHost when no host is selected. The selector is
        /// rebuilt only when none exists or its host Id differs, and the old one is disposed first.
        /// The new one starts from the current FileName.
        /// </summary>
        private void InitializeSelectProcessVM()
        {
            HostModel hostModel = SelectHostVM.SelectedModel;

            if (hostModel == null)
            {
                hostModel = MainViewModel.Instance.ServiceHost;
            }

            if (SelectFileVM == null || SelectFileVM?.HostModel.Id != hostModel.Id)
            {
                SelectFileVM?.Dispose();

                SelectFileVM = new SelectProcessViewModel(hostModel, FileName);
                SelectFileVM.PropertyChanged += SelectProcessVM_PropertyChanged;
                SelectFileVM.InitializationComplete();

                NotifyPropertyChanged("SelectFileVM");
            }
        }

        private void OnSelectHostVMPropertyChangedEx(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            try
            {
                if (args.PropertyName == "SelectedId")
                {
                    InitializeSelectProcessVM();
                }
            }
            catch (Exception e)
            {
                Commands.DisplayException.Invoke(e);
            }
        }

        /// <summary>
        /// A path chosen in the selector is copied into FileName, which writes it to every model.
        /// </summary>
        private void SelectProcessVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Path")
            {
                FileName = SelectFileVM.Path;
            }
        }

        /// <summary>
        /// Filter property types come from column data types, so changing a column's data type
        /// rebuilds the filters.
        /// </summary>
        private void ColumnsVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DataTypeId")
            {
                InitializeFilterVMs();
            }
        }

        /// <summary>
        /// Host Id 0 is passed when no host is selected. The script runs once for Models[0], and
        /// its columns replace the column list of every model. The finally block clears
        /// IsWaitingForResult even if the script fails.
        /// </summary>
        private async Task LoadColumns()
        {
            if (IsWaitingForResult) return;
            IsWaitingForResult = true;

            try
            {
                uint hostId = 0;

                if (SelectHostVM.SelectedId.HasValue)
                {
                    hostId = SelectHostVM.SelectedId.Value;
                }

                DataTable = await MainViewModel.Instance.ExecutePowerShellScript(hostId, Models[0]);

                foreach (PowerShellMonitorModel model in Models)
                {
                    //Clear Columns
                    model.ColumnsModel.Columns.Clear();

                    //Fill in the Known Columns
                    foreach (DataColumnEx dataColumn in DataTable.Columns)
                    {
                        model.ColumnsModel.Columns.Add(new ColumnModel(dataColumn), true);
                    }
                }

                //Reset/Rebuild the filters
                InitializeColumnsVM();
                InitializeFilterVMs();
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        /// <summary>
        /// The getter reads Models[0]; the setter ignores null and writes to every model.
        /// </summary>
        public string FileName
        {
            get
            {
                return (Models[0].FileName);
            }
            set
            {
                if (value == null)
                    return;

                foreach (PowerShellMonitorModel model in Models)
                {
                    model.FileName = value;
                }

                OnPropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Set-only; null is ignored and the value goes to every model.
        /// </summary>
        public string Arguments
        {
            set
            {
                if (value == null)
                    return;

                foreach (PowerShellMonitorModel model in Models)
                {
                    model.Arguments = value;
                }

                OnPropertyChanged("Arguments");
            }
        }

        /// <summary>
        /// Set-only; a null value leaves the models unchanged.
        /// </summary>
        public bool? HideInformation
        {
            set
            {
                if (!value.HasValue) return;

                foreach (PowerShellMonitorModel model in Models)
                {
                    model.HideInformation = value.Value;
                }

                OnPropertyChanged("HideInformation");
            }
        }

        public bool? HideTriggers
        {
            set
            {
                if (!value.HasValue) return;

                foreach (PowerShellMonitorModel model in Models)
                {
                    model.HideTriggers = value.Value;
                }

                OnPropertyChanged("HideTriggers");
            }
        }

        /// <summary>
        /// Plain auto-property, so ExecuteAsync raises its change notification by hand after
        /// assigning it.
        /// </summary>
        public string PowerShellResults { get; set; }

        /// <summary>
        /// Runs the script for Models[0] on the selected host (0 when none is selected) and exposes
        /// the raw text. A second call while one is running returns at once.
        /// </summary>
        public async Task ExecuteAsync()
        {
            if (IsWaitingForResult) return;
            IsWaitingForResult = true;

            try
            {
                uint hostId = 0;

                if (SelectHostVM.SelectedId.HasValue)
                {
                    hostId = SelectHostVM.SelectedId.Value;
                }

                PowerShellResults = await MainViewModel.Instance.ExecutePowerShellScriptRaw(hostId, Models[0]);
                NotifyPropertyChanged("PowerShellResults");
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }
        #endregion
    }
}
