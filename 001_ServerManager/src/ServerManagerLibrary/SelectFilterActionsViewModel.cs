/*
 * Manages the filter-action list for one or several monitor item models of a given log type. It
 * creates a FilterActionViewModel per model entry and listens to each one for rule changes. New
 * entries come either from a configuration dialog via Commands or as blank models. Editing a
 * selected entry copies the result onto every equal model in every list and rebuilds the items.
 * Validation requires each list to be non-empty unless the selector is optional.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using XPlatformUtils;

namespace ServerManagerLibrary
{
    public class SelectFilterActionsViewModel : BaseSelectListModelViewModel<FilterActionViewModel, FilterActionModel>, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Passed to every FilterActionViewModel created here and to the configuration dialog, so
        /// all entries share one log type.
        /// </summary>
        private readonly LogTypes logType;
        private readonly bool isOptional;

        #region Constructor

        public SelectFilterActionsViewModel(LogTypes logType, ListModel<FilterActionModel> model, bool isOptional)
            : base(model)
        {
            this.logType = logType;
            this.isOptional = isOptional;
            UseModalViews = false;
            InitializationComplete();
        }

        public SelectFilterActionsViewModel(LogTypes logType, List<ListModel<FilterActionModel>> models, bool isOptional)
            : base(models, false)
        {
            this.logType = logType;
            this.isOptional = isOptional;
            UseModalViews = false;
            InitializationComplete();
        }

        /// <summary>
        /// Removes the handlers attached in InitializationComplete and in both Add methods before
        /// the base class disposes the items.
        /// </summary>
        public override void Dispose()
        {
            foreach (var vm in ItemVMs)
            {
                vm.PropertyChanged -= ItemVM_PropertyChanged;
            }
            base.Dispose();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // Covers the item view models that exist once base initialization has run. Entries
            // added later are subscribed in the Add methods instead.
            foreach (var vm in ItemVMs)
            {
                vm.PropertyChanged += ItemVM_PropertyChanged;
            }
        }

        private void ItemVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Only rule changes matter. The flags are re-raised so views bound through this
                // selector refresh when any entry's rule changes.
                if (e.PropertyName == "RuleTypeId")
                {
                    NotifyPropertyChanged("IsFrequencyEnabled");
                    NotifyPropertyChanged("IsColumnFrequencyEnabled");
                    NotifyPropertyChanged("IsProximityEnabled");
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        #endregion

        protected override FilterActionViewModel CreateViewModel(FilterActionModel model, bool displayCheckBox)
        {
            return new FilterActionViewModel(model, logType, displayCheckBox, false);
        }

        public override void Add(object sender)
        {
            try
            {
                // The log type is the dialog's only argument. A null result means the dialog
                // produced nothing, and nothing is added.
                var newVM = Commands.ConfigureFilterAction(new object[] { logType });
                if (newVM != null)
                {
                    AddItem(newVM);
                    newVM.PropertyChanged += ItemVM_PropertyChanged;
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        public FilterActionViewModel Add()
        {
            try
            {
                // Adds a blank filter action without any dialog. On failure the exception is
                // displayed and null is returned.
                var newVM = new FilterActionViewModel(new FilterActionModel(), logType, false, false);
                AddItem(newVM);
                newVM.PropertyChanged += ItemVM_PropertyChanged;
                return newVM;
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
            return null;
        }

        public FilterActionViewModel EditMonitor()
        {
            try
            {
                // Only the first selected entry is edited. Its index is kept so the rebuilt entry
                // at the same position can be returned.
                for (var i = 0; i < ItemVMs.Count; i++)
                {
                    var itemVM = ItemVMs[i];
                    if (itemVM.IsSelected)
                    {
                        // The snapshot is taken before the dialog, so matching below compares
                        // against the values as they were before editing.
                        var oldModel = new FilterActionModel(itemVM.Model);
                        FilterActionViewModel newVM = Commands.ConfigureFilterAction(itemVM);
                        if (newVM != null)
                        {
                            // Every equal model in every list receives the new values. Example:
                            // with two batch models holding equal rules, editing one updates both.
                            foreach (var list in Models)
                            {
                                foreach (var model in list.Items)
                                {
                                    if (model.Equals(oldModel))
                                    {
                                        model.Copy(newVM.Model);
                                    }
                                }
                            }
                            InitializeItemVMs();
                        }
                        // Returns the entry at the same index, or null if the list no longer
                        // reaches it. When the dialog returns null, the unchanged entry comes
                        // back.
                        return ItemVMs.Count > i ? ItemVMs[i] : null;
                    }
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
            return null;
        }

        #region IDataErrorInfo

        public string this[string columnName]
        {
            get
            {
                // Only ItemVMs can carry an error message; every other property reports none.
                if (columnName == "ItemVMs") { return ValidateEntries(); }
                return null;
            }
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            // Always a one-element list, holding null when the property has no error.
            return new List<string> { this[propertyName] };
        }

        public override bool Validate()
        {
            if (!IsEntriesValid()) { return false; }
            return true;
        }

        private string ValidateEntries()
        {
            if (!IsEntriesValid()) 
            {
                return Resources.VALIDATION_ERROR_LOG_MONITOR_RULES;
            }
            return null;
        }

        private bool IsEntriesValid()
        {
            // Each list is checked on its own. With two batch models, one empty list fails the
            // selector even if the other has entries. An optional selector always passes.
            if (!isOptional)
            {
                foreach (var item in Models)
                {
                    if (item.Items.Count == 0) { return false; }
                }
            }
            return true;
        }
        #endregion
    }
}
