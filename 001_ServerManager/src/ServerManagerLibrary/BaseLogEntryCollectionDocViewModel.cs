/*
 * Backs a document view that lists log entries as view models wrapping BaseEntry models, with
 * selection, text search and a hook for hiding duplicates. Selection state lives in the Entries
 * collection, and a change of its SelectedItem is passed to the message window tool and raised
 * again on this object. Find, FindPrevious and FindAll clear the selection, build a fresh filter
 * from the derived class's CreateFilterModel, and select matches through SelectItem, which also
 * records the selection and find times. Derived classes supply the filter and the duplicate-hiding
 * behavior. Dispose releases the filter selector, the entries, the verbose view and every tool
 * view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ServerManagerBusiness;
using ServerManagerModel;

namespace ServerManagerLibrary
{
    /// <summary>
    /// The type parameters pair the row view model with the model it wraps, which lets the searches
    /// read item.Model and compare item.Id.
    /// </summary>
    public abstract class BaseLogEntryCollectionDocViewModel<VM, M> :
                            GroupByDocumentViewModel,
                            IBaseLogEntryCollectionDetailViewModel
        where VM : BaseEntryViewModel<M>
        where M : BaseEntry
    {
        protected bool isHideDuplicatesEnabled;
        protected string findText;
        protected bool matchCase;
        protected bool useRegEx;
        protected SelectPosition selectPosition;

        protected abstract IFilterService<M> CreateFilterModel();

        #region Properties

        public SelectFilterViewModel SelectFilterVM { get; set; }

        public bool IsMessagePreviewOverridden { get; set; }

        public DateTime LastFindDT { get; set; }

        public bool DisplayIdColumn { get; set; }

        public bool IsMessagePreviewSupported { get; set; } = true;
        protected bool isMessagePreviewEnabled = true;

        public bool IsHideDuplicatesSupported { get; set; } = true;

        public ObservableCollection<ToolItemViewModel> ToolViewModels { get; private set; } =
            new ObservableCollection<ToolItemViewModel>();

        public MessageWindowViewModel MessageWindowVM { get; set; }
        public BaseVerboseViewModel VerboseVM { get; protected set; }
        public VerboseWindowViewModel VerboseWindowVM { get; protected set; }

        public MyObservableCollection<VM> Entries { get; private set; } = new MyObservableCollection<VM>();

        public virtual string ImageLargeStyle => "LogDocumentStyle";

        public bool IsEditable { get; set; }

        public bool IsExploreable { get; set; }
        #endregion

        public Action<SelectPosition, bool> SetFocus { get; set; }

        /// <summary>
        /// Ten seconds in TimeSpan ticks of 100 ns, which gives 100,000,000.
        /// </summary>
        protected long SCROLL_DELAY = TimeSpan.FromSeconds(10).Ticks;

        public bool DisplayTimeColumn { get; set; } = true;

        #region Constructors

        /// <summary>
        /// The message window is built with this document as its owner and registered as a tool, so
        /// Dispose releases it along with the other tools. The subscription lets selection changes
        /// reach it.
        /// </summary>
        protected BaseLogEntryCollectionDocViewModel()
        {
            MessageWindowVM = new MessageWindowViewModel(this);
            this.ToolViewModels.Add(MessageWindowVM);

            Entries.PropertyChangedEx += Entries_PropertyChangedEx;
        }
        #endregion

        /// <summary>
        /// The handler is detached before Entries is disposed. Each tool view model, including the
        /// message window added in the constructor, is disposed and the list is emptied before the
        /// base class cleans up.
        /// </summary>
        public override void Dispose()
        {
            SelectFilterVM?.Dispose();

            if (Entries != null)
            {
                Entries.PropertyChangedEx -= Entries_PropertyChangedEx;
            }
            Entries?.Dispose();
            VerboseVM?.Dispose();

            foreach (var item in this.ToolViewModels)
            {
                item.Dispose();
            }
            this.ToolViewModels.Clear();

            base.Dispose();
        }

        #region Properties

        public DateTime ItemLastSelectedAt { get; private set; }

        /// <summary>
        /// Only SelectedItem changes are acted on. The message window refreshes first, then the
        /// same property name is raised again so bindings on this document see it. Other property
        /// names are ignored.
        /// </summary>
        private void Entries_PropertyChangedEx(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedItem")
            {
                this.MessageWindowVM.OnSelectedItemChanged();
                NotifyPropertyChanged(e.PropertyName);
            }
        }

        public bool IsMessagePreviewEnabled
        {
            get { return isMessagePreviewEnabled; }
            set
            {
                if (isMessagePreviewEnabled != value)
                {
                    isMessagePreviewEnabled = value;
                    OnPropertyChanged("IsMessagePreviewEnabled");
                }
            }
        }
        #endregion

        /// <summary>
        /// EnableCopy is raised because it is computed from the selection and has no notification
        /// of its own.
        /// </summary>
        public void ClearSelectedItems()
        {
            Entries.ClearSelectedItems();
            NotifyPropertyChanged("EnableCopy");
        }

        public List<object> SelectedItems { get { return Entries.SelectedItems; } }

        /// <summary>
        /// Gives the first selected entry, or null when nothing is selected. When several are
        /// selected, the rest are ignored.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                var selectedItems = Entries.SelectedItems;
                if (selectedItems.Count > 0) { return selectedItems[0]; }
                return null;
            }
        }

        /// <summary>
        /// Each call stamps the current time into both ItemLastSelectedAt and LastFindDT, so a
        /// search that selects many items keeps the time of the last one.
        /// </summary>
        public void SelectItem(object sender)
        {
            Entries.SelectItem(sender);
            ItemLastSelectedAt = DateTime.Now;
            this.LastFindDT = DateTime.Now;
            NotifyPropertyChanged("EnableCopy");
        }

        public string SelectedItemMessage => Entries.SelectedItem?.Message;

        public bool EnableCopy { get { return Entries.SelectedItems.Count > 0; } }

        public override void Copy(object sender)
        {
            Entries.Copy(sender);
        }

        /// <summary>
        /// This goes through the property setter, so the hide or show hook runs only when
        /// defaultValue differs from the current value.
        /// </summary>
        public virtual void SetInitialHideDuplicatesValue(bool defaultValue)
        {
            IsHideDuplicatesEnabled = defaultValue;
        }

        /// <summary>
        /// On a real change the notification is raised first, then HideDuplicates runs with
        /// descending order, or ShowDuplicates runs. Setting the same value does nothing.
        /// </summary>
        public virtual bool IsHideDuplicatesEnabled
        {
            get
            {
                return isHideDuplicatesEnabled;
            }
            set
            {
                if (isHideDuplicatesEnabled != value)
                {
                    isHideDuplicatesEnabled = value;

                    NotifyPropertyChanged("IsHideDuplicatesEnabled");

                    if (value)
                    {
                        HideDuplicates(ListSortDirection.Descending);
                    }
                    else
                    {
                        ShowDuplicates();
                    }
                }
            }
        }

        /// <summary>
        /// Empty in the base class, so toggling duplicates has no effect unless a derived class
        /// overrides these hooks.
        /// </summary>
        protected virtual void HideDuplicates(ListSortDirection sortDirection)
        {
        }

        protected virtual void ShowDuplicates()
        {
        }

        public string FindText
        {
            get { return findText; }
            set
            {
                if (findText != value)
                {
                    findText = value;
                    OnPropertyChanged("FindText");
                }
            }
        }

        public bool MatchCase
        {
            get { return matchCase; }
            set
            {
                if (matchCase != value)
                {
                    matchCase = value;
                    OnPropertyChanged("MatchCase");
                }
            }
        }

        public bool UseRegEx
        {
            get { return useRegEx; }
            set
            {
                if (useRegEx != value)
                {
                    useRegEx = value;
                    OnPropertyChanged("UseRegEx");
                }
            }
        }

        /// <summary>
        /// Get the index of the item in the list
        /// </summary>
        private int GetSelectedIndex(object selectedItem, System.Collections.IList items)
        {
            // Returns -1 when the item is not a VM, including null, so searches start from the
            // top. For a VM whose Id is absent, the loop runs out and the result equals
            // items.Count. Example: ids 5, 7, 9 with selected id 7 give 1.
            var vm = selectedItem as VM;

            int ndx;
            if (vm != null)
            {
                ndx = 0;
                foreach (VM item in items)
                {
                    if (vm != null && item.Id == vm.Id)
                    {
                        break;
                    }
                    ndx++;
                }
            }
            else
            {
                ndx = -1;
            }

            return ndx;
        }

        /// <summary>
        /// The search wraps forward. With five items and the selection at index 2, it tests 3 and
        /// 4, then 0, 1 and 2. With index -1 the first pass covers the whole list; with index equal
        /// to the count, only the second pass finds anything.
        /// </summary>
        public IBaseViewModel Find(object selectedItem, System.Collections.IList items)
        {
            // The selection is cleared before the empty-text check, so an empty FindText returns
            // null and leaves nothing selected.
            this.ClearSelectedItems();

            if (String.IsNullOrEmpty(findText)) { return null; }

            var ndx = GetSelectedIndex(selectedItem, items);

            IFilterService<M> filter = this.CreateFilterModel();

            // Search from current index to the end
            int searchIndex = 0;
            foreach (VM item in items)
            {
                if (searchIndex > ndx)
                {
                    if (filter.IsMatch(item.Model))
                    {
                        this.SelectItem(item);
                        return item;
                    }

                }
                searchIndex++;
            }

            // Search from the begining to the current index
            if (ndx > 0)
            {
                // This is reached only when the index is above 0, so a selected first item is not
                // tested again. The pass runs through the index inclusive, which makes the
                // selected item the last candidate.
                searchIndex = 0;
                foreach (VM item in items)
                {
                    if (searchIndex <= ndx)
                    {
                        if (filter.IsMatch(item.Model))
                        {
                            this.SelectItem(item);
                            return item;
                        }
                    }
                    searchIndex++;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors Find going backward. With five items and the selection at 2, it tests 1 and 0,
        /// then 4, 3 and 2. With index -1 only the second pass runs, from the end. The second pass
        /// is skipped when the selection is the last item or is absent from the list.
        /// </summary>
        public IBaseViewModel FindPrevious(object selectedItem, System.Collections.IList items)
        {
            this.ClearSelectedItems();

            if (String.IsNullOrEmpty(findText)) { return null; }

            var ndx = GetSelectedIndex(selectedItem, items);

            IFilterService<M> filter = this.CreateFilterModel();

            // Search from selected index back to the beginning
            for (int i = ndx - 1; i >= 0; i--)
            {
                // As with the foreach casts in Find, this throws InvalidCastException if the list
                // holds anything other than VM.
                VM item = (VM)items[i];
                if (filter.IsMatch(item.Model))
                {
                    this.SelectItem(item);
                    return item;
                }
            }

            // Search from end to the selected index
            if (ndx < items.Count - 1)
            {
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (i >= ndx)
                    {
                        VM item = (VM)items[i];
                        if (filter.IsMatch(item.Model))
                        {
                            this.SelectItem(item);
                            return item;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Selects every match and returns the first item, in list order, whose IsSelected is set
        /// after its match test. It returns null when nothing ends up selected or when FindText is
        /// empty.
        /// </summary>
        public IBaseViewModel FindAll(System.Collections.IList items)
        {
            this.ClearSelectedItems();

            if (String.IsNullOrEmpty(findText)) { return null; }

            VM selectedItem = default(VM);

            IFilterService<M> filter = this.CreateFilterModel();

            foreach (VM item in items)
            {
                if (filter.IsMatch(item.Model))
                {
                    this.SelectItem(item);
                }

                if (item.IsSelected && selectedItem == null) { selectedItem = item; }
            }

            return selectedItem;
        }

        public void FilterSelectedEntries()
        {
            var list = new List<M>();
            foreach (VM item in Entries.SelectedItems)
            {
                list.Add(item.Model);
            }

            // The command receives the models of the selected entries, and a null result changes
            // nothing. SelectFilterVM must be set whenever a filter comes back.
            FilterViewModel filter = Commands.FilterSelectedEntries.Invoke(list);
            if (filter != null)
            {
                // If this filter is already selected, NotifiyFilterUpdated is called instead of
                // assigning the same id. Either way, the filter is then opened with ViewDoc.
                if (SelectFilterVM.SelectedId != filter.Id)
                {
                    SelectFilterVM.SelectedId = filter.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }
                MainViewModel.Instance.ViewDoc(filter);
            }
        }
    }
}
