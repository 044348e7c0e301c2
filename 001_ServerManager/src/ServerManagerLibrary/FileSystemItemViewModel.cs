/*
 * Represents a disk, share, directory or file of a remote host as a tree node that loads its
 * children on demand. When a container browser is given, each node also gets a list-row
 * counterpart, and folders keep a list of their children's rows, to which files are added as well;
 * only directories also become tree nodes. LoadChildren fetches the models for the node's path and
 * reconciles them: tree children and rows missing from the result are removed, and unseen models
 * are added. Paths are built by walking up through parents with the host's separators. Deletion
 * removes the item on the host before detaching it from its parent's row list and tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public class FileSystemItemViewModel : TreeNodeViewModel, IDeletable, IFileSystemListItemViewModels
    {
        protected readonly HostModel hostModel;
        /// <summary>
        /// Passed to every fetch and handed to each child created here, so the whole subtree shares
        /// one choice.
        /// </summary>
        protected readonly Boolean showFiles;

        public FileSystemItemModel Model { get; private set; }

        /// <summary>
        /// Null means tree-only mode: no row, no row list, and no context menu.
        /// </summary>
        public FileSystemBrowserViewModel ContainerVM { get; private set; }
        /// <summary>
        /// Null for files and for nodes without a container. Contains and GetChild then search tree
        /// Children instead, and DeleteChildPrompt and ClearSelectedItems return early.
        /// </summary>
        public MyObservableCollection<FileSystemListItemViewModel> ListItemVMs { get; private set; }
        public FileSystemListItemViewModel ListItemVM { get; private set; }

        /// <summary>
        /// A new command object is built on every get.
        /// </summary>
        public IAsyncCommand DeleteCommand { get { return new AsyncCommand(DeletePrompt); } }
        public IAsyncCommand DeleteChildCommand { get { return new AsyncCommand(DeleteChildPrompt); } }

        public FileSystemItemViewModel(HostModel hostModel, FileSystemItemViewModel parent, FileSystemItemModel model, Boolean showFiles, FileSystemBrowserViewModel containerVM = null)
            : base(parent, model.Type == FileSystemItemTypes.File)
        {
            this.hostModel = hostModel;
            this.Model = model;
            this.showFiles = showFiles;
            this.ContainerVM = containerVM;

            if (containerVM != null) { this.ListItemVM = new FileSystemListItemViewModel(this); }
            if (model.Type != FileSystemItemTypes.File && containerVM != null) { this.ListItemVMs = new MyObservableCollection<FileSystemListItemViewModel>(); }
            this.Text = model.DisplayValue;

            // Disk, share or directory, and file get distinct icon styles; any other type keeps
            // the default.
            switch (model.Type)
            {
                case FileSystemItemTypes.Disk: ImageStyle = "DiskTreeNodeStyle"; break;
                case FileSystemItemTypes.Share:
                case FileSystemItemTypes.Directory: ImageStyle = "FolderTreeNodeStyle"; break;
                case FileSystemItemTypes.File: ImageStyle = "FileTreeNodeStyle"; break;
            }
        }

        ~FileSystemItemViewModel() { }

        public FileSystemItemTypes Type { get { return Model.Type; } }

        public override Boolean MenuItemVisibility { get { return this.ContainerVM != null; } }
        public override System.Collections.ObjectModel.ObservableCollection<MenuItemModel> MenuItemVMs
        {
            get
            {
                List<MenuItemModel> menuItems = new List<MenuItemModel>() { new MenuItemModel(Resources.FILE_EXPLORER_MENU_ITEM_CALCULATE_SIZE, null, new AsyncCommand(CalculateSize)) };
                // Delete is offered only below the disk level. It is not offered for disks, for
                // nodes whose parent is the host node, or for the ".." entry.
                if (!(this is DiskItemViewModel) && !(Parent is HostViewModel) && Text != "..")
                {
                    menuItems.Add(null);
                    menuItems.Add(new MenuItemModel(Resources.MENU_ITEM_DELETE, "VectorDeleteMenuItemStyle", DeleteCommand, Resources.MENU_ITEM_DELETE_SHORTCUT));
                }
                return new System.Collections.ObjectModel.ObservableCollection<MenuItemModel>(menuItems);
            }
        }

        /// <summary>
        /// The container browser does the size calculation for this node.
        /// </summary>
        public async Task CalculateSize() { await ContainerVM?.CalculateSize(this); }

        public async Task DeletePrompt() { await MainViewModel.Instance.DeletePrompt(this); }
        /// <summary>
        /// Asks once, listing the text of every selected row, then deletes those rows one by one.
        /// The selection is copied with ToArray before the awaited deletions run.
        /// </summary>
        public async Task DeleteChildPrompt()
        {
            if (ListItemVMs == null) { return; }
            List<String> lines = new List<String>();
            foreach (FileSystemListItemViewModel f in SelectedItems) { lines.Add(f.Text); }
            if (Commands.AskQuestion.Invoke(Resources.DELETE_CONFIRM + "\r\n\r\n" + StringUtil.ToListString(lines)))
            {
                foreach (FileSystemListItemViewModel itemVM in ListItemVMs.SelectedItems.ToArray())
                {
                    await itemVM.Delete();
                }
            }
        }

        #region IDeletable

        /// <summary>
        /// Acts only when asked to delete itself. The path is removed on the host first; only after
        /// that does the node leave its parent's row list and tree.
        /// </summary>
        public async Task Delete(BaseViewModel baseVM)
        {
            if (baseVM == this)
            {
                await MainViewModel.Instance.Delete(hostModel, GetPath());
                FileSystemItemViewModel parent = Parent as FileSystemItemViewModel;
                if (parent != null)
                {
                    foreach (FileSystemListItemViewModel itemVM in parent.ListItemVMs)
                    {
                        // Rows are matched by their model, not by reference to this node's row.
                        if (itemVM.Model == this.ListItemVM.Model)
                        {
                            parent.ListItemVMs.Remove(itemVM);
                            // Stops at the first match, because removing and then continuing the
                            // foreach would invalidate the enumerator.
                            break;
                        }
                    }
                    parent.RemoveChild(this);
                }
            }
        }

        #endregion

        /// <summary>
        /// Only shares and directories switch between open and closed folder icons.
        /// </summary>
        protected override void OnIsExpanded()
        {
            switch (Model.Type)
            {
                case FileSystemItemTypes.Share:
                case FileSystemItemTypes.Directory:
                    ImageStyle = (IsExpanded == true) ? "FolderTreeNodeStyleOpen" : "FolderTreeNodeStyle"; break;
            }
        }

        /// <summary>
        /// Builds the parent's path first, unless the parent is the host node, then adds a
        /// separator if one is missing. For example, if Separator is "\" and DoubleSeparator "\\",
        /// disk "C$" on host "srv" yields \\srv\C$, disk "C:" yields C:\, and its child "Temp"
        /// yields C:\Temp with no doubled separator.
        /// </summary>
        public override void GetPath(StringBuilder strBldr)
        {
            if (Parent != null && !(Parent is HostViewModel)) { Parent.GetPath(strBldr); }
            if (strBldr.Length > 0 && strBldr.ToString().EndsWith(hostModel.Separator) == false) { strBldr.Append(hostModel.Separator); }

            switch (Model.Type)
            {
                case FileSystemItemTypes.Disk:
                    if (Model.Name.EndsWith("$")) { strBldr.Append(hostModel.DoubleSeparator + hostModel.Name + hostModel.Separator + Model.Name); return; }
                    else if (Model.Name.EndsWith(":")) { strBldr.Append(Model.Name + "\\"); return; }
                    break;
                case FileSystemItemTypes.Share: strBldr.Append(hostModel.DoubleSeparator + hostModel.Name + hostModel.Separator + Model.Name); return;
            }
            strBldr.Append(Model.Name);
        }

        /// <summary>
        /// A refresh simply reruns the same reconciling load.
        /// </summary>
        public Task RefreshAsync() { return LoadChildren(); }

        protected override async Task LoadChildren()
        {
            // Guards against reentry: while a fetch is in flight, further calls return at once, so
            // repeated selection does not start overlapping requests.
            if (IsWaitingForResult == true) { return; }

            if (Model.Type != FileSystemItemTypes.File)
            {
                IsWaitingForResult = true;
                try
                {
                    // Null when there is no container.
                    String filter = ContainerVM?.Filter;
                    FileSystemItemModel[] itemModels = await MainViewModel.Instance.GetFileSystemModels(hostModel, GetPath(), filter, showFiles);

                    if (hostModel.IsUnix == true)
                    {
                        // On Unix hosts, a "." or ".." node gets a ".." child of its own, added
                        // before reconciliation unless one is already present.
                        if (this.Text == ".." || this.Text == ".")
                        {
                            FileSystemItemModel pModel = new FileSystemItemModel("..", FileSystemItemTypes.Directory);
                            if (Contains(pModel) == false)
                            {
                                FileSystemItemViewModel pModelVM = new FileSystemItemViewModel(hostModel, this, pModel, showFiles, ContainerVM);
                                AddChild(pModelVM);
                            }
                        }
                    }

                    // Remove ones that were removed
                    List<FileSystemItemViewModel> removeTreeItems = null;
                    // Stale children are collected first and removed afterwards, because removing
                    // inside the foreach would invalidate the enumerator. Matching uses the Type
                    // and Name comparison below.
                    foreach (TreeNodeViewModel childItemVM in this.Children)
                    {
                        FileSystemItemViewModel itemVM = childItemVM as FileSystemItemViewModel;
                        if (itemVM != null && Contains(itemModels, itemVM.Model) == false)
                        {
                            if (removeTreeItems == null) { removeTreeItems = new List<FileSystemItemViewModel>(); }
                            removeTreeItems.Add(itemVM);
                        }
                    }
                    if (removeTreeItems != null && removeTreeItems.Count > 0)
                    {
                        foreach (FileSystemItemViewModel removeTreeItemVM in removeTreeItems) { removeTreeItemVM.Remove(); }
                    }

                    // Remove ones that were removed
                    if (ListItemVMs != null)
                    {
                        // Same two-pass removal for the rows, done with a single RemoveRange.
                        List<FileSystemListItemViewModel> removeListItems = null;
                        foreach (FileSystemListItemViewModel itemVM in ListItemVMs)
                        {
                            if (Contains(itemModels, itemVM.Model) == false)
                            {
                                if (removeListItems == null) { removeListItems = new List<FileSystemListItemViewModel>(); }
                                removeListItems.Add(itemVM);
                            }
                        }
                        if (removeListItems != null && removeListItems.Count > 0) { ListItemVMs.RemoveRange(removeListItems); }
                    }

                    // Add ones that were added since last refresh
                    foreach (FileSystemItemModel itemModel in itemModels)
                    {
                        // Contains looks in the row list when there is one, otherwise in tree
                        // children, and uses model Equals rather than the Type and Name test.
                        if (Contains(itemModel) == false)
                        {
                            FileSystemItemViewModel itemVM = new FileSystemItemViewModel(hostModel, this, itemModel, showFiles, ContainerVM);
                            AddChild(itemVM);
                        }
                    }
                }
                finally { IsWaitingForResult = false; }
            }

            // Reached for file nodes and after a completed fetch. An exception from the fetch
            // passes through the finally and skips this call, and so does the early return above.
            RemoveLoadingViewModel();
        }

        /// <summary>
        /// Compares Type and Name with ordinal, case-sensitive String equality, so "Temp" and
        /// "temp" count as different items.
        /// </summary>
        private Boolean Contains(FileSystemItemModel[] itemModels, FileSystemItemModel m)
        {
            foreach (FileSystemItemModel s in itemModels)
            {
                if (s.Type == m.Type && s.Name == m.Name) { return true; }
            }
            return false;
        }

        public override String ToString() { return GetPath(); }
        /// <summary>
        /// With a container, every item gets a row in this folder's list, but only directories also
        /// become tree nodes. Without one, every item goes into the tree.
        /// </summary>
        public void AddChild(FileSystemItemViewModel newVM)
        {
            if (ContainerVM != null)
            {
                if (newVM.Model.Type == FileSystemItemTypes.Directory) { AddChild(newVM, false); }
                this.ListItemVMs.Add(newVM.ListItemVM);
            }
            else { AddChild(newVM, false); }
        }

        /// <summary>
        /// Selecting a node starts its load without waiting for it.
        /// </summary>
        protected override void OnIsSelected() { base.OnIsSelected(); LoadChildren().FireAndForget(); }

        public Boolean Contains(FileSystemItemModel model)
        {
            if (ListItemVMs != null)
            {
                foreach (FileSystemListItemViewModel childVM in ListItemVMs)
                {
                    if (childVM.Model.Equals(model) == true) { return true; }
                }
            }
            else
            {
                foreach (TreeNodeViewModel childVM in this.Children)
                {
                    FileSystemItemViewModel itemVM = childVM as FileSystemItemViewModel;
                    if (itemVM != null && itemVM.Model.Equals(model) == true) { return true; }
                }
            }
            return false;
        }
        /// <summary>
        /// Uses the same lookup source as Contains. When a row matches, it returns that row's item,
        /// and it returns null when nothing matches.
        /// </summary>
        public FileSystemItemViewModel GetChild(FileSystemItemModel model)
        {
            if (ListItemVMs != null)
            {
                foreach (FileSystemListItemViewModel childVM in ListItemVMs)
                {
                    if (childVM.Model.Equals(model) == true) { return childVM.ItemVM; }
                }
            }
            else
            {
                foreach (TreeNodeViewModel childVM in this.Children)
                {
                    FileSystemItemViewModel itemVM = childVM as FileSystemItemViewModel;
                    if (itemVM != null && itemVM.Model.Equals(model) == true) { return itemVM; }
                }
            }
            return null;
        }

        #region IFileSystemListItemViewModels

        /// <summary>
        /// Forwards to the container, so this needs a non-null ContainerVM.
        /// </summary>
        public void OnSelectedListItemChanged() { ContainerVM.OnSelectedListItemChanged(); }

        /// <summary>
        /// Returns the first selected row in list order, or null when no rows exist or none are
        /// selected.
        /// </summary>
        public FileSystemListItemViewModel SelectedItem
        {
            get
            {
                if (ListItemVMs != null)
                {
                    foreach (FileSystemListItemViewModel childVM in ListItemVMs)
                    {
                        if (childVM.IsSelected == true) { return childVM; }
                    }
                }
                return null;
            }
        }

        public void SelectItem(Object sender)
        {
            if (sender is FileSystemListItemViewModel itemVM) { itemVM.IsSelected = true; }
        }

        /// <summary>
        /// Returns an empty list when the node has no row list.
        /// </summary>
        public List<Object> SelectedItems
        {
            get
            {
                List<Object> selectedItems = new List<Object>();
                foreach (FileSystemListItemViewModel childVM in ListItemVMs ?? Enumerable.Empty<FileSystemListItemViewModel>())
                {
                    if (childVM.IsSelected == true) { selectedItems.Add(childVM); }
                }
                return selectedItems;
            }
        }

        public void ClearSelectedItems()
        {
            if (ListItemVMs == null) { return; }
            foreach (FileSystemListItemViewModel childVM in ListItemVMs)
            {
                childVM.IsSelected = false;
            }
        }

        #endregion

        /// <summary>
        /// Writes one line per selected row, using each row's ToString, then hands the text to the
        /// copy command.
        /// </summary>
        public override void Copy(Object sender)
        {
            StringBuilder strBldr = new StringBuilder();
            foreach (Object o in SelectedItems) { strBldr.AppendLine(o.ToString()); }
            Commands.Copy.Invoke(strBldr.ToString());
        }
    }
}
