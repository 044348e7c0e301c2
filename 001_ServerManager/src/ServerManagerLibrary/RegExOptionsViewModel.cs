/*
 * Keeps a selectable list of regex item view models in step with their models and with a set of
 * master models. Each item view model built here is hooked to Vm_PropertyChanged, which re-raises
 * only Enabled and Value changes through RegExChanged. When the item collection changes and Key is
 * set, every item's model is stamped with that Key, and added or removed models are mirrored into
 * each master model's RegExsModel. Dispose detaches the collection handler before base disposal.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace ServerManagerLibrary
{
    #region RegExOptionsViewModel
    public class RegExOptionsViewModel : BaseSelectListModelViewModel<RegExViewModel, RegExModel>, IDeletableCollectionViewModel
    {
        /// <summary>
        /// Only the three-argument constructor assigns masterModels and Key.
        /// </summary>
        List<IRegExsModel> masterModels;

        public string Key { get; set; }
        public event PropertyChangedEventHandler RegExChanged;


        #region Constructors

        public RegExOptionsViewModel(ListModel<RegExModel> model) : base(model)
        {
            InitializationComplete();
            // The handler is attached after the base constructor has run, so items loaded during
            // base construction do not trigger it.
            ItemVMs.CollectionChanged += ItemVMs_CollectionChanged;
        }
        public RegExOptionsViewModel(List<ListModel<RegExModel>> models) : base(models, false)
        {
            InitializationComplete();
            ItemVMs.CollectionChanged += ItemVMs_CollectionChanged;
        }
        public RegExOptionsViewModel(List<IRegExsModel> masterModels, List<ListModel<RegExModel>> models, string key) : base(models, false)
        {
            this.masterModels = masterModels;
            Key = key;
            InitializationComplete();
            ItemVMs.CollectionChanged += ItemVMs_CollectionChanged;
        }

        ~RegExOptionsViewModel()
        {
        }

        public override void Dispose()
        {
            // Unhooked first so that this view model stops reacting to collection changes before
            // base cleanup runs.
            ItemVMs.CollectionChanged -= ItemVMs_CollectionChanged;
            base.Dispose();
        }

        #endregion Constructors

        #region Methods
        protected override RegExViewModel CreateViewModel(RegExModel model, bool displayCheckBox)
        {
            // The single-model overload ignores displayCheckBox; only the list overload passes it
            // on.
            RegExViewModel viewModel = new RegExViewModel(this, model);
            viewModel.PropertyChanged += Vm_PropertyChanged;
            return viewModel;
        }
        protected override RegExViewModel CreateViewModel(List<RegExModel> models, bool displayCheckBox)
        {
            RegExViewModel viewModel = new RegExViewModel(this, models, displayCheckBox);
            viewModel.PropertyChanged += Vm_PropertyChanged;
            return viewModel;
        }

        public override void Add(object sender)
        {
            // A fresh model is created with the current Key; sender is not used.
            RegExViewModel itemVM = new RegExViewModel(this, new RegExModel(Key));
            itemVM.PropertyChanged += Vm_PropertyChanged;
            AddItem(itemVM);
        }
        public void Delete()
        {
            // Selected items are copied to a separate list before any removal, because removing
            // while enumerating SelectedItems could change that collection mid-loop. With no
            // selection the list stays null and nothing is removed.
            List<RegExViewModel> itemsToRemove = null;
            foreach (RegExViewModel itemVM in SelectedItems)
            {
                if (itemsToRemove == null) { itemsToRemove = new List<RegExViewModel>(); }
                itemsToRemove.Add(itemVM);
            }
            if (itemsToRemove != null)
            {
                foreach (RegExViewModel itemVM in itemsToRemove)
                {
                    RemoveItem(itemVM);
                }
            }
        }
        #endregion Methods

        #region PropertyChangedEventHandlers
        private void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RegExViewModel viewModel = sender as RegExViewModel;
            if (viewModel != null)
            {
                // Changes to any other property are not forwarded to RegExChanged listeners.
                if (e.PropertyName == "Enabled" || e.PropertyName == "Value")
                {
                    RegExChanged?.Invoke(viewModel, e);
                }
            }
        }
        #endregion PropertyChangedEventHandlers

        #region CollectionChangedEventHandlers
        private void ItemVMs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With a null or empty Key, the master models are not updated and only the ItemVMs
            // notification below is raised.
            if (!string.IsNullOrEmpty(Key))
            {
                // Every item is re-stamped and notified, not just new ones; adding one item to a
                // list of three sets Key on four models and raises four Value notifications.
                foreach (RegExViewModel itemVM in ItemVMs)
                {
                    itemVM.Model.Key = this.Key;
                    itemVM.NotifyPropertyChanged("Value");
                }

                if (e.NewItems != null && e.NewItems.Count > 0)
                {
                    foreach (object item in e.NewItems)
                    {
                        RegExViewModel regExVM = item as RegExViewModel;
                        if (regExVM != null)
                        {
                            // Each added model goes into every master model's list, so one
                            // RegExModel instance is shared across all of them.
                            foreach(IRegExsModel masterModel in this.masterModels)
                            {
                                masterModel.RegExsModel.Add(regExVM.Model, true);
                            }
                        }
                    }
                }
                if (e.OldItems != null && e.OldItems.Count > 0)
                {
                    foreach (object item in e.OldItems)
                    {
                        RegExViewModel regExVM = item as RegExViewModel;
                        if (regExVM != null)
                        {
                            foreach (IRegExsModel masterModel in this.masterModels)
                            {
                                // Removal uses the same model instance that was added, so each
                                // master list drops that exact object.
                                masterModel.RegExsModel.Remove(regExVM.Model);
                            }
                        }
                    }
                }
            }
            // Raised for every collection change, whether or not Key is set.
            OnPropertyChanged("ItemVMs");
        }
        #endregion CollectionChangedEventHandlers
    } // RegExOptionsViewModel
    #endregion RegExOptionsViewModel

} // ServerManagerLibrary
