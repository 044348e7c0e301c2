/*
 * Options tab for Windows SSL certificate monitors, listing certificates found in the selected
 * host's store merged with the exclusion list. InitializationComplete runs once: it preselects the
 * first host, builds SelectExclusionsVM over every model's Exclusions, and fills ItemVMs with the
 * exclusions. A change of host or store starts GetWindowsSSLCertificates without awaiting it. That
 * call refetches, then rebuilds ItemVMs from the exclusions plus newly discovered certificates,
 * sorted by IssuedTo. Checking a discovered certificate moves it into the exclusions.
 * GetWindowsSSLCertificates and PopulateExclusions both dereference SelectExclusionsVM, so it must
 * exist before either runs.
 */
#region Using Directives

using PortableXPlatform;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

#endregion

namespace ServerManagerLibrary
{
    public class WindowsSSLCertificateMonitorTabViewModel : BaseTemplateProperitesTabItemViewModel<WindowsSSLCertificateMonitorModel>, IWindowsSSLCertificateMonitorViewModel
    {
        /// <summary>
        /// The last certificates fetched for the selected host and store. It stays null until a
        /// fetch succeeds.
        /// </summary>
        private X509Certificate2Model[] certificateModels;

        public override string HelpTopic
        {
            get { return "Template Windows SSL Certificate Monitor"; }
        }

        #region Constructors

        public WindowsSSLCertificateMonitorTabViewModel(ITemplateViewModel parentVM,
            TemplateModel templateModel, WindowsSSLCertificateMonitorModel model)
            : base(Resources.OPTIONS, parentVM, templateModel, model)
        {
            UseSelectedHost = true;
        }

        public WindowsSSLCertificateMonitorTabViewModel(ITemplateViewModel parentVM,
            List<TemplateModel> templateModels, List<WindowsSSLCertificateMonitorModel> models)
            : base(Resources.OPTIONS, parentVM, templateModels, models)
        {
            UseSelectedHost = true;
        }

        #endregion

        #region Overrides

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                if (ISelectHostsVM.SelectHostsVM.ItemVMs.Count > 0)
                {
                    SelectHostVM.SelectedId = ISelectHostsVM.SelectHostsVM.ItemVMs[0].Id;
                }

                // The exclusion list is created only once, so an existing one keeps its entries.
                if (SelectExclusionsVM == null)
                {
                    // One Exclusions list is taken from each model, so the exclusion view covers
                    // every model on the tab.
                    var list = Models.Select(i => i.Exclusions).ToList();

                    SelectExclusionsVM = new SelectExclusionsViewModel(this, list);
                    SelectExclusionsVM.InitializationComplete();
                }

