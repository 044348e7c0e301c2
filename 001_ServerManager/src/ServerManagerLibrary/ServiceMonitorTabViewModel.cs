/*
 * Edits the service key and name of one or more service monitor models and keeps a dropdown of
 * services in step with them. InitializationComplete fills the list once from the models' own
 * keys. Each change of the selected host reloads the list from that host's services through
 * MainViewModel.Instance.GetServices. SelectedItem, ServiceKey and ServiceName all read the shared
 * model state and return null when the models disagree. Writes go to every model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ServerManagerLibrary;
using ServerManagerLibrary;

namespace ServerManagerLibrary
{
    public class ServiceMonitorTabViewModel : BaseWin32ProcessMonitorTabViewModel<ServiceMonitorModel>, ITemplateTestPropertiesViewModel
    {
        public override string HelpTopic
        {
            get { return "Template Service Monitor"; }
        }

        #region Properties

        public MyObservableCollection<ServiceViewModel> Services { get; set; }

        #endregion //Properties

        #region Constructor

        public ServiceMonitorTabViewModel(ITemplateViewModel parentVM, TemplateModel templateModel, ServiceMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {

        }

        public ServiceMonitorTabViewModel(ITemplateViewModel parentVM, List<TemplateModel> templateModels, List<ServiceMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {

        }

        #endregion // Constructors

        #region Base Overrides

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            // Builds the list only once; later contents come from GetServices when a host is
            // chosen.
            if (Services == null)
            {
                Services = new MyObservableCollection<ServiceViewModel>();

                // Keyed by service key, so models that share a key yield a single entry; models
                // with invalid keys are left out.
                var services = new Dictionary<string, ServiceViewModel>();
                foreach (var item in Models)
                {
                    if (((ServiceMonitorModel)item).IsKeyValid() &&
                        !services.ContainsKey(((ServiceMonitorModel)item).Key))
                    {
                        services.Add(((ServiceMonitorModel)item).Key, new ServiceViewModel(new ServiceModel(((ServiceMonitorModel)item).Key, ((ServiceMonitorModel)item).Name)));
                    }
                }

                // Entries are sorted by display name.
                Services.AddRange(services.Values.OrderBy(i => i.Name));

                NotifyPropertyChanged("Services");
                // SelectedItem is looked up in Services, so it is re-raised whenever the list
                // changes.
                NotifyPropertyChanged("SelectedItem");
            }
        }

        public override void OnSelectHostVMPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnSelectHostVMPropertyChanged(sender, e);

            if (e.PropertyName == "SelectedId")
            {
                var selectedHost = SelectHostVM.SelectedModel;
                if (selectedHost != null)
                {
                    // The list is filled later, when the task finishes; this handler does not wait
                    // for it.
                    GetServices(selectedHost.Id).FireAndForget();
                    
                }
                else
                {
                    // With no host selected, the dropdown is emptied.
                    Services.Clear();
                }
            }
        }

        #endregion // Base Overrides

        #region Helper Functions

        private async Task GetServices(uint? hostId)
        {
            // hostId must have a value; reading Value on a null id throws
            // InvalidOperationException.
            ServiceModel[] services = await MainViewModel.Instance.GetServices(hostId.Value);

            var s = new List<ServiceViewModel>();

            foreach (ServiceModel serviceModel in services)
            {
                s.Add(new ServiceViewModel(serviceModel));
            }
			
			Services.ReplaceRange(s);

            //so the dropdown may be populated but it dosent show the correct value if there are no options
            if (!string.IsNullOrEmpty(ServiceKey))
            {
                // ServiceKey is null when the edited models have different keys, so nothing is
                // inserted in that case. Otherwise, a key the host does not report is put first,
                // with the models' shared name.
                if (!ServicesContains(ServiceKey))
                {
                    Services.Insert(0, new ServiceViewModel(new ServiceModel(ServiceKey, ServiceName)));
                }
            }

            NotifyPropertyChanged("Services");
            NotifyPropertyChanged("SelectedItem");
        }

        /// <summary>
        /// Linear scan of Services that compares keys with ordinal string equality.
        /// </summary>
        private bool ServicesContains(string key)
        {
            foreach (var bt in Services)
            {
                if (bt.Key == key)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion // Helper Functions

        #region Public Properties

        public ServiceViewModel SelectedItem
        {
            get
            {
                // Null until InitializationComplete builds the list.
                if (Services == null)
                {
                    return null;
                }
                // Returns the first entry whose key equals the models' shared key, or null when
                // none matches.
                foreach (var item in Services)
                {
                    if (item.Key == ServiceKey)
                    {
                        return item;
                    }
                }

                return null;
            }
            set
            {
                // A null selection is ignored, so clearing the dropdown never clears the models'
                // keys.
                if (value == null)
                {
                    return;
                }

                if (ServiceKey != value.Key)
                {
                    ServiceKey = value.Key;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// Reads the key shared by every model being edited, or null when they differ; writes the
        /// key to every model being edited. A null value changes nothing.
        /// </summary>
        public string ServiceKey
        {
            get
            {
                // For example, keys 'A','A' give 'A', and keys 'A','B' give null.
                var keys = Models.Cast<ServiceMonitorModel>().Select(m => m.Key).Distinct().ToList();
                return keys.Count == 1 ? keys[0] : null;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                // Writes to every edited model, touching only those whose key differs.
                foreach (var item in Models)
                {
                    if (((ServiceMonitorModel)item).Key != value)
                    {
                        ((ServiceMonitorModel)item).Key = value;
                    }
                }

                // When the key is in the list, its name is copied into every model and the setter
                // returns here.
                foreach (var item in Services)
                {
                    if (item.Key == value)
                    {
                        ServiceName = item.Name;
                        return;
                    }
                }

                OnPropertyChanged("ServiceKey");

                    ServiceName = null;
            }
        }

        public string ServiceName
        {
            get
            {
                var names = Models.Cast<ServiceMonitorModel>().Select(m => m.ServiceName).Distinct().ToList();
                return names.Count == 1 ? names[0] : null;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                foreach (var item in Models)
                {
                    if (((ServiceMonitorModel)item).ServiceName != value)
                    {
                        ((ServiceMonitorModel)item).ServiceName = value;
                    }
                }

                // Raised even when every model already had the value.
                OnPropertyChanged("ServiceName");
            }
        }

        #endregion // Public Properties

        #region Public Functions

        public override bool Validate()
        {
            // Fails on the first model with an invalid key; an empty Models set passes.
            foreach (var serviceMonitorModel in Models)
            {
                if (!((ServiceMonitorModel)serviceMonitorModel).IsKeyValid())
                {
                    return false;
                }
            }
            return true;
        }

        #endregion // Public Functions
    }
}
