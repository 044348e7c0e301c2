/*
 * Edits the performance-counter settings of one or more monitor models together, reading each
 * value from the first model and writing it to every model. When a host is selected, it fetches
 * that host's categories, then the instances of the chosen category, then the counters of the
 * chosen instance. Each new list keeps the current value by inserting it at the front if the host
 * did not report it. The warning and critical threshold view models wrap the models' threshold
 * models. LoadAsync reads the counter's live value into both thresholds, and the indexer and
 * Validate report the models' own validation results.
 */
using EvriVio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public class PerformanceCounterMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<PerformanceCounterMonitorModel>, ITemplateTestPropertiesViewModel
    {
        #region Properties

        public override string HelpTopic
        {
            get { return("Template Performance Counter Monitor"); }
        }

        /// <summary>
        /// Builds a new array on every read, so bindings get fresh PolymorphicType instances in
        /// this fixed order of seven SNMP data types.
        /// </summary>
        public PolymorphicType<SnmpDataTypes>[] AvailableDataTypes
        {
            get
            {
                return(new PolymorphicType<SnmpDataTypes>[] { new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.OID, Resources.DATA_TYPE_OID),
                                                              new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.STRING, Resources.DATA_TYPE_STRING),
                                                              new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.IPADDRESS, Resources.DATA_TYPE_IP),
                                                              new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.INT32, Resources.DATA_TYPE_INT32),
                                                              new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.UINT32, Resources.DATA_TYPE_UINT32),
                                                              new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.UINT64, Resources.DATA_TYPE_UINT64),
                                                              new PolymorphicType<SnmpDataTypes>(SnmpDataTypes.TimeSpan, Resources.DATA_TYPE_TIMESPAN)
                                                            });
            }
        }

        // Thresholds

        public FloatThresholdViewModel WarningThresholdVM { get; private set; }

        /// <summary>
        /// Created in InitializationComplete from the models' CriticalThresholdModel instances;
        /// null until then, so LoadAsync depends on initialization having run.
        /// </summary>
        public FloatThresholdViewModel CriticalThresholdVM { get; private set; }

        // Properties

        public ObservableCollection<string> AvailableCategories { get; private set; } = new ObservableCollection<string>();

        /// <summary>
        /// Seeded in InitializationComplete and replaced, not cleared, by
        /// GetPerformanceMonitorInstancesAsync, so the property setter is followed by a manual
        /// change notification.
        /// </summary>
        public ObservableCollection<string> AvailableInstances { get; private set; } = new ObservableCollection<string>();

        public ObservableCollection<string> AvailableCounters { get; private set; } = new ObservableCollection<string>();

        #endregion


        #region Commands

        /// <summary>
        /// Returns a new AsyncCommand on each read that wraps LoadAsync, so exceptions thrown by
        /// its validation checks surface through that command.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return (new AsyncCommand(LoadAsync));
            }
        }

        #endregion


        #region Constructors

        public PerformanceCounterMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, PerformanceCounterMonitorModel model) :
            base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            // Marks this tab as working against a selected host. InitializationComplete picks the
            // default host and OnSelectHostVMPropertyChanged reacts when it changes.
            UseSelectedHost = true;
        }

        public PerformanceCounterMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels,
            List<PerformanceCounterMonitorModel> models) :
            base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        #endregion


        #region Overrides / Methods

        public override bool DisplayHost
        {
            get
            {
                return(false);
            }
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                // Only on the first call: base setup runs, then the first host in the host list
                // becomes the default selection. The list may be empty, in which case nothing is
                // selected.
                base.InitializationComplete();

                // Configure HostId
                // Configure a default Host

                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    // A change of SelectedId is what OnSelectHostVMPropertyChanged uses to start
                    // fetching categories from that host.
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }
            }

            // Collect Performance Monitor Values

            HashSet<string> hashSet = new HashSet<string>();

            // Seeds the category list from the values already saved in the models before any host
            // is queried. For example, "Processor", "Memory", "Processor" becomes the sorted,
            // de-duplicated list "Memory", "Processor".
            foreach (PerformanceCounterMonitorModel model in Models)
            {
                if (!hashSet.Contains(model.Category))
                {
                    hashSet.Add(model.Category);
                }
            }

            AvailableCategories = new ObservableCollection<string>(hashSet.OrderBy(i => i));

            // Category is raised as well, so the bound selection is matched again against the
            // replaced list.
            NotifyPropertyChanged("AvailableCategories");
            NotifyPropertyChanged("Category");

            hashSet = new HashSet<string>();

            foreach (PerformanceCounterMonitorModel model in Models)
            {
                if (!hashSet.Contains(model.Instance))
                {
                    hashSet.Add(model.Instance);
                }
            }

            AvailableInstances = new ObservableCollection<string>(hashSet.OrderBy(i => i));

            NotifyPropertyChanged("AvailableInstances");
            NotifyPropertyChanged("Instance");

            hashSet = new HashSet<string>();

            foreach (PerformanceCounterMonitorModel model in Models)
            {
                if (!hashSet.Contains(model.Counter))
                {
                    hashSet.Add(model.Counter);
                }
            }

            AvailableCounters = new ObservableCollection<string>(hashSet.OrderBy(i => i));

            NotifyPropertyChanged("AvailableCounters");
            NotifyPropertyChanged("Counter");

            // Gathers one warning threshold model per monitor model, in the same order as Models,
            // so a single threshold view model edits all of them.
            List<FloatThresholdModel> fModels = new List<FloatThresholdModel>();

            foreach (PerformanceCounterMonitorModel model in Models)
            {
                fModels.Add(model.WarningThresholdModel);
            }


            // The second argument is false here and true for the critical threshold below; it is
            // the only difference between the two constructions.
            WarningThresholdVM = new FloatThresholdViewModel(fModels, false);

            NotifyPropertyChanged("WarningThresholdVM");

            fModels = new List<FloatThresholdModel>();

            foreach (PerformanceCounterMonitorModel model in Models)
            {
                fModels.Add(model.CriticalThresholdModel);
            }

            CriticalThresholdVM = new FloatThresholdViewModel(fModels, true);

            NotifyPropertyChanged("CriticalThresholdVM");

            // Let's Show the view!

            base.InitializationComplete();
        }

        /// <summary>
        /// Reacts only to a change of SelectedId. It starts the category → instance → counter chain
        /// for the new host without awaiting it, and returns before the lists are filled.
        /// </summary>
        public override void OnSelectHostVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnSelectHostVMPropertyChanged(sender, e);

            if (e.PropertyName == "SelectedId")
            {
                HostModel hostModel = SelectHostVM.SelectedModel;

                if (hostModel != null)
                {
                    GetPerformanceMonitorCategoriesAsync(hostModel).FireAndForget();
                }
            }
        }

        /// <summary>
        /// The getter reads Models[0], so at least one model must exist. A null assignment is
        /// ignored and leaves every model unchanged.
        /// </summary>
        public string Category
        {
            get
            {
                return (Models[0].Category);
            }
            set
            {
                if (value == null)
                    return;

                foreach (PerformanceCounterMonitorModel model in Models)
                {
                    model.Category = value;
                }

                OnPropertyChanged("Category");

                HostModel hostModel = SelectHostVM.SelectedModel;

                if (hostModel != null)
                {
                    // A new category invalidates the instance list, so instances are fetched again
                    // for it. The Counter setter does no such refresh, because nothing depends on
                    // it.
                    GetPerformanceMonitorInstancesAsync(hostModel).FireAndForget();
                }
            }
        }

        /// <summary>
        /// The getter reads Models[0]; null is ignored. Setting an instance refreshes the counter
        /// list, which is keyed by both category and instance.
        /// </summary>
        public string Instance
        {
            get
            {
                return (Models[0].Instance);
            }
            set
            {
                if (value == null)
                    return;

                foreach (PerformanceCounterMonitorModel model in Models)
                {
                    model.Instance = value;
                }

                OnPropertyChanged("Instance");

                HostModel hostModel = SelectHostVM.SelectedModel;

                if (hostModel != null)
                {
                    GetPerformanceMonitorCountersAsync(hostModel).FireAndForget();
                }
            }
        }

        /// <summary>
        /// The last level of the chain: it writes to every model and raises the change, but fetches
        /// nothing.
        /// </summary>
        public string Counter
        {
            get
            {
                return (Models[0].Counter);
            }
            set
            {
                if (value == null)
                    return;

                foreach (PerformanceCounterMonitorModel model in Models)
                {
                    model.Counter = value;
                }

                OnPropertyChanged("Counter");
            }
        }

        /// <summary>
        /// Replaces the category list with what the host reports. For example, a saved category of
        /// "MyApp" that the host does not list is put back at index 0, so the current setting stays
        /// selectable.
        /// </summary>
        private async Task GetPerformanceMonitorCategoriesAsync(HostModel hostModel)
        {
            string[] values = await MainViewModel.Instance.GetPerformanceMonitorCategories(hostModel);

            AvailableCategories = new ObservableCollection<string>(values);

            //If we did not find it in the list, insert into the list
            string category = Category;

            if (!string.IsNullOrEmpty(category) && !AvailableCategories.Contains(category))
            {
                AvailableCategories.Insert(0, category);
            }

            NotifyPropertyChanged("AvailableCategories");
            NotifyPropertyChanged("Category");


            // Instances are fetched only when a category exists, and counters only when an
            // instance exists. Each of these fetches throws if its prerequisite is empty, so these
            // checks keep the chain from failing.
            if (!string.IsNullOrEmpty(Category))
            {
                // After we collect performance monitor categories, also collect the instances for the selected category

                await GetPerformanceMonitorInstancesAsync(hostModel);
            }

            if (!string.IsNullOrEmpty(Instance))
            {
                await GetPerformanceMonitorCountersAsync(hostModel);
            }
        }

        /// <summary>
        /// Needs a non-empty Category and throws the category validation message otherwise. The
        /// reported instances then replace the list, with the current Instance kept at the front if
        /// missing.
        /// </summary>
        private async Task GetPerformanceMonitorInstancesAsync(HostModel hostModel)
        {
            if (string.IsNullOrEmpty(Category))
            {
                throw(new Exception(Resources.TEMPLATE_PERFORMANCE_COUNTER_CATEGORY_VALIDATION_ERROR));
            }

            string[] values = await MainViewModel.Instance.GetPerformanceMonitorInstances(hostModel, Category);

            AvailableInstances = new ObservableCollection<string>(values);

            //If we did not find it in the list, insert into the list
            string instance = Instance;

            if (!string.IsNullOrEmpty(instance) && !AvailableInstances.Contains(instance))
            {
                AvailableInstances.Insert(0, instance);
            }

            NotifyPropertyChanged("AvailableInstances");
            NotifyPropertyChanged("Instance");
        }

        /// <summary>
        /// Needs both Category and Instance, checked in that order, because the host is queried by
        /// the pair. Otherwise it works the same way as the instance fetch.
        /// </summary>
        private async Task GetPerformanceMonitorCountersAsync(HostModel hostModel)
        {
            if (string.IsNullOrEmpty(Category))
            {
                throw(new Exception(Resources.TEMPLATE_PERFORMANCE_COUNTER_CATEGORY_VALIDATION_ERROR));
            }

            if (string.IsNullOrEmpty(Instance))
            {
                throw(new Exception(Resources.TEMPLATE_PERFORMANCE_COUNTER_INSTANCE_VALIDATION_ERROR));
            }

            string[] values = await MainViewModel.Instance.GetPerformanceMonitorCounters(hostModel, Category, Instance);

            AvailableCounters = new ObservableCollection<string>(values);

            //If we did not find it in the list, insert into the list
            string counter = Counter;

            if (!string.IsNullOrEmpty(counter) && !AvailableCounters.Contains(counter))
            {
                AvailableCounters.Insert(0, counter);
            }

            NotifyPropertyChanged("AvailableCounters");
            NotifyPropertyChanged("Counter");
        }
        #endregion

        // Work

        public async Task LoadAsync()
        {
            // Checks host, category, instance and counter in that order, and the first missing one
            // throws its validation message. The value read is cast from decimal to float and
            // written to both thresholds; for example, 42.5 sets warning and critical to 42.5.
            HostModel hostModel = SelectHostVM.SelectedModel;

            if (hostModel == null)
                throw(new Exception(Resources.VALIDATION_ERROR_HOST));

            if (string.IsNullOrEmpty(Category))
            {
                throw(new Exception(Resources.TEMPLATE_PERFORMANCE_COUNTER_CATEGORY_VALIDATION_ERROR));
            }

            if (string.IsNullOrEmpty(Instance))
            {
                throw(new Exception(Resources.TEMPLATE_PERFORMANCE_COUNTER_INSTANCE_VALIDATION_ERROR));
            }

            if (string.IsNullOrEmpty(Counter))
            {
                throw(new Exception(Resources.TEMPLATE_PERFORMANCE_COUNTER_COUNTER_VALIDATION_ERROR));
            }

            decimal newValue = await MainViewModel.Instance.GetPerformanceMonitorCounterValue(hostModel, Category, Instance, Counter);

            // Use Set Static Threshold

            WarningThresholdVM.Value = (float)newValue;
            CriticalThresholdVM.Value = (float)newValue;
        }

        #region Get Errors

        /// <summary>
        /// Maps the list property names to the value they select, so an error on Category also
        /// marks the category list. It returns the first non-empty error from any model, or null
        /// when all models pass.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "AvailableCategories")
                {
                    columnName = "Category";
                }

                if (columnName == "AvailableInstances")
                {
                    columnName = "Instance";
                }

                if (columnName == "AvailableCounters")
                {
                    columnName = "Counter";
                }

                foreach (PerformanceCounterMonitorModel model in Models)
                {
                    string result = model[columnName];

                    if (!string.IsNullOrEmpty(result))
                    {
                        return (result);
                    }
                }

                return (null);
            }
        }

        #endregion

        #region Validate

        /// <summary>
        /// Fails as soon as any model has an invalid category, instance or counter, checked in that
        /// order for each model; it returns true only when every model passes all three.
        /// </summary>
        public override bool Validate()
        {
            foreach (PerformanceCounterMonitorModel model in Models)
            {
                if (!model.IsCategoryValid())
                {
                    return (false);
                }
                if (!model.IsIntanceValid())
                {
                    return (false);
                }
                if (!model.IsCounterValid())
                {
                    return (false);
                }
            }

            return (true);
        }

        #endregion
    }
}
