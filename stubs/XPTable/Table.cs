// Stand-in for XPTable's Table control, which no package registry serves here: draws the column model's header
// and the table model's rows (word-wrapped cells, images, grid lines), selects rows by click and keyboard, and
// scrolls. Written from what this suite's code calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace XPTable.Models
{
    public class Table : Control
    {
        private ColumnModel columnModel;
        private TableModel tableModel;
        private readonly VScrollBar vScroll = new VScrollBar();
        private int updating;
        private List<int> rowTops = new List<int>();
        private int contentHeight;
        private bool dirty = true;
        private int anchor = -1;

        public Table()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint |
                          ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            this.BackColor = SystemColors.Window;
            this.vScroll.Dock = DockStyle.Right;
            this.vScroll.Visible = false;
            this.vScroll.ValueChanged += delegate { this.Invalidate(); };
            this.Controls.Add(this.vScroll);
            this.GridColor = SystemColors.Control;
            this.HeaderHeight = 20;
        }

        public bool EnableWordWrap { get; set; }
        public bool FullRowSelect { get; set; }
        public GridLines GridLines { get; set; }
        public Color GridColor { get; set; }
        public bool MultiSelect { get; set; }
        public string NoItemsText { get; set; }
        public SelectionStyle SelectionStyle { get; set; }
        public bool ShowSelectionRectangle { get; set; }
        public int HeaderHeight { get; set; }

        public ColumnModel ColumnModel
        {
            get { return this.columnModel; }
            set
            {
                if (this.columnModel != null) this.columnModel.Changed -= this.Model_Changed;
                this.columnModel = value;
                if (value != null) value.Changed += this.Model_Changed;
                this.ModelChanged();
            }
        }

        public TableModel TableModel
        {
            get { return this.tableModel; }
            set
            {
                if (this.tableModel != null) this.tableModel.Table = null;
                this.tableModel = value;
                if (value != null) value.Table = this;
                this.ModelChanged();
            }
        }

        public int RowCount { get { return this.tableModel != null ? this.tableModel.Rows.Count : 0; } }
        public int ColumnCount { get { return this.columnModel != null ? this.columnModel.Count : 0; } }

        /// <summary>The selected rows, top to bottom.</summary>
        public Row[] SelectedItems
        {
            get
            {
                List<Row> l = new List<Row>();
                if (this.tableModel != null)
                    foreach (int i in this.tableModel.Selections.SelectedIndicies) if (i < this.RowCount) l.Add(this.tableModel.Rows[i]);
                return l.ToArray();
            }
        }

        public void BeginUpdate() { this.updating++; }
        public void EndUpdate() { if (this.updating > 0 && --this.updating == 0) this.ModelChanged(); }

        private void Model_Changed(object sender, EventArgs e) { this.ModelChanged(); }
        internal void ModelChanged()
        {
            this.dirty = true;
            if (this.updating == 0) this.Invalidate();
        }

        private int CellWidth(int column) { return this.columnModel[column].Width; }

        /// <summary>Row heights: one line, or the tallest word-wrapped cell.</summary>
        private void EnsureLayout()
        {
            if (!this.dirty) return;
            this.dirty = false;
            this.rowTops = new List<int>();
            int y = 0, line = this.Font.Height + 4;
            using (Graphics g = this.CreateGraphics())
            {
                for (int r = 0; r < this.RowCount; r++)
                {
                    this.rowTops.Add(y);
                    int h = line;
                    Row row = this.tableModel.Rows[r];
                    for (int c = 0; c < row.Cells.Count && c < this.ColumnCount; c++)
                    {
                        Cell cell = row.Cells[c];
                        if (!(this.EnableWordWrap && cell.WordWrap)) continue;
                        string text = this.columnModel[c].Format(cell);
                        if (text.Length == 0) continue;
                        h = Math.Max(h, (int)Math.Ceiling(g.MeasureString(text, this.Font, Math.Max(1, this.CellWidth(c) - 6)).Height) + 4);
                    }
                    y += h;
                }
            }
            this.rowTops.Add(y);
            this.contentHeight = y;
            int view = this.ClientSize.Height - this.HeaderHeight;
            this.vScroll.Visible = this.contentHeight > view;
            if (this.vScroll.Visible)
            {
                this.vScroll.Maximum = Math.Max(0, this.contentHeight - 1);
                this.vScroll.LargeChange = Math.Max(1, view);
                this.vScroll.SmallChange = line;
                this.vScroll.Value = Math.Min(this.vScroll.Value, Math.Max(0, this.vScroll.Maximum - this.vScroll.LargeChange + 1));
            }
            else this.vScroll.Value = 0;
        }

        /// <summary>Scrolls the row into view.</summary>
        public void EnsureVisible(int row, int column)
        {
            this.EnsureLayout();
            if (row < 0 || row >= this.RowCount || !this.vScroll.Visible) return;
            int top = this.rowTops[row], bottom = this.rowTops[row + 1], view = this.ClientSize.Height - this.HeaderHeight;
            int max = Math.Max(0, this.vScroll.Maximum - this.vScroll.LargeChange + 1);
            if (top < this.vScroll.Value) this.vScroll.Value = top;
            else if (bottom > this.vScroll.Value + view) this.vScroll.Value = Math.Min(max, bottom - view);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.EnsureLayout();
            Graphics g = e.Graphics;
            int width = this.ClientSize.Width - (this.vScroll.Visible ? this.vScroll.Width : 0);
            int scroll = this.vScroll.Visible ? this.vScroll.Value : 0;
            g.SetClip(new Rectangle(0, this.HeaderHeight, width, Math.Max(0, this.ClientSize.Height - this.HeaderHeight)));
            if (this.RowCount == 0 && !string.IsNullOrEmpty(this.NoItemsText))
                TextRenderer.DrawText(g, this.NoItemsText, this.Font, new Rectangle(0, this.HeaderHeight + 4, width, this.Font.Height + 4), SystemColors.GrayText);
            for (int r = 0; r < this.RowCount; r++)
            {
                int top = this.rowTops[r] - scroll + this.HeaderHeight, bottom = this.rowTops[r + 1] - scroll + this.HeaderHeight;
                if (bottom < this.HeaderHeight) continue;
                if (top > this.ClientSize.Height) break;
                this.PaintRow(g, r, top, bottom - top, width);
            }
            g.ResetClip();
            this.PaintHeader(g, width);
        }

        private void PaintRow(Graphics g, int r, int top, int height, int width)
        {
            Row row = this.tableModel.Rows[r];
            bool selected = this.tableModel.Selections.IsRowSelected(r);
            if (selected) g.FillRectangle(this.Focused ? SystemBrushes.Highlight : SystemBrushes.ControlLight, 0, top, Math.Min(width, this.columnModel.TotalColumnWidth), height);
            int x = 0;
            for (int c = 0; c < this.ColumnCount; c++)
            {
                Column col = this.columnModel[c];
                if (!col.Visible) continue;
                Rectangle cellRect = new Rectangle(x, top, col.Width, height);
                if (c < row.Cells.Count)
                {
                    Cell cell = row.Cells[c];
                    Rectangle textRect = Rectangle.Inflate(cellRect, -3, -2);
                    if (cell.Image != null && (col is ImageColumn || cell.Text == null))
                    {
                        int ih = Math.Min(cell.Image.Height, textRect.Height);
                        g.DrawImage(cell.Image, textRect.X, textRect.Y, cell.Image.Width * ih / Math.Max(1, cell.Image.Height), ih);
                        textRect.X += cell.Image.Width + 3;
                        textRect.Width -= cell.Image.Width + 3;
                    }
                    TextFormatFlags f = TextFormatFlags.NoPrefix | (this.EnableWordWrap && cell.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                    f |= row.Alignment == RowAlignment.Top ? TextFormatFlags.Top : row.Alignment == RowAlignment.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter;
                    if (!(col is ImageColumn) || ((ImageColumn)col).DrawText)
                        TextRenderer.DrawText(g, col.Format(cell), this.Font, textRect, selected && this.Focused ? SystemColors.HighlightText : this.ForeColor, f);
                }
                if (this.GridLines == GridLines.Columns || this.GridLines == GridLines.Both)
                    using (Pen p = new Pen(this.GridColor)) g.DrawLine(p, cellRect.Right - 1, top, cellRect.Right - 1, top + height);
                x += col.Width;
            }
            if (this.GridLines == GridLines.Rows || this.GridLines == GridLines.Both)
                using (Pen p = new Pen(this.GridColor)) g.DrawLine(p, 0, top + height - 1, width, top + height - 1);
        }

        private void PaintHeader(Graphics g, int width)
        {
            g.FillRectangle(SystemBrushes.Control, 0, 0, width, this.HeaderHeight);
            int x = 0;
            for (int c = 0; c < this.ColumnCount; c++)
            {
                Column col = this.columnModel[c];
                if (!col.Visible) continue;
                Rectangle r = new Rectangle(x, 0, col.Width, this.HeaderHeight);
                TextRenderer.DrawText(g, col.Text, this.Font, Rectangle.Inflate(r, -3, 0), SystemColors.ControlText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                g.DrawLine(SystemPens.ControlDark, r.Right - 1, 2, r.Right - 1, r.Bottom - 3);
                x += col.Width;
            }
            g.DrawLine(SystemPens.ControlDark, 0, this.HeaderHeight - 1, width, this.HeaderHeight - 1);
        }

        private int RowAt(int y)
        {
            this.EnsureLayout();
            if (y < this.HeaderHeight) return -1;
            int cy = y - this.HeaderHeight + (this.vScroll.Visible ? this.vScroll.Value : 0);
            for (int r = 0; r < this.RowCount; r++) if (cy >= this.rowTops[r] && cy < this.rowTops[r + 1]) return r;
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus();
            int r = this.RowAt(e.Y);
            if (r < 0) return;
            this.SelectRow(r, (ModifierKeys & Keys.Control) != 0, (ModifierKeys & Keys.Shift) != 0);
        }

        private void SelectRow(int r, bool toggle, bool range)
        {
            Selection s = this.tableModel.Selections;
            int last = Math.Max(0, this.ColumnCount - 1);
            if (range && this.MultiSelect && this.anchor >= 0) s.SelectCells(this.anchor, 0, r, last);
            else if (toggle && this.MultiSelect)
            {
                if (s.IsRowSelected(r)) s.RemoveCells(r, 0, r, last); else s.AddCells(r, 0, r, last);
                this.anchor = r;
            }
            else { s.SelectCells(r, 0, r, last); this.anchor = r; }
            this.EnsureVisible(r, 0);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            Keys k = keyData & Keys.KeyCode;
            return k == Keys.Up || k == Keys.Down || k == Keys.Home || k == Keys.End || k == Keys.PageUp || k == Keys.PageDown || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || this.RowCount == 0) return;
            int[] sel = this.tableModel.Selections.SelectedIndicies;
            int cur = this.anchor >= 0 ? this.anchor : (sel.Length > 0 ? sel[0] : -1);
            int next;
            switch (e.KeyCode)
            {
                case Keys.Up: next = Math.Max(0, cur - 1); break;
                case Keys.Down: next = Math.Min(this.RowCount - 1, cur + 1); break;
                case Keys.Home: next = 0; break;
                case Keys.End: next = this.RowCount - 1; break;
                case Keys.PageUp: next = Math.Max(0, cur - 10); break;
                case Keys.PageDown: next = Math.Min(this.RowCount - 1, cur + 10); break;
                default: return;
            }
            e.Handled = true;
            this.SelectRow(next, false, e.Shift);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!this.vScroll.Visible) return;
            int max = Math.Max(0, this.vScroll.Maximum - this.vScroll.LargeChange + 1);
            this.vScroll.Value = Math.Max(0, Math.Min(max, this.vScroll.Value - e.Delta / 120 * 3 * (this.Font.Height + 4)));
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); this.dirty = true; }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); this.Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); this.Invalidate(); }
    }
}
