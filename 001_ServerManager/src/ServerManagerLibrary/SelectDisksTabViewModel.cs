/*
 * Drives a disk selection tab for one or more templates edited together. ItemVMs holds checkable
 * entries for disks read from a chosen host plus every disk configured in any template;
 * SelectedDiskVMs holds one editor per configured disk name, with an all entry in front when there
 * are two or more names. Checking or unchecking an entry adds or removes that disk in every
 * template's type model, then Initialize rebuilds both lists. Initialized doubles as a guard:
 * Initialize works only while it is false and DiskSelectionChanged ignores events while it is
 * false, so callers clear it, rebuild, then set it again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ServerManagerLibrary
{
    public abstract class SelectDisksTabViewModel<M, IM, IVM> : BaseCollectionTabItemViewModel<ListItemViewModel>, IHelpTopic
        where M : DiskMonitorBaseModel<IM>
        where IM : DiskMonitorBaseItemModel
        where IVM : ISelectedItemViewModel
    {
        private string typedName;
        public ObservableCollection<IVM> SelectedDiskVMs { get; private set; } = new ObservableCollection<IVM>();
        /// <summary>
        /// -1 means nothing selected; SelectedItemVM returns default for it.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;

        /// <summary>
        /// Called from AddAllDiskItem; a null result leaves the list without an all entry.
        /// </summary>
        public abstract IVM CreateAllSelectedItemViewModel();

        /// <summary>
        /// Called once per configured disk name from AddConfiguredDisks.
        /// </summary>
        public abstract IVM CreateDiskItemViewModel(BaseViewModel sender, IM itemModel);

        public virtual string HelpTopic => "Assign Disks";

        public virtual PolymorphicType<DiskMonitorScanMethodTypes>[] AvailableScanMethodTypes
        {
            get
            {
                return new PolymorphicType<DiskMonitorScanMethodTypes>[]
                {
                    new PolymorphicType<DiskMonitorScanMethodTypes>((byte) DiskMonitorScanMethodTypes.Discover, Resources.DISK_MONITOR_SELECT_DISKS_DISCOVER),
                    new PolymorphicType<DiskMonitorScanMethodTypes>((byte) DiskMonitorScanMethodTypes.Assign, Resources.DISK_MONITOR_SELECT_DISKS_ASSIGN)
                };
            }
        }

        /// <summary>
        /// The document holding the templates being edited; its Models are scanned on every
        /// rebuild.
        /// </summary>
        protected TemplatePropertiesDocViewModel VM { get; private set; }

        /// <summary>
        /// A new Command is created on each read.
        /// </summary>
        public ICommand SelectAllCommand => new Command(SelectAllDisks);

        public ICommand DeSelectAllCommand => new Command(DeSelectAllDisks);

        public BaseViewModel ScanMethodVM { get; private set; }

        public SelectStringListModelViewModel2 ExclusionsVM { get; private set; }

        public SelectHostViewModel SelectHostVM { get; set; }

        public SelectDisksTabViewModel(TemplatePropertiesDocViewModel vm)
            : base(Resources.TAB_DISKS)
        {
            VM = vm;
        }

        protected SelectDisksTabViewModel(TemplatePropertiesDocViewModel vm, string title)
            : base(title)
        {
            VM = vm;
        }

        public override void Dispose()
        {
            if (SelectHostVM != null)
            {
                SelectHostVM.PropertyChanged -= OnSelectHostVMPropertyChanged;
            }

            base.Dispose();
        }

        public override void InitializationComplete()
        {
            // Initialize once:
            if (!Initialized)
            {
                // Unless SelectHostVM was assigned from outside, it is still null here, so the
                // LoadDisks call inside Initialize does nothing on this first pass.
                Initialize(true);
                Initialized = true;

                SelectHostVM = new SelectHostViewModel();

                if (VM.SelectHostsVM.ItemVMs.Count == 1)
                {
                    // With exactly one host in the document, it is preselected before the handler
                    // is attached.
                    SelectHostVM.SelectedId = VM.SelectHostsVM.ItemVMs[0].Id;
                }

                SelectHostVM.PropertyChanged += OnSelectHostVMPropertyChanged;
                SelectHostVM.InitializationComplete();
            }
            else
            {
                // Reinitialize
                Initialized = false;
                Initialize(true);
                Initialized = true;
            }
        }

        /// <summary>
        /// Order matters: the scan method and exclusion views are recreated first, the editor list
        /// is emptied, configured disks are re-added (which also refills SelectedDiskVMs), the all
        /// entry goes in front, the index is reset, and only then are host disks requested.
        /// clear=false keeps existing ItemVMs so entries read from the host survive a checkbox
        /// change.
        /// </summary>
        private void Initialize(bool clear)
        {
            if (!Initialized)
            {
                InitializeScanMethodViewModel();
                InitializeExclusionsVM();

                if (clear)
                {
                    ItemVMs.Clear();
                }

                SelectedDiskVMs.Clear();
                SelectedIndex = -1;

                AddConfiguredDisks();

                // e.g. C: in two templates and D: in one gives 2 distinct names, so an all entry
                // is added.
                if (AllUniqueSelectedItemModelCount > 1)
                {
                    AddAllDiskItem();
                }

                // With no prior item this picks index 0 whenever an entry exists; SelectedIndex
                // has no notifying setter, so it is announced by hand.
                SetSelectedIndex(default (IVM));
                NotifyPropertyChanged(nameof(SelectedIndex));

                LoadDisks();
            }
        }
        
        /// <summary>
        /// Counts distinct disk names across all templates of type M; a name found in several
        /// templates counts once.
        /// </summary>
        private int AllUniqueSelectedItemModelCount
        {
            get
            {
                var count = 0;
                var list = new List<string>();

                foreach(var typeModel in TypeModels)
                {
                    count += typeModel.ItemModels.Length;

                    foreach (var itemModel in typeModel.ItemModels)
                    {
                        list.Add(itemModel.Name);
                    }
                }

                return list.Distinct().Count();
            }
        }

        private void InitializeScanMethodViewModel()
        {
            // No scan method shared by all templates means no method view at all.
            if (!ScanMethodTypeId.HasValue)
            {
                ScanMethodVM = null;
                NotifyPropertyChanged(nameof(ScanMethodVM));
                return;
            }

            var type = (DiskMonitorScanMethodTypes) (byte) ScanMethodTypeId.Value;

            switch (type)
            {
                case DiskMonitorScanMethodTypes.Discover:
                    ScanMethodVM = new DiskMonitorScanMethodDiscoverViewModel(this);
                    break;
                case DiskMonitorScanMethodTypes.Assign:
                    ScanMethodVM = new DiskMonitorScanMethodAssignViewModel(this);
                    break;
            }

            ScanMethodVM?.InitializationComplete();
            NotifyPropertyChanged(nameof(ScanMethodVM));
        }

        /// <summary>
        /// One exclusion list per template is passed, in TypeModels order; suggestions come from
        /// AvailableItems through a delegate.
        /// </summary>
        private void InitializeExclusionsVM()
        {
            var listModels = new List<StringListModel>();

            foreach (var typeModel in TypeModels)
            {
                listModels.Add(typeModel.Exclusions);
            }

            ExclusionsVM = new SelectStringListModelViewModel2(listModels)
            {
                LabelContent = Resources.TEMPLATE_DISK_EXCLUSIONS,
                QueryAvailableItems = AvailableItems
            };
            NotifyPropertyChanged(nameof(ExclusionsVM));
        }

        public bool DisplayView => SelectedDiskVMs.Count > 0;

        /// <summary>
        /// Detects the all entry by its label.
        /// </summary>
        private bool SelectedDisksContainsAll => SelectedDiskVMs.Where(i => i.Name == Resources.PARENTHESIS_ALL).Count() > 0;

        /// <summary>
        /// Write-only; a null value changes no template but the notification is still raised.
        /// </summary>
        public bool? IgnoreDiskNotFoundErrors
        {
            set
            {
                foreach (var typeModel in TypeModels)
                {
                    if (typeModel.IgnoreDiskNotFoundErrors != value && value.HasValue)
                    {
                        typeModel.IgnoreDiskNotFoundErrors = value.Value;
                    }
                }

                NotifyPropertyChanged(nameof(IgnoreDiskNotFoundErrors));
            }
        }

        public int? ScanMethodTypeId
        {
            get
            {
                // Null when the templates disagree on the scan method.
                var values = TypeModels.Select(t => (int) (byte) t.ScanMethodType).Distinct().ToList();
                // An empty template list also gives null, since there are then zero distinct
                // values.
                return values.Count == 1 ? values[0] : (int?) null;
            }
            set
            {
                if (!value.HasValue) return;

                // Only templates whose method differs are touched: their disks are cleared,
                // Discover then adds the all name as the only disk, and Assign drops both the
                // template's exclusions and the shared exclusion list. The method view is rebuilt
                // afterwards to match.
                foreach (var typeModel in TypeModels)
                {
                    if (value.HasValue 
                        && value.Value != (byte) typeModel.ScanMethodType)
                    {
                        // Set
                        typeModel.ScanMethodType = (DiskMonitorScanMethodTypes) (byte) value.Value;

                        // Update model
                        typeModel.ClearDisks();

                        switch (typeModel.ScanMethodType)
                        {
                            case DiskMonitorScanMethodTypes.Discover:
                                typeModel.AddDisk(Resources.PARENTHESIS_ALL);
                                break;
                            case DiskMonitorScanMethodTypes.Assign:
                                typeModel.Exclusions.Clear();
                                ExclusionsVM.Clear();
                                break;
                        }
                    }
                }

                OnPropertyChanged();
                InitializeScanMethodViewModel();
                NotifyPropertyChanged(nameof(DisplayView));
            }
        }

        private ObservableCollection<string> AvailableItems()
        {
            return new ObservableCollection<string>(AvailableDisks);
        }

        /// <summary>
        /// Drive suggestions a: through z:, one per letter.
        /// </summary>
        protected virtual string[] AvailableDisks => "abcdefghijklmnopqrstuvwxyz".ToArray().Select(i => string.Format("{0}:", i)).ToArray();

        #region Disks

        public string TypedName
        {
            get { return typedName; }
            set
            {
                typedName = value;
                NotifyPropertyChanged(nameof(TypedName));
            }
        }

        /// <summary>
        /// Inserts at index 0 only when no entry already carries the all label.
        /// </summary>
        private void AddAllDiskItem()
        {
            if (!SelectedDisksContainsAll)
            {
                var allSelectedItemViewModel = CreateAllSelectedItemViewModel();

                if (allSelectedItemViewModel != null)
                {
                    SelectedDiskVMs.Insert(0, allSelectedItemViewModel);
                }
            }
        }

        /// <summary>
        /// With exactly two entries the all entry is tried again and index 0 is selected; otherwise
        /// the given item's index is used (IndexOf gives -1 when absent), else 0 when any entry
        /// exists.
        /// </summary>
        private void SetSelectedIndex(IVM selectedItem)
        {
            if (SelectedDiskVMs.Count == 2)
            {
                AddAllDiskItem();
                SelectedIndex = 0;
            }
            else
            {
                if (selectedItem != null)
                {
                    SelectedIndex = SelectedDiskVMs.IndexOf(selectedItem);
                }
                else if (SelectedDiskVMs.Count > 0)
                {
                    SelectedIndex = 0;
                }
            }
        }
        #endregion // Disks

        /// <summary>
        /// Only a host change reloads; exceptions from the synchronous part are shown through
        /// DisplayException instead of leaving the event.
        /// </summary>
        private void OnSelectHostVMPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            try
            {
                if (args.PropertyName == nameof(SelectHostVM.SelectedId))
                {
                    LoadDisks();
                }
            }
            catch (Exception ex)
            {
                Commands.DisplayException.Invoke(ex);
            }
        }

        private void LoadDisks()
        {
            // Host disks are listed only in Assign mode with a HostViewModel selected; the
            // returned task is not awaited here.
            if (ScanMethodTypeId == (byte) DiskMonitorScanMethodTypes.Assign 
                && SelectHostVM?.SelectedItem is HostViewModel hostVM)
            {
                LoadDisks(hostVM).FireAndForget();
            }
        }

        private async Task LoadDisks(HostViewModel hostVM)
        {
            // Skips unless the document shows tab index 1 and no other request is pending;
            // IsWaitingForResult is reset in finally even if GetDisks throws.
            if (VM.SelectedTabIndex != 1) return;
            if (VM.IsWaitingForResult) return;

            VM.IsWaitingForResult = true;

            try
            {
                var disks = await GetDisks(hostVM);

                // Make the disk list
                var diskItems = new ListItemViewModel[disks.Length];

                for (uint i = 0; i < disks.Length; i++)
                {
                    diskItems[i] = new ListItemViewModel
                    {
                        Id = i,
                        Name = disks[i].Name,
                        IsChecked = false,
                        IsValid = true
                    };

                    diskItems[i].PropertyChanged += DiskSelectionChanged;
                }

                // Replacing the range drops the configured entries, so AddConfiguredDisks re-adds
                // them or, for names also found on the host, copies their checked state onto the
                // host entry.
                ItemVMs.ReplaceRange(diskItems);
                AddConfiguredDisks();

                ItemVMs.BubbleSort();

                // The host is added to the document's host list only after the load succeeds.
                VM.SelectHostsVM.Add(new HostViewModel(null, hostVM.Model));
            }
            finally
            {
                VM.IsWaitingForResult = false;
            }
        }

        protected virtual Task<FileSystemItemModel[]> GetDisks(HostViewModel hostVM) => MainViewModel.Instance.GetLogicalDisks(hostVM.Model);

        /// <summary>
        /// Gathers each configured name once, in first-seen order, then gives it a tri-state check:
        /// true when every template has the disk, false when none does, null once some do and some
        /// don't. E.g. C: in template 1 but not template 2 ends as null. Templates of another type
        /// count as lacking the disk.
        /// </summary>
        private void AddConfiguredDisks()
        {
            var configured = new List<string>();

            foreach (var templateModel in VM.Models)
            {
                if (templateModel.TypeModel is M typeModel)
                {
                    foreach (var itemModel in typeModel.ItemModels)
                    {
                        if (!configured.Contains(itemModel.Name))
                        {
                            configured.Add(itemModel.Name);
                        }
                    }
                }
            }

            // Make the disk list
            var configuredDiskItems = new List<ListItemViewModel>();

            foreach (var diskName in configured)
            {
                var doesNotContain = false;
                var doesContain = false;

                var listItem = new ListItemViewModel(diskName, true, true);

                foreach (var templateModel in VM.Models)
                {
                    BaseModel itemModel = null;
                    if (templateModel.TypeModel is M typeModel)
                    {
                        itemModel = typeModel.GetDisk(diskName);
                    }

                    if (itemModel != null)
                    {
                        // UserData keeps the model from the last template found holding the disk;
                        // the editor is later built from it.
                        listItem.UserData = itemModel;
                        doesContain = true;
                        listItem.IsChecked = true;
                    }
                    else
                    {
                        doesNotContain = true;
                        listItem.IsChecked = false;
                    }

                    if (doesContain && doesNotContain)
                    {
                        listItem.IsChecked = null;
                        break;
                    }
                }

                listItem.PropertyChanged += DiskSelectionChanged;
                configuredDiskItems.Add(listItem);
            }

            foreach (var diskItem in configuredDiskItems)
            {
                // Add to selected models
                if (diskItem.UserData is IM itemModel)
                {
                    var existing = GetExistingDisk(itemModel.Name);

                    if (existing != null)
                    {
                        existing.IsChecked = diskItem.IsChecked;
                    }
                    else
                    {
                        ItemVMs.Add(diskItem);
                    }

                    // Editors are keyed by name, so a disk already in SelectedDiskVMs is not added
                    // twice.
                    if (!SelectedDiskVMs.Any(i => i.Name == itemModel.Name))
                    {
                        SelectedDiskVMs.Add(CreateDiskItemViewModel(this, itemModel));
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while a rebuild or bulk action has Initialized false. A true check adds the disk
        /// to every template; false or the indeterminate null removes it from all. The rebuild that
        /// follows keeps ItemVMs.
        /// </summary>
        private void DiskSelectionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Initialized) return;

            if (e.PropertyName == nameof(ListItemViewModel.IsChecked))
            {
                if (sender is ListItemViewModel item)
                {
                    if (item.IsChecked == true)
                    {
                        AddDisk(item.Name);
                    }
                    else
                    {
                        foreach (var templateModel in VM.Models)
                        {
                            if (templateModel.TypeModel is M typeModel)
                            {
                                typeModel.RemoveDisk(item.Name);
                            }
                        }
                    }

                    // Reset
                    Initialized = false;
                    Initialize(false);
                    Initialized = true;
                }
            }
        }

        /// <summary>
        /// Returns the first entry with this name, or null.
        /// </summary>
        private ListItemViewModel GetExistingDisk(string name)
        {
            return ItemVMs.Where(i => i.Name == name).FirstOrDefault();
        }

        private void AddDisk(string name)
        {
            foreach (var templateModel in VM.Models)
            {
                if (templateModel.TypeModel is M typeModel)
                {
                    typeModel.AddDisk(name);
                }
            }
        }

        private void RemoveDisk(string name)
        {
            foreach (var templateModel in VM.Models)
            {
                if (templateModel.TypeModel is M typeModel)
                {
                    typeModel.RemoveDisk(name);
                }
            }
        }
        #region Select All Disks
        /// <summary>
        /// Initialized stays false during the loop so each IsChecked change does not trigger its
        /// own rebuild; the models are updated here instead and one Initialize follows. The finally
        /// block restores the flag if anything throws.
        /// </summary>
        private void SelectAllDisks(object sender)
        {
            Initialized = false;

            try
            {
                foreach (var item in ItemVMs)
                {
                    item.IsChecked = true;
                    AddDisk(item.Name);
                }

                Initialize(false);
                Initialized = true;
                NotifyPropertiesChanged();
            }
            finally
            {
                Initialized = true;
            }
        }

        /// <summary>
        /// Same pattern as SelectAllDisks, removing each listed disk from every template.
        /// </summary>
        private void DeSelectAllDisks(object sender)
        {
            Initialized = false;

            try
            {
                foreach (var item in ItemVMs)
                {
                    item.IsChecked = false;
                    RemoveDisk(item.Name);
                }

                Initialize(false);
                Initialized = true;
                NotifyPropertiesChanged();
            }
            finally
            {
                Initialized = true;
            }
        }
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(ItemVMs));
        }
        #endregion // Select All Disks

        /// <summary>
        /// A new list on each read holding only templates whose TypeModel is M, in VM.Models order.
        /// </summary>
        private List<M> TypeModels
        {
            get
            {
                var list = new List<M>();

                foreach(var templateModel in VM.Models)
                {
                    if (templateModel.TypeModel is M typeModel)
                    {
                        list.Add(typeModel);
                    }
                }
                
                return list;
            }
        }

        /// <summary>
        /// Each read calls InitializationComplete on the chosen editor; an out-of-range index,
        /// including -1, yields default.
        /// </summary>
        public IVM SelectedItemVM
        {
            get
            {
                if (SelectedIndex > -1
                    && SelectedIndex < SelectedDiskVMs.Count)
                {
                    var selectedItemViewModel = SelectedDiskVMs[SelectedIndex];
                    selectedItemViewModel.InitializationComplete();
                    return selectedItemViewModel;
                }

                return default(IVM);
            }
        }
    }
}
