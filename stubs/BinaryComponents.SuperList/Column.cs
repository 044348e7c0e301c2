// Stand-in for BinaryComponents SuperList's columns, which no package registry serves here: what a column shows,
// how it sorts and groups, written from what this suite's code calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.Utility.Collections;

namespace BinaryComponents.SuperList
{
    public delegate object ColumnItemValueAccessor(object item);
    public delegate object ColumnItemValueAccessorEx(Column column, object item);
    public delegate Color ColumnColorAccessor(object item);

    public enum Alignment { Left, Center, Right, Near, Far, NearCenter, FarCenter, MiddleLeft, MiddleCenter, MiddleRight, TopLeft, TopCenter, TopRight, TopNear, TopFar, BottomLeft, BottomCenter, BottomRight, BottomNear, BottomFar }
    public enum VerticalAlignment { Top, Center, Bottom, Centered = Center }

    /// <summary>A column of the list: its header, how a cell's value is read, shown, sorted and grouped.</summary>
    public class Column
    {
        /// <summary>What happens to the column's header when the list is grouped by it.</summary>
        public enum MoveToGroupBehaviour { Move, Remove, Always, Never, MoveToFormerGroupByIndex }

        private ColumnItemValueAccessor valueAccessor;
        private readonly ColumnItemValueAccessorEx valueAccessorEx;
        private int width;
        private SortOrder sortOrder = SortOrder.None;

        public Column(string name, string caption, int width, ColumnItemValueAccessor valueAccessor)
        {
            this.Name = name;
            this.Caption = caption;
            this.width = width;
            this.valueAccessor = valueAccessor;
            this.Alignment = Alignment.Left;
            this.VerticalAlignment = VerticalAlignment.Center;
            this.ShowHeaderSortArrow = true;
            this.ShowHeaderText = true;
            this.MoveBehaviour = MoveToGroupBehaviour.Move;
        }
        public Column(string name, string caption, int width, ColumnItemValueAccessorEx valueAccessorEx, object userData)
            : this(name, caption, width, null)
        {
            this.valueAccessorEx = valueAccessorEx;
            this.UserData = userData;
        }

        public string Name { get; set; }
        public string Caption { get; set; }
        public object UserData { get; set; }
        public object Tag { get; set; }
        public Icon HeaderIcon { get; set; }
        public bool ShowHeaderText { get; set; }
        public bool ShowHeaderSortArrow { get; set; }
        public bool IsFixedWidth { get; set; }
        public bool WrapText { get; set; }
        public Alignment Alignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public MoveToGroupBehaviour MoveBehaviour { get; set; }
        public int MinimumWidth { get; set; }

        public ColumnItemValueAccessor ColumnItemValueAccessor { get { return this.valueAccessor; } set { this.valueAccessor = value; this.OnChanged(); } }
        /// <summary>Text shown in the cell; the value's text when not set.</summary>
        public ColumnItemValueAccessor ColumnItemFormattedAccessor { get; set; }
        /// <summary>The value rows are grouped by; the cell value when not set.</summary>
        public ColumnItemValueAccessor GroupItemAccessor { get; set; }
        public ColumnColorAccessor ColumnItemFontColorAccessor { get; set; }
        /// <summary>Compares two items for this column; the values' own order when not set.</summary>
        public Comparison<object> Comparitor { get; set; }

        public int Width
        {
            get { return this.width; }
            set { this.width = Math.Max(this.MinimumWidth, value); this.OnChanged(); }
        }

        public SortOrder SortOrder
        {
            get { return this.sortOrder; }
            set { this.sortOrder = value; this.OnChanged(); }
        }

        internal event EventHandler Changed;
        internal void OnChanged() { if (this.Changed != null) this.Changed(this, EventArgs.Empty); }

        public object GetValue(object item)
        {
            if (this.valueAccessorEx != null) return this.valueAccessorEx(this, item);
            return this.valueAccessor != null ? this.valueAccessor(item) : item;
        }

        public string GetFormattedValue(object item)
        {
            object v = this.ColumnItemFormattedAccessor != null ? this.ColumnItemFormattedAccessor(item) : this.GetValue(item);
            return v == null ? string.Empty : v.ToString();
        }

        public object GetGroupValue(object item)
        {
            return this.GroupItemAccessor != null ? this.GroupItemAccessor(item) : this.GetValue(item);
        }

