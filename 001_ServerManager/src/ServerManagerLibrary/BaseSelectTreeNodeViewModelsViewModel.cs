/*
 * Maintains a multi-entry picker that keeps a list of tree node view models in step with the
 * foreign-key id lists of one or more FkIdsModel objects. Add, Remove, Clear and item checkbox
 * changes write the same id change into every model, so the models stay aligned with each other.
 * The inherited tree (VMs) is rebuilt from ObjectVMs on initialization and whenever that source
 * raises OnTreeUpdated. Derived classes supply the root node, the Initialize step and
 * OnEntryAdded, which decides how a newly added node enters ItemVMs. Selection within the list is
 * tracked by each item's IsSelected flag rather than by SelectedId.
 */
using CoreLibraryConstants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    /// <summary>
    /// T narrows what is accepted: Add, IndexOf and the checkbox handler ignore senders that are
    /// not T, while ItemVMs itself holds any TreeNodeViewModel.
    /// </summary>
    public abstract class BaseSelectTreeNodeViewModelsViewModel<T>: BaseSelectViewModel<T>, IBaseSelectTreeNodeViewModelsViewModel where T : TreeNodeViewModel
    {
        protected IObjectViewModels ObjectVMs { get; set; }
        /// <summary>
        /// Every model in this list receives each id change, so with several models one edit
        /// changes the ids of all of them at once.
        /// </summary>
        public List<FkIdsModel> Models { get; private set; }
        public MyObservableCollection<TreeNodeViewModel> ItemVMs { get; protected set; } = new MyObservableCollection<TreeNodeViewModel>();
        /// <summary>
        /// Only the list constructor sets this to true, when more than one model is given: two
        /// models give true, and one model gives false.
        /// </summary>
        protected bool displayCheckBox;

        public override String Name { get; }

        /// <summary>
        /// Wraps the single model in a one-element list, so every loop over Models works the same
        /// for one model or many.
        /// </summary>
        public BaseSelectTreeNodeViewModelsViewModel(IObjectViewModels vms, FkIdsModel model, String name, bool? initialize = true)
        {
            this.ObjectVMs = vms;
            this.Models = new List<FkIdsModel> { model };
            this.Name = name;
            displayCheckBox = false;

            // A null initialize counts as false. When InitializationComplete runs here, the
            // derived Initialize and GetRootTreeNodeViewModel run before the derived constructor
            // body. A subclass that needs its own fields set first should pass false and call
            // InitializationComplete itself.
            if (initialize.HasValue && initialize.Value)
            {
                InitializationComplete();
            }
        }

        public BaseSelectTreeNodeViewModelsViewModel(IObjectViewModels vms, List<FkIdsModel> models, String name, bool? initialize = true)
        {
            this.ObjectVMs = vms;
            this.Models = models;
            this.Name = name;
            displayCheckBox = models.Count > 1;

            if (initialize.HasValue && initialize.Value)
            {
                InitializationComplete();
            }
        }

        /// <summary>
        /// Chains to the matching constructor first, so ImageStyle is assigned only after any
        /// initialization that constructor triggered.
        /// </summary>
        public BaseSelectTreeNodeViewModelsViewModel(IObjectViewModels vms, FkIdsModel model, String imageStyle, String name, bool? initialize = true) : this(vms, model, name, initialize)
        {
            this.ImageStyle = imageStyle;
        }

        public BaseSelectTreeNodeViewModelsViewModel(IObjectViewModels vms, List<FkIdsModel> models, String imageStyle, String name, bool? initialize = true) : this(vms, models, name, initialize)
        {
            this.ImageStyle = imageStyle;
        }

        /// <summary>
        /// Unsubscribing from OnTreeUpdated stops the source from rebuilding this instance's tree
        /// after disposal. base.Dispose resets Initialized, so a later InitializationComplete would
        /// subscribe again.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            ItemVMs?.Clear();
            ItemVMs = null;
            if (ObjectVMs != null)
            {
                ObjectVMs.OnTreeUpdated -= OnTreeUpdated;
            }
        }

        public override void InitializationComplete()
        {
            // Without ObjectVMs nothing is initialized: Initialized stays false and no tree is
            // built.
            if (ObjectVMs == null)
            {
                return;
            }
            // The tree-update handler is attached only on the first call, so repeated calls do not
            // subscribe it twice. The tree rebuild and Initialize below run on every call.
            if (!Initialized)
            {
                base.InitializationComplete();
                ObjectVMs.OnTreeUpdated += OnTreeUpdated;
            }

            InitializeVMs();
            Initialize();
        }

        protected abstract void Initialize();

        protected override void ClearSelectedItemFromParentViewModel()
        {
        }

        /// <summary>
        /// The getter always returns null and writes are ignored. As a result, the inherited
        /// IsEditEnabled and IsDeleteEnabled are false here, and the inherited id lookup never
        /// searches the tree. List selection is read from item flags instead.
        /// </summary>
        public override uint? SelectedId
        {
            get => null;
            set
            {
                // empty on purpose
            }
        }

        private bool isEnabled = true;
        public bool IsEnabled
        {
            get => isEnabled;

            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged(Strings.IsEnabled);
                }
            }
        }

        public event EventHandler OnSelectionChanged;

        protected void InvokeOnSelectionChanged()
        {
            OnSelectionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Returns false for a non-T sender. If an item with the same Id is already listed, only
        /// that item ends up selected and true is returned with the models untouched. Otherwise the
        /// id is written into every model before the hook and the event run.
        /// </summary>
        public bool Add(object sender)
        {
            if (sender is T vm)
            {
                var found = false;

                foreach (var item in ItemVMs)
                {
                    if (item.Id == vm.Id)
                    {
                        found = true;
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }

                // Stopping here means an id already present in the list never reaches AddId
                // through this method.
                if (found)
                {
                    return true;
                }

                foreach (var model in Models)
                {
                    model.AddId(vm.Id);
                }
                // The loop below finds and selects the new node only if this hook has put an item
                // with its Id into ItemVMs.
                OnEntryAdded(vm);
                OnSelectionChanged?.Invoke(this, new EventArgs());

                foreach (var item in ItemVMs)
                {
                    item.IsSelected = item.Id == vm.Id;
                    if (item.IsSelected)
                    {
                        // Assigns the cached field directly, bypassing the SelectedItem setter, so
                        // the tree is not expanded and the base selection notifications are not
                        // raised.
                        selectedItem = item;
                    }
                }
                NotifiyPropertiesChanged();

                return true;
            }

            return false;
        }

        /// <summary>
        /// A new Command is created on each read of the property.
        /// </summary>
        public ICommand RemoveCommand => new Command(Remove);

        public bool FixedSize { get; set; }

        public bool AutoSize { get; set; } = true;

        /// <summary>
        /// The list box shows when its size is fixed, when auto-sizing is off, or when there is at
        /// least one item. With AutoSize true, FixedSize false and no items, it is hidden.
        /// </summary>
        public bool DisplayListBox => FixedSize || AutoSize == false || ItemVMs.Count > 0;
        public bool HideListBox => !DisplayListBox;

        public void Remove(object sender)
        {
            // Iterates over a copy because removing from ItemVMs while enumerating it directly
            // would throw. Every selected item leaves the list, and its id leaves all models.
            foreach (var item in ItemVMs.ToList())
            {
                if (item.IsSelected)
                {
                    foreach (var model in Models)
                    {
                        model.RemoveId(item.Id);
                    }
                    ItemVMs.Remove(item);
                    // These notifications are raised once per removed item, so removing three
                    // selected items sends them three times.
                    NotifiyPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Overrides the base Clear, so no SelectedItem reset happens. All ids leave every model
        /// and the list is emptied.
        /// </summary>
        public override void Clear(object sender)
        {
            foreach (var model in Models)
            {
                model.Clear();
            }
            ItemVMs.Clear();
            NotifiyPropertiesChanged();
        }

        protected override void Create(object sender)
        {
            // The returned object is cast to T. Null means nothing was created; a non-null result
            // that is not a T throws InvalidCastException.
            var vm = (T)Commands.DisplayObjectModelProperties.Invoke(this);
            if (vm != null)
            {
                Add(vm);
                // Also flags vm itself, which may be a different instance from the listed item
                // with the same Id that Add selected.
                vm.IsSelected = true;
            }
        }

        public override void CreateModeless(object sender)
        {
            Commands.DisplayObjectModelDocProperties.Invoke(sender);
        }

        public override void Update(object sender)
        {
            // Text is refreshed only when the properties dialog returns a T and the edited sender
            // is also a T.
            if (Commands.DisplayObjectModelProperties.Invoke(sender) is T)
            {
                if (sender is T vm)
                {
                    vm.NotifyPropertyChanged(Strings.Text);
                }
            }
        }

        public override void UpdateModeless(object sender)
        {
            Commands.DisplayObjectModelDocProperties.Invoke(sender);
        }

        protected FkIdsModel GetIntermediateState()
        {
            return FkIdsModel.GetIntermediateStates(Models);
        }

        /// <summary>
        /// Runs when ObjectVMs raises OnTreeUpdated. It rebuilds the tree from a fresh root and
        /// asks each listed item to re-read its Text. Any failure is shown through DisplayException
        /// instead of propagating to whatever raised the event.
        /// </summary>
        protected void OnTreeUpdated()
        {
            try
            {
                InitializeVMs();
                foreach (var item in ItemVMs)
                {
                    item.NotifyPropertyChanged(Strings.Text);
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        public override bool IsDirty
        {
            get
            {
                // Dirty as soon as any one model is dirty; an empty Models list reads as clean.
                foreach (var model in Models)
                {
                    if (model.IsDirty)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                // Only false is acted on, resetting every model; assigning true changes nothing.
                if (value == false)
                {
                    foreach (var model in Models)
                    {
                        model.IsDirty = false;
                    }
                }
            }
        }

        /// <summary>
        /// Acts as a PropertyChanged handler for items. A checked box adds the item's id to every
        /// model and an unchecked box removes it. The indeterminate null state leaves the models as
        /// they are, and other property names are ignored.
        /// </summary>
        protected void VM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == Strings.IsChecked)
                {
                    if (sender is T vm)
                    {
                        if (vm.IsChecked.HasValue)
                        {
                            foreach (var model in Models)
                            {
                                if (vm.IsChecked.Value)
                                {
                                    model.AddId(vm.Id);
                                }
                                else
                                {
                                    model.RemoveId(vm.Id);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        public void SelectItem(object sender)
        {
            // Accepts any TreeNodeViewModel, not only T.
            if (sender is TreeNodeViewModel item)
            {
                // SelectedItem is assigned only while the list is empty. With items present, the
                // node is just flagged as selected, so several items can be selected at once.
                if (ItemVMs.Count == 0)
                {
                    this.SelectedItem = item;
                }
                item.IsSelected = true;
                NotifyPropertyChanged(Strings.SelectedItem);
                NotifyPropertyChanged(Strings.EnableEdit);
            }
        }

        /// <summary>
        /// Both lists are snapshots of the items whose IsSelected is true at the moment of reading.
        /// </summary>
        public List<object> SelectedItems => ItemVMs.Where(i => i.IsSelected == true).ToList<object>();
        public List<TreeNodeViewModel> SelectedItemVMs => ItemVMs.Where(i => i.IsSelected == true).ToList<TreeNodeViewModel>();
        public int IndexOf(object sender)
        {
            // Returns -1 for a sender that is not T, and also when the T is not in ItemVMs.
            if (sender is T vm)
            {
                return this.ItemVMs.IndexOf(vm);
            }
            return -1;
        }

        public void ClearSelectedItems()
        {
            foreach (TreeNodeViewModel item in SelectedItemVMs)
            {
                item.IsSelected = false;
            }
            NotifyPropertyChanged(Strings.SelectedItem);
            NotifyPropertyChanged(Strings.EnableEdit);
        }

        public override void Copy(object sender)
        {
            // Copies the ToString text of each selected item, one per line, through the Copy
            // command.
            var sb = new StringBuilder();
            foreach (var item in SelectedItems)
            {
                sb.AppendLine(item.ToString());
            }
            Commands.Copy.Invoke(sb.ToString());
        }

        protected abstract void OnEntryAdded(T vm);

        protected void NotifiyPropertiesChanged()
        {
            // Refreshes every property derived from ItemVMs or its selection; each method that
            // changes the list calls this afterwards.
            NotifyPropertyChanged(Strings.DisplayListBox);
            NotifyPropertyChanged(Strings.HideListBox);
            NotifyPropertyChanged(Strings.ContainsItems);
            NotifyPropertyChanged(Strings.SelectedNames);
            NotifyPropertyChanged(Strings.DeleteEnabled);
            NotifyPropertyChanged(Strings.EnableEdit);
        }

        public bool EnableEdit
        {
            get
            {
                // In multi-line mode, editing needs at least one selected item; in single-line
                // mode, any item is enough. For example, three items with none selected give false
                // in multi-line mode and true in single-line mode.
                if (IsSingleLine == false)
                {
                    return ItemVMs.Where(x => x.IsSelected == true).Count() > 0;
                }
                return ItemVMs.Count > 0;
            }
        }

        public bool DeleteEnabled => EnableEdit;

        public bool ContainsItems => ItemVMs.Count > 0;

        /// <summary>
        /// Joins the ToString text of all listed items, selected or not, with a comma and space.
        /// </summary>
        public override string SelectedNames => String.Join(", ", ItemVMs);

        public FkIdsModel Model
        {
            get
            {
                // Returns the first model, or null when Models is null or empty.
                if (Models != null && Models.Count > 0)
                {
                    return Models[0];
                }
                return null;
            }
        }

        public string ImageStyle { get; set; }
    }
}
