/*
 * Wraps one table row for display. The constructor walks the column models once and fills two
 * parallel lists: Values with the raw cells and DisplayValues with their formatted form. It also
 * records where the level and flag columns sit. Most getters find a column by its key in
 * ColumnModels and read the cell at the same position, so both lists have to stay aligned with
 * ColumnModels. Copy, filter and flag commands from the context menu go to the parent collection
 * view model when it implements the matching interface. Template and report commands go to
 * MainViewModel.Instance.
 */
namespace ServerManagerLibrary
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using XPlatformShared;
    using XPlatformShared.Data;

    public class DataRowViewModel : BaseLevelRowViewMModel, ILogDataRowViewModel
    {
        #region privates
        /// <summary>
        /// Longest preview in characters. A longer first line of the message is cut to this length
        /// and gets " ..." appended.
        /// </summary>
        private const int MAX_PREVIEW_LENGTH = 2048;
        /// <summary>
        /// Position of the LEVEL_IMAGE column in ColumnModels, or -1 when the table has none. With
        /// -1, Level falls back to Information.
        /// </summary>
        private int LevelIndex = -1;
        /// <summary>
        /// Position of the FLAG column, or -1. With -1, the Flag getter returns None, the setter
        /// does nothing and the menu shows no flag items.
        /// </summary>
        private int FlagIndex = -1;

        protected ICollectionViewModel ParentVM { get; private set; }
        public List<DataColumnEx> ColumnModels { get; private set; }
        #endregion

        /// <summary>
        /// Other rows grouped with this one. DuplicateCount reports its size, or 0 while it is
        /// null.
        /// </summary>
        public List<ILogDataRowViewModel> Duplicates { get; set; }

        public DataRowEx Row { get; private set; }

        /// <summary>
        /// Read from the wrapped row on each call, unlike Id, which is the number passed to the
        /// constructor.
        /// </summary>
        public int RecordId { get { return Row.Id; } }

        /// <summary>
        /// Set only when a GRAPH column holds an int. Otherwise it stays null, which GaugeValue
        /// reports as 0.
        /// </summary>
        public BaseColumnChartItemViewModel GaugeVM { get; set; }

        public List<object> DisplayValues { get; private set; } = new List<object>();
        public List<object> Values { get; private set; } = new List<object>();

        public DataRowViewModel(ICollectionViewModel parentVM, uint id, List<DataColumnEx> columnModels, DataRowEx row)
        {
            ParentVM = parentVM;
            Id = id;
            ColumnModels = columnModels;
            Row = row;
            // Every iteration appends exactly one entry to Values and one to DisplayValues, so
            // entry i in both lists matches column i. The row must therefore hold a cell for each
            // column.
            for (int i = 0; i < columnModels.Count; i++)
            {
                var col = columnModels[i];
                // The indexes are found by key, not by data type. A LEVEL typed column under
                // another key sets ImageStyle but leaves LevelIndex at -1.
                if (col.Key == "LEVEL_IMAGE")
                {
                    LevelIndex = i;
                }
                else if (col.Key == "FLAG")
                {
                    FlagIndex = i;
                }
                // For most types Values keeps the raw cell and DisplayValues the formatted text,
                // null when the cell is not the expected type. LEVEL and FLAG keep the raw cell in
                // Values even when it is not the expected type, so Values stays in step with the
                // columns.
                switch (col.DataType)
                {
                    case DataTableDataTypes.LEVEL:
                        {
                            var obj = row[i];
                            this.Values.Add(obj);
                            // A cell that is not a Level leaves ImageStyle unset by this
                            // constructor.
                            if (obj is XPlatformShared.Level level)
                                this.ImageStyle = level.ImageStyle();
                            this.DisplayValues.Add(null);
                            break;
                        }
                    case DataTableDataTypes.FLAG:
                        {
                            var obj = row[i];
                            this.Values.Add(obj);
                            // Gives the initial flag image from the cell. Later changes come
                            // through the Flag setter.
                            if (obj is FlagTypes flag)
                                this.FlagImageStyle = flag.ImageStyle();
                            this.DisplayValues.Add(null);
                            break;
                        }
                    case DataTableDataTypes.DATE_TIME:
                        var obj1 = row[i];
                        // A DateTime cell is stored as display text, so code needing the date
                        // itself reads Values instead.
                        if (obj1 is DateTime dt)
                        {
                            this.DisplayValues.Add(dt.ToDisplayString());
                        }
                        else
                        {
                            this.DisplayValues.Add(null);
                        }
                        this.Values.Add(row[i]);
                        break;
                    case DataTableDataTypes.INT32:
                        {
                            var obj = row[i];
                            if (obj is int val)
                            {
                                this.DisplayValues.Add(val.ToIntegerString());
                            }
                            else
                            {
                                this.DisplayValues.Add(null);
                            }
                            this.Values.Add(row[i]);
                        }
                        break;
                    case DataTableDataTypes.UINT32:
                        {
                            var obj = row[i];
                            if (obj is uint val)
                            {
                                this.DisplayValues.Add(val.ToIntegerString());
                            }
                            else
                            {
                                this.DisplayValues.Add(null);
                            }
                            this.Values.Add(row[i]);
                        }
                        break;
                    case DataTableDataTypes.INT64:
                        {
                            var obj = row[i];
                            if (obj is long val)
                            {
                                this.DisplayValues.Add(val.ToIntegerString());
                            }
                            else
                            {
                                this.DisplayValues.Add(null);
                            }
                            this.Values.Add(row[i]);
                        }
                        break;
                    case DataTableDataTypes.UINT64:
                        {
                            var obj = row[i];
                            if (obj is ulong val)
                            {
                                this.DisplayValues.Add(val.ToIntegerString());
                            }
                            else
                            {
                                this.DisplayValues.Add(null);
                            }
                            this.Values.Add(row[i]);
                        }
                        break;
                    case DataTableDataTypes.FILE_SIZE_INT64:
                        {
                            var obj = row[i];
                            // Only a boxed ulong is formatted as a file size here. Any other cell
                            // type gets null display text.
                            if (obj is ulong val)
                            {
                                this.DisplayValues.Add(val.ToFileSystemString());
                            }
                            else
                            {
                                this.DisplayValues.Add(null);
                            }
                            this.Values.Add(row[i]);
                        }
                        break;
                    case DataTableDataTypes.CUMULATED_COUNTER:
                        {
                            var obj = row[i];
                            if (obj is int val)
                            {
                                // The int itself is kept as the display value, not as text, so
                                // readers of DisplayValues get a number for this column.
                                this.DisplayValues.Add(val);
                            }
                            else
                            {
                                this.DisplayValues.Add(null);
                            }
                            this.Values.Add(row[i]);
                        }
                        break;
                    case DataTableDataTypes.TIME_SPAN:
                        {
                            var obj = row[i];
                            if (obj is TimeSpan val)
                            {
                                this.DisplayValues.Add(val.ToDetailString(true));
                            }
                            else
                            {
                                this.DisplayValues.Add(null);
                            }
                            this.Values.Add(row[i]);
                        }
                        break;
                    case DataTableDataTypes.GRAPH:
                        {
                            var obj = row[i];
                            // An int percentage becomes text, for example 75 gives "75%", and also
                            // builds the gauge. The text keeps values above 100, while the gauge
                            // is capped.
                            if (obj is int val)
                            {
                                this.DisplayValues.Add(string.Format("{0}%", val));
                                this.SetGaugeViewModel(val);
                            }
                            else
                            {
                                DisplayValues.Add(null);
                            }
                            this.Values.Add(row[i]);
                        }
                        break;
                    default:
                        // Other types show the raw cell unchanged. String getters such as Message
                        // and Host cast this entry back to string.
                        this.DisplayValues.Add(row[i]);
                        this.Values.Add(row[i]);
                        break;
                }
            }
        }

        private void SetGaugeViewModel(int value)
        {
            // Caps the value at a fixed maximum of 100: 150 becomes 100 and 40 stays 40. Values
            // below zero are not raised.
            GaugeVM = new BaseColumnChartItemViewModel() { Value = Math.Min(value, 100), Max = 100 };
        }

        public long GaugeValue
        {
            get
            {
                if (GaugeVM == null)
                {
                    return 0;
                }
                return GaugeVM.Value;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // Joins the display values with ", ". A null entry adds nothing, so ["a", null, "b"]
            // gives "a, , b".
            for (int i = 0; i < this.DisplayValues.Count; i++)
            {
                var obj = this.DisplayValues[i];
                if (i == 0)
                {
                    sb.Append(obj);
                }
                else
                {
                    sb.Append(string.Format(", {0}", obj));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gives the first line of the MESSAGE column's display text, limited to MAX_PREVIEW_LENGTH
        /// characters. For example, "Disk full\r\nretry" becomes "Disk full", and a 3000-character
        /// line becomes its first 2048 characters plus " ...". Returns null when there is no
        /// MESSAGE column or its cell is not a string.
        /// </summary>
        public string PreviewMessage
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "MESSAGE")
                    {
                        var obj = this.DisplayValues[i];
                        if (obj is string val)
                        {
                            var index = val.IndexOf("\r\n");
                            // A break at index 0 is ignored. For example, "\nabc\ndef" stays whole
                            // because each search finds the leading break again.
                            if (index > 0)
                            {
                                val = val.Substring(0, index);
                            }
                            // Each search runs on the already shortened text, so the earliest
                            // break of any kind wins: "a\nb\r\nc" is cut to "a\nb" and then to
                            // "a".
                            index = val.IndexOf("\n");
                            if (index > 0)
                            {
                                val = val.Substring(0, index);
                            }
                            index = val.IndexOf("\r");
                            if (index > 0)
                            {
                                val = val.Substring(0, index);
                            }
                            if (val.Length > MAX_PREVIEW_LENGTH)
                            {
                                return val.Substring(0, MAX_PREVIEW_LENGTH) + " ...";
                            }
                            return val;
                        }
                        return null;
                    }
                    i++;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the first DateTime among the raw cells in column order, whatever the column key,
        /// or null when there is none.
        /// </summary>
        public DateTime? DateTime
        {
            get
            {
                foreach (var obj in this.Values)
                {
                    if (obj is DateTime val)
                    {
                        return val;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Like the other key getters below, walks ColumnModels counting positions and reads
        /// DisplayValues at the first column with the key. It returns null both when the column is
        /// missing and when that entry is not a string.
        /// </summary>
        public string Message
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "MESSAGE")
                    {
                        return this.DisplayValues[i] as string;
                    }
                    i++;
                }
                return null;
            }
        }

        public TextLogEntry TextLogEntry
        {
            get
            {
                // Falls back to the current local time when no cell holds a DateTime, so the entry
                // always has a timestamp.
                var dt = DateTime ?? System.DateTime.Now;
                // Serializes the whole raw Values list as a JSON array, including the duplicate
                // count when InsertDuplicateCount has put one at the front.
                var txt = JsonConvert.SerializeObject(Values);
                if (string.IsNullOrEmpty(txt))
                {
                    return null;
                }
                return new TextLogEntry(dt, txt);
            }
        }

        /// <summary>
        /// DATE_TIME cells are stored in DisplayValues as strings, so the raw cell in Values is
        /// read instead; null when the TIME cell does not hold a DateTime.
        /// </summary>
        public DateTime? Time
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "TIME")
                    {
                        return Values[i] as DateTime?;
                    }
                    i++;
                }
                return null;
            }
        }

        public string Host
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "HOST")
                    {
                        return this.DisplayValues[i] as string;
                    }
                    i++;
                }
                return null;
            }
        }

        /// <summary>
        /// Looks up the host through the table's HostId extended property, using it only when it is
        /// a boxed uint. Returns null when the property is missing, of another type, or not found
        /// in HostVMs.
        /// </summary>
        public HostModel HostModel
        {
            get
            {
                var obj = Row.DataTable.GetExtendedProperty("HostId");
                if (obj is uint id)
                {
                    var vm = MainViewModel.Instance.HostVMs.GetObjectModel(id);
                    if (vm != null)
                    {
                        return vm;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Besides display, this text decides whether the row gets the security event log menu
        /// items.
        /// </summary>
        public string Log
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "LOG")
                    {
                        return this.DisplayValues[i] as string;
                    }
                    i++;
                }
                return null;
            }
        }

        public string Source
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "SOURCE")
                    {
                        return this.DisplayValues[i] as string;
                    }
                    i++;
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the raw LEVEL_IMAGE cell. Returns Information when the column is missing or the
        /// cell is not a Level.
        /// </summary>
        public override Level Level
        {
            get
            {
                if (LevelIndex != -1)
                {
                    var obj = this.Values[LevelIndex];
                    if (obj is Level level)
                    {
                        return level;
                    }
                }
                return Level.Information;
            }
        }

        public FlagTypes Flag
        {
            get
            {
                if (FlagIndex != -1)
                {
                    return (FlagTypes)this.Values[FlagIndex];
                }
                return FlagTypes.None;
            }
            // Writes the new flag into Values, so the next menu build offers the actions for that
            // state, and then picks the image style. A value outside the three handled cases
            // leaves FlagImageStyle as it was.
            set
            {
                if (FlagIndex != -1)
                {
                    this.Values[FlagIndex] = value;
                    switch (value)
                    {
                        case FlagTypes.Checkered:
                            this.FlagImageStyle = "FlagStyle";
                            break;
                        case FlagTypes.CheckeredComplete:
                            this.FlagImageStyle = "FlagCompleteStyle";
                            break;
                        case FlagTypes.None:
                            this.FlagImageStyle = null;
                            break;
                    }
                    // FlagImageStyle is a plain auto-property, so its change notice is raised here
                    // for bindings to pick up.
                    NotifyPropertyChanged("FlagImageStyle");
                }
            }
        }

        public string FlagImageStyle { get; set; }

        /// <summary>
        /// Returns 0 when the table has no EVENT_ID column.
        /// </summary>
        public int EventId
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "EVENT_ID")
                    {
                        return (int)this.DisplayValues[i];
                    }
                    i++;
                }
                return 0;
            }
        }

        public string Priority
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "PRIORITY")
                    {
                        return this.DisplayValues[i] as string;
                    }
                    i++;
                }
                return null;
            }
        }

        public string Facility
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "FACILITY")
                    {
                        return this.DisplayValues[i] as string;
                    }
                    i++;
                }
                return null;
            }
        }

        public string Oid
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "SNMP_OID")
                    {
                        return this.DisplayValues[i] as string;
                    }
                    i++;
                }
                return null;
            }
        }

        public string TrapOid
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "SNMP_TRAP_OID")
                    {
                        return this.DisplayValues[i] as string;
                    }
                    i++;
                }
                return null;
            }
        }

        public string CorrelationId
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "CORRELATION_ID")
                    {
                        return this.DisplayValues[i] as string;
                    }
                    i++;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns null when the column is missing or its display entry is not a bool.
        /// </summary>
        public bool? IsRunning
        {
            get
            {
                int i = 0;
                foreach (var col in this.ColumnModels)
                {
                    if (col.Key == "RUNNING")
                    {
                        return this.DisplayValues[i] as bool?;
                    }
                    i++;
                }
                return null;
            }
        }

        /// <summary>
        /// Puts the duplicate count in front of both lists, as text in DisplayValues and as an int
        /// in Values; 3 duplicates give "3" and 3. ClearDuplicateCount drops position 0 of both
        /// lists whatever sits there, so the two calls must be paired.
        /// </summary>
        public void InsertDuplicateCount()
        {
            DisplayValues.Insert(0, DuplicateCount.ToIntegerString());
            Values.Insert(0, DuplicateCount);
        }

        public void ClearDuplicateCount()
        {
            DisplayValues.RemoveAt(0);
            Values.RemoveAt(0);
        }

        public int DuplicateCount
        {
            get
            {
                return Duplicates?.Count ?? 0;
            }
        }

        private DataColumnEx GetColumn(string key)
        {
            foreach (var col in this.ColumnModels)
            {
                if (key == col.Key)
                {
                    return col;
                }
            }
            return null;
        }

        public override ObservableCollection<MenuItemModel> MenuItemVMs
        {
            // Built anew on each read. A copy-only parent gets a single Copy item. Otherwise the
            // list holds Filter, the flag actions, a null entry, log-specific template and report
            // items followed by another null entry, and Copy last.
            get
            {
                if (ParentVM is ICopyOnlyMenuItem)
                {
                    return new ObservableCollection<MenuItemModel>()
                    {
                        new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT)
                    };
                }
                var items = new ObservableCollection<MenuItemModel>();
                items.Add(new MenuItemModel(Resources.FILTER_SELECTED_ENTRIES_TITLE, "VectorFilterMenuItemStyle", new Command(Filter)));
                if (FlagIndex > -1)
                {
                    var val = Values[FlagIndex];
                    if (val is FlagTypes flag)
                    {
                        // The flag actions follow the current state. None offers Flag. Checkered
                        // offers Complete and Clear. CheckeredComplete offers Flag again and
                        // Clear.
                        switch (flag)
                        {
                            case FlagTypes.None:
                                items.Add(new MenuItemModel(Resources.MENU_ITEM_FLAG, "FlagMenuStyle", new AsyncCommand(FlagCheckered)));
                                break;
                            case FlagTypes.Checkered:
                                items.Add(new MenuItemModel(Resources.MENU_ITEM_FLAG_COMPLETE, "FlagCompleteMenuStyle", new AsyncCommand(FlagComplete)));
                                items.Add(new MenuItemModel(Resources.MENU_ITEM_FLAG_CLEAR, "FlagClearMenuStyle", new AsyncCommand(FlagClear)));
                                break;
                            case FlagTypes.CheckeredComplete:
                                items.Add(new MenuItemModel(Resources.MENU_ITEM_FLAG, "FlagMenuStyle", new AsyncCommand(FlagCheckered)));
                                items.Add(new MenuItemModel(Resources.MENU_ITEM_FLAG_CLEAR, "FlagClearMenuStyle", new AsyncCommand(FlagClear)));
                                break;
                        }
                    }
                }
                items.Add(null);
                // The security check runs first, so a row matching both checks gets only the
                // security items.
                if (IsSecurityEventLog())
                {
                    items.Add(new MenuItemModel(Resources.MENU_ITEM_NEW_SECURITY_EVENT_LOG_MONITOR_TEMPLATE, "TemplateTreeNodeStyle", new Command(NewSecurityEventLogTemplate)));
                    items.Add(new MenuItemModel(Resources.MENU_ITEM_NEW_SECURITY_EVENT_LOG_REPORT, "ReportTreeNodeStyle", new Command(NewSecurityEventLogReport)));
                    items.Add(null);
                }
                else if (IsGraphAudityLog())
                {
                    items.Add(new MenuItemModel(Resources.MENU_ITEM_NEW_GRAPH_AUDIT_LOG_MONITOR_TEMPLATE, "TemplateTreeNodeStyle", new AsyncCommand(NewGraphAuditLogTemplate)));
                    items.Add(new MenuItemModel(Resources.MENU_ITEM_NEW_GRAPH_AUDIT_LOG_REPORT, "ReportTreeNodeStyle", new Command(NewGraphAuditLogReport)));
                    items.Add(null);
                }
                items.Add(new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(Copy), Resources.MENU_ITEM_COPY_SHORTCUT));
                return items;
            }
        }

        private bool IsSecurityEventLog()
        {
            // Compares the LOG column text with the localized security event log name.
            return Log == I18NResources.EVENT_LOG_SECURITY;
        }

        private bool IsGraphAudityLog()
        {
            // The table's LogTypes property must be a boxed byte equal to LogTypes.Graph. A value
            // stored as any other type gives false.
            if (Row.DataTable.GetExtendedProperty("LogTypes") is byte target)
            {
                if (((byte)LogTypes.Graph) == target)
                {
                    return true;
                }
            }
            return false;
        }

        public override void Copy(object sender)
        {
            // The parent performs the copy and receives this row as the argument.
            ParentVM.Copy(this);
        }

        private void Filter(object sender)
        {
            // Does nothing when the parent does not implement IFilterSelectedDataRow.
            if (ParentVM is IFilterSelectedDataRow vm)
            {
                vm.FilterSelectedEntries();
            }
        }

        private void NewSecurityEventLogTemplate(object sender)
        {
            // Passes this row's MESSAGE text to the main view model. The report command below does
            // the same.
            MainViewModel.Instance.NewSecurityEventLogMonitorTemplate(Message);
        }

        private void NewSecurityEventLogReport(object sender)
        {
            MainViewModel.Instance.NewSecurityEventLogMonitorReport(Message);
        }

        private Task NewGraphAuditLogTemplate()
        {
            // Returns the task so the AsyncCommand can await it. The host comes from the table's
            // HostId, and the log name and message come from this row.
            return MainViewModel.Instance.NewGraphAuditLogMonitorTemplate(HostModel, Log, Message);
        }

        private void NewGraphAuditLogReport(object sender)
        {
            MainViewModel.Instance.NewGraphAuditLogMonitorReport(HostModel, Log, Message);
        }

        private async Task FlagCheckered()
        {
            // The flag actions call the parent without passing this row, and do nothing when the
            // parent is not an IFlagViewModel.
            if (ParentVM is IFlagViewModel flagVM)
            {
                await flagVM.Flag();
            }
        }

        private async Task FlagComplete()
        {
            if (ParentVM is IFlagViewModel flagVM)
            {
                await flagVM.FlagComplete();
            }
        }

        private async Task FlagClear()
        {
            if (ParentVM is IFlagViewModel flagVM)
            {
                await flagVM.FlagClear();
            }
        }

        public bool IsChartEnabled
        {
            // Builds a whole ChartViewModel only to test it for null, so each read repeats the
            // lookups in ChartVM.
            get { return ChartVM != null; }
        }
        public bool DisplayRowDetails { get { return IsChartEnabled; } }
        public ChartViewModel ChartVM
        {
            get
            {
                // Looks up the GRAPH column in the table by key and uses its Index on Values.
                // Returns null when the column is missing or disabled, when the index is past the
                // end of Values, or when the cell is not a ChartModel. Each read returns a new
                // view model.
                var col = Row.DataTable.GetColumnFromKey("GRAPH");
                if (col == null)
                {
                    return null;
                }
                if (col.Enabled == false)
                {
                    return null;
                }
                if (Values.Count <= col.Index)
                {
                    return null;
                }
                var obj = Values[col.Index] as ChartModel;
                if (obj == null)
                {
                    return null;
                }
                return new ChartViewModel(obj) { MinimumChartHeight = 256 };
            }
        }
    }
}
