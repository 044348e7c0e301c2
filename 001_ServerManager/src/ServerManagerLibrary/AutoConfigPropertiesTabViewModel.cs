/*
 * Backs the options tab of the auto-config properties document, where one edit applies to every
 * AutoConfigModel held by the parent document at once. Each write-only binding property copies a
 * non-null value into each model and then raises a change notification. A null value leaves the
 * models unchanged. The filter and exclusion child view models are built only in
 * InitializationComplete, which needs the parent to hold at least one model. Dispose tears these
 * children down and drops the parent reference.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    /// <summary>
    /// AutoConfigPropertiesTabViewModel
    /// </summary>
    public class AutoConfigPropertiesTabViewModel : TabItemViewModel, IHelpTopic, IFilterViewModel
    {
        #region Fields

        /// <summary>
        /// Parent document that owns the models being edited; the constructor sets it and Dispose
        /// clears it, after which Models can no longer be read.
        /// </summary>
        private AutoConfigPropertiesDocViewModel ParentVM;
        #endregion

        #region IHelpTopic Properties

        public string HelpTopic
        {
            get { return "AutoConfigs"; }
        }
        #endregion

        /// <summary>
        /// SelectFilterVM
        /// </summary>
        public SelectFilterViewModel SelectFilterVM
        {
            get;
            private set;
        }

        /// <summary>
        /// ExclusionsVM
        /// </summary>
        public SelectStringListModelViewModel2 ExclusionsVM
        {
            get;
            private set;
        }

        #region Properties

        /// <summary>
        /// Read through on each access, so the setters below see the parent's current list rather
        /// than a snapshot taken at construction.
        /// </summary>
        private List<AutoConfigModel> Models => ParentVM.Models;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentVM"></param>
        public AutoConfigPropertiesTabViewModel(AutoConfigPropertiesDocViewModel parentVM) : base(Resources.OPTIONS)
        {
            ParentVM = parentVM;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            ParentVM = null;
            SelectFilterVM?.Dispose();
            SelectFilterVM = null;
            ExclusionsVM?.Dispose();
            ExclusionsVM = null;
            base.Dispose();
        }

        /// <summary>
        /// Called when initialization is complete
        /// </summary>
        public override void InitializationComplete()
        {
            base.InitializationComplete();
            // Only the first model is read here: its exclusion list becomes the one edited by
            // ExclusionsVM, so Models must not be empty when this runs.
            var model = ParentVM.Models[0];
            SelectFilterVM = new SelectFilterViewModel(this, LogTypes.Event);
            // SelectFilterVM has an auto-implemented setter that raises nothing, so the change is
            // announced by name here for bindings made before initialization.
            NotifyPropertyChanged("SelectFilterVM");

            // QueryAvailableItems receives the method itself, not its result, so the candidate
            // host list is rebuilt each time the child asks for it.
            ExclusionsVM = new SelectStringListModelViewModel2(model.HostAssignmentsModel.Exclusions)
            {
                LabelContent = Resources.AUTO_CONFIG_IGNORE_HOSTS,
                QueryAvailableItems = AvailableItems
            };
            NotifyPropertyChanged("ExclusionsVM");
        }

        private System.Collections.ObjectModel.ObservableCollection<string> AvailableItems()
        {
            // Builds a new collection on every call from the distinct host names known to the main
            // view model.
            return new System.Collections.ObjectModel.ObservableCollection<string>(MainViewModel.Instance.HostVMs.GetDistinctHostNames());
        }

        public void Set(DirectoryEntryModel directoryEntryModel)
        {
            // Goes through the property setters, so both the id and the path spread to every model
            // and raise their notifications; a null id is skipped by its setter.
            DirectoryServiceId = directoryEntryModel.DirectoryServiceId;
            Path = directoryEntryModel.Path;
        }
        #endregion

        #region Binding Properties (2-Way)

        /// <summary>
        /// DirectoryServiceId
        /// </summary>
        public uint? DirectoryServiceId
        {
            set
            {
                // Null stands for no value to apply, so nothing is written and no notification is
                // raised.
                if (value == null)
                {
                    return;
                }

                // Each model receives the same value: with three models in the parent list, one
                // assignment here updates all three.
                foreach (var model in Models)
                {
                    model.DirectoryServiceId = value.Value;
                }
                OnPropertyChanged("DirectoryServiceId");
            }
        }

        /// <summary>
        /// Path
        /// </summary>
        public string Path
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    model.Path = value;
                }
                OnPropertyChanged("Path");
            }
        }

        /// <summary>
        /// Recurse
        /// </summary>
        public bool? Recurse
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    model.Recurse = value.Value;
                }
                OnPropertyChanged("Recurse");
            }
        }

        /// <summary>
        /// FilterId
        /// </summary>
        public uint? FilterId
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    model.FilterId = value.Value;
                }
                OnPropertyChanged("FilterId");
            }
        }

        /// <summary>
        /// Called when the filter selection is updated
        /// </summary>
        public void OnFilterUpdated()
        {
        }

        /// <summary>
        /// RemoveHosts
        /// </summary>
        public bool? RemoveHosts
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    model.RemoveHosts = value.Value;
                }
                OnPropertyChanged("RemoveHosts");
            }
        }

        /// <summary>
        /// Domain
        /// </summary>
        public string Domain
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    model.Domain = value;
                }
                OnPropertyChanged("Domain");
            }
        }
        #endregion
    }//End of class
}
