// Stand-in for XPTable (table control, its column and table models), which no package registry serves here.
// Written from what this suite's code calls: a custom-drawn read-only table of rows and cells with a header,
// word-wrapped cells, cell-range selection and scrolling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XPTable.Models
{
    public enum GridLines { None, Columns, Rows, Both }
    public enum SelectionStyle { ListView, Grid }
    public enum RowAlignment { Top, Center, Bottom }

    /// <summary>A column of the table.</summary>
    public abstract class Column
    {
        private int width;
        protected Column(string text, int width) { this.Text = text; this.width = width; this.Sortable = true; this.Editable = true; this.Visible = true; }
        public string Text { get; set; }
        public bool Sortable { get; set; }
        public bool Editable { get; set; }
        public bool Visible { get; set; }
        internal ColumnModel Model { get; set; }
        public int Width
        {
            get { return this.width; }
            set { this.width = Math.Max(0, value); if (this.Model != null) this.Model.OnChanged(); }
        }
        /// <summary>The text a cell of this column shows.</summary>
        public virtual string Format(Cell cell)
        {
            if (!string.IsNullOrEmpty(cell.Text)) return cell.Text;
            return cell.Data == null ? string.Empty : cell.Data.ToString();
        }
    }

    public class TextColumn : Column
    {
        public TextColumn(string text) : base(text, 75) { }
        public TextColumn(string text, int width) : base(text, width) { }
    }

    /// <summary>A column showing each cell's image before its text.</summary>
    public class ImageColumn : Column
    {
        public ImageColumn(string text, Image image, int width) : base(text, width) { this.Image = image; this.DrawText = true; }
        public ImageColumn(string text, int width) : this(text, null, width) { }
        public Image Image { get; set; }
        public bool DrawText { get; set; }
    }

    /// <summary>A column showing dates in the chosen format.</summary>
    public class DateTimeColumn : Column
    {
        public DateTimeColumn(string text, int width) : base(text, width)
        {
            this.DateTimeFormat = DateTimePickerFormat.Long;
            this.CustomDateTimeFormat = "G";
            this.ShowDropDownButton = true;
        }
        public DateTimeColumn(string text) : this(text, 75) { }
        public DateTimePickerFormat DateTimeFormat { get; set; }
        public string CustomDateTimeFormat { get; set; }
        public bool ShowDropDownButton { get; set; }
        public override string Format(Cell cell)
        {
            if (!(cell.Data is DateTime)) return base.Format(cell);
            DateTime d = (DateTime)cell.Data;
            switch (this.DateTimeFormat)
            {
                case DateTimePickerFormat.Short: return d.ToShortDateString();
                case DateTimePickerFormat.Time: return d.ToLongTimeString();
                case DateTimePickerFormat.Custom: return d.ToString(this.CustomDateTimeFormat);
                default: return d.ToLongDateString();
            }
        }
    }

    public class ColumnModel
    {
        private readonly List<Column> columns = new List<Column>();
        public ColumnModel() { }
        public ColumnModel(Column[] columns) { foreach (Column c in columns) this.Add(c); }
        internal event EventHandler Changed;
        internal void OnChanged() { if (this.Changed != null) this.Changed(this, EventArgs.Empty); }
        public IList<Column> Columns { get { return this.columns.AsReadOnly(); } }
        public void Add(Column c) { c.Model = this; this.columns.Add(c); this.OnChanged(); }
        public int Count { get { return this.columns.Count; } }
        public Column this[int index] { get { return this.columns[index]; } }
        public int TotalColumnWidth { get { int w = 0; foreach (Column c in this.columns) if (c.Visible) w += c.Width; return w; } }
    }

    /// <summary>One cell: text, a value and an optional image.</summary>
    public class Cell
    {
        public Cell() { }
        public Cell(string text) { this.Text = text; }
        public Cell(object data) { this.Data = data; }
        public Cell(string text, Image image) { this.Text = text; this.Image = image; }
        public Cell(string text, object data) { this.Text = text; this.Data = data; }
        public string Text { get; set; }
        public object Data { get; set; }
        public Image Image { get; set; }
        public bool WordWrap { get; set; }
        public object Tag { get; set; }
        public Row Row { get; internal set; }
    }

    public class CellCollection : CollectionBase
    {
        private readonly Row owner;
        internal CellCollection(Row owner) { this.owner = owner; }
        public Cell this[int index] { get { return (Cell)this.List[index]; } }
        public int Add(Cell cell) { cell.Row = this.owner; return this.List.Add(cell); }
        public void AddRange(Cell[] cells) { foreach (Cell c in cells) this.Add(c); }
    }

    public class Row
    {
        public Row() { this.Cells = new CellCollection(this); this.Alignment = RowAlignment.Center; }
        public CellCollection Cells { get; private set; }
        public RowAlignment Alignment { get; set; }
        public object Tag { get; set; }
        public int Index { get { return this.TableModel != null ? this.TableModel.Rows.IndexOf(this) : -1; } }
        public TableModel TableModel { get; internal set; }
    }

    public class RowCollection : CollectionBase
    {
        private readonly TableModel owner;
        internal RowCollection(TableModel owner) { this.owner = owner; }
        public Row this[int index] { get { return (Row)this.List[index]; } }
        public int Add(Row row) { return this.List.Add(row); }
        public void AddRange(Row[] rows) { foreach (Row r in rows) this.List.Add(r); }
        public void Insert(int index, Row row) { this.List.Insert(index, row); }
        public void Remove(Row row) { this.List.Remove(row); }
        public int IndexOf(Row row) { return this.List.IndexOf(row); }
        protected override void OnInsertComplete(int index, object value) { ((Row)value).TableModel = this.owner; this.owner.RowsChanged(index, true); }
        protected override void OnRemoveComplete(int index, object value) { ((Row)value).TableModel = null; this.owner.RowsChanged(index, false); }
        protected override void OnClearComplete() { this.owner.RowsCleared(); }
    }

    /// <summary>The selected cells, as a set of rows and a column range.</summary>
    public class Selection
    {
        private readonly TableModel owner;
        private readonly SortedSet<int> rows = new SortedSet<int>();
        internal Selection(TableModel owner) { this.owner = owner; }
        internal int FirstColumn { get; private set; }
        internal int LastColumn { get; private set; }
        public int[] SelectedIndicies { get { int[] a = new int[this.rows.Count]; this.rows.CopyTo(a); return a; } }
        public bool IsRowSelected(int row) { return this.rows.Contains(row); }

        /// <summary>Selects the rows and columns of the range (the cells between the two corners).</summary>
        public void SelectCells(int row1, int column1, int row2, int column2)
        {
            this.rows.Clear();
            this.AddCells(row1, column1, row2, column2);
        }
        public void AddCells(int row1, int column1, int row2, int column2)
        {
            for (int r = Math.Min(row1, row2); r <= Math.Max(row1, row2); r++) if (r >= 0 && r < this.owner.Rows.Count) this.rows.Add(r);
            this.FirstColumn = Math.Max(0, Math.Min(column1, column2));
            this.LastColumn = Math.Max(column1, column2);
            this.owner.OnSelectionChanged();
        }
        public void RemoveCells(int row1, int column1, int row2, int column2)
        {
            for (int r = Math.Min(row1, row2); r <= Math.Max(row1, row2); r++) this.rows.Remove(r);
            this.owner.OnSelectionChanged();
        }
        public void Clear() { this.rows.Clear(); this.owner.OnSelectionChanged(); }

        /// <summary>Row indices move with inserts and removes so the same rows stay selected.</summary>
        internal void Shift(int index, bool inserted)
        {
            List<int> moved = new List<int>();
            foreach (int r in this.rows)
            {
                if (r < index) moved.Add(r);
                else if (inserted) moved.Add(r + 1);
                else if (r > index) moved.Add(r - 1);
            }
            this.rows.Clear();
            foreach (int r in moved) this.rows.Add(r);
        }
        internal void Reset() { this.rows.Clear(); }
    }

    public class TableModel
    {
        public TableModel()
        {
            this.Rows = new RowCollection(this);
            this.Selections = new Selection(this);
        }
        public RowCollection Rows { get; private set; }
        public Selection Selections { get; private set; }
        internal Table Table { get; set; }
        internal void RowsChanged(int index, bool inserted) { this.Selections.Shift(index, inserted); if (this.Table != null) this.Table.ModelChanged(); }
        internal void RowsCleared() { this.Selections.Reset(); if (this.Table != null) this.Table.ModelChanged(); }
        internal void OnSelectionChanged() { if (this.Table != null) this.Table.Invalidate(); }
    }
}
