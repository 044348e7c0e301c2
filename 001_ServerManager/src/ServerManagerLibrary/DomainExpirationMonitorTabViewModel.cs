/*
 * Edits the domain expiration monitor options for one template or for many. The first
 * InitializationComplete call selects the first listed host. Each call then builds, once each, a
 * search keys list editor and day-based warning and critical threshold editors, every one wrapping
 * the matching sub-model of each model. Later calls only re-initialize the search keys editor.
 * WhoIsServer is write-only and copies a non-null value to every model. Validate checks each
 * model's WHOIS server and search keys.
 */
using System;
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class DomainExpirationMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<DomainExpirationMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic
        {
            get { return "Template Domain Expiration Monitor"; }
        }

        public SelectStringListModelViewModel2 SearchKeysVM { get; private set; }
        public TimeSpanThresholdViewModel WarningThresholdVM { get; private set; }
        public TimeSpanThresholdViewModel CriticalThresholdVM { get; private set; }

        public DomainExpirationMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, DomainExpirationMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            UseSelectedHost = true;
        }

        public DomainExpirationMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<DomainExpirationMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        public override void Dispose()
        {
            // The child view models exist only after InitializationComplete, hence the null
            // checks. They are disposed before the base.
            SearchKeysVM?.Dispose();
            WarningThresholdVM?.Dispose();
            CriticalThresholdVM?.Dispose();
            base.Dispose();
        }

        public override bool DisplayHost
        {
            get { return false; }
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
            }

            if (SearchKeysVM == null)
            {
                var searchKeys = new List<StringListModel>();
                foreach (DomainExpirationMonitorModel model in Models)
                    searchKeys.Add(model.SearchKeys);
                // Wraps each model's own SearchKeys list, so edits go into the models.
                SearchKeysVM = new SelectStringListModelViewModel2(searchKeys)
                {
                    LabelContent = Resources.TEMPLATE_DOMAIN_EXP_SEARCH_KEYS,
                    QueryAvailableItems = AvailableSearchKeys,
                    QueryItemValid = IsKeyValid
                };
                NotifyPropertyChanged("SearchKeysVM");
                // Changes inside the editor are raised again as SearchKeysVM changes, so bindings
                // on that property read it again.
                SearchKeysVM.PropertyChanged += SearchKeysVM_PropertyChanged;
            }
            else
            {
                SearchKeysVM.InitializationComplete();
            }

            if (WarningThresholdVM == null)
            {
                var models = new List<TimeSpanThresholdModel>();
                foreach (DomainExpirationMonitorModel model in Models)
                    models.Add(model.WarningThresholdModel);
                // The second argument is false here and true for the critical threshold. Units are
                // limited to DayTypes.
                WarningThresholdVM = new TimeSpanThresholdViewModel(models, false) { AvailableUnitTypes = TimeSpanUnitsHelper.DayTypes };
                NotifyPropertyChanged("WarningThresholdVM");
            }

            if (CriticalThresholdVM == null)
            {
                var models = new List<TimeSpanThresholdModel>();
                foreach (DomainExpirationMonitorModel model in Models)
                    models.Add(model.CriticalThresholdModel);
                CriticalThresholdVM?.Dispose();
                CriticalThresholdVM = new TimeSpanThresholdViewModel(models, true) { AvailableUnitTypes = TimeSpanUnitsHelper.DayTypes };
                NotifyPropertyChanged("CriticalThresholdVM");
            }
        }

        void SearchKeysVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("SearchKeysVM");
        }

        public System.Collections.ObjectModel.ObservableCollection<string> AvailableSearchKeys()
        {
            // Builds a new collection each call, so the editor cannot change
            // AVAILABLE_SEARCH_KEYS.
            return new System.Collections.ObjectModel.ObservableCollection<string>(DomainExpirationMonitorModel.AVAILABLE_SEARCH_KEYS);
        }

        public System.Collections.ObjectModel.ObservableCollection<string> AvailableWhoIsServers
        {
            // Returns a new collection on each read.
            get { return new System.Collections.ObjectModel.ObservableCollection<string>(DomainExpirationMonitorModel.AVAILABLE_SERVERS); }
        }

        public bool IsKeyValid(string value)
        {
            // A key is valid when it is non-empty; this check does no format validation.
            return !String.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Write-only, so the view cannot read back a shared value. Null is ignored, so clearing
        /// the field leaves the models unchanged, and every model is assigned even if it already
        /// holds the value.
        /// </summary>
        public string WhoIsServer
        {
            set
            {
                if (value == null) return;
                foreach (DomainExpirationMonitorModel model in Models)
                {
                    model.WhoIsServer = value;
                }
                OnPropertyChanged("WhoIsServer");
            }
        }

        public override string this[string columnName]
        {
            get
            {
                // The view binds the editor as SearchKeysVM, while the models report errors under
                // SearchKeys.
                if (columnName == "SearchKeysVM")
                    columnName = "SearchKeys";
                return base[columnName];
            }
        }

        public override bool Validate()
        {
            // Stops at the first failing model. An empty Models passes.
            foreach (DomainExpirationMonitorModel model in Models)
            {
                if (!model.IsWhoIsServerValid()) return false;
                if (!model.IsSearchKeysValid()) return false;
            }
            return true;
        }
    }
}
