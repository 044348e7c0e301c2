/*
 * Options tab for editing one or more database monitor templates together: data provider, command
 * text, and warning and critical thresholds. Setters take one value and write it to every model.
 * The indexer and Validate look across all models and report the first problem found. Threshold
 * view models are created once during initialization, and a change to their Enabled state is
 * relayed as a change notice for Command.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class DatabaseMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<DatabaseMonitorModel>, 
        ITemplateTestPropertiesViewModel,
        IDataProviderViewModel
    {
        public override string HelpTopic
        {
            get { return "Template Database Monitor"; }
        }

        public SelectDataProviderViewModel SelectDataProviderVM { get; private set; }

        public DatabaseThresholdViewModel WarningThresholdVM { get; private set; }

        public DatabaseThresholdViewModel CriticalThresholdVM { get; private set; }

        public DatabaseMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, DatabaseMonitorModel model) :
            base(Resources.OPTIONS, parentVM, templateModel, model)
        { }

        public DatabaseMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<DatabaseMonitorModel> models) :
            base(Resources.OPTIONS, parentVM, templateModels, models)
        { }

        public override bool DisplayHost => false;

        /// <summary>
        /// Safe to call repeatedly. Base initialization and host preselection run only once, and
        /// each child view model is created only while it is still null.
        /// </summary>
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
            }

            if (SelectDataProviderVM == null)
            {
                // The selector receives this tab, which implements IDataProviderViewModel.
                SelectDataProviderVM = new SelectDataProviderViewModel(this);
                NotifyPropertyChanged("SelectDataProviderVM");
            }
            if (WarningThresholdVM == null)
            {
                // Gathers each model's warning threshold so one view model edits them all. The
                // critical list below is built the same way with true.
                List<DatabaseThresholdModel> models = new List<DatabaseThresholdModel>();
                foreach (var model in Models)
                {
                    models.Add(model.WarningThresholdModel);
                }
                WarningThresholdVM = new DatabaseThresholdViewModel(models, false);
                // Both threshold view models share this handler.
                WarningThresholdVM.PropertyChanged += ThresholdVM_PropertyChanged;
                NotifyPropertyChanged("WarningThresholdVM");
            }
            if (CriticalThresholdVM == null)
            {
                List<DatabaseThresholdModel> models = new List<DatabaseThresholdModel>();
                foreach (var model in Models)
                {
                    models.Add(model.CriticalThresholdModel);
                }
                CriticalThresholdVM = new DatabaseThresholdViewModel(models, true);
                CriticalThresholdVM.PropertyChanged += ThresholdVM_PropertyChanged;
                NotifyPropertyChanged("CriticalThresholdVM");
            }
        }

        /// <summary>
        /// Only Enabled is acted on. DatabaseThresholdViewModel raises Enabled for any change in
        /// its command threshold, so those changes reach bindings on Command here.
        /// </summary>
        private void ThresholdVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "Enabled")
            {
                NotifyPropertyChanged("Command");
            }
        }
        /// <summary>
        /// Write-only, and null leaves the models untouched. Any other value is copied to every
        /// model. Notices are raised under both DataProviderId and SelectDataProviderVM, because
        /// the indexer maps the selector's name to DataProviderId.
        /// </summary>
        public uint? DataProviderId
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    if (model.DataProviderId != value)
                    {
                        model.DataProviderId = value.Value;
                    }
                }
                NotifyPropertyChanged("DataProviderId");
                NotifyPropertyChanged("SelectDataProviderVM");
            }
        }

        /// <summary>
        /// Null is ignored, but an empty string is still written to every model.
        /// </summary>
        public string Command
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    if (model.Command != value)
                    {
                        model.Command = value;
                    }
                }
                OnPropertyChanged("Command");
            }
        }

        /// <summary>
        /// Stops at the first model that fails either check, testing the provider id before the
        /// command. With no models it returns true.
        /// </summary>
        public override bool Validate()
        {
            foreach (var model in Models)
            {
                if(!model.IsDataProviderModelIdValid())
                {
                    return false;
                }
                if(!model.IsCommandValid())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Per-property validation message. Returns the first non-empty message from the models in
        /// order, or null when every model passes or there are no models.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {

                // Errors for the provider selector are looked up under the model's DataProviderId
                // property.
                if (columnName == "SelectDataProviderVM")
                {
                    columnName = "DataProviderId";
                }

                foreach (var model in Models)
                {
                    var result = model[columnName];
                    if (!string.IsNullOrEmpty(result))
                    {
                        return result;
                    }
                }
                return null;
            }
        }
    }
}
