// Stand-in for BinaryComponents SuperList's sections (the laid-out, painted parts of the list: header, rows,
// cells), which no package registry serves here. Written from what this suite's code overrides and calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BinaryComponents.WinFormsUtility.Drawing;

namespace BinaryComponents.SuperList
{
    /// <summary>Names one row of the list: an item, or a group of items sharing group values.</summary>
    public abstract class RowIdentifier
    {
        /// <summary>The item of a plain row, or every item of a group.</summary>
        public abstract object[] Items { get; }
    }
}

namespace BinaryComponents.SuperList.Sections
{
    /// <summary>What sections need from the control that shows them.</summary>
    public interface ISectionHost
    {
        SectionFactory SectionFactory { get; }
        Font Font { get; }
        Section FocusedSection { get; }
        ListControl ListControl { get; }
        Point HeaderOffset { get; }
        Point RowsOffset { get; }
        void Invalidate(Rectangle rectangle);
    }

    /// <summary>A rectangle of the list that lays itself out and paints itself, with child sections.</summary>
    public abstract class Section
    {
        /// <summary>What painting and layout draw with.</summary>
        public class GraphicsSettings
        {
            public GraphicsSettings(Graphics graphics) { this.Graphics = graphics; }
            public Graphics Graphics { get; private set; }
        }

        private readonly List<Section> children = new List<Section>();

        protected Section(ISectionHost host) { this.Host = host; }

        public ISectionHost Host { get; private set; }
        public Section Parent { get; internal set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Rectangle Rectangle { get { return new Rectangle(this.Location, this.Size); } }
        public SectionChildren Children { get { return new SectionChildren(this); } }
        internal List<Section> ChildList { get { return this.children; } }

        /// <summary>Where the section is on the control (its rectangle moved by the scroll position).</summary>
        public Rectangle HostBasedRectangle
        {
            get
            {
                Point o = this.HostOffset;
                Rectangle r = this.Rectangle;
                r.Offset(o);
                return r;
            }
        }
        protected internal virtual Point HostOffset { get { return this.Parent != null ? this.Parent.HostOffset : this.Host.RowsOffset; } }

        public virtual void Layout(GraphicsSettings gs, Size maximumSize) { }

        public virtual void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            foreach (Section s in this.children.ToArray())
                if (clipRect.IntersectsWith(s.HostBasedRectangle)) s.Paint(gs, clipRect);
        }

        public void DeleteChildren()
        {
            foreach (Section s in this.children) s.Parent = null;
            this.children.Clear();
        }

        public void Invalidate() { this.Host.Invalidate(this.HostBasedRectangle); }

        /// <summary>The deepest section under a point of the control.</summary>
        public virtual Section SectionFromPoint(Point pt)
        {
            for (int i = this.children.Count - 1; i >= 0; i--)
                if (this.children[i].HostBasedRectangle.Contains(pt)) return this.children[i].SectionFromPoint(pt);
            return this;
        }
    }

    /// <summary>The child sections of a section.</summary>
    public struct SectionChildren : IEnumerable<Section>
    {
        private readonly Section owner;
        internal SectionChildren(Section owner) { this.owner = owner; }
        public int Count { get { return this.owner.ChildList.Count; } }
        public Section this[int index] { get { return this.owner.ChildList[index]; } }
        public void Add(Section s) { s.Parent = this.owner; this.owner.ChildList.Add(s); }
        public void Remove(Section s) { if (this.owner.ChildList.Remove(s)) s.Parent = null; }
        public void Clear() { this.owner.DeleteChildren(); }
        public IEnumerator<Section> GetEnumerator() { return this.owner.ChildList.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    /// <summary>The column headers.</summary>
    public class HeaderSection : Section
    {
        public HeaderSection(ISectionHost host) : base(host) { }
        protected internal override Point HostOffset { get { return this.Host.HeaderOffset; } }

        /// <summary>One header column section per shown column, side by side after the group indent.</summary>
        public void Build(IList<Column> columns, int indent, int height)
        {
            this.DeleteChildren();
            int x = indent;
            foreach (Column c in columns)
            {
                HeaderColumnSection h = this.Host.SectionFactory.CreateHeaderColumnSection(this.Host, c);
                h.Location = new Point(x, 0);
                h.Size = new Size(c.Width, height);
                this.Children.Add(h);
                x += c.Width;
            }
            this.Location = Point.Empty;
            this.Size = new Size(x, height);
        }

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            Rectangle r = this.HostBasedRectangle;
            r.Width = Math.Max(r.Width, (int)gs.Graphics.VisibleClipBounds.Width + Math.Abs(r.X));
            gs.Graphics.FillRectangle(SystemBrushes.Control, r);
            base.Paint(gs, clipRect);
            gs.Graphics.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
        }
    }

