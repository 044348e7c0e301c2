/*
 * Draws a horizontal bar chart with one row per CBColumn: an optional title, right-aligned labels,
 * and gradient bars with rounded ends scaled to the largest value. Paint calls DrawTitle,
 * DrawLabels and DrawBars in that order, because each step reads layout fields the previous one
 * set: titleHeight, then labelWidth and rowHeight. The drawing pass also stores each column's bar
 * and label rectangles, which the mouse-move handler hit-tests to show a value tooltip or the full
 * text of a truncated label. The pair-list AddColumns keeps the seven largest positive entries and
 * folds the rest into a grey Others bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
    public partial class ColumnChartCtrl : CBCtrl
    {
        /// <summary>
        /// Layout rectangles computed during paint are stored on these objects, so they describe
        /// the last drawn frame.
        /// </summary>
        private List<CBColumn> columns = new List<CBColumn>();

        private string title;
        private Font titleFont;
        private string toolTipText = "{0} items";

        private int depth = 4;
        private int titlePadding = 4;
        /// <summary>
        /// Derived during paint; zero when there is no title.
        /// </summary>
        private int titleHeight;
        private int labelWidth;
        private int chartWidth;
        private int rowHeight;
        private StringAlignment titleAlignment = StringAlignment.Center;

        /// <summary>
        /// Upper bound in pixels on each row's height, however tall the control is.
        /// </summary>
        private const int MAX_HEIGHT = 20;
        /// <summary>
        /// Horizontal gap in pixels between the label column and the bars.
        /// </summary>
        private const int VBUF = 8;

        public ColumnChartCtrl()
        {
            this.InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.titleFont = this.Font;
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to it show on the next
        /// repaint.
        /// </summary>
        public void AddColumns(List<CBColumn> columns)
        {
            this.columns = columns;
            this.Invalidate();
        }

        public void Clear()
        {
            this.title = String.Empty;
            this.columns = new List<CBColumn>();
            this.Invalidate();
        }

        #region Properties

        /// <summary>
        /// Width of the elliptical caps drawn at both ends of every bar; bars start depth / 2
        /// pixels after the label column.
        /// </summary>
        [DefaultValue(4)]
        public int Depth
        {
            get { return this.depth; }
            // Setters here do not invalidate, so changes appear at the next repaint.
            set
            {
                this.depth = value;
            }
        }

        public string Title
        {
            get { return this.title; }
            set
            {
                this.title = value;
            }
        }

        public Font TitleFont
        {
            get { return this.titleFont; }
            set
            {
                this.titleFont = value;
            }
        }

        [DefaultValue(4)]
        public int TitlePadding
        {
            get { return this.titlePadding; }
            set
            {
                this.titlePadding = value;
            }
        }

        [DefaultValue(typeof(StringAlignment), "StringAlignment.Center")]
        public StringAlignment TitleAlignment
        {
            get { return this.titleAlignment; }
            set
            {
                this.titleAlignment = value;
            }
        }

        /// <summary>
        /// Format string for a bar's tooltip, where {0} is replaced by the column value, e.g. 57
        /// gives "57 items". An empty value disables tooltips.
        /// </summary>
        [DefaultValue("{0} items")]
        public string ToolTipText
        {
            get { return this.toolTipText; }
            set
            {
                this.toolTipText = value;
            }
        }

        #endregion

        private void CBColumnChartCtrl_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            //improve display quality
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.CompositingQuality = CompositingQuality.HighQuality;

            //draw background
            g.FillRectangle(Brushes.White, this.ClientRectangle);

            // Returning before layout also keeps DrawLabels from dividing by a zero column count.
            if (this.columns.Count == 0) { return; }

            this.DrawTitle(g);
            this.DrawLabels(g);
            this.DrawBars(g);
        }

        /// <summary>
        /// Sets titleHeight to the measured text height plus padding above and below. For example,
        /// a 16-pixel line with padding 4 gives 24.
        /// </summary>
        private void DrawTitle(Graphics g)
        {
            if (String.IsNullOrEmpty(this.title)) { this.titleHeight = 0; return; }

            int width = this.Width - 2 * this.titlePadding;
            StringFormat format = new StringFormat();
            //clip text with ellipses
            format.FormatFlags = StringFormatFlags.NoWrap;
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.Alignment = this.titleAlignment;
            this.titleHeight = (int)g.MeasureString(this.title, this.titleFont, width, format).Height;
            this.titleHeight += 2 * this.titlePadding;
            // The string is aligned within the padded title area.
            g.DrawString(this.title, this.titleFont, Brushes.Black, new RectangleF(this.titlePadding, this.titlePadding, width, this.titleHeight - 2 * this.titlePadding), format);
        }

        /// <summary>
        /// Label width is the widest label plus one pixel, capped at half the control width plus
        /// one. For example, a 300-wide control caps labels at 151 pixels.
        /// </summary>
        private void DrawLabels(Graphics g)
        {
            //measure maximum width needed for labels
            this.labelWidth = 0;
            foreach (CBColumn col in this.columns)
            {
                SizeF stringSize = g.MeasureString(col.Label, this.Font, this.Width);
                this.labelWidth = Math.Max(this.labelWidth, (int)stringSize.Width + 1);
            }
            if (this.labelWidth > (1 + this.Width / 2))
            {
                this.labelWidth = 1 + this.Width / 2;
            }

            //result in rowHeight based on ClientSize
            this.rowHeight = (this.Height - this.titleHeight) / this.columns.Count;
            this.rowHeight = Math.Min(ColumnChartCtrl.MAX_HEIGHT, this.rowHeight);

            //result in labelHeight or allow it to be clipped
            StringFormat format = new StringFormat();
            //clip text with ellipses
            format.FormatFlags = StringFormatFlags.NoWrap;
            format.Trimming = StringTrimming.EllipsisCharacter;
            //right align text
            format.Alignment = StringAlignment.Far;

            // Height of one text line, used to centre labels vertically within each row.
            int height = 1 + (int)g.MeasureString("A", this.Font).Height;

            int top = this.titleHeight + (this.rowHeight - height) / 2;
            foreach (CBColumn col in this.columns)
            {
                // The unconstrained label size is kept so IsEllipseVisible can later tell whether
                // the drawn label was truncated.
                col.RequiredLabelSize = g.MeasureString(col.Label, this.Font);
                col.LabelRect = new RectangleF(0, top, this.labelWidth, this.rowHeight);
                g.DrawString(col.Label, this.Font, Brushes.Black, col.LabelRect, format);
                top += this.rowHeight;
            }
        }

        private void DrawBars(Graphics g)
        {
            // Adds the gap to the field itself; DrawLabels resets labelWidth at each paint, so it
            // does not grow across repaints.
            this.labelWidth += VBUF;
            int left = this.labelWidth + this.depth / 2;
            this.chartWidth = this.ClientSize.Width - this.labelWidth;

            // The largest value gets the full barSpace. For example, a client width of 300 and a
            // labelWidth of 68 leave chartWidth 232, barSpace 228, and a value of 50 against a
            // maximum of 200 draws 57 pixels.
            int barSpace = this.chartWidth - this.depth;

            int top = this.titleHeight;
            // When every value is zero or below, max is not positive and no bars are drawn.
            long max = this.columns.Max(v => v.Value);
            foreach (CBColumn col in this.columns)
            {
                if (max > 0)
                {
                    float ratio = (float)col.Value / (float)max;

                    float width = barSpace * ratio;
                    // Bars need at least 3 pixels of row height; drawing rowHeight - 2 leaves a
                    // 2-pixel gap between rows.
                    if (width > 0f && this.rowHeight > 2)
                    {
                        int height = this.rowHeight - 2;

                        col.Rect = new RectangleF(left, top, width, height);

                        LinearGradientBrush gradient = new LinearGradientBrush(col.Rect, col.Color, Color.FromArgb(30, col.Color), 270f);
                        g.FillRectangle(gradient, col.Rect.X, col.Rect.Y, col.Rect.Width, height);
                        LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(left, top, this.depth, height), col.Color, Color.FromArgb(30, col.Color), 270f);
                        // Ellipses at the far end and at the start of the bar give it rounded
                        // caps.
                        g.FillEllipse(brush, left + width - this.depth / 2, top, this.depth, height);
                        g.FillEllipse(brush, this.labelWidth, top, this.depth, height);

                        // The hit rectangle is widened by one pixel on each side after drawing.
                        col.Rect.X -= 1;
                        col.Rect.Width += 2;
                    }
                }
                top += this.rowHeight;
            }
        }

        /// <summary>
        /// Bar hits use strict bounds and show the formatted value. Label hits show the full label
        /// only when it was drawn truncated. When nothing is under the pointer, all tooltips are
        /// removed. A malformed format string throws inside the try and is ignored.
        /// </summary>
        private void CBColumnChartCtrl_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(this.toolTipText)) { return; }

                //show a tooltip for the bar or clipped label under the mouse
                foreach (CBColumn col in this.columns)
                {
                    if (e.X > col.Rect.X && e.X < col.Rect.Right && e.Y > col.Rect.Y && e.Y < col.Rect.Bottom)
                    {
                        string oldToolTip = this.toolTip.GetToolTip(this);
                        string toolTip = String.Format(this.toolTipText, col.Value);
                        // SetToolTip is called only when the text changes.
                        if (String.Compare(oldToolTip, toolTip) != 0)
                        {
                            this.toolTip.SetToolTip(this, toolTip);
                        }
                        return;
                    }
                    else if (col.LabelRect.Contains(new PointF(e.X, e.Y)) && col.IsEllipseVisible)
                    {
                        string oldToolTip = this.toolTip.GetToolTip(this);
                        if (String.Compare(oldToolTip, col.Label) != 0)
                        {
                            this.toolTip.SetToolTip(this, col.Label);
                        }
                        return;
                    }
                }
                this.toolTip.RemoveAll();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds the column list from name/value pairs sorted largest first, skipping values of
        /// zero or below. This clears the current list in place, which is the caller's list if the
        /// CBColumn overload was used last.
        /// </summary>
        public void AddColumns(List<KeyValuePair<string, int>> value)
        {
            this.columns.Clear();
            List<KeyValuePair<string, int>> pairs = value.OrderByDescending(i => i.Value).Where(i => i.Value > 0).ToList();
            //calculate total
            uint total = 0;
            foreach (KeyValuePair<string, int> pair in value)
            {
                total += (uint)pair.Value;
            }

            //replicate others in the collections
            int count = 0;
            uint others = 0;
            for (int i = 0; i < pairs.Count; i++)
            {
                CBColumn col = new CBColumn();
                KeyValuePair<string, int> pair = pairs[i];
                decimal ratio = 100 * ((decimal)pair.Value / (decimal)total);
                // Only indices 0 to 6 get their own bar with a random colour. For example, 10
                // positive pairs give 7 bars plus Others holding the sum of the 3 smallest.
                if (i + 1 < 8)
                {
                    col.Label = pair.Key.ToString();
                    col.Value = pair.Value;
                    col.Color = Drawing.ColorHelper.Random;
                    ++count;

                    this.columns.Add(col);
                }
                else
                {
                    others += (uint)pair.Value;
                }
            }
            if (others > 0)
            {
                CBColumn col = new CBColumn();
                col.Label = "Others";
                col.Value = others;
                col.Color = Color.Gray;
                ++count;

                this.columns.Add(col);
            }
            this.Invalidate();
        }
    }

    /// <summary>
    /// One chart row: its label, value and colour, plus bar and label rectangles filled in during
    /// paint.
    /// </summary>
    public class CBColumn
    {
        public string Label;
        public Int64 Value;
        public Color Color;
        public RectangleF Rect;
        public SizeF RequiredLabelSize;
        public RectangleF LabelRect;

        public CBColumn() { }

        public CBColumn(string label, long value, Color color)
        {
            this.Label = label;
            this.Value = value;
            this.Color = color;
        }

        /// <summary>
        /// True when the label needs more width than its drawn rectangle, so it was clipped with an
        /// ellipsis; false before the first paint.
        /// </summary>
        public bool IsEllipseVisible
        {
            get
            {
                return this.RequiredLabelSize.Width > this.LabelRect.Width;
            }
        }
    }
}
