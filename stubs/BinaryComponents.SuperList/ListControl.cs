// Stand-in for BinaryComponents SuperList's ListControl, which no package registry serves here. A custom-drawn
// list with column headers: it shows its items' rows, sorts by the column the caller (or a header click) picks,
// groups by the grouped columns with collapsible group rows, keeps a selection and focus, raises the focus,
// cell-click, double-click and selection events, and saves/loads its column layout as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.Utility.Collections;

namespace BinaryComponents.SuperList
{
    public class SelectedItemsChangedEventArgs : EventArgs
    {
        public SelectedItemsChangedEventArgs(RowIdentifier[] selected) { this.SelectedItems = selected; }
        public RowIdentifier[] SelectedItems { get; private set; }
    }

    /// <summary>The selected rows. Items added directly stand for their plain rows.</summary>
    public class SelectedItemsCollection : EventingList<RowIdentifier>
    {
        public delegate void DataChangedHandler(object sender, SelectedItemsChangedEventArgs e);
        public new event DataChangedHandler DataChanged;
        private int suspended;
        private bool changed;

        protected override void OnDataChanged()
        {
            if (this.suspended > 0) { this.changed = true; return; }
            if (this.DataChanged != null) this.DataChanged(this, new SelectedItemsChangedEventArgs(this.ToArray()));
        }
        internal void Suspend() { this.suspended++; }
        internal void Resume()
        {
            if (--this.suspended == 0 && this.changed) { this.changed = false; this.OnDataChanged(); }
        }

        private static RowIdentifier RowOf(object item) { return item as RowIdentifier ?? new ListSection.NonGroupRow(item); }
        public override void Add(RowIdentifier item) { if (item != null && !this.items.Contains(item)) base.Add(item); }
        /// <summary>Selects an item's row (or the row, when given one).</summary>
        public void Add(object item)
        {
            RowIdentifier row = RowOf(item);
            if (!this.items.Contains(row)) base.Add(row);
        }
        public void AddRange(object[] items)
        {
            this.Suspend();
            try { foreach (object o in items) this.Add(o); }
            finally { this.Resume(); }
        }
        public bool Remove(object item) { return base.Remove(RowOf(item)); }
        public bool Contains(object item) { return this.items.Contains(RowOf(item)); }

        /// <summary>Keeps only the rows the predicate accepts, raising one change.</summary>
        internal void RemoveWhere(Predicate<RowIdentifier> remove)
        {
            if (this.items.RemoveAll(remove) > 0) this.OnDataChanged();
        }
    }

    /// <summary>The items of the list; changes show at the next paint or at once with SynchroniseWithUINow.</summary>
    public class ItemList : EventingList<object>
    {
        private readonly ListControl owner;
        internal ItemList(ListControl owner) { this.owner = owner; }
        // After a clear or a RemoveRange (an editor's Delete) every row is laid out again (an object added back may
        // show other text now); Remove and RemoveAt keep the other rows' layouts (a status list drops its oldest row
        // for each new one), and the rows on screen are laid out again before each paint anyway.
        public override void Clear() { this.owner.relayout = true; base.Clear(); }
        public void AddRange(object[] range) { base.AddRange(range); }
        public void AddRange(IEnumerable range) { foreach (object o in range) this.items.Add(o); this.OnDataChanged(); }
        public void RemoveRange(IEnumerable range)
        {
            HashSet<object> remove = new HashSet<object>();
            foreach (object o in range) remove.Add(o);
            this.items.RemoveAll(remove.Contains);
            this.owner.relayout = true;
            this.OnDataChanged();
        }
        /// <summary>Lays the rows out now instead of at the next paint.</summary>
        public void SynchroniseWithUINow() { this.owner.EnsureLayout(); this.owner.Invalidate(); }
    }

    [ToolboxItem(true)]
    public class ListControl : Control, ISectionHost
    {
        public delegate void RowFocusChangedEventArgsHandler(object sender, RowFocusChangedEventArgs eventArgs);
        public delegate void CellMouseClickedEventArgsHandler(object sender, CellEventArgs eventArgs);

        public class RowFocusChangedEventArgs : EventArgs
        {
            public RowFocusChangedEventArgs(RowIdentifier oldFocus, RowIdentifier newFocus) { this.OldFocus = oldFocus; this.NewFocus = newFocus; }
            public RowIdentifier OldFocus { get; private set; }
            public RowIdentifier NewFocus { get; private set; }
        }

        public class CellEventArgs : EventArgs
        {
            public CellEventArgs(CellSection cell, MouseEventArgs mouse) { this.Cell = cell; this.MouseEventArgs = mouse; }
            public CellSection Cell { get; private set; }
            public MouseEventArgs MouseEventArgs { get; private set; }
            public Column Column { get { return this.Cell.Column; } }
            public object Item { get { return this.Cell.Item; } }
        }

