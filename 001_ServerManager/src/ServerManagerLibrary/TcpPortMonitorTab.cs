/*
 * List editor for TCP port definitions and the tab for a TCP port monitor template.
 * PortDefinitionsViewModel wraps one or several ListModel<PortDefinitionModel> lists and creates a
 * PortDefinitionViewModel per entry. Each entry writes every change to all the models it covers
 * and reads values back from the first. TcpPortMonitorTabViewModel builds that list editor and the
 * warning and critical time thresholds from each edited model during InitializationComplete. It
 * re-raises list changes as a change of PortDefinitionsVM and maps that name to Definitions when
 * looking up validation errors.
 */
using System.ComponentModel;

namespace ServerManagerLibrary {
    public class PortDefinitionsViewModel : BaseSelectListModelViewModel<PortDefinitionViewModel, PortDefinitionModel> {
        #region Constructors and Destructors

        /// <summary>
        /// Both constructors finish initialization themselves, so the list is ready as soon as it
        /// is created.
        /// </summary>
        public PortDefinitionsViewModel(ListModel<PortDefinitionModel> model) : base(model, null) {
            InitializationComplete();
        }
        public PortDefinitionsViewModel(System.Collections.Generic.List<ListModel<PortDefinitionModel>> models) : base(models, false) {
            InitializationComplete();
        }

        #endregion Constructors and Destructors

        #region Methods
        /// <summary>
        /// Single-model items ignore displayCheckBox; the multi-model overload below passes it on.
        /// </summary>
        protected override PortDefinitionViewModel CreateViewModel(PortDefinitionModel model, bool displayCheckBox) {
            return new PortDefinitionViewModel(model);
        }
        protected override PortDefinitionViewModel CreateViewModel(System.Collections.Generic.List<PortDefinitionModel> models, bool displayCheckBox) {
            return new PortDefinitionViewModel(models, displayCheckBox);
        }
        public override void Add(object sender) {
            // Each added row wraps exactly one new model, which starts enabled.
            AddItem(new PortDefinitionViewModel(new PortDefinitionModel() { Enabled = true }));
        }
        #endregion Methods
    }
    public class PortDefinitionViewModel : BaseViewModel<PortDefinitionModel> {

        #region Variables
        /// <summary>
        /// Every model this row edits; index 0 supplies the values that the getters return.
        /// </summary>
        private System.Collections.Generic.List<PortDefinitionModel> models;

        #endregion Variables

        #region Properties

        #endregion Properties

        #region Constructors and Destructors

        public PortDefinitionViewModel(PortDefinitionModel model) : base(model) {
            models = new System.Collections.Generic.List<PortDefinitionModel>();
            models.Add(model);
        }
        /// <summary>
        /// Needs at least one model, because the first one also becomes the base model.
        /// </summary>
        public PortDefinitionViewModel(System.Collections.Generic.List<PortDefinitionModel> models, bool displayCheckBox) : base(models[0]) {
            this.models = models;
            DisplayCheckBox = displayCheckBox;
        }

        #endregion Constructors and Destructors

        #region Methods
        public bool? Enabled {
            get { return models[0].Enabled; }
            set {
                // Null leaves the models unchanged, while true or false is written to each of
                // them.
                if (value.HasValue) {
                    foreach (var model in models) {
                        model.Enabled = (bool)value;
                    }
                    OnPropertyChanged("Enabled");
                }
            }
        }
        /// <summary>
        /// Write-only and not null-checked, so a null host is copied to every model as well.
        /// </summary>
        public string Host {
            set {
                foreach (var model in models) {
                    model.Host = value;
                }
                OnPropertyChanged("Host");
            }
        }
        /// <summary>
        /// Unlike Enabled, Value and Description accept null and write it to all models.
        /// </summary>
        public string Value {
            get { return models[0].Value; }
            set {
                foreach (var model in models) {
                    model.Value = value;
                }
                OnPropertyChanged("Value");
            }
        }
        public string Description {
            get { return models[0].Description; }
            set {
                foreach (var model in models) {
                    model.Description = value;
                }
                OnPropertyChanged("Description");
            }
        }
        public override string ToString() {
            // For example, Enabled true, Value "80" and Description "web" give "True, 80, web".
            return string.Format("{0}, {1}, {2}", Enabled, Value, Description);
        }
        #endregion Methods
    }
    public class TcpPortMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<TcpPortMonitorModel>, ITemplateTestPropertiesViewModel {
        #region Properties
        public override string HelpTopic { get { return "Template Tcp Port Scan Monitor"; } }
        public PortDefinitionsViewModel PortDefinitionsVM { get; private set; }
        public TimeSpanThresholdViewModel WarningThresholdVM { get; private set; }
        public TimeSpanThresholdViewModel CriticalThresholdVM { get; private set; }
        #endregion Properties

