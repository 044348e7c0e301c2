/*
 * Options tab that edits one or more registry monitor models at once, pairing a registry value
 * picker with warning and critical filter editors. InitializationComplete creates the picker, or
 * refreshes its key, before anything else. On the first run only, it does the base setup and
 * preselects the first host. On every run it rebuilds both filter view models from the models'
 * current filter models. When the picker reports a new Value, a fresh "!=" filter is pushed into
 * every model and InitializationComplete runs again to rebuild the editors. A picker Key change
 * and host selections are copied across without a rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using XPlatformShared.Data;

namespace ServerManagerLibrary
{
    public partial class RegistryMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<RegistryMonitorModel>, ITemplateTestPropertiesViewModel
    {
        #region Properties
        public override string HelpTopic
        {
            get
            {
                return "Template Registry Monitor";
            }
        }
        /// <summary>
        /// Created once, lazily, in InitializeSelectRegistryValueVM; this tab subscribes to its
        /// PropertyChanged to react to key and value picks.
        /// </summary>
        public SelectRegistryValueViewModel SelectRegistryValueVM { get; set; }
        /// <summary>
        /// Replaced with a new instance on every InitializationComplete; it wraps the
        /// WarningFilterModel of every model in Models.
        /// </summary>
        public FilterEnabledViewModel WarningFilterVM { get; set; }
        public FilterEnabledViewModel CriticalFilterVM { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryMonitorTabViewModel"/> class.
        /// </summary>
        /// <param name="parentVM">The parent.</param>
        public RegistryMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, RegistryMonitorModel model) : 
            base(Resources.OPTIONS, parentVM, templateModel, model)
        {
        }

        public RegistryMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<RegistryMonitorModel> models) :
            base(Resources.OPTIONS, parentVM, templateModels, models)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Disposes both filter editors before the base class tears down.
        /// </summary>
        public override void Dispose()
        {
            WarningFilterVM?.Dispose();
            CriticalFilterVM?.Dispose();
            base.Dispose();
        }

        public override bool DisplayHost
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Can run more than once, because SelectRegistryValueVM_PropertyChanged calls it after
        /// each value pick.
        /// </summary>
        public override void InitializationComplete()
        {
            // The picker must exist before the host is preselected below.
            // OnSelectHostVMPropertyChanged calls SelectRegistryValueVM.SetHost without a null
            // check.
            InitializeSelectRegistryValueVM();
            // The base initialization and the first-host default happen only once; later calls
            // skip straight to rebuilding the filter editors.
            if (!Initialized)
            {
                base.InitializationComplete();
                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs.First().Id;
                }
            }
            // One FilterEnabledModel per monitor model, in Models order, so a single editor
            // changes the warning filter of every selected monitor.
            var warningModels = new List<FilterEnabledModel>();
            foreach (var model in Models)
            {
                warningModels.Add(model.WarningFilterModel);
            }
            WarningFilterVM = new FilterEnabledViewModel(warningModels);
            NotifyPropertyChanged("WarningFilterVM");

            var criticalModels = new List<FilterEnabledModel>();
            foreach (var model in Models)
            {
                criticalModels.Add(model.CriticalFilterModel);
            }
            // Unlike the warning editor, the critical editor passes true as its extra constructor
            // argument.
            CriticalFilterVM = new FilterEnabledViewModel(criticalModels, true);
            NotifyPropertyChanged("CriticalFilterVM");
        }

        /// <summary>
        /// The first call creates the picker, subscribes to it and announces it. Later calls only
        /// push the tab's current Key into the existing picker.
        /// </summary>
        void InitializeSelectRegistryValueVM()
        {
            if (SelectRegistryValueVM == null)
            {
                SelectRegistryValueVM = new SelectRegistryValueViewModel(Key, Value);
                SelectRegistryValueVM.PropertyChanged += SelectRegistryValueVM_PropertyChanged;
                NotifyPropertyChanged("SelectRegistryValueVM");
            }
            else
            {
                SelectRegistryValueVM.Key = Key;
            }
        }
        /// <summary>
        /// Value changes rebuild the filters. Key changes only copy the key into every model.
        /// </summary>
        void SelectRegistryValueVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                // Two separate calls give warning and critical two distinct FilterModel objects.
                // Within each, the same instance is assigned to every model.
                var warningFilterModel = CreateFilterFromValue();
                var criticalFilterModel = CreateFilterFromValue();
                foreach (var model in Models)
                {
                    model.AttributeModel = SelectRegistryValueVM.Value.Model.Attribute;
                    model.WarningFilterModel.FilterModel = warningFilterModel;
                    model.CriticalFilterModel.FilterModel = criticalFilterModel;
                }
                // Rebuilds WarningFilterVM and CriticalFilterVM so the editors show the new filter
                // models. Initialized is already set, so the base setup is not repeated.
                InitializationComplete();
            }
            else if (e.PropertyName == "Key")
            {
                foreach (var model in Models)
                {
                    model.Key = SelectRegistryValueVM.Key;
                }
            }
        }

        /// <summary>
        /// Base handling runs first. After that, every host change is forwarded so the picker
        /// browses that host's registry.
        /// </summary>
        public override void OnSelectHostVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnSelectHostVMPropertyChanged(sender, e);
            if (e.PropertyName == "SelectedId")
            {
                var selectedHostModel = SelectHostVM.SelectedModel;
                if (selectedHostModel != null)
                {
                    SelectRegistryValueVM.SetHost(selectedHostModel);
                }
            }
        }
        /// <summary>
        /// Returns null when there is no selected value or list item. Otherwise it builds a Generic
        /// filter of Complex subtype whose root group holds one criterion: the value's property is
        /// not equal to the currently selected data. For example, a DWord item with DwordValue 5
        /// yields DWordValue (Int32) != 5, so the filter matches once the value changes.
        /// </summary>
        FilterModel CreateFilterFromValue()
        {
            if (SelectRegistryValueVM.Value == null)
            {
                return null;
            }
            var selectedItemVM = SelectRegistryValueVM.SelectedListItem;
            if (selectedItemVM == null)
            {
                return null;
            }
            var filterModel = new FilterModel(FilterTypes.Generic);
            // If the new filter's type models are not the expected generic and complex types, the
            // filter is returned with no criterion.
            if (filterModel.TypeModel is GenericFilterModel genericModel)
            {
                genericModel.Type = FilterSubTypes.Complex;
                if (genericModel.TypeModel is GenericComplexFilterModel complexModel)
                {
                    GenericComplexCriteria crit = null;
                    switch (SelectRegistryValueVM.Value.DataType)
                    {
                        case RegistryValueKind.Binary:
                            crit = new GenericComplexCriteria
                            {
                                Operand = "!=",
                                GenericPropertyModel = new GenericPropertyModel("BinaryValue", DataTableDataTypes.String)
                                {
                                    Value = selectedItemVM.StringValue
                                }
                            };
                            break;
                        case RegistryValueKind.DWord:
                            crit = new GenericComplexCriteria
                            {
                                Operand = "!=",
                                GenericPropertyModel = new GenericPropertyModel("DWordValue", DataTableDataTypes.Int32)
                                {
                                    Value = selectedItemVM.DwordValue
                                }
                            };
                            break;
                        case RegistryValueKind.QWord:
                            crit = new GenericComplexCriteria
                            {
                                Operand = "!=",
                                GenericPropertyModel = new GenericPropertyModel("QWordValue", DataTableDataTypes.Int64)
                                {
                                    Value = selectedItemVM.QWordValue
                                }
                            };
                            break;
                        // All three string kinds compare through the single StringValue property,
                        // as strings.
                        case RegistryValueKind.String:
                        case RegistryValueKind.ExpandString:
                        case RegistryValueKind.MultiString:
                            crit = new GenericComplexCriteria
                            {
                                Operand = "!=",
                                GenericPropertyModel = new GenericPropertyModel("StringValue", DataTableDataTypes.String)
                                {
                                    Value = selectedItemVM.StringValue
                                }
                            };
                            break;
                        // Any other value kind leaves crit null, giving a filter whose group is
                        // empty.
                        default:
                            break;
                    }
                    if (crit != null)
                    {
                        // The criterion's Parent is linked to the group before it is added as a
                        // child.
                        crit.Parent = complexModel.Group;
                        complexModel.Group.AddChild(crit);
                    }
                }
            }
            return filterModel;
        }

        /// <summary>
        /// The result depends only on the picker's own validation.
        /// </summary>
        public bool Validate(TemplateViewModel templateVM, bool save = true)
        {
            if(!SelectRegistryValueVM.Validate())
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
