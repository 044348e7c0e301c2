/*
 * Presents one DataRowEx as a bindable row whose members are looked up by column key at run time.
 * SetRow walks the column list in step with the row's cells and turns each enabled cell into a
 * display value in DisplayValues. It also lifts LEVEL, FLAGS and IS_RUNNING cells into typed
 * properties, rebuilds the gauge, then raises a change for every key. Dynamic member reads and
 * writes go through the string indexer onto DisplayValues. Gauge and chart bindings instead read
 * the raw Values list at the index of the column keyed GAUGE or GRAPH.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Collections.ObjectModel;
using XPlatformShared;

namespace ServerManagerLibrary {

    public class DynamicDataRowViewModel : DynamicBaseViewModel, IDataRowViewModel {

        #region Fields
        protected const int MAX_PREVIEW_LENGTH = 2048;

        private Level level;
        private XPlatformShared.Data.FlagTypes flag;
        private bool isRunning;

        private string imageStyle;
        private string flagImageStyle;
        /// <summary>
        /// Shared by all instances. Each constructor call takes the current value and then
        /// increments it, so the first row gets Id 0, the next gets 1, and so on.
        /// </summary>
        private static uint id;
        #endregion

        #region Properties
        /// <summary>
        /// Hides the base event of the same name. It is raised in this class only by
        /// FireDisplayRowDetailsChanged, with null event arguments.
        /// </summary>
        public new event PropertyChangedEventHandler DisplayRowDetailsChanged;

        /// <summary>
        /// Raw cell values. After SetRow this may be the row's own Cells list rather than a copy,
        /// so edits made through either are seen by both.
        /// </summary>
        public List<object> Values {
            get;
            private set;
        }

        /// <summary>
        /// Formatted values keyed by DataColumnEx.Key; this is the only store behind the indexer
        /// and the dynamic members.
        /// </summary>
        public Dictionary<string, object> DisplayValues {
            get;
            private set;
        } = new Dictionary<string, object>();

        protected ICollectionViewModel ParentVM {
            get;
            private set;
        }

        public List<XPlatformShared.Data.DataColumnEx> ColumnModels {
            get;
            private set;
        }

        public XPlatformShared.Data.DataRowEx Row {
            get;
            private set;
        }

        public BaseColumnChartItemViewModel GaugeVM {
            get;
            set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// ColumnModels must be assigned before SetRow, which walks it. Row is set here and again
        /// inside SetRow.
        /// </summary>
        public DynamicDataRowViewModel(ICollectionViewModel parentVM, List<XPlatformShared.Data.DataColumnEx> columnModels, XPlatformShared.Data.DataRowEx row) {
            this.Id = id++;

            this.ParentVM = parentVM;
            this.ColumnModels = columnModels;
            this.Row = row;

            this.SetRow(row);
        }
        #endregion

        #region Methods
        protected new void FireDisplayRowDetailsChanged() {
            this.DisplayRowDetailsChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Can be called again to refresh the same instance. Example: a 5-cell row arriving after a
        /// 4-cell one replaces Values outright. A second 5-cell row then copies cell by cell into
        /// the existing list, skipping nulls, so a null cell keeps the earlier value.
        /// </summary>
        public void SetRow(XPlatformShared.Data.DataRowEx row) {
            if (this.Values == null || this.Values.Count != row.Cells.Count) {
                this.Values = row.Cells;
            }
            else {
                // An in-place overwrite writes into whatever list Values currently refers to,
                // which may be an earlier row's Cells.
                for (int i = 0; i < this.Values.Count; i++) {
                    if (row.Cells[i] != null) {
                        this.Values[i] = row.Cells[i];
                    }
                }
            }

            this.Row = row;

            // Column i is taken to describe cell i. ColumnModels and the row must share their
            // order, and the row must hold at least as many cells as there are columns.
            for (int i = 0; i < this.ColumnModels.Count; i++) {
                XPlatformShared.Data.DataColumnEx column = this.ColumnModels[i];
                // A disabled column passes null, which under AddOrUpdate's rule only creates the
                // key when it is missing. A value shown before the column was disabled stays in
                // DisplayValues.
                if (!column.Enabled) {
                    this.AddOrUpdate(column.Key, null);
                    continue;
                }

                switch (column.DataType) {
                    case XPlatformShared.Data.DataTableDataTypes.IGNORE:
                        continue;

                    // LEVEL, FLAGS and IS_RUNNING cells feed typed properties and get no
                    // DisplayValues entry. A cell of the wrong type leaves the property at its
                    // previous value.
                    case XPlatformShared.Data.DataTableDataTypes.LEVEL:
                        object tmp = row[i];
                        Level level;
                        if (tmp is Level) {
                            level = (Level)tmp;
                        }
                        else {
                            continue;
                        }
                        this.Level = level;
                        continue;

                    case XPlatformShared.Data.DataTableDataTypes.FLAGS:
                        tmp = row[i];
                        XPlatformShared.Data.FlagTypes flag;
                        if (tmp is XPlatformShared.Data.FlagTypes) {
                            flag = (XPlatformShared.Data.FlagTypes)tmp;
                        }
                        else {
                            continue;
                        }
                        this.Flag = flag;
                        continue;

                    case XPlatformShared.Data.DataTableDataTypes.IS_RUNNING:
                        tmp = row[i];
                        bool isRunning;
                        if (tmp is bool) {
                            isRunning = (bool)tmp;
                        }
                        else {
                            continue;
                        }
                        this.IsRunning = isRunning;
                        continue;

                    // Typed columns need the exact boxed type. For instance, an INTEGER column
                    // holding a long fails the int test and passes null, which keeps any earlier
                    // display value for that key.
                    case XPlatformShared.Data.DataTableDataTypes.DATE_TIME:
                        tmp = row[i];
                        if (tmp is DateTime) {
                            DateTime dateTime = (DateTime)tmp;
                            this.AddOrUpdate(column.Key, dateTime.ToDisplayString());
                        }
                        else {
                            this.AddOrUpdate(column.Key, null);
                        }
                        continue;

                    case XPlatformShared.Data.DataTableDataTypes.TIME_SPAN:
                        tmp = row[i];
                        if (tmp is TimeSpan) {
                            TimeSpan timeSpan = (TimeSpan)tmp;
                            this.AddOrUpdate(column.Key, timeSpan.ToDetailString(true));
                        }
                        else {
                            this.AddOrUpdate(column.Key, null);
                        }
                        continue;

                    case XPlatformShared.Data.DataTableDataTypes.INTEGER:
                        tmp = row[i];
                        if (tmp is int) {
                            int integer = (int)tmp;
                            this.AddOrUpdate(column.Key, integer.ToIntegerString());
                        }
                        else {
                            this.AddOrUpdate(column.Key, null);
                        }
                        continue;

                    case XPlatformShared.Data.DataTableDataTypes.UNSIGNED_INTEGER:
                        tmp = row[i];
                        if (tmp is uint) {
                            uint uInteger = (uint)tmp;
                            this.AddOrUpdate(column.Key, uInteger.ToIntegerString());
                        }
                        else {
                            this.AddOrUpdate(column.Key, null);
                        }
                        continue;

                    case XPlatformShared.Data.DataTableDataTypes.LONG:
                        tmp = row[i];
                        if (tmp is long) {
                            long lng = (long)tmp;
                            this.AddOrUpdate(column.Key, lng.ToIntegerString());
                        }
                        else {
                            this.AddOrUpdate(column.Key, null);
                        }
                        continue;

                    case XPlatformShared.Data.DataTableDataTypes.UNSIGNED_LONG:
                        tmp = row[i];
                        if (tmp is ulong) {
                            ulong uLong = (ulong)tmp;
                            this.AddOrUpdate(column.Key, uLong.ToIntegerString());
                        }
                        else {
                            this.AddOrUpdate(column.Key, null);
                        }
                        continue;

                    // SIZE expects a ulong like UNSIGNED_LONG but formats it with
                    // ToFileSystemString.
                    case XPlatformShared.Data.DataTableDataTypes.SIZE: 
                        tmp = row[i];
                        if (tmp is ulong) {
                            ulong size = (ulong)tmp;
                            this.AddOrUpdate(column.Key, size.ToFileSystemString());
                        }
                        else {
                            this.AddOrUpdate(column.Key, null);
                        }
                        continue;

                    case XPlatformShared.Data.DataTableDataTypes.STRING_MULTIPLE:
                        if (row[i] is string data) {
                            this.AddOrUpdate(column.Key, data);
                        }
                        else {
                            this.AddOrUpdate(column.Key, null);
                        }
                        continue;

                    // Any other data type stores the raw cell unformatted. A null cell still
                    // cannot overwrite an existing value.
                    default:
                        this.AddOrUpdate(column.Key, row[i]);
                        continue;
                }
            }

            // The gauge is rebuilt after the cells are copied because it reads Values, not
            // DisplayValues.
            this.SetGaugeViewModel();

            // Raised for every key, changed or not, since AddOrUpdate raises nothing on its own.
            // Bindings therefore re-read all columns after each SetRow.
            foreach (KeyValuePair<string, object> pair in this.DisplayValues) {
                this.NotifyPropertyChanged(pair.Key);
            }
        }

        /// <summary>
        /// Null never overwrites. With key A already mapped to "5", AddOrUpdate(A, null) keeps "5",
        /// while for a new key null is stored so that the key exists.
        /// </summary>
        protected void AddOrUpdate(string key, object value) {
            if (this.DisplayValues.ContainsKey(key)) {
                if (value != null) {
                    this.DisplayValues[key] = value;
                }
            }
            else {
                this.DisplayValues.Add(key, value);
            }
        }
        #endregion

        #region IDataRowViewModel Implementation
        /// <summary>
        /// Drops the references this object holds. Afterwards DisplayValues is null, so the
        /// indexer, GetDynamicMemberNames and ToString can no longer be used.
        /// </summary>
        public override void Dispose() {
            this.DisplayValues = null;

            this.Values = null;
            this.ParentVM = null;
            this.ColumnModels = null;
            this.Row = null;

            base.Dispose();
        }

        #region DynamicObject Overrides
        public override IEnumerable<string> GetDynamicMemberNames() {
            return this.DisplayValues.Keys;
        }

        /// <summary>
        /// Always succeeds: an unknown name yields null instead of a binder error.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result) {
            result = this[binder.Name];
            return true;
        }

        /// <summary>
        /// Always succeeds, and through the indexer adds the key when it is new.
        /// </summary>
        public override bool TrySetMember(SetMemberBinder binder, object value) {
            this[binder.Name] = value;
            return true;
        }
        #endregion

        #region PropertyChanged Interface
        public override object this[string key] {
            get {
                if (this.DisplayValues.ContainsKey(key)) {
                    return this.DisplayValues[key];
                }
                else {
                    return null;
                }
            }
            // Unlike AddOrUpdate, this setter stores null over an existing value. The test
            // compares object references, so a freshly boxed 5 replacing another boxed 5, or an
            // equal but separate string, still counts as a change and notifies.
            set {
                if (!this.DisplayValues.ContainsKey(key)) {
                    // A new key always notifies, even when its value is null.
                    this.DisplayValues.Add(key, value);
                    this.OnPropertyChanged(key);
                    return;
                }

                if (this.DisplayValues[key] != value) {
                    this.DisplayValues[key] = value;
                    this.OnPropertyChanged(key);
                }
            }
        }
        #endregion
        #endregion

        #region Summary Information Bindings
        public Level Level {
            get {
                return this.level;
            }
            // ImageStyle follows Level and is recomputed only on a real change. Setting the same
            // level again raises nothing.
            set {
                if (this.level != value) {
                    this.level = value;
                    this.OnPropertyChanged("Level");
                    this.ImageStyle = this.level.ImageStyle();
                }
            }
        }

        public string ImageStyle {
            get {
                return this.imageStyle;
            }
            set {
                if (this.imageStyle != value) {
                    this.imageStyle = value;
                    this.OnPropertyChanged("ImageStyle");
                }
            }
        }

        public XPlatformShared.Data.FlagTypes Flag {
            get {
                return this.flag;
            }
            // Same pattern as Level: FlagImageStyle is refreshed only when the flag actually
            // changes.
            set {
                if (this.flag != value) {
                    this.flag = value;
                    this.OnPropertyChanged("Flag");
                    this.FlagImageStyle = this.flag.ImageStyle();
                }
            }
        }

        public string FlagImageStyle {
            get {
                return this.flagImageStyle;
            }
            set {
                if (this.flagImageStyle != value) {
                    this.flagImageStyle = value;
                    this.OnPropertyChanged("FlagImageStyle");
                }
            }
        }

        /// <summary>
        /// Gives IsRunning's value as a nullable bool: true when running, false otherwise.
        /// </summary>
        public bool? IsIdle {
            get {
                if (this.IsRunning) {
                    return true;
                }
                else if (this.IsRunning == false) {
                    return false;
                }
                else {
                    return null;
                }
            }
        }

        public bool IsRunning {
            get {
                return this.isRunning;
            }
            set {
                if (this.isRunning != value) {
                    this.isRunning = value;
                    this.OnPropertyChanged("IsRunning");
                }
            }
        }
        #endregion

        #region Chart Bindings
        /// <summary>
        /// Reads the raw cell at the GAUGE column's index in Values. Returns 0 when the table has
        /// no such column, when Values is too short, or when the cell is not a boxed int. The
        /// column's Enabled flag is not consulted.
        /// </summary>
        public int GaugeValue {
            get {
                XPlatformShared.Data.DataColumnEx column = this.Row.DataTable.GetColumnFromKey("GAUGE");
                if (column != null && this.Values.Count > column.Index) {
                    object tmp = this.Values[column.Index];
                    if (tmp is int) {
                        int value = (int)tmp;
                        return value;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Builds a new gauge item on every SetRow. The value is capped at 100 against a fixed
        /// maximum of 100, so 130 becomes 100, while -5 passes through unchanged.
        /// </summary>
        void SetGaugeViewModel() {
            this.GaugeVM = new BaseColumnChartItemViewModel(0, 0) {
                Value = Math.Min(this.GaugeValue, 100),
                Max = 100
            };
            this.OnPropertyChanged("GaugeVM");
        }

        /// <summary>
        /// Evaluates ChartVM, which builds a new ChartViewModel whenever a chart is present, just
        /// to test it for null.
        /// </summary>
        public bool IsChartEnabled {
            get {
                return this.ChartVM != null;
            }
        }

        /// <summary>
        /// Returns null unless the table has an enabled GRAPH column, Values reaches its index, and
        /// the cell holds a ChartModel. Otherwise every read wraps the model in a fresh
        /// ChartViewModel with a 256 minimum height, so two reads never return the same instance.
        /// </summary>
        public ChartViewModel ChartVM {
            get {
                XPlatformShared.Data.DataColumnEx column = this.Row.DataTable.GetColumnFromKey("GRAPH");
                if (column == null) {
                    return null;
                }
                if (column.Enabled == false) {
                    return null;
                }
                if (this.Values.Count <= column.Index) {
                    return null;
                }
                 
                object tmp = this.Values[column.Index];
                if (tmp is ChartModel chartModel) {
                    return new ChartViewModel(chartModel) {
                        MinimumChartHeight = 256
                    };
                }
                return null;
            }
        }
        #endregion

        #region RowDetails Bindings
        /// <summary>
        /// Message and PreviewMessage are virtual and null here; derived types can override them.
        /// </summary>
        public virtual string Message {
            get {
                return null;
            }
        }

        public virtual string PreviewMessage {
            get {
                return null;
            }
        }

        /// <summary>
        /// With the base null PreviewMessage, this depends only on whether a chart is present.
        /// </summary>
        public virtual bool DisplayRowDetails {
            get {
                return !string.IsNullOrEmpty(this.PreviewMessage) || this.IsChartEnabled;
            }
        }
        #endregion

        /// <summary>
        /// Joins display values with ", " in dictionary enumeration order, leaving keys out. A null
        /// value appends nothing, so the values "a", null, "c" give "a, , c".
        /// </summary>
        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();
            int count = 0;
            foreach (KeyValuePair<string, object> pair in this.DisplayValues) {
                object value = pair.Value;
                if (count == 0) {
                    stringBuilder.Append(value);
                }
                else {
                    stringBuilder.Append(string.Format(", {0}", value));
                }
                count++;
            }
            return stringBuilder.ToString();
        }

        #region Sort Bindings
        /// <summary>
        /// Built on each read, with one Copy item whose command calls the parent's Copy directly.
        /// </summary>
        public override ObservableCollection<MenuItemModel> MenuItemVMs {
            get {
                return new ObservableCollection<MenuItemModel> {
                    new MenuItemModel(Resources.MENU_ITEM_COPY, "VectorCopyMenuItemStyle", new Command(this.ParentVM.Copy), Resources.MENU_ITEM_COPY_SHORTCUT),
                };
            }
        }

        /// <summary>
        /// Passes this row to the parent and ignores sender.
        /// </summary>
        public override void Copy(object sender) {
            this.ParentVM.Copy(this);
        }
        #endregion
    }

}