        #region Constructors and Destructors
        public TcpPortMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, TcpPortMonitorModel model)
             : base(Resources.OPTIONS, parentVM, templateModel, model) {
            UseSelectedHost = true;
        }
        public TcpPortMonitorTabViewModel(ITemplateViewModel parentVM, System.Collections.Generic.List<TemplateModel> templateModels, System.Collections.Generic.List<TcpPortMonitorModel> models)
             : base(Resources.OPTIONS, parentVM, templateModels, models) {
            UseSelectedHost = true;
        }
        /// <summary>
        /// Releases the three child view models built in InitializationComplete before the base
        /// cleanup runs.
        /// </summary>
        public override void Dispose() {
            PortDefinitionsVM?.Dispose();
            WarningThresholdVM?.Dispose();
            CriticalThresholdVM?.Dispose();
            base.Dispose();
        }

        #endregion Constructors and Destructors

        #region Methods

        public override bool DisplayHost {
            get { return false; }
        }
        public override void InitializationComplete() {
            // Host preselection happens once, the port list is rebuilt on every call, and the
            // thresholds below are created only while they are still null.
            if (!Initialized) {
                base.InitializationComplete();

                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0) {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
            }
            // Collects one Definitions list per model, in Models order, for the shared list
            // editor.
            var portModels = new System.Collections.Generic.List<ListModel<PortDefinitionModel>>();
            foreach (var model in Models) {
                portModels.Add(model.Definitions);
            }
            PortDefinitionsVM = new PortDefinitionsViewModel(portModels);
            // Any change raised by the list is re-raised as PortDefinitionsVM, so bindings and
            // validation on that name refresh.
            PortDefinitionsVM.PropertyChanged += new PropertyChangedEventHandler(PortDefinitionsVM_PropertyChanged);
            NotifyPropertyChanged("PortDefinitionsVM");

            if (WarningThresholdVM == null) {
                // Collects each model's warning threshold so one threshold view model edits all of
                // them, offering only the units in MSTypes.
                var thresholdModels = new System.Collections.Generic.List<TimeSpanThresholdModel>();
                foreach (var model in Models) {
                    thresholdModels.Add(model.WarningThresholdModel);
                }
                WarningThresholdVM = new TimeSpanThresholdViewModel(thresholdModels, false) { AvailableUnitTypes = TimeSpanUnitsHelper.MSTypes };
                NotifyPropertyChanged("WarningThresholdVM");
            }
            if (CriticalThresholdVM == null) {
                var thresholdModels = new System.Collections.Generic.List<TimeSpanThresholdModel>();
                foreach (var model in Models) {
                    thresholdModels.Add(model.CriticalThresholdModel);
                }
                CriticalThresholdVM?.Dispose();
                // Built the same way as the warning threshold but with true as the second
                // argument, from each model's critical threshold.
                CriticalThresholdVM = new TimeSpanThresholdViewModel(thresholdModels, true) { AvailableUnitTypes = TimeSpanUnitsHelper.MSTypes };
                NotifyPropertyChanged("CriticalThresholdVM");
            }
        }
        private void PortDefinitionsVM_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            NotifyPropertyChanged("PortDefinitionsVM");
        }
        public bool? ReadResponse {
            set {
                if (value.HasValue) {
                    foreach (var model in Models) {
                        // Only models whose flag differs are written; models that already match
                        // are left untouched.
                        if (model.ReadResponse != (bool)value)
                            model.ReadResponse = (bool)value;
                    }
                    OnPropertyChanged("ReadResponse");
                }
            }
        }

        public override bool Validate() {
            // Returns false at the first model whose port definitions are invalid, and true when
            // every model passes or there are none.
            foreach (var model in Models) {
                if (!model.IsPortDefinitionsValid())
                    return false;
            }
            return true;
        }

        public override string this[string columnName] {
            get {
                // The view binds to PortDefinitionsVM, but the base indexer looks up errors for
                // the list under the name Definitions.
                if (columnName == "PortDefinitionsVM")
                    columnName = "Definitions";
                return base[columnName];
            }
        }
        #endregion Methods
    }
}