    /// <summary>The header of one column.</summary>
    public class HeaderColumnSection : Section
    {
        public HeaderColumnSection(ISectionHost host, Column column) : base(host) { this.Column = column; }
        public Column Column { get; private set; }

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            Graphics g = gs.Graphics;
            Rectangle r = this.HostBasedRectangle;
            int x = r.X + 4;
            if (this.Column.HeaderIcon != null)
            {
                int ih = Math.Min(16, Math.Min(this.Column.HeaderIcon.Height, r.Height));
                g.DrawIcon(this.Column.HeaderIcon, new Rectangle(x, r.Y + (r.Height - ih) / 2, ih, ih));
                x += ih + 2;
            }
            int arrow = this.Column.ShowHeaderSortArrow && this.Column.SortOrder != SortOrder.None ? 12 : 0;
            if (this.Column.ShowHeaderText)
                GdiPlusEx.DrawString(g, this.Column.Caption, this.Host.Font, SystemColors.ControlText,
                    new Rectangle(x, r.Y, r.Right - x - arrow - 2, r.Height), GdiPlusEx.Alignment.Left, GdiPlusEx.VAlignment.Center,
                    GdiPlusEx.TextSplitting.SingleLineEllipsis, GdiPlusEx.Ampersands.Display);
            if (arrow > 0 && r.Width > 16)
            {
                int ax = r.Right - 12, ay = r.Y + r.Height / 2;
                Point[] tri = this.Column.SortOrder == SortOrder.Ascending
                    ? new[] { new Point(ax, ay + 2), new Point(ax + 8, ay + 2), new Point(ax + 4, ay - 2) }
                    : new[] { new Point(ax, ay - 2), new Point(ax + 8, ay - 2), new Point(ax + 4, ay + 2) };
                g.FillPolygon(SystemBrushes.ControlDark, tri);
            }
            g.DrawLine(SystemPens.ControlDark, r.Right - 1, r.Top + 3, r.Right - 1, r.Bottom - 4);
        }
    }

    /// <summary>The area of the rows; the host's focused section when the list has the focus.</summary>
    public class ListSection : Section
    {
        public ListSection(ISectionHost host) : base(host) { }

        /// <summary>A row showing one item.</summary>
        public sealed class NonGroupRow : RowIdentifier
        {
            private readonly object item;
            public NonGroupRow(object item) { this.item = item; }
            public object Item { get { return this.item; } }
            public override object[] Items { get { return new object[] { this.item }; } }
            public override bool Equals(object obj)
            {
                NonGroupRow o = obj as NonGroupRow;
                return o != null && Equals(o.item, this.item);
            }
            public override int GetHashCode() { return this.item == null ? 0 : this.item.GetHashCode(); }
            public override string ToString() { return Convert.ToString(this.item); }
        }

        /// <summary>The header row of a group: the items sharing the group values of the grouped columns.</summary>
        public sealed class GroupRow : RowIdentifier
        {
            private readonly object[] items;
            internal GroupRow(Column[] columns, object[] values, object[] items)
            {
                this.Columns = columns;
                this.GroupValues = values;
                this.items = items;
            }
            public Column[] Columns { get; private set; }
            public object[] GroupValues { get; private set; }
            public int Depth { get { return this.GroupValues.Length - 1; } }
            public Column Column { get { return this.Columns[this.Depth]; } }
            public object GroupValue { get { return this.GroupValues[this.Depth]; } }
            public override object[] Items { get { return this.items; } }
            public override bool Equals(object obj)
            {
                GroupRow o = obj as GroupRow;
                if (o == null || o.GroupValues.Length != this.GroupValues.Length) return false;
                for (int i = 0; i < this.GroupValues.Length; i++)
                    if (!Equals(o.GroupValues[i], this.GroupValues[i]) || o.Columns[i] != this.Columns[i]) return false;
                return true;
            }
            public override int GetHashCode()
            {
                int h = this.GroupValues.Length;
                foreach (object v in this.GroupValues) h = h * 31 + (v == null ? 0 : v.GetHashCode());
                return h;
            }
            public override string ToString() { return Convert.ToString(this.GroupValue); }
        }
    }