        /// <summary>Order of two items by this column's values (nulls first), before the sort direction.</summary>
        public int CompareItems(object x, object y)
        {
            if (this.Comparitor != null) return this.Comparitor(x, y);
            return CompareValues(this.GetValue(x), this.GetValue(y));
        }

        internal static int CompareValues(object a, object b)
        {
            if (a == null || a is DBNull) return (b == null || b is DBNull) ? 0 : -1;
            if (b == null || b is DBNull) return 1;
            IComparable ca = a as IComparable;
            if (ca != null && a.GetType() == b.GetType()) return ca.CompareTo(b);
            if (ca != null)
            {
                try { return ca.CompareTo(b); } catch (ArgumentException) { }
            }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        public override string ToString() { return this.Caption ?? this.Name; }
    }

    /// <summary>The list's columns: all of them, the ones shown as headers, and the ones the rows are grouped by.</summary>
    public class ColumnList : EventingList<Column>
    {
        public ColumnList()
        {
            this.VisibleItems = new EventingList<Column>();
            this.GroupedItems = new GroupedColumnList(this);
            this.VisibleItems.DataChanged += delegate { this.OnDataChanged(); };
        }

        /// <summary>Columns shown as headers, in display order.</summary>
        public EventingList<Column> VisibleItems { get; private set; }
        /// <summary>Columns the rows are grouped by, outermost first.</summary>
        public GroupedColumnList GroupedItems { get; private set; }

        public Column this[string name]
        {
            get
            {
                foreach (Column c in this.items) if (c.Name == name) return c;
                return null;
            }
        }

        public override void Add(Column item)
        {
            if (this.items.Contains(item)) return;
            this.items.Add(item);
            item.Changed += this.Column_Changed;
            if (!this.VisibleItems.Contains(item)) this.VisibleItems.Add(item); else this.OnDataChanged();
        }
        public override void Insert(int index, Column item)
        {
            if (this.items.Contains(item)) return;
            this.items.Insert(index, item);
            item.Changed += this.Column_Changed;
            if (!this.VisibleItems.Contains(item)) this.VisibleItems.Insert(Math.Min(index, this.VisibleItems.Count), item); else this.OnDataChanged();
        }
        public void AddRange(Column[] columns) { foreach (Column c in columns) this.Add(c); }
        public override void AddRange(IEnumerable<Column> columns) { foreach (Column c in columns) this.Add(c); }
        public override bool Remove(Column item)
        {
            if (!this.items.Remove(item)) return false;
            item.Changed -= this.Column_Changed;
            this.GroupedItems.Remove(item);
            this.VisibleItems.Remove(item);
            this.OnDataChanged();
            return true;
        }
        public override void RemoveAt(int index) { this.Remove(this.items[index]); }
        public override void Clear()
        {
            foreach (Column c in this.items) c.Changed -= this.Column_Changed;
            this.items.Clear();
            this.GroupedItems.ClearQuietly();
            this.VisibleItems.Clear();
            this.OnDataChanged();
        }

        private void Column_Changed(object sender, EventArgs e) { this.OnDataChanged(); }

        internal void RaiseChanged() { this.OnDataChanged(); }

        public class GroupedColumnList : EventingList<Column>
        {
            private readonly ColumnList owner;
            internal GroupedColumnList(ColumnList owner) { this.owner = owner; }

            public override void Add(Column item) { this.Insert(this.Count, item); }
            public override void Insert(int index, Column item)
            {
                if (this.items.Contains(item)) return;
                this.items.Insert(Math.Min(index, this.items.Count), item);
                // A grouped column leaves the headers unless it is meant to stay.
                if (item.MoveBehaviour != Column.MoveToGroupBehaviour.Always && item.MoveBehaviour != Column.MoveToGroupBehaviour.Never)
                    this.owner.VisibleItems.Remove(item);
                this.OnDataChanged();
                this.owner.RaiseChanged();
            }
            public override bool Remove(Column item)
            {
                if (!this.items.Remove(item)) return false;
                if (this.owner.Contains(item) && !this.owner.VisibleItems.Contains(item)) this.owner.VisibleItems.Add(item);
                this.OnDataChanged();
                this.owner.RaiseChanged();
                return true;
            }
            public override void RemoveAt(int index) { this.Remove(this.items[index]); }
            public override void Clear()
            {
                foreach (Column c in this.items.ToArray()) this.Remove(c);
            }
            internal void ClearQuietly() { this.items.Clear(); }
        }
    }
}
