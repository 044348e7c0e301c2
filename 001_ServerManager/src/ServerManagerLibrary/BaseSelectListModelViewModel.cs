/*
 * Shows the union of the items from one or more ListModel instances as one list of view models,
 * with optional checkboxes. With several lists, each distinct item gets a single view model whose
 * check state comes from GetIntermediateStates. Adding, removing, clearing, moving and checking
 * are applied to every ListModel and mirrored in ItemVMs. ItemVMs is filled only when
 * InitializationComplete runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    abstract public class BaseSelectListModelViewModel<VM, M> : BaseCollectionViewModel<VM>
        where VM : BaseViewModel<M>
        where M : BaseModel
    {
        protected abstract VM CreateViewModel(M model, bool displayCheckBox);
        public abstract void Add(object sender);
        public List<ListModel<M>> Models { get; private set; }

        public ICommand AddCommand
        {
            get
            {
                return new Command(Add);
            }
        }

        public ICommand ClearCommand
        {
            get
            {
                return new Command(Clear);
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return new Command(Delete);
            }
        }

        protected virtual VM CreateViewModel(List<M> models, bool displayCheckBox)
        {
            // By default the first model of a group stands for the whole group; overrides can use
            // all of the occurrences.
            return CreateViewModel(models[0], displayCheckBox);
        }

        public BaseSelectListModelViewModel(ListModel<M> model, bool? displayCheckBox = null)
        {
            Models = new List<ListModel<M>> { model };
            // When no flag is given, DisplayCheckBox keeps whatever default the base provides.
            if (displayCheckBox != null)
            {
                DisplayCheckBox = (bool)displayCheckBox;
            }
        }

        public BaseSelectListModelViewModel(List<ListModel<M>> models, bool displayCheckBoxEx = false)
        {
            Models = models;
            // Checkboxes are forced on when there is more than one list. For example, two lists
            // give true even when the flag is false.
            DisplayCheckBox = displayCheckBoxEx || Models.Count > 1;
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();
            InitializeItemVMs();
        }

        public bool DisplayView
        {
            get { return Models != null && Models.Count > 0; }
        }

        protected void InitializeItemVMs()
        {
            ListModel<M> intermediateStates = ListModel<M>.GetIntermediateStates(Models);
            var vms = new List<VM>();
            // All items of all lists are flattened and then grouped by M's equality. An item A
            // present in lists 1 and 2 forms one group of two entries and gets one view model.
            foreach (var group in Models.SelectMany(i => i.Items, (i, n) => n).GroupBy(i => i))
            {
                List<M> models = new List<M>();
                foreach (M model in group)
                {
                    models.Add(model);
                }
                VM entryViewModel = CreateViewModel(models, DisplayCheckBox);
                if (DisplayCheckBox)
                {
                    // The check state is taken from the first occurrence. PropertyChanged is
                    // subscribed only when checkboxes are shown, so only then do checkbox changes
                    // reach the lists.
                    entryViewModel.IsChecked = intermediateStates.GetIntermediateState(models[0]);
                    entryViewModel.PropertyChanged += OnPropertyChanged;
                }

                vms.Add(entryViewModel);
            }
            // Replaces the whole contents, so repeated initialization does not duplicate entries.
            ItemVMs.ReplaceRange(vms);
            NotifiyPropertiesChanged();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsChecked")
                {
                    VM tEntryViewModel = sender as VM;
                    if (tEntryViewModel != null)
                    {
                        foreach (ListModel<M> selectModelListModel in Models)
                        {
                            // A null IsChecked leaves every list unchanged. True adds the model to
                            // every list and false removes it from every list. Exceptions are
                            // shown through Commands.DisplayException instead of being thrown.
                            if (tEntryViewModel.IsChecked != null)
                            {
                                if ((bool)tEntryViewModel.IsChecked)
                                {
                                    selectModelListModel.Add(tEntryViewModel.Model, true);
                                }
                                else
                                {
                                    selectModelListModel.Remove(tEntryViewModel.Model);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        private void OnEntryAdded(VM vm)
        {
            // New entries start checked because AddItem has just added their model to every list.
            vm.DisplayCheckBox = DisplayCheckBox;
            if (DisplayCheckBox)
            {
                vm.IsChecked = true;
                vm.PropertyChanged += OnPropertyChanged;
            }
        }

        public void AddItem(VM vm)
        {
            bool changed = false;
            foreach (ListModel<M> selectModelListModel in Models)
            {
                // The view model is added only if at least one list reported a change, so a model
                // already in every list adds nothing.
                if (selectModelListModel.Add(vm.Model, true))
                {
                    changed = true;
                }
            }
            if (changed)
            {
                foreach (VM entryViewModel in ItemVMs)
                {
                    // The new vm is not yet in ItemVMs, so this deselects every existing entry
                    // before the next line selects the new one.
                    entryViewModel.IsSelected = entryViewModel == vm;
                }
                vm.IsSelected = true;
                OnEntryAdded(vm);
                ItemVMs.Add(vm);
                NotifiyPropertiesChanged();
            }
        }

        public void Delete(object sender)
        {
            try
            {
                // ToList takes a snapshot because RemoveItem changes ItemVMs during the loop, and
                // changing a collection while a foreach enumerates it throws.
                foreach (VM vm in ItemVMs.ToList())
                {
                    if (vm.IsSelected)
                    {
                        RemoveItem(vm);
                    }
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        public override void RemoveItem(object sender)
        {
            // Senders that are not a VM are ignored; a VM goes to the typed overload below.
            VM vm = sender as VM;
            if (vm != null)
            {
                RemoveItem(vm);
            }
        }

        public void RemoveItem(VM vm)
        {
            foreach (ListModel<M> selectModelListModel in Models)
            {
                selectModelListModel.Remove(vm.Model);
            }
            // The model is removed from the lists in every case, but notifications are raised only
            // when the view model was actually in ItemVMs.
            if (ItemVMs.Remove(vm))
            {
                NotifiyPropertiesChanged();
            }
        }

        public void Clear(object sender)
        {
            try
            {
                Clear();
            }
            catch (Exception ex)
            {
                Commands.DisplayException(ex);
            }
        }

        public override void Clear()
        {
            // Every backing list is cleared first, then the base clears ItemVMs and raises the
            // flag notifications.
            foreach (ListModel<M> selectModelListModel in Models)
            {
                selectModelListModel.Clear();
            }
            base.Clear();
        }

        public void MoveUp(VM vm)
        {
            foreach (ListModel<M> selectModelListModel in Models)
            {
                selectModelListModel.MoveUp(vm.Model);
            }
            int index = ItemVMs.IndexOf(vm);
            // Each list moves the model itself; ItemVMs moves only when the item is past the first
            // position. For example, an item at index 2 gets target index 1.
            if (index > 0)
            {
                ItemVMs.Move(--index, vm);
            }
        }

        public void MoveDown(VM vm)
        {
            foreach (ListModel<M> selectModelListModel in Models)
            {
                selectModelListModel.MoveDown(vm.Model);
            }
            int index = ItemVMs.IndexOf(vm);
            // No move happens for the last item or for an item that is not found, which gives
            // index -1.
            if (index >= 0 && index < ItemVMs.Count - 1)
            {
                ItemVMs.Move(++index, vm);
            }
        }
    }
}