    /// <summary>One row: a cell section per shown column, after the indent of its groups.</summary>
    public class RowSection : Section
    {
        public RowSection(ListControl listControl, RowIdentifier rowIdentifier, HeaderSection headerSection, int position)
            : base(listControl)
        {
            this.ListControl = listControl;
            this.RowIdentifier = rowIdentifier;
            this.HeaderSection = headerSection;
            this.Position = position;
        }
        public ListControl ListControl { get; private set; }
        public RowIdentifier RowIdentifier { get; private set; }
        public HeaderSection HeaderSection { get; private set; }
        public int Position { get; internal set; }
        public object Item { get { object[] i = this.RowIdentifier.Items; return i.Length > 0 ? i[0] : null; } }
        public ListSection ListSection { get { return this.ListControl.ListSection; } }
        public bool IsSelected { get { return this.ListControl.SelectedItems.Contains(this.RowIdentifier); } }
        public bool IsFocused { get { return Equals(this.ListControl.FocusedItem, this.RowIdentifier); } }
        /// <summary>The indent of the row's groups.</summary>
        public int IndentWidth { get { return this.ListControl.Columns.GroupedItems.Count * this.ListControl.IndentWidthPerGroup; } }

        public override void Layout(GraphicsSettings gs, Size maximumSize)
        {
            this.DeleteChildren();
            int height = this.ListControl.DefaultRowHeight;
            foreach (Section s in this.HeaderSection.Children)
            {
                HeaderColumnSection hcs = s as HeaderColumnSection;
                if (hcs == null) continue;
                CellSection cell = this.Host.SectionFactory.CreateCellSection(this.Host, hcs, this.Item);
                this.Children.Add(cell);
                cell.Location = new Point(hcs.Location.X, this.Location.Y);
                cell.Layout(gs, new Size(hcs.Column.Width, maximumSize.Height));
                height = Math.Max(height, cell.Size.Height);
            }
            this.Size = new Size(Math.Max(this.HeaderSection.Rectangle.Width, maximumSize.Width), height);
            foreach (Section c in this.Children) c.Size = new Size(c.Size.Width, height);
        }

        /// <summary>Fills the row's selection (or alternating) background; the list paints it before the row,
        /// so rows whose section overrides Paint get it too.</summary>
        internal virtual void PaintBackground(GraphicsSettings gs)
        {
            Rectangle r = this.HostBasedRectangle;
            if (this.IsSelected)
            {
                Rectangle sel = new Rectangle(r.X + this.IndentWidth, r.Y, r.Width - this.IndentWidth, r.Height);
                gs.Graphics.FillRectangle(this.Host.FocusedSection == this.ListSection ? SystemBrushes.Highlight : SystemBrushes.ControlLight, sel);
            }
            else if (this.ListControl.AlternatingRowColor != Color.Empty && this.Position % 2 == 1)
            {
                using (SolidBrush b = new SolidBrush(this.ListControl.AlternatingRowColor)) gs.Graphics.FillRectangle(b, r.X + this.IndentWidth, r.Y, r.Width - this.IndentWidth, r.Height);
            }
        }

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            Rectangle r = this.HostBasedRectangle;
            if (this.IndentWidth > 0) this.PaintIndentArea(gs.Graphics, new Rectangle(r.X, r.Y, this.IndentWidth, r.Height));
            base.Paint(gs, clipRect);
            if (this.IsFocused && this.Host.FocusedSection == this.ListSection)
                ControlPaint.DrawFocusRectangle(gs.Graphics, new Rectangle(r.X + this.IndentWidth, r.Y, r.Width - this.IndentWidth, r.Height));
            Rectangle line = this.Rectangle;
            line.X += this.IndentWidth;
            this.PaintSeparatorLine(gs.Graphics, line);
        }

