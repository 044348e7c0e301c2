/*
 * Shared view model for standard log reports: it offers filter and collapse-order choices, copies
 * option values into every model in Models, and manages a filter selector plus a frequency-rule
 * editor. InitializationComplete must run before filter handling works, since it builds FilterVMs
 * from each model's filter ids and subscribes to their changes. When the selected filter changes,
 * the frequency-rule editor is rebuilt from the first model's rule, and IsFilterSelected follows
 * whether an editor exists.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public abstract class BaseStandardLogReportViewModel<T> : BaseLogReportViewModel<T> where T : BaseStandardLogReportModel
    {
        /// <summary>
        /// A new array is built on every read, pairing each enum value cast to int with its display
        /// string.
        /// </summary>
        public PolymorphicType<FilterOptionTypes>[] AvailableFilterOptionTypes
        {
            get =>
                new PolymorphicType<FilterOptionTypes>[] {
                    new PolymorphicType<FilterOptionTypes>((int)FilterOptionTypes.ALL, Resources.ALL),
                    new PolymorphicType<FilterOptionTypes>((int)FilterOptionTypes.ANY, Resources.ANY),
                    new PolymorphicType<FilterOptionTypes>((int)FilterOptionTypes.NONE, Resources.NONE_EX),
                    new PolymorphicType<FilterOptionTypes>((int)FilterOptionTypes.IGNORE, Resources.IGNORE)};
        }

        public PolymorphicType<CollapseOrderTypes>[] AvailableCollapseOrderTypes
        {
            get =>
                new PolymorphicType<CollapseOrderTypes>[] {
                    new PolymorphicType<CollapseOrderTypes>((int)CollapseOrderTypes.OLDEST, Resources.COLLAPSE_ORDER_OLDEST),
                    new PolymorphicType<CollapseOrderTypes>((int)CollapseOrderTypes.LATEST, Resources.COLLAPSE_ORDER_LATEST)};
        }

        public SelectFiltersViewModel FilterVMs { get; set; }

        public FrequencyRuleViewModel FrequencyRulesVM { get; private set; }

        /// <summary>
        /// True only while a frequency-rule editor exists, that is, after a selected filter with a
        /// rule has been found.
        /// </summary>
        public bool IsFilterSelected { get => FrequencyRulesVM != null; }
        
        #region Constructors

        public BaseStandardLogReportViewModel(ReportPropertiesDocViewModel vm, List<T> models):
            base(vm, models)
        {}

        #endregion Constructors
        #region Methods

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // One FkIdsModel per model, in Models order, so the selector sees the filter ids of
            // every report being edited.
            List<FkIdsModel> filterIds = new List<FkIdsModel>(); 
            foreach (T model in Models)
            {
                filterIds.Add(model.FilterIds);
            }
            FilterVMs = new SelectFiltersViewModel(LogType.ToFilterType(), filterIds);
            FilterVMs.PropertyChanged += FilterVMs_PropertyChanged;
            NotifyPropertyChanged("FilterVMs");
        }

        private void FilterVMs_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem") 
            {
                // The previous editor is disposed and cleared first, so if no selected filter has
                // a rule, FrequencyRulesVM stays null.
                FrequencyRulesVM?.Dispose();
                FrequencyRulesVM = null;
                foreach (TreeNodeViewModel filter in FilterVMs.ItemVMs)
                {
                    if (filter.IsSelected) 
                    {
                        // The rule comes from Model, which is the first model only; if several
                        // selected filters have rules, the last one in ItemVMs sets
                        // FrequencyRulesVM.
                        var rule = Model.GetFrequencyRuleModel(filter.Id);
                        if (rule != null) 
                        {
                            FrequencyRulesVM = new FrequencyRuleViewModel(rule);
                        }
                    }
                }
                NotifyPropertyChanged("IsFilterSelected");
                NotifyPropertyChanged("FrequencyRulesVM");
            } 
        }

        public override void Dispose()
        {
            FilterVMs?.Dispose();
            base.Dispose();
        }

        #endregion Methods
        #region Properties

        public virtual bool DisplayFrequencyRules { get => true; }

        public bool? HideDuplicates
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (T model in Models)
                {
                    model.HideDuplicates = value.Value;
                    // Hiding duplicates also switches the count column on or off in that model's
                    // own columns model.
                    model.SetCountColumnEnabled(value.Value, model.ColumnsModel);
                }
                OnPropertyChanged("HideDuplicates");
            }
        }

        public int? CollapseOrderId
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (T model in Models)
                {
                    // The int is cut to its low byte before the enum cast, so 256 becomes 0 and
                    // 257 becomes 1.
                    model.CollapseOrder = (CollapseOrderTypes)(byte)value.Value;
                }
                OnPropertyChanged("CollapseOrderId");
            }
        }

        public int? FilterOptionId
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (T model in Models)
                {
                    model.FilterOption = (FilterOptionTypes)(byte)value.Value;
                }
                OnPropertyChanged("FilterOptionId");
            }
        }
        #endregion Properties
    }


}
