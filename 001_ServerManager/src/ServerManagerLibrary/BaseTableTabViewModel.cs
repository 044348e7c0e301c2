/*
 * Provides the shared state and behaviour of a tab that shows table rows as selectable row view
 * models held in ItemVMs. Selection flows from ItemVMs into the message preview window, which is
 * created in the constructor and refreshed whenever ItemVMs reports a SelectedItem change. The
 * copy, flag and filter-from-selection commands all read SelectedItems. Find, FindPrevious and
 * FindAll search a caller-supplied list using FindText, MatchCase and UseRegEx; each clears the
 * selection first and then selects matches through SelectItem. Dispose releases the filter, item,
 * verbose and tool view models and detaches the preview handler.
 */
namespace ServerManagerLibrary
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using XPlatformShared.Data;

    /// <summary>
    /// Flag casts each selected object to T, while the filter and id helpers cast the same objects
    /// to DataRowViewModel, so selected items must satisfy both casts or those loops throw
    /// InvalidCastException.
    /// </summary>
    public abstract class BaseTableTabViewModel<T> : GroupByTabViewModel, ISelectedItemMessageViewModel, IFindGroupByViewModel, IDataTable where T : IDataRowViewModel
    {
        /// <summary>
        /// FilterSelectedEntries returns early when this is null, but OnGroupByChanged and Flag use
        /// it without a null check, so it must be set before those run.
        /// </summary>
        public DataTableEx DataTable { get; set; }

        /// <summary>
        /// Must be assigned before a filter command returns a filter, because the Filter methods
        /// read and set its SelectedId without a null check.
        /// </summary>
        public SelectFilterViewModel SelectFilterVM { get; set; }

        public bool IsMessagePreviewOverridden { get; set; }

        /// <summary>
        /// Set to the current local time by every SelectItem call, which includes each match
        /// selected by the find methods.
        /// </summary>
        public DateTime LastFindDT { get; set; }

        public bool DisplayIdColumn { get; set; }

        public MessageWindowViewModel MessageWindowVM { get; set; }

        public BaseVerboseViewModel VerboseVM { get; protected set; }

        public VerboseWindowViewModel VerboseWindowVM { get; protected set; }

        public ObservableCollection<ToolItemViewModel> ToolViewModels { get; private set; } = new ObservableCollection<ToolItemViewModel>();

        public virtual string ImageLargeStyle => "LogDocumentStyle";

        public MyObservableCollection<T> ItemVMs { get; private set; } = new MyObservableCollection<T>();

        #region Editable

        public bool IsEditable { get; set; }

        public bool IsExploreable { get; set; }

        public Action<SelectPosition, bool> SetFocus { get; set; }

        public bool IsMessagePreviewSupported { get; set; } = true;

        protected bool isMessagePreviewEnabled = true;

        public bool IsHideDuplicatesSupported { get; set; } = true;

        public bool DisplayTimeColumn { get; set; } = true;
        #endregion

        #region BaseViewModel
        /// <summary>
        /// DisplayMessageWindow is virtual and is read here in the base constructor, so an override
        /// runs before the derived constructor body and must not rely on state that body sets. When
        /// it returns false, MessageWindowVM stays null and no SelectedItem handler is attached.
        /// </summary>
        protected BaseTableTabViewModel(string tabCaption)
            : base(tabCaption)
        {
            if (DisplayMessageWindow)
            {
                MessageWindowVM = new MessageWindowViewModel(this);
                ToolViewModels.Add(MessageWindowVM);

                // Dispose removes this same handler before it disposes ItemVMs.
                ItemVMs.PropertyChangedEx += new PropertyChangedEventHandler(Entries_PropertyChangedEx);
            }
        }

        /// <summary>
        /// Disposes every tool view model, including MessageWindowVM when one was created, before
        /// the base class is disposed.
        /// </summary>
        public override void Dispose()
        {
            SelectFilterVM?.Dispose();

            if (ItemVMs != null)
            {
                // A new delegate over the same instance method compares equal to the one added in
                // the constructor, so this removal detaches it.
                ItemVMs.PropertyChangedEx -= new PropertyChangedEventHandler(Entries_PropertyChangedEx);
            }
            ItemVMs?.Dispose();

            VerboseVM?.Dispose();

            foreach (var toolVM in ToolViewModels)
            {
                toolVM.Dispose();
            }
            ToolViewModels.Clear();

            base.Dispose();
        }
        #endregion

        /// <summary>
        /// Ten seconds expressed in ticks: at 100 nanoseconds per tick this is 100,000,000.
        /// </summary>
        protected long SCROLL_DELAY = TimeSpan.FromSeconds(10).Ticks;

        #region MessagePreview support
        protected virtual bool DisplayMessageWindow { get { return true; } }

        /// <summary>
        /// Only the SelectedItem property name is acted on; every other notification from ItemVMs
        /// is ignored.
        /// </summary>
        private void Entries_PropertyChangedEx(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedItem":
                    MessageWindowVM?.OnSelectedItemChanged();
                    break;
            }
        }

        /// <summary>
        /// Raises a notification only on a real change, so setting the same value twice notifies
        /// once.
        /// </summary>
        public bool IsMessagePreviewEnabled
        {
            get
            {
                return isMessagePreviewEnabled;
            }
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

        #region IMessageViewModel

        /// <summary>
        /// EnableCopy depends on the selection count, so it is announced again after the selection
        /// is emptied.
        /// </summary>
        public void ClearSelectedItems()
        {
            this.ItemVMs.ClearSelectedItems();

            this.NotifyPropertyChanged("EnableCopy");
        }

        public List<object> SelectedItems
        {
            get
            {
                return this.ItemVMs.SelectedItems;
            }
        }

        /// <summary>
        /// Returns the first entry of SelectedItems, in whatever order ItemVMs keeps them, or null
        /// when nothing is selected.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                var selectedVMS = this.ItemVMs.SelectedItems;
                if (selectedVMS.Count > 0)
                {
                    return selectedVMS[0];
                }
                return null;
            }
        }

        public DateTime ItemLastSelectedAt { get; private set; }

        /// <summary>
        /// Both timestamps use local time and are set after ItemVMs has taken the selection.
        /// EnableCopy is announced again because the selection count may have changed.
        /// </summary>
        public void SelectItem(Object sender)
        {
            this.ItemVMs.SelectItem(sender);
            this.ItemLastSelectedAt = DateTime.Now;
            this.LastFindDT = DateTime.Now;

            this.NotifyPropertyChanged("EnableCopy");
        }

        public string SelectedItemMessage
        {
            get
            {
                T selectedItem = this.ItemVMs.SelectedItem;
                if (selectedItem == null)
                    return null;

                return selectedItem.Message;
            }
        }

        public bool EnableCopy
        {
            get
            {
                return this.ItemVMs.SelectedItems.Count > 0;
            }
        }
        #endregion

        public override void Copy(object sender)
        {
            this.ItemVMs.Copy(sender);
        }

        #region HideDuplicates related properties and methods

        /// <summary>
        /// Goes through the property setter, so a hook runs only if defaultValue differs from the
        /// current value, which starts as false. Passing false on a fresh instance therefore runs
        /// neither HideDuplicates nor ShowDuplicates.
        /// </summary>
        public virtual void SetInitialHideDuplicatesValue(bool defaultValue)
        {
            IsHideDuplicatesEnabled = defaultValue;
        }

        protected bool isHideDuplicatesEnabled;

        /// <summary>
        /// On a real change the notification is raised first and then a derived-class hook runs:
        /// true hides duplicates with a descending sort direction, and false shows them again.
        /// </summary>
        public virtual bool IsHideDuplicatesEnabled
        {
            get
            {
                return this.isHideDuplicatesEnabled;
            }
            set
            {
                if (this.isHideDuplicatesEnabled != value)
                {
                    this.isHideDuplicatesEnabled = value;
                    this.NotifyPropertyChanged("IsHideDuplicatesEnabled");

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
        /// These are hooks for derived classes; the base versions do nothing.
        /// </summary>
        protected virtual void HideDuplicates(ListSortDirection sortDirection)
        {
        }

        protected virtual void ShowDuplicates()
        {
        }
        #endregion

        #region FindControl related properties and methods

        /// <summary>
        /// This is the search text read by the find methods; when it is null or empty, every find
        /// returns null after clearing the selection.
        /// </summary>
        protected string findText;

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

        protected bool matchCase;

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

        protected bool useRegEx;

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

        protected SelectPosition selectPosition;

        /// <summary>
        /// Locates the selected row by Id rather than by reference. The result is -1 when
        /// selectedItem is not an IDataRowViewModel, including null. Otherwise it is the index of
        /// the first row with the same Id, or items.Count when no row matches, because the counter
        /// keeps running to the end. Example: with Ids 5, 7 and 9, a selected Id of 7 gives 1 and a
        /// selected Id of 8 gives 3.
        /// </summary>
        private int GetSelectedIndex(object selectedItem, IList items)
        {
            int selectedIndex;
            var selectedVM = selectedItem as IDataRowViewModel;
            if (selectedVM != null)
            {
                selectedIndex = 0;
                foreach (IDataRowViewModel itemVM in items)
                {
                    if (selectedVM != null && itemVM.Id == selectedVM.Id)
                    {
                        break;
                    }
                    selectedIndex++;
                }
            }
            else
            {
                selectedIndex = -1;
            }

            return selectedIndex;
        }

        /// <summary>
        /// Searches forward from the row after the selected one to the end, then wraps to scan rows
        /// 0 through the selected index inclusive. Example with 5 rows and selectedIndex 2: rows 3
        /// and 4 are tried, then rows 0, 1 and 2. With selectedIndex -1 the first pass covers every
        /// row, and the wrap pass runs only when selectedIndex is above 0. The first match is
        /// selected and returned.
        /// </summary>
        public IBaseViewModel Find(object selectedItem, IList items)
        {
            // The selection is cleared before the empty-text check, so an empty search still
            // leaves nothing selected.
            this.ClearSelectedItems();

            if (string.IsNullOrEmpty(findText))
                return null;

            var selectedIndex = GetSelectedIndex(selectedItem, items);

            var i = 0;
            foreach (IDataRowViewModel itemVM in items)
            {
                if (i > selectedIndex)
                {
                    if (itemVM.IsMatch(findText, matchCase, useRegEx))
                    {
                        this.SelectItem(itemVM);
                        return itemVM;
                    }
                }

                i++;
            }

            // Wrap around
            if (selectedIndex > 0)
            {
                i = 0;

                foreach (IDataRowViewModel itemVM in items)
                {
                    if (i <= selectedIndex)
                    {
                        if (itemVM.IsMatch(findText, matchCase, useRegEx))
                        {
                            this.SelectItem(itemVM);
                            return itemVM;
                        }
                    }

                    i++;
                }
            }

            return null;
        }

        /// <summary>
        /// Works like Find but backwards. It tries rows selectedIndex-1 down to 0, then, unless the
        /// selected row is the last one, from the last row down to selectedIndex inclusive. Example
        /// with 5 rows and selectedIndex 2: rows 1 and 0 are tried, then rows 4, 3 and 2. With
        /// selectedIndex -1 the first loop is empty and the wrap pass scans every row from the end.
        /// </summary>
        public IBaseViewModel FindPrevious(object selectedItem, IList items)
        {
            this.ClearSelectedItems();

            if (string.IsNullOrEmpty(findText))
                return null;

            var selectedIndex = GetSelectedIndex(selectedItem, items);

            for (var i = selectedIndex - 1; i >= 0; i--)
            {
                IDataRowViewModel itemVM = (IDataRowViewModel)items[i];

                if (itemVM.IsMatch(findText, matchCase, useRegEx))
                {
                    this.SelectItem(itemVM);
                    return itemVM;
                }
            }

            // Wrap around
            if (selectedIndex < items.Count - 1)
            {
                for (var i = items.Count - 1; i >= 0; i--)
                {
                    if (i >= selectedIndex)
                    {
                        IDataRowViewModel itemVM = (IDataRowViewModel)items[i];

                        if (itemVM.IsMatch(findText.ToString(), matchCase, useRegEx))
                        {
                            this.SelectItem(itemVM);
                            return itemVM;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Selects every matching row and returns the first row, in list order, that is found
        /// selected right after its own match check. It returns null when the text is empty or no
        /// visited row is selected.
        /// </summary>
        public IBaseViewModel FindAll(IList items)
        {
            this.ClearSelectedItems();

            if (string.IsNullOrEmpty(findText))
                return null;

            IDataRowViewModel firstVM = null;

            foreach (IDataRowViewModel itemVM in items)
            {
                if (itemVM.IsMatch(findText, matchCase, useRegEx))
                {
                    this.SelectItem(itemVM);
                }

                if (itemVM.IsSelected && firstVM == null)
                {
                    firstVM = itemVM;
                }
            }

            return firstVM;
        }

        #endregion

        #region CrashFilter Support

        /// <summary>
        /// Dispatches on the table's LogTypes extended property. A missing table, a missing
        /// property or a log type with no case here does nothing. TextLog, CSV and W3C share the
        /// text-log path.
        /// </summary>
        public void FilterSelectedEntries()
        {
            if (DataTable == null)
            {
                return;
            }

            var propertyValue = DataTable.GetExtendedProperty("LogTypes");
            if (propertyValue == null)
            {
                return;
            }

            switch ((LogTypes)propertyValue)
            {
                case LogTypes.EventLog:
                    FilterEventLogEntries();
                    break;
                case LogTypes.Syslog:
                    FilterSyslogEntries();
                    break;
                case LogTypes.TextLog:
                case LogTypes.CSV:
                case LogTypes.W3C:
                    FilterTextLogEntries();
                    break;
                case LogTypes.SnmpTrap:
                    FilterSnmpTrapEntries();
                    break;
                case LogTypes.GraphAuditLog:
                    FilterGraphAuditLogEntries();
                    break;
            }
        }

        /// <summary>
        /// Wraps each selected row in an event-log entry, asks the filter command to build a filter
        /// from them and, on a non-null result, makes that filter the selected one and opens it.
        /// Assigning an id that is already selected would raise no change, so in that case the
        /// filter view model is told explicitly that the filter was updated. The other Filter
        /// methods follow the same steps with their own entry type.
        /// </summary>
        private void FilterEventLogEntries()
        {
            List<CBEventLogEntry> entries = new List<CBEventLogEntry>();

            foreach (DataRowViewModel entryVM in this.SelectedItems)
            {
                entries.Add(new CBEventLogEntry(entryVM));
            }

            var filterVM = Commands.FilterSelectedEntries.Invoke(entries);
            if (filterVM != null)
            {
                if (SelectFilterVM.SelectedId != filterVM.Id)
                {
                    SelectFilterVM.SelectedId = (uint)filterVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }

                MainViewModel.Instance.ViewDoc(filterVM);
            }
        }

        private void FilterSyslogEntries()
        {
            List<SyslogEntry> entries = new List<SyslogEntry>();

            foreach (DataRowViewModel entryVM in this.SelectedItems)
            {
                entries.Add(new SyslogEntry(entryVM));
            }

            var filterVM = Commands.FilterSelectedEntries.Invoke(entries);
            if (filterVM != null)
            {
                if (SelectFilterVM.SelectedId != filterVM.Id)
                {
                    SelectFilterVM.SelectedId = (uint)filterVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }

                MainViewModel.Instance.ViewDoc(filterVM);
            }
        }

        /// <summary>
        /// TextLog, CSV and W3C tables all reach this method, so all three produce text-log entries
        /// for the filter.
        /// </summary>
        private void FilterTextLogEntries()
        {
            List<TextLogEntry> entries = new List<TextLogEntry>();

            foreach (DataRowViewModel entryVM in this.SelectedItems)
            {
                entries.Add(new TextLogEntry(entryVM));
            }

            var filterVM = Commands.FilterSelectedEntries.Invoke(entries);
            if (filterVM != null)
            {
                if (SelectFilterVM.SelectedId != filterVM.Id)
                {
                    SelectFilterVM.SelectedId = (uint)filterVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }

                MainViewModel.Instance.ViewDoc(filterVM);
            }
        }

        private void FilterSnmpTrapEntries()
        {
            List<SnmpTrapEntry> entries = new List<SnmpTrapEntry>();

            foreach (DataRowViewModel entryVM in this.SelectedItems)
            {
                entries.Add(new SnmpTrapEntry(entryVM));
            }

            var filterVM = Commands.FilterSelectedEntries.Invoke(entries);
            if (filterVM != null)
            {
                if (SelectFilterVM.SelectedId != filterVM.Id)
                {
                    SelectFilterVM.SelectedId = (uint)filterVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }

                MainViewModel.Instance.ViewDoc(filterVM);
            }
        }

        private void FilterGraphAuditLogEntries()
        {
            List<GraphAuditLogEntry> entries = new List<GraphAuditLogEntry>();

            foreach (DataRowViewModel entryVM in this.SelectedItems)
            {
                entries.Add(new GraphAuditLogEntry(entryVM));
            }

            var filterVM = Commands.FilterSelectedEntries.Invoke(entries);
            if (filterVM != null)
            {
                if (SelectFilterVM.SelectedId != filterVM.Id)
                {
                    SelectFilterVM.SelectedId = (uint)filterVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }

                MainViewModel.Instance.ViewDoc(filterVM);
            }
        }
        #endregion

        #region GroupBy Event

        /// <summary>
        /// Maps the displayed group name to a column. When no column matches, the current
        /// GroupByColumn is kept.
        /// </summary>
        public override void OnGroupByChanged(string display)
        {
            var column = this.DataTable.GetColumn(display);
            if (column != null)
            {
                DataTable.GroupByColumn = column.ColumnName;
            }
        }
        #endregion

        #region Flag
        /// <summary>
        /// This is a lazy iterator: the ids are read from the selection when the result is
        /// enumerated, not when the method is called.
        /// </summary>
        public IEnumerable<int> GetSelectedIds()
        {
            foreach (DataRowViewModel itemVM in this.SelectedItems)
            {
                yield return itemVM.RecordId;
            }
        }

        /// <summary>
        /// Flags the selected rows one at a time: each record is sent to MainViewModel on its own
        /// and awaited before the next. The row's Flag and the table are updated only after that
        /// call completes. Rows whose DataProviderId extended property is missing or is not a uint
        /// are skipped. The Id property is unboxed to int, so an Id stored as another type throws
        /// InvalidCastException.
        /// </summary>
        protected async Task Flag(LogTypes logType, FlagTypes flagType)
        {
            foreach (T itemVM in this.SelectedItems)
            {
                var dataProviderId = itemVM.Row.GetExtendedProperty("DataProviderId");
                if (dataProviderId is uint)
                {
                    uint providerId = (uint)dataProviderId;
                    string host = ((string)itemVM.Row.GetExtendedProperty("Host"));
                    string logName = ((string)itemVM.Row.GetExtendedProperty("Log"));

                    int recordId = (int)itemVM.Row.GetExtendedProperty("Id");

                    var logInfo = new LogRepositoryLogModel(providerId, logType, host, logName);
                    await MainViewModel.Instance.Flag(logInfo, new List<int>() { recordId }, flagType);

                    itemVM.Flag = flagType;
                    this.DataTable.SetFlag(this.ItemVMs, itemVM);
                }
            }
        }
        #endregion
    }
}