        private readonly ColumnList columns = new ColumnList();
        private readonly ItemList items;
        private readonly SelectedItemsCollection selectedItems = new SelectedItemsCollection();
        private readonly HeaderSection headerSection;
        private readonly ListSection listSection;
        private readonly VScrollBar vScroll = new VScrollBar();
        private readonly HScrollBar hScroll = new HScrollBar();
        private readonly HashSet<ListSection.GroupRow> collapsed = new HashSet<ListSection.GroupRow>();
        private List<RowSection> rows = new List<RowSection>();
        private SectionFactory sectionFactory = new SectionFactory();
        private bool dirty = true;
        // Set when the rows must be laid out again; adding items alone lays out only the new rows.
        internal bool relayout = true;
        private int contentHeight, contentWidth;
        private RowIdentifier focusedItem;
        private int anchorIndex = -1;
        private Column resizing;
        private int resizeStartX, resizeStartWidth;
        private bool showHeaderSection = true;
        private BorderStyle borderStyle = BorderStyle.None;

        public ListControl()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
                          ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            this.BackColor = SystemColors.Window;
            this.items = new ItemList(this);
            this.headerSection = new HeaderSection(this);
            this.listSection = new ListSection(this);
            this.items.DataChanged += delegate { this.dirty = true; this.Invalidate(); };
            this.columns.DataChanged += delegate { this.SetDirty(); };
            this.selectedItems.DataChanged += delegate { this.Invalidate(); };
            this.vScroll.Dock = DockStyle.Right;
            this.hScroll.Dock = DockStyle.Bottom;
            this.vScroll.Visible = this.hScroll.Visible = false;
            this.vScroll.ValueChanged += delegate { this.Invalidate(); };
            this.hScroll.ValueChanged += delegate { this.Invalidate(); };
            this.Controls.Add(this.vScroll);
            this.Controls.Add(this.hScroll);
            this.AllowSorting = true;
            this.ShowCustomizeSection = true;
            this.SeparatorColor = Color.Empty;
            this.IndentColor = SystemColors.ControlLight;
            this.AlternatingRowColor = Color.Empty;
            this.IndentWidthPerGroup = 18;
        }

        // ---- what the callers set and read -----------------------------------------------------------------

        public ColumnList Columns { get { return this.columns; } }
        public ItemList Items { get { return this.items; } }
        public SelectedItemsCollection SelectedItems { get { return this.selectedItems; } }
        public RowIdentifier FocusedItem { get { return this.focusedItem; } }
        public bool AllowSorting { get; set; }
        /// <summary>The grouping/column chooser strip; this stand-in shows grouping in the rows only.</summary>
        public bool ShowCustomizeSection { get; set; }
        public bool ShowHeaderSection { get { return this.showHeaderSection; } set { this.showHeaderSection = value; this.SetDirty(); } }
        public Color SeparatorColor { get; set; }
        public Color IndentColor { get; set; }
        public Color AlternatingRowColor { get; set; }
        public int IndentWidthPerGroup { get; set; }
        public bool MultiSelect { get; set; } = true;

        public BorderStyle BorderStyle
        {
            get { return this.borderStyle; }
            set { this.borderStyle = value; this.Invalidate(); }
        }

        public SectionFactory SectionFactory
        {
            get { return this.sectionFactory; }
            set { this.sectionFactory = value ?? new SectionFactory(); this.SetDirty(); }
        }
        public void SetSectionFactory(SectionFactory factory) { this.SectionFactory = factory; }

        public HeaderSection HeaderSection { get { return this.headerSection; } }
        public ListSection ListSection { get { return this.listSection; } }
        public int DefaultRowHeight { get { return this.Font.Height + 5; } }

        public event RowFocusChangedEventArgsHandler RowFocusChanged;
        public event CellMouseClickedEventArgsHandler MouseClickedCell;
        public event EventHandler RowDoubleClicked;

        // ---- ISectionHost -------------------------------------------------------------------------------

        Section ISectionHost.FocusedSection { get { return this.FocusedSection; } }
        public Section FocusedSection { get { return this.Focused ? this.listSection : null; } }
        ListControl ISectionHost.ListControl { get { return this; } }
        private int HeaderHeight { get { return this.showHeaderSection ? this.Font.Height + 8 : 0; } }
        private Rectangle Inner
        {
            get
            {
                Rectangle r = this.ClientRectangle;
                if (this.borderStyle != BorderStyle.None) r.Inflate(-1, -1);
                if (this.vScroll.Visible) r.Width -= this.vScroll.Width;
                if (this.hScroll.Visible) r.Height -= this.hScroll.Height;
                return r;
            }
        }
        public Point HeaderOffset { get { Rectangle r = this.Inner; return new Point(r.X - (this.hScroll.Visible ? this.hScroll.Value : 0), r.Y); } }
        public Point RowsOffset { get { Rectangle r = this.Inner; return new Point(r.X - (this.hScroll.Visible ? this.hScroll.Value : 0), r.Y + this.HeaderHeight - (this.vScroll.Visible ? this.vScroll.Value : 0)); } }
        void ISectionHost.Invalidate(Rectangle rectangle) { this.Invalidate(rectangle); }

