/*
 * Shows a host's registry as a tree: one host node at the root, whose children are the host's
 * top-level sub-keys. The first InitializationComplete starts the load without waiting for it.
 * Later calls instead restore the node that was selected before the last selection change. The
 * SelectedItem setter keeps that earlier node. SelectedListItem reads the list selection of the
 * current node only when that node is a registry item.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class RegistryExplorerViewModel : BaseViewModel, ITreeViewViewModel
    {
        /// <summary>
        /// The host for the registry display.
        /// </summary>
        protected HostModel host;
        /// <summary>
        /// The opaque list of child object models for the display.
        /// </summary>
        public ObservableCollection<TreeNodeViewModel> RootViewModels { get; private set; } = new ObservableCollection<TreeNodeViewModel>();

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="hostModel"></param>
        public RegistryExplorerViewModel(HostModel hostModel)
        {
            host = hostModel;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Disposes of this object.
        /// </summary>
        public override void Dispose()
        {
            RootViewModels.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Set things that depends on other things being fully loaded.
        /// </summary>
        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();
                // FireAndForget lets this method return before the tree is filled, so callers must
                // not expect RootViewModels to be populated yet.
                LoadRegistry().FireAndForget();
            }
            else
            {
                if (previouslySelectedItem != null)
                {
                    // Going back this way also swaps the pair. With A selected and then B, this
                    // sets A again and leaves B as the previous node.
                    SelectedItem = previouslySelectedItem;
                }
            }
        }

        #endregion Public Methods

        #region Public Properties

        private TreeNodeViewModel selectedItem;
        private TreeNodeViewModel previouslySelectedItem;
        public TreeNodeViewModel SelectedItem
        {
            get => selectedItem;
            set
            {
                // The old value is kept even when the new value equals it, so setting the same
                // node twice makes the previous and current nodes the same.
                previouslySelectedItem = selectedItem;
                selectedItem = value;
                NotifyPropertyChanged(nameof(SelectedItem));
            }
        }
        public RegistryListItemViewModel SelectedListItem
        {
            get
            {
                if (selectedItem is RegistryItemViewModel registryItemViewModel)
                {
                    return registryItemViewModel.SelectedListItem;
                }

                // This returns null when nothing is selected or the selected node is not a
                // RegistryItemViewModel.
                return null;
            }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// The root host node with registry sub-key tree in display order.
        /// </summary>
        /// <returns></returns>
        protected virtual async Task LoadRegistry()
        {
            // The busy flag covers the whole rebuild, and the finally block clears it even if the
            // registry read throws.
            IsWaitingForResult = true;
            try
            {
                RootViewModels.Clear();
                // Clearing the selection through the setter moves the old node into
                // previouslySelectedItem before the tree is rebuilt.
                SelectedItem = null;

                var hostVM = new HostViewModel(null, host, false);
                RootViewModels.Add(hostVM);

                // The null key matches the null parent given to each RegistryItemViewModel below,
                // so these are the host's top-level sub-keys.
                var result = await MainViewModel.Instance.ReadRegistryKeyNames(host, null);

                foreach (var subKeyName in result.SubKeyNames)
                {
                    var registryItemVM = new RegistryItemViewModel(hostVM.Model, null, subKeyName, this);
                    hostVM.AddChild(registryItemVM, false);
                }

                // Expanding and selecting happen only after all the children are added, so the UI
                // sees the complete first level.
                hostVM.IsExpanded = true;
                hostVM.IsSelected = true;
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        #endregion Protected Methods
    }
}
