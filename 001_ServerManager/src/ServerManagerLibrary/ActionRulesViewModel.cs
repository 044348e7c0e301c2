/*
 * Edits the action rules of one or many models at once. Every rule property is write-only and
 * nullable. A null value is ignored; a real value is written to every model in Models, and a
 * change notification follows. Model exposes the first entry only.
 */
using System.Collections.Generic;
using System.Linq;
using XPlatformShared;

namespace ServerManagerLibrary {
    public class ActionRulesViewModel : BaseViewModel {

        /// <summary>
        /// The list constructor keeps the caller's list itself, so later changes to that list also
        /// change which models the setters update.
        /// </summary>
        public List<ActionRulesModel> Models { get; private set; }

        public ActionRulesViewModel(ActionRulesModel model) {
            Models = new List<ActionRulesModel> { model };
            InitializationComplete();
        }

        public ActionRulesViewModel(List<ActionRulesModel> models) {
            Models = models;
            InitializationComplete();
        }

        /// <summary>
        /// Returns null when Models is null or empty, otherwise the first model only.
        /// </summary>
        public ActionRulesModel Model {
            get {
                if(Models == null || Models.Count <= 0) {
                    return null;
                }
                return Models[0];
            }
        }

        /// <summary>
        /// There is no getter, so bindings can only push values in; e.g. true sets
        /// SuppressDuplicateTriggers on all three models of a three-model selection.
        /// </summary>
        public bool? SuppressDuplicateTriggers {
            set {
                if(!value.HasValue) {
                    return;
                }
                foreach(var model in Models) {
                    model.SuppressDuplicateTriggers = value.Value;
                }
                OnPropertyChanged("SuppressDuplicateTriggers");
            }
        }

        public bool? AutoClear {
            set {
                if(!value.HasValue) {
                    return;
                }
                foreach(var model in Models) {
                    model.AutoClear = value.Value;
                }
                OnPropertyChanged("AutoClear");
            }
        }

        /// <summary>
        /// Being ushort, accepted values run from 0 to 65535.
        /// </summary>
        public ushort? FrequencyValue {
            set {
                if(!value.HasValue) {
                    return;
                }
                foreach(var model in Models) {
                    model.FrequencyValue = value.Value;
                }
                OnPropertyChanged("FrequencyValue");
            }
        }

        /// <summary>
        /// Static, so every instance shares one array; the array order is the order offered by
        /// AvailableFrequencyTypes.
        /// </summary>
        static readonly PolymorphicType<ClearFrequencyUnits>[] types = new PolymorphicType<ClearFrequencyUnits>[]{
            new PolymorphicType<ClearFrequencyUnits>(ClearFrequencyUnits.MINUTES, Resources.MINUTES),
            new PolymorphicType<ClearFrequencyUnits>(ClearFrequencyUnits.HOURS, Resources.HOURS),
            new PolymorphicType<ClearFrequencyUnits>(ClearFrequencyUnits.DAYS, Resources.DAYS),
            new PolymorphicType<ClearFrequencyUnits>(ClearFrequencyUnits.WEEKS, Resources.WEEKS)
        };

        public PolymorphicType<ClearFrequencyUnits>[] AvailableFrequencyTypes {
            get {
                return types;
            }
        }

        /// <summary>
        /// The integer is cast straight to ClearFrequencyUnits, so it must be one of that enum's
        /// numeric values.
        /// </summary>
        public int? FrequencyTypeId {
            set {
                if(!value.HasValue) {
                    return;
                }
                foreach(var model in Models) {
                    model.Units = (ClearFrequencyUnits)value.Value;
                }
                OnPropertyChanged("FrequencyTypeId");
            }
        }

        /// <summary>
        /// Set by ActionsTabViewModel when it creates this object; it raises no change
        /// notification.
        /// </summary>
        public bool DisplayOnlyFireWhenSiblingsAreOK { get; set; }

        public bool? OnlyFireWhenSiblingsAreOK {
            set {
                if(!value.HasValue) {
                    return;
                }
                foreach(var model in Models) {
                    model.OnlyFireWhenSiblingsAreOK = value.Value;
                }
                OnPropertyChanged("OnlyFireWhenSiblingsAreOK");
            }
        }

        public bool? HideInfoRows {
            set {
                if(!value.HasValue) {
                    return;
                }
                foreach(var model in Models) {
                    model.HideInfoRows = value.Value;
                }
                OnPropertyChanged("HideInfoRows");
            }
        }
    }
}