        // ---- items ----------------------------------------------------------------------------------------

        /// <summary>Adds items; with synchronise true the list shows exactly these items, laid out at once.</summary>
        public void AddItems(IEnumerable items, bool synchronise)
        {
            if (synchronise) this.ClearItems();
            this.items.AddRange(items);
            if (synchronise) this.items.SynchroniseWithUINow();
        }
        public void AddItems(IEnumerable items) { this.AddItems(items, false); }
        public void AddItem(object item) { this.items.Add(item); }
        public void AddItem(object item, bool synchronise)
        {
            this.items.Add(item);
            if (synchronise) this.items.SynchroniseWithUINow();
        }
        public void RemoveItems(IEnumerable items) { this.items.RemoveRange(items); }
        public void RemoveItem(object item) { this.items.Remove(item); }
        public void ClearItems()
        {
            this.items.Clear();
            this.selectedItems.Clear();
            this.SetFocus(null);
        }

        /// <summary>Selects only the item's row, focuses and shows it.</summary>
        public void SelectItem(object item)
        {
            this.EnsureLayout();
            RowIdentifier ri = item as RowIdentifier ?? new ListSection.NonGroupRow(item);
            this.selectedItems.Suspend();
            try
            {
                this.selectedItems.Clear();
                this.selectedItems.Add(ri);
            }
            finally { this.selectedItems.Resume(); }
            this.anchorIndex = this.IndexOf(ri);
            this.SetFocus(ri);
            this.EnsureVisible(item);
        }

        /// <summary>Scrolls the item's row into view, opening its groups.</summary>
        public void EnsureVisible(object item)
        {
            RowIdentifier ri = item as RowIdentifier ?? new ListSection.NonGroupRow(item);
            object it = ri is ListSection.NonGroupRow ? ((ListSection.NonGroupRow)ri).Item : null;
            if (it != null && this.collapsed.Count > 0)
            {
                int before = this.collapsed.Count;
                this.collapsed.RemoveWhere(g => Array.IndexOf(g.Items, it) >= 0);
                if (before != this.collapsed.Count) this.SetDirty();
            }
            this.EnsureLayout();
            int i = this.IndexOf(ri);
            if (i < 0 || !this.vScroll.Visible) return;
            RowSection r = this.rows[i];
            int viewHeight = this.Inner.Height - this.HeaderHeight;
            if (r.Location.Y < this.vScroll.Value) this.vScroll.Value = r.Location.Y;
            else if (r.Rectangle.Bottom > this.vScroll.Value + viewHeight)
                this.vScroll.Value = Math.Min(MaxScroll(this.vScroll), r.Rectangle.Bottom - viewHeight);
        }

        /// <summary>Sizes the shown columns that are not fixed so the shown columns fill the width.</summary>
        public void SizeColumnsToFit() { this.SizeColumnsToFit(new Column[0]); }

        /// <summary>Sizes the given shown columns (all unfixed shown columns when none are given) so that the
        /// shown columns fill the width, each keeping its share.</summary>
        public void SizeColumnsToFit(params Column[] columnsToSize)
        {
            IList<Column> shown = this.columns.VisibleItems;
            if (shown.Count == 0) return;
            List<Column> flex = new List<Column>();
            foreach (Column c in shown)
                if (columnsToSize != null && columnsToSize.Length > 0 ? Array.IndexOf(columnsToSize, c) >= 0 : !c.IsFixedWidth) flex.Add(c);
            int avail = this.Inner.Width - this.columns.GroupedItems.Count * this.IndentWidthPerGroup;
            int fixedWidth = 0, flexWidth = 0;
            foreach (Column c in shown) if (flex.Contains(c)) flexWidth += c.Width; else fixedWidth += c.Width;
            if (flexWidth <= 0 || avail - fixedWidth <= 0) return;
            double scale = (double)(avail - fixedWidth) / flexWidth;
            foreach (Column c in flex) c.Width = Math.Max(20, (int)(c.Width * scale));
            this.SetDirty();
        }

        /// <summary>The group a time falls in, counted back from today: Today, Yesterday, the weekday names of
        /// this week, Last Week, the earlier weeks of this month, Last Month, then Older.</summary>
        public string GroupByTime(DateTime time)
        {
            DateTime today = DateTime.Today, day = time.Date;
            if (day > today) return "Future";
            if (day == today) return "Today";
            if (day == today.AddDays(-1)) return "Yesterday";
            DateTime weekStart = today.AddDays(-(int)today.DayOfWeek);
            if (day >= weekStart) return day.DayOfWeek.ToString();
            if (day >= weekStart.AddDays(-7)) return "Last Week";
            DateTime monthStart = new DateTime(today.Year, today.Month, 1);
            if (day >= monthStart) return "Earlier This Month";
            if (day >= monthStart.AddMonths(-1)) return "Last Month";
            return "Older";
        }