        /// <summary>Fills the indent left of the row's cells.</summary>
        public void PaintIndentArea(Graphics g, Rectangle rect)
        {
            Color c = this.ListControl.IndentColor;
            if (c == Color.Empty) return;
            using (SolidBrush b = new SolidBrush(c)) g.FillRectangle(b, rect);
        }

        /// <summary>Draws the line under the row (the rectangle is in row coordinates).</summary>
        public void PaintSeparatorLine(Graphics g, Rectangle rect)
        {
            Color c = this.ListControl.SeparatorColor;
            if (c == Color.Empty) return;
            Point o = this.HostOffset;
            using (Pen p = new Pen(c)) g.DrawLine(p, rect.Left + o.X, rect.Bottom - 1 + o.Y, rect.Right + o.X, rect.Bottom - 1 + o.Y);
        }
    }

    /// <summary>The header row of a group: an expand box, the grouped column's caption, the value and the count.</summary>
    public class GroupSection : RowSection
    {
        public GroupSection(ListControl listControl, RowIdentifier rowIdentifier, HeaderSection headerSection, int position)
            : base(listControl, rowIdentifier, headerSection, position) { }

        public ListSection.GroupRow GroupRow { get { return (ListSection.GroupRow)this.RowIdentifier; } }
        public int Depth { get { return this.GroupRow.Depth; } }
        public bool IsExpanded { get { return !this.ListControl.IsCollapsed(this.GroupRow); } }
        internal Rectangle ExpandBox
        {
            get
            {
                Rectangle r = this.HostBasedRectangle;
                int x = r.X + this.Depth * this.ListControl.IndentWidthPerGroup + 4;
                return new Rectangle(x, r.Y + (r.Height - 9) / 2, 9, 9);
            }
        }

        public override void Layout(GraphicsSettings gs, Size maximumSize)
        {
            this.DeleteChildren();
            this.Size = new Size(Math.Max(this.HeaderSection.Rectangle.Width, maximumSize.Width), this.ListControl.DefaultRowHeight + 4);
        }

        /// <summary>A group row fills its own body.</summary>
        internal override void PaintBackground(GraphicsSettings gs) { }

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            Graphics g = gs.Graphics;
            Rectangle r = this.HostBasedRectangle;
            int indent = this.Depth * this.ListControl.IndentWidthPerGroup;
            if (indent > 0) this.PaintIndentArea(g, new Rectangle(r.X, r.Y, indent, r.Height));
            Rectangle body = new Rectangle(r.X + indent, r.Y, r.Width - indent, r.Height);
            if (this.IsSelected)
                g.FillRectangle(this.Host.FocusedSection == this.ListSection ? SystemBrushes.Highlight : SystemBrushes.ControlLight, body);
            Rectangle box = this.ExpandBox;
            g.FillRectangle(SystemBrushes.Window, box);
            g.DrawRectangle(SystemPens.ControlDark, box);
            g.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
            if (!this.IsExpanded) g.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
            ListSection.GroupRow gr = this.GroupRow;
            string text = string.Format("{0}: {1} ({2})", gr.Column.Caption, gr.GroupValue == null ? "(none)" : gr.GroupValue.ToString(), gr.Items.Length);
            using (Font bold = new Font(this.Host.Font, FontStyle.Bold))
                GdiPlusEx.DrawString(g, text, bold, this.IsSelected && this.Host.FocusedSection == this.ListSection ? SystemColors.HighlightText : SystemColors.WindowText,
                    new Rectangle(box.Right + 6, r.Y, Math.Max(0, r.Right - box.Right - 6), r.Height), GdiPlusEx.Alignment.Left, GdiPlusEx.VAlignment.Center,
                    GdiPlusEx.TextSplitting.SingleLineEllipsis, GdiPlusEx.Ampersands.Display);
            using (Pen p = new Pen(SystemColors.ControlDark)) g.DrawLine(p, body.Left, body.Bottom - 1, body.Right, body.Bottom - 1);
        }
    }

    /// <summary>One cell: the column's formatted value of the row's item.</summary>
    public class CellSection : Section
    {
        public CellSection(ISectionHost host, HeaderColumnSection hcs, object item) : base(host)
        {
            this.HeaderColumnSection = hcs;
            this.Item = item;
        }
        public HeaderColumnSection HeaderColumnSection { get; private set; }
        public Column Column { get { return this.HeaderColumnSection.Column; } }
        public object Item { get; private set; }
        public string Text { get { return this.Column.GetFormattedValue(this.Item); } }
        public object Value { get { return this.Column.GetValue(this.Item); } }
        protected bool IsSelected { get { RowSection r = this.Parent as RowSection; return r != null && r.IsSelected; } }

        public override void Layout(GraphicsSettings gs, Size maximumSize)
        {
            int h = this.Host.ListControl.DefaultRowHeight;
            if (this.Column.WrapText && !string.IsNullOrEmpty(this.Text))
            {
                SizeF s = gs.Graphics.MeasureString(this.Text, this.Host.Font, Math.Max(1, maximumSize.Width - 6));
                h = Math.Max(h, (int)Math.Ceiling(s.Height) + 4);
            }
            this.Size = new Size(maximumSize.Width, h);
        }

        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            Rectangle r = this.HostBasedRectangle;
            r.Inflate(-3, -2);
            Color color = this.IsSelected && this.Host.FocusedSection == ((RowSection)this.Parent).ListSection ? SystemColors.HighlightText
                : this.Column.ColumnItemFontColorAccessor != null ? this.Column.ColumnItemFontColorAccessor(this.Item) : this.Host.ListControl.ForeColor;
            GdiPlusEx.Alignment a;
            switch (this.Column.Alignment)
            {
                case Alignment.Center: case Alignment.MiddleCenter: case Alignment.TopCenter: case Alignment.BottomCenter: a = GdiPlusEx.Alignment.Center; break;
                case Alignment.Right: case Alignment.MiddleRight: case Alignment.Far: case Alignment.FarCenter: case Alignment.TopRight: case Alignment.TopFar: case Alignment.BottomRight: case Alignment.BottomFar: a = GdiPlusEx.Alignment.Right; break;
                default: a = GdiPlusEx.Alignment.Left; break;
            }
            GdiPlusEx.VAlignment v = this.Column.VerticalAlignment == VerticalAlignment.Top ? GdiPlusEx.VAlignment.Top
                : this.Column.VerticalAlignment == VerticalAlignment.Bottom ? GdiPlusEx.VAlignment.Bottom : GdiPlusEx.VAlignment.Center;
            // The Top*/Bottom* alignments also place the text vertically.
            string align = this.Column.Alignment.ToString();
            if (align.StartsWith("Top")) v = GdiPlusEx.VAlignment.Top;
            else if (align.StartsWith("Bottom")) v = GdiPlusEx.VAlignment.Bottom;
            GdiPlusEx.DrawString(gs.Graphics, this.Text, this.Host.Font, color, r, a, v,
                this.Column.WrapText ? GdiPlusEx.TextSplitting.MultiLine : GdiPlusEx.TextSplitting.SingleLineEllipsis, GdiPlusEx.Ampersands.Display);
        }
    }

    /// <summary>Makes the sections of the list; override to show cells or rows in another way.</summary>
    public class SectionFactory
    {
        public virtual CellSection CreateCellSection(ISectionHost host, HeaderColumnSection hcs, object item)
        {
            return new CellSection(host, hcs, item);
        }
        public virtual RowSection CreateRowSection(ListControl listControl, RowIdentifier rowIdentifier, HeaderSection headerSection, int position)
        {
            return new RowSection(listControl, rowIdentifier, headerSection, position);
        }
        public virtual GroupSection CreateGroupSection(ListControl listControl, RowIdentifier rowIdentifier, HeaderSection headerSection, int position)
        {
            return new GroupSection(listControl, rowIdentifier, headerSection, position);
        }
        public virtual HeaderColumnSection CreateHeaderColumnSection(ISectionHost host, Column column)
        {
            return new HeaderColumnSection(host, column);
        }
    }
}
