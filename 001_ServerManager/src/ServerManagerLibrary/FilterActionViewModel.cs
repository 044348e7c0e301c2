/*
 * Edits one filter action. It covers the filter that triggers the action, the rule type (plain
 * filter, frequency, column frequency or proximity), the trigger level, suppression,
 * surrounding-entry options and the actions to run. The rule type is never stored: RuleTypeId
 * derives it from the model's ColumnKey, ProximityFilterId and frequency threshold, and setting it
 * rewrites all three. The rule and trigger-level selectors push their SelectedId back through
 * PropertyChanged handlers wired in the constructor. Validation reads error strings from the
 * model's indexer and flags invalid actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ServerManagerLibrary;

namespace ServerManagerLibrary
{
    public class FilterActionViewModel : BaseViewModel<FilterActionModel>, IFilterViewModel, IProximityFilterViewModel
    {
        #region Properties
        /// <summary>
        /// A null logType from the constructor becomes the enum's default value here. The child
        /// filter selectors still receive the original nullable value.
        /// </summary>
        public LogTypes LogType { get; private set; }

        public SelectFilterViewModel SelectFilterVM { get; set; }

        public TimeSpanThresholdViewModel FrequencyThresholdVM { get; set; }

        public TimeSpanThresholdViewModel ProximityThresholdVM { get; set; }

        public SelectProximityFilterViewModel SelectProximityFilterVM { get; set; }

        /// <summary>
        /// A fresh array is built on every read. The constructor reads it once to build
        /// SelectRuleVM, so the items and their order here are what the rule selector offers.
        /// </summary>
        public PolymorphicTypeViewModel[] AvailableRulesVMs
        {
            get
            {
                return new PolymorphicTypeViewModel[]
                {
                    new PolymorphicTypeViewModel(new PolymorphicType<RuleTypes>((int)RuleTypes.Default, Resources.LOG_MONITOR_RULE_FILTER)),
                    new PolymorphicTypeViewModel(new PolymorphicType<RuleTypes>((int)RuleTypes.Frequency, Resources.LOG_MONITOR_RULE_FREQUENCY)),
                    new PolymorphicTypeViewModel(new PolymorphicType<RuleTypes>((int)RuleTypes.ColumnFrequency, Resources.LOG_MONITOR_RULE_COLUMN_FREQUENCY)),
                    new PolymorphicTypeViewModel(new PolymorphicType<RuleTypes>((int)RuleTypes.Proximity, Resources.LOG_MONITOR_RULE_PROXIMITY)),
                };
            }
        }

        public SelectPolymorphicTypeViewModel SelectRuleVM { get; private set; }

        public SelectActionsViewModel OnTriggerVM { get; set; }

        /// <summary>
        /// Lists the same three levels as AvailableTriggerLevelVMs. Only the VM array feeds
        /// SelectTriggerLevelVM.
        /// </summary>
        public PolymorphicType<TriggerLevelTypes>[] AvailableTriggerLevelTypes
        {
            get
            {
                return new PolymorphicType<TriggerLevelTypes>[]
                {
                    new PolymorphicType<TriggerLevelTypes>((int)TriggerLevelTypes.OK, Resources.OK),
                    new PolymorphicType<TriggerLevelTypes>((int)TriggerLevelTypes.Warning, Resources.WARNING),
                    new PolymorphicType<TriggerLevelTypes>((int)TriggerLevelTypes.Critical, Resources.CRITICAL),
                };
            }
        }

        public PolymorphicTypeViewModel[] AvailableTriggerLevelVMs
        {
            get 
            { 
                return new PolymorphicTypeViewModel[]
                {
                    new PolymorphicTypeViewModel(new PolymorphicType<TriggerLevelTypes>((int)TriggerLevelTypes.OK, Resources.OK)),
                    new PolymorphicTypeViewModel(new PolymorphicType<TriggerLevelTypes>((int)TriggerLevelTypes.Warning, Resources.WARNING)),
                    new PolymorphicTypeViewModel(new PolymorphicType<TriggerLevelTypes>((int)TriggerLevelTypes.Critical, Resources.CRITICAL)),
                };
            }
        }
        
        public SelectPolymorphicTypeViewModel SelectTriggerLevelVM { get; private set; }

        public TimeSpanThresholdViewModel SuppressionThresholdVM { get; set; }

        public AutoGenerateNameViewModel AutoGenerateNameVM { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// useModalViews switches each child selector between modal views and single-line display;
        /// IsSingleLine is always its opposite. The rule and trigger-level selectors are created
        /// before their handlers are attached. As a result, their initial selection does not write
        /// back into the model.
        /// </summary>
        public FilterActionViewModel(FilterActionModel model, LogTypes? logType, bool displayCheckbox = false, bool useModalViews = false)
        {
            Model = model;
            LogType = logType.GetValueOrDefault();
            DisplayCheckBox = displayCheckbox;
            SelectFilterVM = new SelectFilterViewModel(this, logType) { UseModalViews = useModalViews, IsSingleLine = !useModalViews };
            FrequencyThresholdVM = new TimeSpanThresholdViewModel(model.FrequencyThresholdModel, false) {};
            SelectProximityFilterVM = new SelectProximityFilterViewModel(this, logType) { UseModalViews = useModalViews, IsSingleLine = !useModalViews };
            SuppressionThresholdVM = new TimeSpanThresholdViewModel(model.SuppressionThresholdModel, false) { };
            OnTriggerVM = new SelectActionsViewModel(model.ActionIdsModel, Resources.ACTIONS_ON_TRIGGER) { ImageStyle = "NoticeImageLabelStyle", FixedSize = true, UseModalViews = useModalViews, IsSingleLine = !useModalViews };
            // The initial rule shown is derived from the model's current ColumnKey,
            // ProximityFilterId and frequency threshold.
            SelectRuleVM = new SelectPolymorphicTypeViewModel(AvailableRulesVMs, RuleTypeId);
            SelectRuleVM.PropertyChanged += SelectRuleVM_PropertyChanged;
            SelectTriggerLevelVM = new SelectPolymorphicTypeViewModel(AvailableTriggerLevelVMs, TriggerLevelTypeId);
            SelectTriggerLevelVM.PropertyChanged += SelectTriggerLevelVM_PropertyChanged;
        }

        public override void Dispose()
        {
            base.Dispose();
            // These selectors have public setters and can be null, hence the null-conditional
            // calls.
            SelectFilterVM?.Dispose();
            SelectProximityFilterVM?.Dispose();
            OnTriggerVM?.Dispose();
        }

        public override void InitializationComplete()
        {
            // The Initialized guard keeps repeated calls from subscribing to OnTriggerVM's
            // collection twice. Without the subscription, views bound to OnTriggerVM would not
            // refresh when actions are added or removed.
            if (!Initialized)
            {
                base.InitializationComplete();
                OnTriggerVM.ItemVMs.CollectionChanged += Entries_CollectionChanged;
            }
        }

        void Entries_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged("OnTriggerVM");
        }
        #endregion

        #region Methods
        public bool DisplayPreviousFollowing
        {
            get
            {
                // Previous and following entry options only apply to text logs under the plain
                // filter rule. Any other rule or log type hides them.
                return LogType == LogTypes.TextLog && IsDefaultEnabled;
            }
        }
        public string Name
        {
            get
            {
                return Model.Name;
            }
            set
            {
                if (Model.Name != value)
                {
                    Model.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// True only when no rule marker is set: the column key is null or empty, there is no
        /// proximity filter, and the frequency threshold is off.
        /// </summary>
        public bool IsDefaultEnabled { get { return String.IsNullOrEmpty(Model.ColumnKey) && !Model.ProximityFilterId.HasValue && !Model.FrequencyThresholdModel.Enabled; } }

        public bool IsFrequencyEnabled { get { return Model.FrequencyThresholdModel.Enabled; } }

        public bool IsColumnFrequencyEnabled { get { return !String.IsNullOrEmpty(Model.ColumnKey); } }

        public bool IsProximityEnabled { get { return Model.ProximityFilterId.HasValue; } }

        public int RuleTypeId
        {
            get
            {
                // When several markers are set, the column key wins, then proximity, then
                // frequency. Example: ColumnKey "KEY" with frequency enabled reads as
                // ColumnFrequency. ProximityFilterId 0 with frequency enabled and no key reads as
                // Proximity.
                if (IsDefaultEnabled) { return (int)RuleTypes.Default; }
                else if (!String.IsNullOrEmpty(Model.ColumnKey)) { return (int)RuleTypes.ColumnFrequency; }
                else if (IsProximityEnabled) { return (int)RuleTypes.Proximity; }
                else if (IsFrequencyEnabled) { return (int)RuleTypes.Frequency; }
                return (int)RuleTypes.Default;
            }
            set
            {
                // Each case writes all three markers so the getter reads the same rule back. The
                // proximity and frequency markers go through the child view models rather than the
                // model directly. A value outside the four cases changes nothing but still raises
                // the notifications.
                switch ((RuleTypes)value)
                {
                    case RuleTypes.Default:
                        ColumnKey = null;
                        SelectProximityFilterVM.SelectedId = null;
                        FrequencyThresholdVM.Enabled = false;
                        break;
                    case RuleTypes.Frequency:
                        ColumnKey = null;
                        SelectProximityFilterVM.SelectedId = null;
                        FrequencyThresholdVM.Enabled = true;
                        break;
                    case RuleTypes.ColumnFrequency:
                        // Any non-empty key is enough for the getter to report ColumnFrequency, so
                        // "KEY" only has to be non-empty.
                        ColumnKey = "KEY";
                        SelectProximityFilterVM.SelectedId = null;
                        FrequencyThresholdVM.Enabled = true;
                        break;
                    case RuleTypes.Proximity:
                        ColumnKey = null;
                        SelectProximityFilterVM.SelectedId = 0;
                        FrequencyThresholdVM.Enabled = true;
                        break;
                }
                OnPropertyChanged("RuleTypeId");
                // Dependent flags and the display texts are re-raised together, because a rule
                // change can flip several of them at once.
                NotifyPropertiesChanged();
            }
        }

        private void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged("FilterName");
            NotifyPropertyChanged("ActionNames");
            NotifyPropertyChanged("IsDefaultEnabled");
            NotifyPropertyChanged("IsFrequencyEnabled");
            NotifyPropertyChanged("IsColumnFrequencyEnabled");
            NotifyPropertyChanged("IsProximityEnabled");
            NotifyPropertyChanged("DisplayPreviousFollowing");
        }

        public string ColumnKey
        {
            get { return Model.ColumnKey; }
            set
            {
                if (Model.ColumnKey != value)
                {
                    Model.ColumnKey = value;
                    OnPropertyChanged("ColumnKey");
                    NotifyPropertyChanged("IsColumnFrequencyEnabled");
                }
            }
        }

        /// <summary>
        /// The level is cast to byte before widening to int. The setter writes the model without
        /// raising PropertyChanged.
        /// </summary>
        public int TriggerLevelTypeId { get { return (byte)Model.TriggerLevel; } set { Model.TriggerLevel = (TriggerLevelTypes)value; } }

        public bool IsSuppressionEnabled 
        { 
            get
            {
                return Model.SuppressionThresholdModel.Enabled;
            }
            set
            {
                if (Model.SuppressionThresholdModel.Enabled != value)
                {
                    Model.SuppressionThresholdModel.Enabled = value;
                    OnPropertyChanged("IsSuppressionEnabled");
                } 
            }
        }

        public bool IncludePreviousEntries
        {
            get
            {
                return Model.IncludePreviousEntries;
            }
            set
            {
                Model.IncludePreviousEntries = value;
            }
        }

        public ushort PreviousEntryCount
        {
            get
            {
                return Model.PreviousEntryCount;
            }
            set
            {
                Model.PreviousEntryCount = value;
            }
        }

        public bool IncludeFollowingEntries
        {
            get
            {
                return Model.IncludeFollowingEntries;
            }
            set
            {
                Model.IncludeFollowingEntries = value;
            }
        }

        public ushort FollowingEntryCount
        {
            get
            {
                return Model.FollowingEntryCount;
            }
            set
            {
                Model.FollowingEntryCount = value;
            }
        }

        /// <summary>
        /// Whenever the filter lookup yields null, the all-entries resource text is shown instead
        /// of a name.
        /// </summary>
        public string FilterName { get { return MainViewModel.Instance.FilterVMs.GetObjectViewModel(Model.FilterId)?.Name ?? Resources.FILTER_ALL_ENTRIES; } }

        /// <summary>
        /// Has no fallback, unlike FilterName, so it is null when the lookup finds nothing.
        /// </summary>
        public string ProximityFilterName { get { return MainViewModel.Instance.FilterVMs.GetObjectViewModel(Model.ProximityFilterId)?.Name; } }

        public uint? FilterId
        {
            get { return Model.FilterId; }
            set
            {
                // Compares against the current model value, so setting the same id raises no
                // notification.
                if (FilterId != value)
                {
                    Model.FilterId = value;
                    OnPropertyChanged("FilterId");
                }
            }
        }

        public void OnFilterUpdated()
        {
        }

        public uint? ProximityFilterId
        {
            get { return Model.ProximityFilterId; }
            set
            {
                if (ProximityFilterId != value)
                {
                    Model.ProximityFilterId = value;
                    OnPropertyChanged("ProximityFilterId");
                }
            }
        }

        public void OnProximityFilterUpdated()
        {
        }

        public string ActionNames
        {
            get 
            {
                // Ids with no matching action view model are skipped. Example: ids for actions
                // named A and B plus one unknown id give "A, B".
                var actionNames = new List<string>();
                foreach (var id in Model.ActionIdsModel.Ids)
                {
                    var vm = MainViewModel.Instance.ActionVMs.GetObjectViewModel(id);
                    if (vm != null)
                    {
                        actionNames.Add(vm.Name);
                    }
                }
                return String.Join(", ", actionNames);
            }
        }

        private void SelectRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any exception while applying the rule, such as a failed cast of SelectedId, is
            // discarded. The previous rule then stays in the model.
            try
            {
                if (e.PropertyName == "SelectedId")
                {
                    RuleTypeId = (int)SelectRuleVM.SelectedId;
                }
            }
            catch (Exception) { }
        }

        private void SelectTriggerLevelVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedId")
            {
                // A null selection is skipped here, so the model keeps its previous trigger level.
                if (SelectTriggerLevelVM.SelectedId != null)
                {
                    TriggerLevelTypeId = (int)SelectTriggerLevelVM.SelectedId;
                }
            }
        }

        /// <summary>
        /// The setters edit the model in place, so saving only validates. On failure it throws with
        /// the validation-errors text.
        /// </summary>
        public void Save()
        {
            if (!Validate())
            {
                throw new System.Exception(Resources.VALIDATION_ERRORS);
            }
        }

        public override string this[string columnName]
        {
            get
            {
                // Errors for the actions selector are stored under the model's ActionIdsModel key;
                // every other name passes straight to the model's indexer.
                if (columnName == "OnTriggerVM")
                {
                    return Model["ActionIdsModel"];
                }
                return Model[columnName];
            }
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            // Always a one-element list wrapping the indexer's result for that property.
            return new List<string> { this[propertyName] };
        }
        public override bool Validate()
        {
            // Invalid actions set HasErrors and raise ErrorsChanged for OnTriggerVM so the view
            // shows the model's message. HasErrors is cleared before returning false, so each call
            // re-evaluates; a HasErrors already set elsewhere fails once and is reset.
            if (!Model.IsActionsValid())
            {
                HasErrors = true;
                RaiseErrorsChanged(this, "OnTriggerVM");
            }
            if (HasErrors)
            {
                HasErrors = false;
                return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == this) { return true; }
            var o = obj as FilterActionViewModel;
            if (o == null) { return false; }
            // Two view models are equal when their models are equal, whatever else differs between
            // them.
            return Model.Equals(o.Model);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