        /// <summary>Puts the selected rows' shown cells on the clipboard, a line a row and tabs between cells;
        /// with includeHeaders the column captions come first.</summary>
        public void Copy() { this.Copy(false); }
        public void Copy(bool includeHeaders)
        {
            this.EnsureLayout();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            List<Column> shown = new List<Column>(this.columns.VisibleItems);
            if (includeHeaders)
            {
                List<string> h = new List<string>();
                foreach (Column c in shown) h.Add(c.Caption);
                sb.AppendLine(string.Join("\t", h.ToArray()));
            }
            foreach (RowSection r in this.rows)
            {
                if (!r.IsSelected) continue;
                if (r.RowIdentifier is ListSection.GroupRow) { sb.AppendLine(((ListSection.GroupRow)r.RowIdentifier).GroupValue + ""); continue; }
                List<string> cells = new List<string>();
                foreach (Column c in shown) cells.Add(c.GetFormattedValue(r.Item));
                sb.AppendLine(string.Join("\t", cells.ToArray()));
            }
            if (sb.Length > 0) Clipboard.SetDataObject(sb.ToString(), true);
        }

        // ---- rows: sorting and grouping -----------------------------------------------------------------

        internal bool IsCollapsed(ListSection.GroupRow g) { return this.collapsed.Contains(g); }

        private void SetDirty()
        {
            this.dirty = this.relayout = true;
            this.Invalidate();
        }

        /// <summary>The order of two items: the sorted columns in header order, then the items' own order.</summary>
        private static int CompareItems(List<Column> sortColumns, object x, object y)
        {
            foreach (Column c in sortColumns)
            {
                int r = c.CompareItems(x, y);
                if (r != 0) return c.SortOrder == SortOrder.Descending ? -r : r;
            }
            IComparable cx = x as IComparable;
            if (cx != null && y != null && x.GetType() == y.GetType())
            {
                try { return cx.CompareTo(y); } catch (Exception) { }
            }
            return 0;
        }

        private List<Column> SortColumns()
        {
            List<Column> l = new List<Column>();
            foreach (Column c in this.columns.VisibleItems) if (c.SortOrder != SortOrder.None) l.Add(c);
            foreach (Column c in this.columns) if (c.SortOrder != SortOrder.None && !l.Contains(c) && !this.columns.GroupedItems.Contains(c)) l.Add(c);
            return l;
        }

        private List<RowIdentifier> BuildRowIdentifiers()
        {
            object[] all = this.items.ToArray();
            // A stable sort: items that compare equal keep the order they were added in.
            int[] order = new int[all.Length];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            List<Column> sortColumns = this.SortColumns();
            Array.Sort(order, (a, b) => { int r = CompareItems(sortColumns, all[a], all[b]); return r != 0 ? r : a.CompareTo(b); });
            List<object> sorted = new List<object>(all.Length);
            foreach (int i in order) sorted.Add(all[i]);
            List<RowIdentifier> result = new List<RowIdentifier>();
            this.AddGroupRows(result, sorted, this.columns.GroupedItems.ToArray(), new object[0]);
            return result;
        }

        private void AddGroupRows(List<RowIdentifier> result, List<object> items, Column[] groupBy, object[] path)
        {
            if (path.Length == groupBy.Length)
            {
                foreach (object o in items) result.Add(new ListSection.NonGroupRow(o));
                return;
            }
            Column c = groupBy[path.Length];
            List<object> keys = new List<object>();
            Dictionary<object, List<object>> groups = new Dictionary<object, List<object>>();
            List<object> nullGroup = null;
            foreach (object o in items)
            {
                object k = c.GetGroupValue(o);
                List<object> g;
                if (k == null) { if (nullGroup == null) { nullGroup = new List<object>(); keys.Add(null); } g = nullGroup; }
                else if (!groups.TryGetValue(k, out g)) { g = new List<object>(); groups.Add(k, g); keys.Add(k); }
                g.Add(o);
            }
            keys.Sort(Column.CompareValues);
            if (c.SortOrder == SortOrder.Descending) keys.Reverse();
            foreach (object k in keys)
            {
                List<object> g = k == null ? nullGroup : groups[k];
                object[] p = new object[path.Length + 1];
                path.CopyTo(p, 0);
                p[path.Length] = k;
                Column[] cols = new Column[p.Length];
                Array.Copy(groupBy, cols, p.Length);
                ListSection.GroupRow gr = new ListSection.GroupRow(cols, p, g.ToArray());
                result.Add(gr);
                if (!this.collapsed.Contains(gr)) this.AddGroupRows(result, g, groupBy, p);
            }
        }

