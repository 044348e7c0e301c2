/*
 * Lets the user browse a host's file system as a tree and choose a file or folder path.
 * LoadFileSystem builds the roots: a single "." directory on Unix hosts, otherwise one node per
 * disk found by a discovery run of the disk space monitor. It can then walk down to an initial
 * path. Every tree or list selection change rebuilds FileName according to FileSelectionMode.
 * CalculateSize subscribes to directory-size events, and OnEventTriggered uses calculateSizeStack
 * to follow the reports down and back up the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using XPlatformShared.Protocols;

namespace ServerManagerLibrary
{
    public class FileSystemBrowserViewModel : BaseViewModel, ITreeViewViewModel
    {
        public FileSelectionModeTypes FileSelectionMode { get; set; }

        public string? Filter { get; set; }

        public IAsyncCommand DeleteCommand { get { return new AsyncCommand(DeletePrompt); } }

        protected HostModel host;

        public ObservableCollection<TreeNodeViewModel> RootViewModels { get; private set; } = new ObservableCollection<TreeNodeViewModel>();

        private TreeNodeViewModel selectedItem;

        /// <summary>
        /// Zero means no directory-size subscription is active; any other value is the id used to
        /// unsubscribe.
        /// </summary>
        private uint subscriptionId;

        /// <summary>
        /// Holds the chain of items being sized, from the item given to CalculateSize at the bottom
        /// to the directory currently reported on at the top.
        /// </summary>
        private readonly Stack<FileSystemItemViewModel> calculateSizeStack = new Stack<FileSystemItemViewModel>();

        /// <summary>
        /// Reselected by later InitializationComplete calls; because that goes through
        /// SelectedItem, the current and previous selections swap each time.
        /// </summary>
        private TreeNodeViewModel? previouslySelectedItem = null;

        /// <summary>
        /// Path to select after loading, split on the host's separator character.
        /// </summary>
        private string? initialFileName = null;

        public ICommand UpToCommand { get { return new Command(UpTo); } }

        public FileSystemBrowserViewModel(HostModel hostModel, FileSelectionModeTypes fileSelectionMode = FileSelectionModeTypes.All, string? initialFileName = null)
            : base()
        {
            host = hostModel;
            FileSelectionMode = fileSelectionMode;
            this.initialFileName = initialFileName;
        }

        public override void Dispose()
        {
            RootViewModels.Clear();
            // The unsubscribe is started without waiting, so Dispose returns before it finishes.
            if (subscriptionId > 0)
            {
                MainViewModel.Instance.UnsubscribeFromDirectorySize(subscriptionId).FireAndForget();
            }

            base.Dispose();
        }

        public override void InitializationComplete()
        {
            if (!Initialized)
            {
                base.InitializationComplete();

                LoadFileSystem().FireAndForget();
            } 
            else
            {
                if (previouslySelectedItem != null)
                {
                    SelectedItem = previouslySelectedItem;
                }
            }
        }

        public TreeNodeViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                previouslySelectedItem = selectedItem;
                selectedItem = value;
                OnPropertyChanged("SelectedItem");
                // FileName depends on the selection, so it is rebuilt on every assignment, even
                // when the same node is set again.
                SetFileName();
                NotifyPropertyChanged("FileName");
            }
        }

        public FileSystemListItemViewModel? SelectedListItem
        {
            get
            {
                // Only nodes that expose list rows can have a selected row; the first row that is
                // both selected and focused is returned.
                IFileSystemListItemViewModels? itemVM = selectedItem as IFileSystemListItemViewModels;

                if (itemVM != null && itemVM.ListItemVMs != null)
                {
                    foreach (var vm in itemVM.ListItemVMs)
                    {
                        if (vm.IsSelected && vm.IsFocused)
                        {
                            return vm;
                        }
                    }
                }

                return null;
            }
        }

        public string PathLabel
        {
            get
            {
                switch (FileSelectionMode)
                {
                    case FileSelectionModeTypes.Directory:
                        return Resources.FOLDER;

                    case FileSelectionModeTypes.File:
                        return Resources.FILE;

                    default:
                        return Resources.FILENAME_OR_FOLDER;
                }
            }
        }

        /// <summary>
        /// Builds FileName from the chosen item's path plus, depending on the mode, the name of
        /// that item's selected list row. For example, with separator "/", a tree node "/var" and a
        /// directory row "log", Directory mode gives "/var/log/". In the mixed mode, a file row
        /// "syslog" gives "/var/syslog". When there is no file system item, FileName becomes null.
        /// </summary>
        private void SetFileName()
        {
            FileSystemItemViewModel? itemVM = GetSelectedFileSysemItemViewModel();

            if (itemVM != null)
            {
                string? newFileName = itemVM.GetPath();

                // Anything that is not a file is treated as a folder and ends in the host
                // separator, so "/var" becomes "/var/".
                if (itemVM.Model.Type != FileSystemItemTypes.File
                    && !newFileName.EndsWith(host.Separator))
                {
                    newFileName += host.Separator;
                }

                FileSystemListItemViewModel? selectedListItem = itemVM.SelectedItem;

                switch (FileSelectionMode)
                {
                    case FileSelectionModeTypes.Directory:
                        // set to selected directory, unless it isn't one
                        if (selectedListItem != null
                            && selectedListItem.ItemVM.Type < FileSystemItemTypes.File)
                        {
                            // Types ordered below File are the directory kinds, so only those add
                            // a name and a separator; a file row leaves the folder path as it is.
                            newFileName += selectedListItem.Text + host.Separator;
                        }
                        FileName = newFileName;
                        break;

                    // Here a row type at or below File passes, so directory and file names alike
                    // are appended without a trailing separator.
                    case FileSelectionModeTypes.File:
                        // only add file or directory names
                        if (selectedListItem != null && selectedListItem.ItemVM.Type <= FileSystemItemTypes.File)
                        {
                            newFileName += selectedListItem.Text;
                            FileName = newFileName;
                        }
                        else
                        {
                            FileName = newFileName;
                        }
                        break;

                    // A directory row adds its name and a separator, and a file row adds only its
                    // name. Any other type, or no row, keeps the tree node's path.
                    default:
                        // add selectedListItem if appropriate
                        if (selectedListItem != null
                            && selectedListItem.ItemVM.Type < FileSystemItemTypes.File)
                        {
                            newFileName += selectedListItem.Text + host.Separator;
                        }
                        else if (selectedListItem != null
                            && selectedListItem.ItemVM.Type == FileSystemItemTypes.File)
                        {
                            newFileName += selectedListItem.Text;
                            FileName = newFileName;
                            break;
                        }
                        FileName = newFileName;
                        break;
                }
            }
            else
            {
                FileName = null;
            }
        }

        private string? fileName;

        public string? FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                if (fileName != value)
                {
                    fileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

        private FileSystemItemViewModel? GetSelectedFileSysemItemViewModel()
        {
            FileSystemListItemViewModel? selectedListItem = SelectedListItem;

            // In File mode, a focused and selected list row takes precedence over the tree node,
            // so the row's own item supplies the path.
            if (selectedListItem != null && FileSelectionMode == FileSelectionModeTypes.File)
            {
                return selectedListItem.ItemVM;
            }
            else
            {
                FileSystemItemViewModel? selectedFileSystemItem = selectedItem as FileSystemItemViewModel;
                if (selectedFileSystemItem != null)
                {
                    return selectedFileSystemItem;
                }
            }

            return null;
        }

        public async Task CalculateSize(FileSystemItemViewModel itemVM)
        {
            // Nothing happens without a tree selection, or while this item already has a
            // calculation in progress.
            if (selectedItem == null)
            {
                return;
            }

            if (itemVM.IsWaitingForResult)
            {
                return;
            }

            itemVM.IsWaitingForResult = true;

            // Only one calculation runs at a time. The earlier subscription is dropped, and each
            // item still waiting on it is reset before the new one starts.
            if (subscriptionId > 0)
            {
                await MainViewModel.Instance.UnsubscribeFromDirectorySize(subscriptionId);
                subscriptionId = 0;

                while (calculateSizeStack.Count > 0)
                {
                    calculateSizeStack.Pop().IsWaitingForResult = false;
                }
            }
            // The target becomes the bottom of the stack, which is how a report for it is later
            // recognised by a stack count of one.
            calculateSizeStack.Push(itemVM);

            try
            {
                subscriptionId = await MainViewModel.Instance.SubscribeToDirectorySize(OnEventTriggered);
                await MainViewModel.Instance.GetDirectorySize(subscriptionId, host, itemVM.GetPath());
            }
            catch (Exception)
            {
                // If subscribing or requesting fails, the push and the waiting flag are undone
                // before the exception reaches the caller.
                itemVM.IsWaitingForResult = false;
                calculateSizeStack.Pop();
                throw;
            }
        }

        public void OnEventTriggered(ObjectInterfaceDefinition oid, Event evt, object[] parameters)
        {
            // Handling is posted to the main view model's synchronization context, so the tree,
            // rows and flags below are changed there and not on the thread that raised the event.
            MainViewModel.Instance.Context.Post(_ =>
                {
                    try
                    {
                        // Parameters arrive in this order: the reported item, whether this is a
                        // summary, its total size, its file count and its directory count.
                        FileSystemItemModel logFileModel = (FileSystemItemModel)parameters[0];

                        bool isSummary = (bool)parameters[1];
                        ulong directorySize = (ulong)parameters[2];
                        ulong fileCount = (ulong)parameters[3];
                        ulong directoryCount = (ulong)parameters[4];

                        // A summary closes the directory on top of the stack, so that directory is
                        // popped. Any other report concerns the top item or one of its children,
                        // so the top is only peeked.
                        FileSystemItemViewModel vm = isSummary ? calculateSizeStack.Pop() : calculateSizeStack.Peek();

                        // For example, sizing "/a" with one subdirectory "/a/b" might bring
                        // reports for "/a", then "/a/b", then two summaries. The first report
                        // updates a, the second pushes b, the first summary pops b and the second
                        // pops a.
                        if (isSummary)
                        {
                            vm.ListItemVM.Size = directorySize;
                            vm.ListItemVM.FileCount = fileCount;
                            vm.ListItemVM.DirectoryCount = directoryCount;

                            foreach (var item in vm.ListItemVMs)
                            {
                                if (item.Model.Type != FileSystemItemTypes.File)
                                {
                                    // Each non-file row gets a chart item from its own size and
                                    // the parent's total, for example 250 and 1000; a missing size
                                    // counts as 0.
                                    item.ColumnChartVM = new BaseColumnChartItemViewModel((long)item.Size.GetValueOrDefault(), (long)vm.ListItemVM.Size.GetValueOrDefault());
                                }
                            }
                            vm.IsWaitingForResult = false;
                        }
                        else if (calculateSizeStack.Count == 1
                            && vm.GetPath() == logFileModel.Name)
                        {
                            // A report naming the stack's only item is a running total for the
                            // directory the calculation started on, so it updates in place without
                            // pushing.
                            vm.IsWaitingForResult = true;
                            vm.ListItemVM.Size = directorySize;
                            vm.ListItemVM.FileCount = fileCount;
                            vm.ListItemVM.DirectoryCount = directoryCount;
                        }
                        else if (vm.Contains(logFileModel))
                        {
                            // A report for a child already in the tree pushes that child, so the
                            // reports that follow, and its summary, apply to it.
                            FileSystemItemViewModel item = vm.GetChild(logFileModel);
                            item.IsWaitingForResult = true;
                            item.ListItemVM.Size = directorySize;
                            item.ListItemVM.FileCount = fileCount;
                            item.ListItemVM.DirectoryCount = directoryCount;

                            calculateSizeStack.Push(item);
                        }
                        else
                        {
                            // A child not loaded yet is created from the report and added, the
                            // loading placeholder is removed, and the new node is pushed.
                            FileSystemItemViewModel item = new FileSystemItemViewModel(host, vm, logFileModel, true, this)
                            {
                                IsWaitingForResult = true
                            };
                            vm.AddChild(item);
                            vm.RemoveLoadingViewModel();

                            calculateSizeStack.Push(item);
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors such as an unexpected parameter type are shown to the user
                        // instead of escaping the posted callback.
                        Commands.DisplayException(e);
                    }
                },
                null);
        }

        protected virtual async Task LoadFileSystem()
        {
            IsWaitingForResult = true;
            try
            {
                RootViewModels.Clear();
                // Clearing the selection first drops any node from an earlier load; that node
                // becomes previouslySelectedItem.
                SelectedItem = null;

                HostViewModel hostVM = new HostViewModel(null, host, false);

                RootViewModels.Add(hostVM);

                if (hostVM.Host.IsUnix)
                {
                    hostVM.ListItemVMs = new MyObservableCollection<FileSystemListItemViewModel>();
                    FileSystemItemModel model = new FileSystemItemModel(".", FileSystemItemTypes.UnknownDirectory);
                    FileSystemItemViewModel itemVM = new FileSystemItemViewModel(hostVM.Host, null, model, true, this);


                    hostVM.AddChild(itemVM, false);
                    hostVM.ListItemVMs.Add(itemVM.ListItemVM);
                }
                else
                {
                    // Ask the server what disks it has
                    TemplateModel templateModel = new TemplateModel(TemplateTypes.DISK_SPACE_MONITOR);
                    DiskSpaceMonitorModel diskSpaceModel = (DiskSpaceMonitorModel)templateModel.TypeModel;
                    diskSpaceModel.ScanMethodType = DiskMonitorScanMethodTypes.Discover;
                    // The single entry for all disks has its warning and critical maximum checks
                    // turned off.
                    DiskSpaceMonitorItemModel? all = diskSpaceModel.AddDiskEx(Resources.PARENTHESIS_ALL);
                    if (all != null)
                    {
                        all.WarningSizeModel.MaxEnabled = false;
                        all.CriticalSizeModel.MaxEnabled = false;
                    }

                    MonitorResultWrapperModel resultWrapperModel = await MainViewModel.Instance.ExecuteMonitorAndWait(host, templateModel);
                    DiskSpaceMonitorResultModel? results = resultWrapperModel.ResultModel as DiskSpaceMonitorResultModel;

                    // If the result is not a disk space result, the host is left with no disk
                    // children or list rows.
                    if (results != null)
                    {
                        hostVM.ListItemVMs = new MyObservableCollection<FileSystemListItemViewModel>();
                        foreach (var result in results.ResultItems)
                        {
                            DiskSpaceMonitorItemResultModel? itemResultModel = result.ResultModel as DiskSpaceMonitorItemResultModel;
                            if (itemResultModel != null)
                            {
                                FileSystemItemModel model = new FileSystemItemModel(itemResultModel.Key, itemResultModel.Caption);
                                DiskItemViewModel diskVM = new DiskItemViewModel(hostVM.Host, null, model, true, itemResultModel, this);
                                hostVM.AddChild(diskVM, false);
                                hostVM.ListItemVMs.Add(new DiskListItemViewModel(diskVM));
                            }
                        }
                    }
                }

                hostVM.IsExpanded = true;

                // find initial if given
                if (!string.IsNullOrEmpty(initialFileName))
                {
                    // The walk goes one part at a time from the host down, expanding each matched
                    // node so its children exist for the next lookup. For example, "C:\Temp\a.txt"
                    // with separator '\' gives "C:", "Temp" and "a.txt". An empty part ends the
                    // walk. That happens at a trailing separator, or at once for a path starting
                    // with the separator.
                    string[] parts = initialFileName.Split(host.SeparatorChar);

                    FileSystemItemViewModel? partVM = null;

                    for (int x = 0; x < parts.Length; x++)
                    {
                        string part = parts[x];

                        if (string.IsNullOrEmpty(part))
                        {
                            break;
                        }

                        if (x == 0)
                        {
                            partVM = hostVM.GetChild<FileSystemItemViewModel>(part);
                        }
                        else
                        {
                            if (partVM == null)
                            {
                                break;
                            }

                            FileSystemItemViewModel? nextVM = partVM.GetChild<FileSystemItemViewModel>(part);
                            if (nextVM == null)
                            {
                                // A part that is not a child node, such as a file, is searched for
                                // among the parent's list rows. A match selects the parent and
                                // that row and ends loading.
                                foreach (var listItem in partVM.ListItemVMs)
                                {
                                    if (listItem.Text == part)
                                    {
                                        partVM.IsSelected = true;
                                        listItem.IsSelected = true;
                                        return;
                                    }
                                }
                                break;
                            }
                            else
                            {
                                partVM = nextVM;
                            }
                        }

                        if (partVM == null)
                        {
                            break;
                        }

                        if (partVM != null)
                        {
                            await partVM.ExpandChildren();
                        }
                    }

                    if (partVM != null)
                    {
                        partVM.IsSelected = true;
                        SelectedItem = partVM;
                        return;
                    }
                }
                else
                {
                    hostVM.IsSelected = true;
                }
            }
            finally
            {
                IsWaitingForResult = false;
            }
        }

        public async Task DeletePrompt()
        {
            FileSystemItemViewModel? vm = SelectedItem as FileSystemItemViewModel;
            if (vm != null)
            {
                await vm.DeletePrompt();
            }
        }

        /// <summary>
        /// Called when the list row selection changes, because FileName depends on the row as well
        /// as on the tree node.
        /// </summary>
        public void OnSelectedListItemChanged()
        {
            SetFileName();
        }

        /// <summary>
        /// The new directory goes under the selected node: it joins the children, which are then
        /// re-sorted, and the node's list rows.
        /// </summary>
        public void OnDirectoryCreated(FileSystemItemModel model)
        {
            FileSystemItemViewModel? selectedVM = selectedItem as FileSystemItemViewModel;
            if (selectedVM != null)
            {
                FileSystemItemViewModel itemVM = new FileSystemItemViewModel(host, selectedVM, model, true, this);
                selectedItem.AddChild(itemVM, false);
                selectedItem.SortChildren();
                selectedVM.ListItemVMs.Add(new FileSystemListItemViewModel(itemVM));
            }
        }

        public void UpTo(object sender)
        {
            // Moves the selection to the parent node; nothing happens when the selection is not a
            // file system node.
            FileSystemItemViewModel? itemVM = selectedItem as FileSystemItemViewModel;
            if (itemVM != null)
            {
                // The next statement changes the selection, menulist must process this event
                itemVM.Parent.IsSelected = true;
            }
        }
    }
}
