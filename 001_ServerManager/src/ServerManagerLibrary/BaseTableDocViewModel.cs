using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using XPlatformShared.Data;
using XPlatformShared.Protocols;
using System.Collections;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Provides a base class for view models that display large tables of data and support 
    /// copy/paste of multiple rows and features such filtering, hideduplicates and find.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="IDataRowViewModel"/>.</typeparam>
    /// <seealso cref="ServerManagerLibrary.GroupByDocumentViewModel" />
    /// <seealso cref="ServerManagerLibrary.ISelectedItemMessageViewModel" />
    /// <seealso cref="ServerManagerLibrary.IFindViewModel" />
    /// <seealso cref="ServerManagerLibrary.IGroupByViewModelEx" />
    /// <seealso cref="ServerManagerLibrary.IDataTable" />
    public abstract class BaseTableDocViewModel<T> : GroupByDocumentViewModel, 
        ISelectedItemMessageViewModel, 
        IFindViewModel,
        IGroupByViewModelEx,
        IDataTable
        where T : IDataRowViewModel
    {
        #region Member Variables
        /// <summary>
        /// Specifies wether the hide duplicates button is enabled.
        /// </summary>
        protected bool isHideDuplicatesEnabled;

        /// <summary>
        /// The find text
        /// </summary>
        protected string findText;

        /// <summary>
        /// The match case
        /// </summary>
        protected bool matchCase;

        /// <summary>
        /// The use reg ex
        /// </summary>
        protected bool useRegEx;

        /// <summary>
        /// The display popup
        /// </summary>
        private bool displayPopup;

        /// <summary>
        /// The select position
        /// </summary>
        protected SelectPosition selectPosition;

        /// <summary>
        /// The scroll delay in ticks.
        /// </summary>
        protected long SCROLL_DELAY = TimeSpan.FromSeconds(10).Ticks;
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the data table.
        /// </summary>
        /// <value>
        /// The data table.
        /// </value>
        public DataTableEx DataTable { get; set; }


        /// <summary>
        /// Gets or sets the select filter vm.
        /// </summary>
        /// <value>
        /// The select filter vm.
        /// </value>
        public SelectFilterViewModel SelectFilterVM { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is message preview overridden.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is message preview overridden; otherwise, <c>false</c>.
        /// </value>
        public bool IsMessagePreviewOverridden { get; set; }

        /// <summary>
        /// Gets or sets the last find dt.
        /// </summary>
        /// <value>
        /// The last find dt.
        /// </value>
        public DateTime LastFindDT { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [display identifier column].
        /// </summary>
        /// <value>
        /// <c>true</c> if [display identifier column]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayIdColumn { get; set; }

        /// <summary>
        /// Gets or sets the message window vm.
        /// </summary>
        /// <value>
        /// The message window vm.
        /// </value>
        public MessageWindowViewModel MessageWindowVM { get; set; }

        #region VerboseVM
        /// <summary>
        /// Gets the verbose vm.
        /// </summary>
        /// <value>
        /// The verbose vm.
        /// </value>
        public BaseVerboseViewModel VerboseVM { get; protected set; }

        /// <summary>
        /// Gets the verbose window vm.
        /// </summary>
        /// <value>
        /// The verbose window vm.
        /// </value>
        public VerboseWindowViewModel VerboseWindowVM { get; protected set; }
        #endregion
        #region ImageStyles
        /// <summary>
        /// Gets the image large style.
        /// </summary>
        /// <value>
        /// The image large style.
        /// </value>
        public virtual string ImageLargeStyle
        {
            get
            {
                return "LogDocumentStyle";
            }
        }
        #endregion


        /// <summary>
        /// Gets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is exploreable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is exploreable; otherwise, <c>false</c>.
        /// </value>
        public bool IsExploreable { get; set; }

        public Action<SelectPosition, bool> SetFocus { get; set; }
        #endregion
        #region CollectionViewModel
        /// <summary>
        /// Gets the item vms.
        /// </summary>
        /// <value>
        /// The item vms.
        /// </value>
        public MyObservableCollection<T> ItemVMs { get; private set; } = new MyObservableCollection<T>();


        /// <summary>
        /// Gets or sets a value indicating whether this instance is message preview supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is message preview supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsMessagePreviewSupported { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is message preview enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is message preview enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsMessagePreviewEnabled
        {
            get
            {
                return isMessagePreviewEnabled;
            }
            set
            {
                if(isMessagePreviewEnabled != value)
                {
                    isMessagePreviewEnabled = value;
                    OnPropertyChanged(nameof(IsMessagePreviewEnabled));
                }
            }
        }
        protected bool isMessagePreviewEnabled = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is hide duplicates supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is hide duplicates supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsHideDuplicatesSupported { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether [display time column].
        /// </summary>
        /// <value>
        /// <c>true</c> if [display time column]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayTimeColumn { get; set; } = true;
        #endregion
        #region IPopupViewModel
        /// <summary>
        /// Gets or sets a value indicating whether [display popup].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [display popup]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayPopup
        {
            get
            {
                return displayPopup;
            }
            set
            {
                if(displayPopup != value)
                {
                    displayPopup = value;
                    OnPropertyChanged(nameof(DisplayPopup));
                }
            }
        }
        #endregion
        #region IToolViewModel
        /// <summary>
        /// Gets the tool view models.
        /// </summary>
        /// <value>
        /// The tool view models.
        /// </value>
        public ObservableCollection<ToolItemViewModel> ToolViewModels { get; private set; } = new ObservableCollection<ToolItemViewModel>();
        #endregion
        #region ISelectedItemViewModel
        /// <summary>
        /// Gets the selected items.
        /// </summary>
        /// <value>
        /// The selected items.
        /// </value>
        public List<object> SelectedItems
        {
            get
            {
                return ItemVMs.SelectedItems;
            }
        }

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public object SelectedItem
        {
            get
            {
                List<object> items = ItemVMs.SelectedItems;
                return items.Count > 0 ? items[0] : null;
            }
        }

        /// <summary>
        /// Selects the item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void SelectItem(object sender)
        {
            ItemVMs.SelectItem(sender);
            ItemLastSelectedAt = DateTime.Now;
            LastFindDT = DateTime.Now;
            NotifyPropertyChanged("EnableCopy");
        }

        /// <summary>
        /// Gets the item last selected at.
        /// </summary>
        /// <value>
        /// The item last selected at.
        /// </value>
        public DateTime ItemLastSelectedAt { get; private set; }

        /// <summary>
        /// Gets the selected item message.
        /// </summary>
        /// <value>
        /// The selected item message.
        /// </value>
        public string SelectedItemMessage
        {
            get
            {
                T item = ItemVMs.SelectedItem;
                return item != null ? item.Message : null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [enable copy].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable copy]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableCopy
        {
            get { return ItemVMs.SelectedItems.Count > 0; }
        }
        /// <summary>
        /// Clears the selected items.
        /// </summary>
        public void ClearSelectedItems()
        {
            ItemVMs.ClearSelectedItems();
            NotifyPropertyChanged("EnableCopy");
        }

        /// <summary>
        /// Copies the selected items.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public override void Copy(object sender)
        {
            ItemVMs.Copy(sender);
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseTableDocViewModel{T}"/> class.
        /// </summary>
        protected BaseTableDocViewModel()
        {
            // This virtual property is read from the base constructor, so an override runs before
            // the derived constructor has set its own fields.
            if (DisplayMessageWindow)
            {
                MessageWindowVM = new MessageWindowViewModel(this);
                ToolViewModels.Add(MessageWindowVM);
                // The handler is removed in Dispose, and it is attached only when the message
                // window exists.
                ItemVMs.PropertyChangedEx += Entries_PropertyChangedEx;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
            SelectFilterVM?.Dispose();

            // The handler is removed before ItemVMs is disposed.
            if (ItemVMs != null)
            {
                ItemVMs.PropertyChangedEx -= Entries_PropertyChangedEx;
            }

            ItemVMs?.Dispose();
            VerboseVM?.Dispose();

            // The tools are disposed here and then cleared, so the loop must not be repeated after
            // the collection has been emptied.
            foreach(ToolItemViewModel tool in ToolViewModels)
            {
                tool.Dispose();
            }

            ToolViewModels.Clear();

            base.Dispose();
        }

        /// <summary>
        /// Entries the property changed ex.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        void Entries_PropertyChangedEx(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                // The message window follows whichever row is currently selected.
                case nameof(ItemVMs.SelectedItem):
                    MessageWindowVM?.OnSelectedItemChanged();
                    break;
            }
        }
        #endregion
        #region Abstract/Virtual Methods
        /// <summary>
        /// Gets a value indicating whether [display message window].
        /// </summary>
        /// <value>
        /// <c>true</c> if [display message window]; otherwise, <c>false</c>.
        /// </value>
        protected virtual bool DisplayMessageWindow { get { return true; } }

        /// <summary>
        /// Sets the initial hide duplicates value.
        /// </summary>
        /// <param name="defaultValue">if set to <c>true</c> [default value].</param>
        public virtual void SetInitialHideDuplicatesValue(bool defaultValue)
        {
            // This goes through the setter, so it hides or shows duplicates at once when the value
            // changes.
            IsHideDuplicatesEnabled = defaultValue;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [hide duplicates enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [hide duplicates enabled]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsHideDuplicatesEnabled
        {
            get
            {
                return isHideDuplicatesEnabled;
            }
            set
            {
                if(isHideDuplicatesEnabled != value)
                {
                    isHideDuplicatesEnabled = value;
                    NotifyPropertyChanged(nameof(IsHideDuplicatesEnabled));

                    // Hiding always uses descending order here; the overriding method decides
                    // which copy of a duplicate is kept.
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
        /// Hides the duplicates.
        /// </summary>
        /// <param name="sortDirection">The sort direction.</param>
        protected virtual void HideDuplicates(ListSortDirection sortDirection)
        {
        }

        /// <summary>
        /// Shows the duplicates.
        /// </summary>
        protected virtual void ShowDuplicates()
        {
        }
        #endregion
        #region IFindViewModel
        /// <summary>
        /// Gets or sets the find text.
        /// </summary>
        /// <value>
        /// The find text.
        /// </value>
        public string FindText
        {
            get
            {
                return findText;
            }
            set
            {
                if(findText != value)
                {
                    findText = value;
                    OnPropertyChanged(nameof(FindText));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [match case].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [match case]; otherwise, <c>false</c>.
        /// </value>
        public bool MatchCase
        {
            get
            {
                return matchCase;
            }
            set
            {
                if(matchCase != value)
                {
                    matchCase = value;
                    OnPropertyChanged(nameof(MatchCase));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use reg ex].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use reg ex]; otherwise, <c>false</c>.
        /// </value>
        public bool UseRegEx
        {
            get
            {
                return useRegEx;
            }
            set
            {
                if(useRegEx != value)
                {
                    useRegEx = value;
                    OnPropertyChanged(nameof(UseRegEx));
                }
            }
        }

        /// <summary>
        /// Gets the index of the selected.
        /// </summary>
        /// <param name="selectedItem">The selected item.</param>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        int GetSelectedIndex(object selectedItem, IList items)
        {
            // The index is the position of the first item whose Id matches. If nothing matches, it
            // equals items.Count. It is -1 when the selection is not a row.
            IDataRowViewModel row = selectedItem as IDataRowViewModel;
            int selectedId;

            // Calculate the index of the currently selected item...
            if (row != null)
            {
                selectedId = 0;
                foreach (IDataRowViewModel current in items)
                {
                    if (row != null && current.Id == row.Id)
                        break;
                    else
                        selectedId++;
                }
            }
            else
            {
                selectedId = -1;
            }

            return selectedId;
        }
        /// <summary>
        /// Finds the specified selected item.
        /// </summary>
        /// <param name="selectedItem">The selected item.</param>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        public IBaseViewModel Find(object selectedItem, IList items)
        {
            // Every search clears the current selection first, even when the find text is empty
            // and the method returns null.
            ClearSelectedItems();
            if (String.IsNullOrEmpty(findText))
                return null;

            // With no selection, selectedId is -1, so the first pass checks every item from index
            // 0.
            int selectedId = GetSelectedIndex(selectedItem, items);

            // Start looking for a match beginning with the selected item...
            int i = 0;
            foreach (IDataRowViewModel current in items)
            {
                // The first pass looks for a match after the selected item.
                if (i > selectedId && current.IsMatch(findText, matchCase, useRegEx))
                {
                    SelectItem(current);
                    return current;
                }
                i++;
            }

            // Otherwise start at the beginning...
            if (selectedId > 0)
            {
                // The second pass wraps around and checks from the start up to and including the
                // selected item. It is skipped when selectedId is 0 or -1. For example, with the
                // selection at index 5, indexes 6 and onward are searched first, then 0 to 5.
                i = 0;
                foreach (IDataRowViewModel current in items)
                {
                    if (i <= selectedId && current.IsMatch(findText, matchCase, useRegEx))
                    {
                        SelectItem(current);
                        return current;
                    }
                    i++;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the previous.
        /// </summary>
        /// <param name="selectedItem">The selected item.</param>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        public IBaseViewModel FindPrevious(object selectedItem, IList items)
        {
            ClearSelectedItems();
            if (String.IsNullOrEmpty(findText))
                return null;

            // When there is no selection (-1), the first loop does not run. The wrap pass then
            // searches from the end down to index 0.
            int selectedId = GetSelectedIndex(selectedItem, items);

            // Start looking for a match before the selected item...
            for (int i = selectedId - 1; i >= 0; i--)
            {
                IDataRowViewModel current = (IDataRowViewModel)items[i];
                if (current.IsMatch(findText, matchCase, useRegEx))
                {
                    SelectItem(current);
                    return current;
                }
            }

            // Otherwise end at the selected item...
            if (selectedId < items.Count - 1)
            {
                // The wrap pass goes down from the last item to the selected one, inclusive. It is
                // skipped when the selection is the last item. For example, with 10 items and the
                // selection at 3, indexes 2 to 0 are searched first, then 9 to 3.
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (i >= selectedId)
                    {
                        IDataRowViewModel current = (IDataRowViewModel)items[i];
                        if (current.IsMatch(findText, matchCase, useRegEx))
                        {
                            SelectItem(current);
                            return current;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds all.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        public IBaseViewModel FindAll(IList items)
        {
            ClearSelectedItems();
            if (String.IsNullOrEmpty(findText))
                return null;

            // Look through every item...
            IBaseViewModel firsMatch = null;
            foreach (IDataRowViewModel current in items)
            {
                if (current.IsMatch(findText, matchCase, useRegEx))
                {
                    // SelectItem adds the match to the current selection, so every match ends up
                    // selected.
                    SelectItem(current);
                }

                // The first selected item in list order is returned, and that is the first match,
                // because the selection was cleared at the start.
                if (current.IsSelected && firsMatch == null)
                {
                    firsMatch = current;
                }
            }

            return firsMatch;
        }
        #endregion
        #region Member Commands
        /// <summary>
        /// Called when [filter selected entries command].
        /// </summary>
        public void FilterSelectedEntries()
        {
            if (DataTable == null)
                return;

            // The log type comes from the "LogTypes" extended property of the table. A table
            // without this property, or with a type not listed below, does nothing.
            object logType = DataTable.GetExtendedProperty("LogTypes");
            if (logType == null)
                return;

            switch ((LogTypes)logType)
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
        /// Filters the event log entries.
        /// </summary>
        void FilterEventLogEntries()
        {
            List<CBEventLogEntry> selectedModels = new List<CBEventLogEntry>();

            foreach (DataRowViewModel current in SelectedItems)
            {
                selectedModels.Add(new CBEventLogEntry(current));
            }

            // A filter is built from the selected rows. If the returned filter is already the
            // selected one, setting SelectedId would not change it, so an update notification is
            // sent instead to make it reapply.
            FilterViewModel destVM = Commands.FilterSelectedEntries.Invoke(selectedModels);
            if (destVM != null)
            {
                if (SelectFilterVM.SelectedId != destVM.Id)
                {
                    SelectFilterVM.SelectedId = destVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }
                MainViewModel.Instance.ViewDoc(destVM);
            }
        }

        /// <summary>
        /// Filters the syslog entries.
        /// </summary>
        void FilterSyslogEntries()
        {
            List<SyslogEntry> selectedModels = new List<SyslogEntry>();

            foreach (DataRowViewModel current in SelectedItems)
            {
                selectedModels.Add(new SyslogEntry(current));
            }

            FilterViewModel destVM = Commands.FilterSelectedEntries.Invoke(selectedModels);
            if (destVM != null)
            {
                if (SelectFilterVM.SelectedId != destVM.Id)
                {
                    SelectFilterVM.SelectedId = destVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }
                MainViewModel.Instance.ViewDoc(destVM);
            }
        }

        /// <summary>
        /// Filters the text log entries.
        /// </summary>
        void FilterTextLogEntries()
        {
            List<TextLogEntry> selectedModels = new List<TextLogEntry>();

            foreach (DataRowViewModel current in SelectedItems)
            {
                selectedModels.Add(new TextLogEntry(current));
            }

            FilterViewModel destVM = Commands.FilterSelectedEntries.Invoke(selectedModels);
            if (destVM != null)
            {
                if (SelectFilterVM.SelectedId != destVM.Id)
                {
                    SelectFilterVM.SelectedId = destVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }
                MainViewModel.Instance.ViewDoc(destVM);
            }
        }

        /// <summary>
        /// Filters the snmp trap entries.
        /// </summary>
        void FilterSnmpTrapEntries()
        {
            List<SnmpTrapEntry> selectedModels = new List<SnmpTrapEntry>();

            foreach (DataRowViewModel current in SelectedItems)
            {
                selectedModels.Add(new SnmpTrapEntry(current));
            }

            FilterViewModel destVM = Commands.FilterSelectedEntries.Invoke(selectedModels);
            if (destVM != null)
            {
                if (SelectFilterVM.SelectedId != destVM.Id)
                {
                    SelectFilterVM.SelectedId = destVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }
                MainViewModel.Instance.ViewDoc(destVM);
            }
        }


        /// <summary>
        /// Filters the graph audit log entries.
        /// </summary>
        void FilterGraphAuditLogEntries()
        {
            List<GraphAuditLogEntry> selectedModels = new List<GraphAuditLogEntry>();

            foreach (DataRowViewModel current in SelectedItems)
            {
                selectedModels.Add(new GraphAuditLogEntry(current));
            }

            FilterViewModel destVM = Commands.FilterSelectedEntries.Invoke(selectedModels);
            if (destVM != null)
            {
                if (SelectFilterVM.SelectedId != destVM.Id)
                {
                    SelectFilterVM.SelectedId = destVM.Id;
                }
                else
                {
                    SelectFilterVM.NotifiyFilterUpdated();
                }
                MainViewModel.Instance.ViewDoc(destVM);
            }
        }

        /// <summary>
        /// Called when [group by changed].
        /// </summary>
        /// <param name="display">The display.</param>
        public override void OnGroupByChanged(string display)
        {
            DataColumnEx column = DataTable.GetColumn(display);

            // An unknown display name leaves the current grouping unchanged.
            if (column != null)
                DataTable.GroupByColumn = column.ColumnName;
        }

        /// <summary>
        /// Gets the selected ids.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<int> GetSelectedIds()
        {
            // This runs lazily, so the selection is read when the result is enumerated, not when
            // the method is called.
            foreach (DataRowViewModel current in SelectedItems)
            {
                yield return current.RecordId;
            }
        }

        /// <summary>
        /// Flags the selected items.
        /// </summary>
        /// <param name="logType">The log type.</param>
        /// <param name="flagType">The flag type.</param>
        protected async Task Flag(LogTypes logType, FlagTypes flagType)
        {
            foreach (T itemVM in SelectedItems)
            {
                object providerId = itemVM.Row.GetExtendedProperty("DataProviderId");

                // Rows that have no uint "DataProviderId" are skipped and left unflagged.
                if (providerId is uint)
                {
                    uint dataProviderId = (UInt32)providerId;
                    String host = (String)itemVM.Row.GetExtendedProperty("Host");
                    String log = (String)itemVM.Row.GetExtendedProperty("Log");
                    int id = (int)itemVM.Row.GetExtendedProperty("Id");

                    LogRepositoryLogModel logModel = new LogRepositoryLogModel(dataProviderId, logType, host, log);
                    // The flag is sent for one row at a time. The row's local Flag is set only
                    // after that call finishes, so a failed call leaves the row unflagged.
                    await MainViewModel.Instance.Flag(logModel, new int[] { id }, flagType);

                    itemVM.Flag = flagType;
                    DataTable.SetFlag(ItemVMs, itemVM);
                }
            }
        }
        #endregion
    }
}