        /// <summary>Makes and lays out the header and the row sections when items, columns or sizes changed.</summary>
        internal void EnsureLayout()
        {
            if (!this.dirty) return;
            this.dirty = false;
            int indent = this.columns.GroupedItems.Count * this.IndentWidthPerGroup;
            this.headerSection.Build(this.columns.VisibleItems, indent, this.HeaderHeight);
            List<RowIdentifier> ids = this.BuildRowIdentifiers();
            List<RowSection> newRows = new List<RowSection>(ids.Count);
            Dictionary<RowIdentifier, RowSection> laidOut = new Dictionary<RowIdentifier, RowSection>();
            if (!this.relayout) foreach (RowSection r in this.rows) if (!(r is GroupSection)) laidOut[r.RowIdentifier] = r;
            this.relayout = false;
            int width = Math.Max(this.headerSection.Size.Width, 1);
            int y = 0;
            using (Graphics g = this.CreateGraphics())
            {
                Section.GraphicsSettings gs = new Section.GraphicsSettings(g);
                for (int i = 0; i < ids.Count; i++)
                {
                    RowSection rs;
                    // A laid-out row is kept only for the very object it shows, not for one that Equals it.
                    if (laidOut.TryGetValue(ids[i], out rs) && ReferenceEquals(rs.Item, ids[i].Items[0]))
                    {
                        laidOut.Remove(ids[i]);
                        rs.Position = i;
                        MoveDown(rs, y - rs.Location.Y);
                        y += Math.Max(1, rs.Size.Height);
                        newRows.Add(rs);
                        continue;
                    }
                    rs = ids[i] is ListSection.GroupRow
                        ? this.sectionFactory.CreateGroupSection(this, ids[i], this.headerSection, i)
                        : this.sectionFactory.CreateRowSection(this, ids[i], this.headerSection, i);
                    rs.Parent = this.listSection;
                    rs.Location = new Point(0, y);
                    rs.Layout(gs, new Size(width, int.MaxValue / 4));
                    y += Math.Max(1, rs.Size.Height);
                    newRows.Add(rs);
                }
            }
            this.rows = newRows;
            this.contentHeight = y;
            this.contentWidth = width;
            // Rows that are gone leave the selection and the focus.
            HashSet<RowIdentifier> present = new HashSet<RowIdentifier>(ids);
            this.selectedItems.RemoveWhere(r => !present.Contains(r));
            if (this.focusedItem != null && !present.Contains(this.focusedItem)) this.SetFocus(null);
            this.UpdateScrollBars();
        }

        /// <summary>Moves a laid-out section and its children down (up when negative) by dy.</summary>
        private static void MoveDown(Section s, int dy)
        {
            if (dy == 0) return;
            s.Location = new Point(s.Location.X, s.Location.Y + dy);
            foreach (Section c in s.Children) MoveDown(c, dy);
        }

        private int IndexOf(RowIdentifier ri)
        {
            for (int i = 0; i < this.rows.Count; i++) if (this.rows[i].RowIdentifier.Equals(ri)) return i;
            return -1;
        }

        private static int MaxScroll(ScrollBar s) { return Math.Max(0, s.Maximum - s.LargeChange + 1); }
        private int MaxScrollV() { return MaxScroll(this.vScroll); }

        private void UpdateScrollBars()
        {
            Rectangle r = this.ClientRectangle;
            int viewH = r.Height - this.HeaderHeight, viewW = r.Width;
            bool needV = this.contentHeight > viewH;
            if (needV) viewW -= this.vScroll.Width;
            bool needH = this.contentWidth > viewW;
            if (needH) { viewH -= this.hScroll.Height; if (!needV && this.contentHeight > viewH) { needV = true; viewW -= this.vScroll.Width; } }
            this.vScroll.Visible = needV;
            this.hScroll.Visible = needH;
            if (needV)
            {
                this.vScroll.Maximum = Math.Max(0, this.contentHeight - 1);
                this.vScroll.LargeChange = Math.Max(1, viewH);
                this.vScroll.SmallChange = this.DefaultRowHeight;
                if (this.vScroll.Value > this.MaxScrollV()) this.vScroll.Value = this.MaxScrollV();
            }
            else this.vScroll.Value = 0;
            if (needH)
            {
                this.hScroll.Maximum = Math.Max(0, this.contentWidth - 1);
                this.hScroll.LargeChange = Math.Max(1, viewW);
                this.hScroll.SmallChange = 20;
                if (this.hScroll.Value > MaxScroll(this.hScroll)) this.hScroll.Value = MaxScroll(this.hScroll);
            }
            else this.hScroll.Value = 0;
        }

        // ---- painting ---------------------------------------------------------------------------------------

