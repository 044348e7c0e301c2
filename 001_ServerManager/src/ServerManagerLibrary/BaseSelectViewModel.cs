/*
 * Base for picker view models that show a tree of nodes and track one selected node by id.
 * InitializeVMs rebuilds the tree from the derived root. The SelectedItem getter resolves the
 * abstract SelectedId to a node in that tree and caches it in selectedItem. The setter keeps the
 * node's selection flag, SelectedId and the change notifications in step.
 */
using CoreLibraryConstants;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public abstract class BaseSelectViewModel<T> : BaseViewModel, ITreeViewViewModel where T: TreeNodeViewModel
    {
        /// <summary>
        /// Cache of the resolved node; null means the next read of SelectedItem looks it up again
        /// from SelectedId.
        /// </summary>
        protected TreeNodeViewModel selectedItem;

        public abstract String Name { get; }

        public abstract uint? SelectedId { get; set; }

        public int PopupHeight => 300;

        public BaseSelectViewModel(): base()
        {
        }

        public ObservableCollection<TreeNodeViewModel> VMs { get; private set; } = new ObservableCollection<TreeNodeViewModel>();
        protected abstract TreeNodeViewModel GetRootTreeNodeViewModel();
        protected void InitializeVMs()
        {
            // Order matters here: the cache is cleared before the tree is replaced. That way the
            // read of SelectedItem at the end resolves SelectedId against the new root rather than
            // returning a node from the old tree.
            selectedItem = null;
            VMs.Clear();
            VMs.Add(GetRootTreeNodeViewModel());
            _ = SelectedItem;
        }

        public ICommand CreateCommand => new Command(Create);
        public ICommand CreateModelessCommand => new Command(CreateModeless);
        public ICommand EditCommand => new Command(Update);
        public ICommand EditModelessCommand => new Command(UpdateModeless);
        public ICommand UpdateCommand => new Command(Update);
        public ICommand ClearCommand => new Command(Clear);

        public bool UseModalViews { get; set; }

        /// <summary>
        /// An id of 0, or no id at all, counts as no selection.
        /// </summary>
        public bool IsEditEnabled => SelectedId.HasValue && SelectedId.Value > 0;

        public bool IsDeleteEnabled => SelectedId.HasValue && SelectedId.Value > 0;

        public bool DisplayCreateCommand { get; set; } = true;

        public bool DisplayEditCommand { get; set; } = true;

        public bool IsSingleLine { get; set; }

        public virtual TreeNodeViewModel SelectedItem
        {
            get => FindSelectedTreeNode();
            set
            {
                // Also runs when null is assigned while a positive SelectedId remains, even if the
                // cache is already null, so the stale id gets cleared. For example, with
                // SelectedId 5 and no cached node, assigning null sets SelectedId to null.
                if (selectedItem != value || (value == null && SelectedId != null && SelectedId > 0))
                {
                    if (selectedItem != null)
                    {
                        selectedItem.IsSelected = false;
                    }
                    selectedItem = value;
                    if (selectedItem != null)
                    {
                        // Expands the path to the new node before flagging it as selected.
                        selectedItem.ExpandTree(true);
                        selectedItem.IsSelected = true;
                    }
                    SelectedId = selectedItem?.Id;
                    OnSelectedIdChanged();
                }
            }
        }

        private void OnSelectedIdChanged()
        {
            NotifyPropertyChanged(Strings.SelectedId);
            NotifyPropertyChanged(Strings.Name);
            NotifyPropertyChanged(Strings.IsEditEnabled);
            NotifyPropertyChanged(Strings.IsDeleteEnabled);
            NotifyPropertyChanged(Strings.SelectedItem);
        }

        private T FindSelectedTreeNode()
        {
            if (selectedItem != null)
            {
                // A cached node that is not a T yields null here.
                return selectedItem as T;
            }
            else if (SelectedId.HasValue == false)
            {
                return null;
            }
            if (VMs.Count < 1)
            {
                return null;
            }

            var t = VMs[0];
            // Searches from the single root. If no node has that id, the setter receives null and,
            // since SelectedId is still positive, clears it.
            SelectedItem = (TreeNodeViewModel)t.GetChildEx<T>((uint)SelectedId);
            return selectedItem as T;
        }

        protected abstract void ClearSelectedItemFromParentViewModel();

        protected virtual void Create(object sender)
        {
        }

        public virtual void CreateModeless(object sender)
        {
        }

        public virtual void Update(object sender)
        {
            
        }

        public virtual void UpdateModeless(object sender)
        {
        }

        public virtual void Clear(object sender)
        {
            // Goes through the setter, so SelectedId is cleared and the notifications are raised.
            this.SelectedItem = null;
        }

        /// <summary>
        /// Text of the selected node, or null when none is selected.
        /// </summary>
        public virtual String SelectedNames => SelectedItem?.Text;
    }
}