                // Shows the saved exclusions straight away, before any certificates are fetched.
                PopulateExclusions();
            }
        }

        #endregion

        public override bool DisplayHost
        {
            get { return false; }
        }

        #region Properties

        public MyObservableCollection<WindowsSSLCertificateViewModel> ItemVMs { get; private set; } = new MyObservableCollection<WindowsSSLCertificateViewModel>();

        public SelectExclusionsViewModel SelectExclusionsVM { get; private set; }

        #endregion

        #region Models Binded Properties

        public ushort? Days
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    // Only models whose Days differ are written.
                    if (model.Days != value)
                    {
                        model.Days = value.Value;
                    }
                }

                OnPropertyChanged("Days");
            }
        }

        public bool? ValidateChain
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    // Only models whose flag differs are written.
                    if (model.ValidateChain != value)
                    {
                        model.ValidateChain = value.Value;
                    }
                }

                OnPropertyChanged("ValidateChain");
            }
        }

        public int? StoreTypeId
        {
            set
            {
                if (!value.HasValue)
                {
                    return;
                }

                foreach (var model in Models)
                {
                    // The cast relies on ids coming from AvailableStoreTypes, whose ids are
                    // StoreLocation integer values.
                    model.Store = (StoreLocation)value.Value;
                }

                // The refetch uses Model.Store, which was just set. The property change is raised
                // without waiting for the fetch to finish.
                GetWindowsSSLCertificates().FireAndForget();

                OnPropertyChanged("StoreTypeId");
            }
        }

        /// <summary>
        /// The first model stands for the tab when fetching. Its store is the one queried.
        /// </summary>
        public WindowsSSLCertificateMonitorModel Model => Models[0];

        #endregion

        #region ISelectHostsVM

        public override void OnSelectHostVMPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnSelectHostVMPropertyChanged(sender, e);

            if (e.PropertyName == "SelectedId")
            {
                // Cleared so that, if the new selection has no model, the previous host's
                // certificates are not shown again.
                certificateModels = null;
                GetWindowsSSLCertificates().FireAndForget();
            }
        }

        #endregion

        public async Task GetWindowsSSLCertificates()
        {
            // With no selected host, no fetch happens and the current certificateModels is reused.
            if (SelectHostVM.SelectedModel != null)
            {
                certificateModels = await MainViewModel.Instance.GetWindowsSSLCertificates(SelectHostVM.SelectedModel, Model.Store);
            }

            // Because ItemVMs is empty at this point, PopulateExclusions finds no matches and
            // simply adds every exclusion in IssuedTo order.
            ItemVMs.Clear();

            PopulateExclusions();

            // The merged list starts from the exclusion items.
            List<WindowsSSLCertificateViewModel> valid = new List<WindowsSSLCertificateViewModel>(SelectExclusionsVM.ItemVMs);

            if (certificateModels != null && certificateModels.Length > 0)
            {
                var addVMs = new List<WindowsSSLCertificateViewModel>();
                foreach (var certificateModel in certificateModels)
                {
                    // ItemVMs holds only exclusions here, so a discovered certificate already
                    // excluded only refreshes that exclusion's Certificate and does not appear
                    // twice.
                    var existing = GetCertificateVM(certificateModel.Certificate);
                    if (existing != null)
                    {
                        existing.Certificate = certificateModel.Certificate;
                    }
                    else
                    {
                        var m = new WindowsSSLCertificateViewModel(this, certificateModel, true);
                        // Subscribed so that checking the box moves the certificate into the
                        // exclusions.
                        m.PropertyChanged += DiscoveredVM_PropertyChanged;
                        addVMs.Add(m);
                    }
                }

                // Example: exclusion B, plus discovered A, B (same thumbprint) and C, gives
                // ItemVMs A, B, C, with B being the exclusion's view model. If nothing was
                // fetched, ItemVMs keeps only the exclusions.
                valid.AddRange(addVMs);
                var resorted = valid.OrderBy(i => i.IssuedTo);
                ItemVMs.ReplaceRange(resorted);
            }
        }

        private void DiscoveredVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                var certificateVM = sender as WindowsSSLCertificateViewModel;
                if (certificateVM != null)
                {
                    // IsChecked is read with .Value, so it must be non-null whenever it raises a
                    // change.
                    if (certificateVM.IsChecked.Value)
                    {
                        // Detached once the item has moved into the exclusions, so its later
                        // IsChecked changes no longer reach this handler.
                        certificateVM.PropertyChanged -= DiscoveredVM_PropertyChanged;
                        SelectExclusionsVM.AddItem(certificateVM);
                    }
                    else
                    {
                        SelectExclusionsVM.RemoveItem(certificateVM);
                    }
                }
            }
        }

        /// <summary>
        ///     Finds a certificate viewmodel that matches a specified X509Certificate thumbprint.
        ///     Returns null if none is found.
        /// </summary>
        private WindowsSSLCertificateViewModel GetCertificateVM(X509Certificate2 certificate)
        {
            foreach (var vm in ItemVMs)
            {
                // Matches on thumbprint string equality, and the first match wins.
                if (vm.Certificate.Thumbprint == certificate.Thumbprint)
                {
                    return vm;
                }
            }

            return null;
        }

        public override void Copy(object sender)
        {
            // Copy acts on the listed items.
            ItemVMs.Copy(sender);
        }

        private void PopulateExclusions()
        {
            // Both lists are created only when needed, so no empty range operation is issued.
            List<WindowsSSLCertificateViewModel> remove = null;
            List<WindowsSSLCertificateViewModel> add = null;

            // Walks the exclusions in IssuedTo order. Any list entry with the same thumbprint is
            // removed, and every exclusion is then appended at the end. Example: ItemVMs A, X,
            // where X matches exclusion E, becomes A, E.
            var ordered = SelectExclusionsVM.ItemVMs.OrderBy(i => i.IssuedTo);
            foreach (var m in ordered)
            {
                var existing = GetCertificateVM(m.Model.Certificate);
                if (existing != null)
                {
                    if (remove == null)
                    {
                        remove = new List<WindowsSSLCertificateViewModel>();
                    }
                    remove.Add(existing);
                }

                if (add == null)
                {
                    add = new List<WindowsSSLCertificateViewModel>();
                }
                add.Add(m);
            }

            if (remove != null)
            {
                ItemVMs.RemoveRange(remove);
            }

            if (add != null)
            {
                ItemVMs.AddRange(add);
            }
        }

        public PolymorphicType<StoreLocation>[] AvailableStoreTypes
        {
            get
            {
                // Offers two choices, whose ids are StoreLocation integer values that StoreTypeId
                // casts back.
                return new PolymorphicType<StoreLocation>[]
                {
                    new PolymorphicType<StoreLocation>((int)StoreLocation.CurrentUser, "CurrentUser",  null),
                    new PolymorphicType<StoreLocation>((int)StoreLocation.LocalMachine, "LocalMachine",  null)
                };
            }
        }

        #region ICollectionViewModel

        public List<object> SelectedItems
        {
            // The selection members all delegate to ItemVMs.
            get { return ItemVMs.SelectedItems; }
        }

        public void SelectItem(object sender)
        {
            ItemVMs.SelectItem(sender);
        }

        public void ClearSelectedItems()
        {
            ItemVMs.ClearSelectedItems();
        }
        #endregion
    }
}