        protected override void OnPaint(PaintEventArgs e)
        {
            this.EnsureLayout();
            this.MeasureShownRows();
            Graphics g = e.Graphics;
            Section.GraphicsSettings gs = new Section.GraphicsSettings(g);
            Rectangle inner = this.Inner;
            g.SetClip(new Rectangle(inner.X, inner.Y + this.HeaderHeight, inner.Width, Math.Max(0, inner.Height - this.HeaderHeight)));
            Rectangle clip = Rectangle.Intersect(e.ClipRectangle, Rectangle.Round(g.ClipBounds));
            foreach (RowSection rs in this.VisibleRows()) if (clip.IntersectsWith(rs.HostBasedRectangle)) { rs.PaintBackground(gs); rs.Paint(gs, clip); }
            g.ResetClip();
            if (this.showHeaderSection)
            {
                g.SetClip(new Rectangle(inner.X, inner.Y, inner.Width, this.HeaderHeight));
                this.headerSection.Paint(gs, e.ClipRectangle);
                g.ResetClip();
            }
            if (this.borderStyle != BorderStyle.None)
                ControlPaint.DrawBorder(g, this.ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        /// <summary>Lays the shown rows out again before a paint (a caller that changed a row's object in place
        /// only invalidates the list); when a height changed, the rows under it move and the list paints again.</summary>
        private void MeasureShownRows()
        {
            List<RowSection> shown = new List<RowSection>(this.VisibleRows());
            bool changed = false;
            using (Graphics g = this.CreateGraphics())
                foreach (RowSection rs in shown)
                {
                    int height = rs.Size.Height;
                    rs.Layout(new Section.GraphicsSettings(g), new Size(this.contentWidth, int.MaxValue / 4));
                    changed |= rs.Size.Height != height;
                }
            if (!changed) return;
            int y = shown[0].Location.Y;
            for (int i = shown[0].Position; i < this.rows.Count; i++)
            {
                MoveDown(this.rows[i], y - this.rows[i].Location.Y);
                y += Math.Max(1, this.rows[i].Size.Height);
            }
            this.contentHeight = y;
            this.UpdateScrollBars();
            this.Invalidate();
        }

        private IEnumerable<RowSection> VisibleRows()
        {
            int top = this.vScroll.Visible ? this.vScroll.Value : 0;
            int bottom = top + this.Inner.Height;
            int i = this.FirstRowAt(top);
            for (; i < this.rows.Count && this.rows[i].Location.Y < bottom; i++) yield return this.rows[i];
        }

        /// <summary>Index of the row at a content y (binary search over the laid-out rows).</summary>
        private int FirstRowAt(int y)
        {
            int lo = 0, hi = this.rows.Count - 1, found = 0;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (this.rows[mid].Location.Y <= y) { found = mid; lo = mid + 1; } else hi = mid - 1;
            }
            return found;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!this.dirty) this.UpdateScrollBars();
        }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); this.SetDirty(); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); this.Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); this.Invalidate(); }

        // ---- mouse and keyboard ------------------------------------------------------------------------

        private RowSection RowAt(Point p)
        {
            if (p.Y < this.Inner.Y + this.HeaderHeight) return null;
            this.EnsureLayout();
            int y = p.Y - this.RowsOffset.Y;
            if (y < 0 || y >= this.contentHeight || this.rows.Count == 0) return null;
            return this.rows[this.FirstRowAt(y)];
        }

        private HeaderColumnSection HeaderAt(Point p, out bool onEdge)
        {
            onEdge = false;
            if (!this.showHeaderSection || p.Y >= this.Inner.Y + this.HeaderHeight) return null;
            foreach (Section s in this.headerSection.Children)
            {
                Rectangle r = s.HostBasedRectangle;
                if (p.X >= r.Right - 4 && p.X <= r.Right + 2) { onEdge = true; return (HeaderColumnSection)s; }
                if (r.Contains(p)) return (HeaderColumnSection)s;
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus();
            bool edge;
            HeaderColumnSection h = this.HeaderAt(e.Location, out edge);
            if (h != null)
            {
                if (edge && !h.Column.IsFixedWidth && e.Button == MouseButtons.Left)
                {
                    this.resizing = h.Column;
                    this.resizeStartX = e.X;
                    this.resizeStartWidth = h.Column.Width;
                }
                return;
            }
            RowSection row = this.RowAt(e.Location);
            if (row == null) return;
            GroupSection gsec = row as GroupSection;
            if (gsec != null && e.Button == MouseButtons.Left && gsec.ExpandBox.Contains(e.Location)) { this.ToggleGroup(gsec.GroupRow); return; }
            int index = this.rows.IndexOf(row);
            // A right click on a selected row keeps the selection for the context menu.
            if (e.Button == MouseButtons.Right && row.IsSelected) { this.SetFocus(row.RowIdentifier); return; }
            this.SelectIndex(index, (ModifierKeys & Keys.Control) != 0, (ModifierKeys & Keys.Shift) != 0);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.resizing != null)
            {
                this.resizing.Width = Math.Max(8, this.resizeStartWidth + e.X - this.resizeStartX);
                return;
            }
            bool edge;
            HeaderColumnSection h = this.HeaderAt(e.Location, out edge);
            this.Cursor = h != null && edge && !h.Column.IsFixedWidth ? Cursors.VSplit : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.resizing != null) { this.resizing = null; base.OnMouseUp(e); return; }
            base.OnMouseUp(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            bool edge;
            HeaderColumnSection h = this.HeaderAt(e.Location, out edge);
            if (h != null)
            {
                if (!edge && e.Button == MouseButtons.Left && this.AllowSorting) this.SortBy(h.Column);
                return;
            }
            RowSection row = this.RowAt(e.Location);
            if (row == null) return;
            CellSection cell = null;
            foreach (Section s in row.Children)
                if (s is CellSection && s.HostBasedRectangle.Left <= e.X && e.X < s.HostBasedRectangle.Right) { cell = (CellSection)s; break; }
            if (cell != null && this.MouseClickedCell != null) this.MouseClickedCell(this, new CellEventArgs(cell, e));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            RowSection row = this.RowAt(e.Location);
            if (row == null) return;
            GroupSection gsec = row as GroupSection;
            if (gsec != null) { this.ToggleGroup(gsec.GroupRow); return; }
            if (this.RowDoubleClicked != null) this.RowDoubleClicked(this, EventArgs.Empty);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!this.vScroll.Visible) return;
            int v = this.vScroll.Value - e.Delta / 120 * 3 * this.DefaultRowHeight;
            this.vScroll.Value = Math.Max(0, Math.Min(this.MaxScrollV(), v));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End: return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            this.EnsureLayout();
            if (this.rows.Count == 0) return;
            int cur = this.focusedItem != null ? this.IndexOf(this.focusedItem) : -1;
            int page = Math.Max(1, (this.Inner.Height - this.HeaderHeight) / Math.Max(1, this.DefaultRowHeight) - 1);
            int next = cur;
            switch (e.KeyCode)
            {
                case Keys.Up: next = Math.Max(0, cur - 1); break;
                case Keys.Down: next = Math.Min(this.rows.Count - 1, cur + 1); break;
                case Keys.PageUp: next = Math.Max(0, cur - page); break;
                case Keys.PageDown: next = Math.Min(this.rows.Count - 1, cur + page); break;
                case Keys.Home: next = 0; break;
                case Keys.End: next = this.rows.Count - 1; break;
                case Keys.Left:
                case Keys.Right:
                    GroupSection gsec = cur >= 0 ? this.rows[cur] as GroupSection : null;
                    if (gsec != null && gsec.IsExpanded == (e.KeyCode == Keys.Left)) this.ToggleGroup(gsec.GroupRow);
                    e.Handled = true;
                    return;
                case Keys.A:
                    if (e.Control && this.MultiSelect)
                    {
                        this.selectedItems.Suspend();
                        try { foreach (RowSection r in this.rows) this.selectedItems.Add(r.RowIdentifier); }
                        finally { this.selectedItems.Resume(); }
                        e.Handled = true;
                    }
                    return;
                default: return;
            }
            e.Handled = true;
            if (next < 0) next = 0;
            this.SelectIndex(next, false, e.Shift);
        }

        /// <summary>Selects a row as a click would: alone, toggled (ctrl) or as a range from the anchor (shift).</summary>
        private void SelectIndex(int index, bool toggle, bool range)
        {
            if (index < 0 || index >= this.rows.Count) return;
            RowIdentifier ri = this.rows[index].RowIdentifier;
            this.selectedItems.Suspend();
            try
            {
                if (range && this.MultiSelect && this.anchorIndex >= 0 && this.anchorIndex < this.rows.Count)
                {
                    if (!toggle) this.selectedItems.Clear();
                    int a = Math.Min(this.anchorIndex, index), b = Math.Max(this.anchorIndex, index);
                    for (int i = a; i <= b; i++) this.selectedItems.Add(this.rows[i].RowIdentifier);
                }
                else if (toggle && this.MultiSelect)
                {
                    if (this.selectedItems.Contains(ri)) this.selectedItems.Remove(ri); else this.selectedItems.Add(ri);
                    this.anchorIndex = index;
                }
                else
                {
                    this.selectedItems.Clear();
                    this.selectedItems.Add(ri);
                    this.anchorIndex = index;
                }
            }
            finally { this.selectedItems.Resume(); }
            this.SetFocus(ri);
            this.EnsureVisible(ri);
        }

        private void SetFocus(RowIdentifier ri)
        {
            if (Equals(ri, this.focusedItem)) return;
            RowIdentifier old = this.focusedItem;
            this.focusedItem = ri;
            this.Invalidate();
            if (this.RowFocusChanged != null) this.RowFocusChanged(this, new RowFocusChangedEventArgs(old, ri));
        }

        private void ToggleGroup(ListSection.GroupRow g)
        {
            if (!this.collapsed.Remove(g)) this.collapsed.Add(g);
            this.SetDirty();
        }

        /// <summary>Sorts by the column: ascending first, then flipping; the other columns stop sorting.</summary>
        private void SortBy(Column column)
        {
            SortOrder next = column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            foreach (Column c in this.columns) if (c != column && !this.columns.GroupedItems.Contains(c)) c.SortOrder = SortOrder.None;
            column.SortOrder = next;
        }

        // ---- layout state files ----------------------------------------------------------------------------

        /// <summary>Writes the columns' widths, order, sort orders and the grouping to an XML file.</summary>
        public void SerializeState(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write)) this.SerializeState(fs);
        }

        public void SerializeState(Stream stream)
        {
            using (XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true })) this.WriteState(w);
        }

        public void SerializeState(TextWriter writer)
        {
            using (XmlWriter w = XmlWriter.Create(writer, new XmlWriterSettings { Indent = true, CloseOutput = false })) this.WriteState(w);
        }

        private void WriteState(XmlWriter w)
        {
            {
                w.WriteStartElement("ListControlState");
                foreach (Column c in this.columns.Union(this.columns.GroupedItems))
                {
                    w.WriteStartElement("Column");
                    w.WriteAttributeString("Name", c.Name ?? string.Empty);
                    w.WriteAttributeString("Width", c.Width.ToString());
                    w.WriteAttributeString("SortOrder", c.SortOrder.ToString());
                    w.WriteAttributeString("Visible", this.columns.VisibleItems.IndexOf(c).ToString());
                    w.WriteAttributeString("Group", this.columns.GroupedItems.IndexOf(c).ToString());
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        /// <summary>Puts back what SerializeState wrote; a missing file leaves the layout as it is.</summary>
        public void DeSerializeState(string fileName)
        {
            if (!File.Exists(fileName)) return;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read)) this.DeSerializeState(fs);
        }

        public void DeSerializeState(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            this.ReadState(doc);
        }

        public void DeSerializeState(TextReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            this.ReadState(doc);
        }

        private void ReadState(XmlDocument doc)
        {
            SortedDictionary<int, Column> visible = new SortedDictionary<int, Column>();
            SortedDictionary<int, Column> grouped = new SortedDictionary<int, Column>();
            foreach (XmlElement e in doc.SelectNodes("/ListControlState/Column"))
            {
                Column c = this.columns[e.GetAttribute("Name")] ?? this.columns.GroupedItems.FirstOrDefault(g => g.Name == e.GetAttribute("Name"));
                if (c == null) continue;
                int n;
                if (int.TryParse(e.GetAttribute("Width"), out n) && n > 0) c.Width = n;
                SortOrder so;
                if (Enum.TryParse(e.GetAttribute("SortOrder"), out so)) c.SortOrder = so;
                if (int.TryParse(e.GetAttribute("Visible"), out n) && n >= 0) visible[n] = c;
                if (int.TryParse(e.GetAttribute("Group"), out n) && n >= 0) grouped[n] = c;
            }
            if (visible.Count > 0)
            {
                List<Column> rest = new List<Column>(this.columns.VisibleItems);
                this.columns.VisibleItems.Clear();
                foreach (Column c in visible.Values) this.columns.VisibleItems.Add(c);
                // Columns the file doesn't name keep showing, after the named ones.
                foreach (Column c in rest) if (!this.columns.VisibleItems.Contains(c) && this.FindInFile(doc, c) == null) this.columns.VisibleItems.Add(c);
            }
            this.columns.GroupedItems.Clear();
            foreach (Column c in grouped.Values) this.columns.GroupedItems.Add(c);
            this.SetDirty();
        }

        /// <summary>Height that shows the header and every row without a vertical scroll bar.</summary>
        public int IdealHeight
        {
            get
            {
                this.EnsureLayout();
                int height = this.HeaderHeight + this.contentHeight + (this.borderStyle != BorderStyle.None ? 2 : 0);
                if (this.contentWidth > this.ClientRectangle.Width) height += this.hScroll.Height;
                return height;
            }
        }

        private XmlElement FindInFile(XmlDocument doc, Column c)
        {
            foreach (XmlElement e in doc.SelectNodes("/ListControlState/Column")) if (e.GetAttribute("Name") == c.Name) return e;
            return null;
        }

        /// <summary>Lays the header and rows out again now, for rows whose content changed size.</summary>
        public void LayoutSections()
        {
            this.dirty = this.relayout = true;
            this.EnsureLayout();
            this.Invalidate();
        }
    }
}
