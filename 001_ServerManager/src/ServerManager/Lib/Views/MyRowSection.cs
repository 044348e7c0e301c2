/*
 * Lays out and paints a list row that adds a preview text block of up to about three lines below
 * the normal column cells. Layout rebuilds one cell per header column and sizes the row to hold
 * the tallest cell plus the preview. Paint then draws the indent area, the cells that meet the
 * clip rectangle, the preview text under the tallest cell, and a separator line. Paint relies on
 * the children and size that Layout created, so Layout must run first.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using BinaryComponents.SuperList;
using BinaryComponents.SuperList.Sections;
using BinaryComponents.WinFormsUtility.Drawing;

namespace ServerManager.Lib.Views
{
    class MyRowSection : RowSection
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listControl">ListControl that uses this section as root section.</param>
        /// <param name="rowIdentifier">A generic identifier for this row.</param>
        /// <param name="headerSection">Header-column related to this row.</param>
        /// <param name="position">The row position.</param>
        public MyRowSection(ListControl listControl, RowIdentifier rowIdentifier, HeaderSection headerSection, int position)
            : base(listControl, rowIdentifier, headerSection, position)
        {
        }

        /// <summary>
        /// Rebuilds the child cells from scratch on each call, so cells never pile up. The running
        /// height starts at the row's top and becomes the lowest cell bottom found.
        /// </summary>
        public override void Layout(GraphicsSettings gs, Size maximumSize)
        {
            base.DeleteChildren();

            int height = this.Location.Y;

            foreach (Section section in HeaderSection.Children)
            {
                HeaderColumnSection hcs = section as HeaderColumnSection;
                if (hcs != null)
                {
                    CellSection cell = this.Host.SectionFactory.CreateCellSection(this.Host, hcs, this.Item);
                    this.Children.Add(cell);
                    // The cell is shifted right by whatever the header column's rectangle has
                    // beyond the column width, which aligns it with the column's right part; when
                    // the two widths are equal the shift is zero.
                    cell.Location = new Point(hcs.Location.X + (hcs.Rectangle.Width - hcs.Column.Width), this.Location.Y);
                    cell.Layout(gs, new Size(hcs.Column.Width, maximumSize.Height));
                    height = Math.Max(height, cell.Rectangle.Bottom);
                }
            }

            
            // Measures three lines of text in the host font to set the cap on the preview's
            // height.
            var textSizeNumbers = gs.Graphics.MeasureString("1\r\n2\r\n3", this.Host.Font);

            // The preview's available width is the row width minus 25 pixels and minus the first
            // cell's offset from the row's left edge.
            var indentWidth = 25;
            if (Children.Count > 0)
            {
                var rect = HostBasedRectangle;
                indentWidth += Children[0].HostBasedRectangle.X - rect.X;
            }
            var textSizePreview = gs.Graphics.MeasureString(((BaseMyListItem)Item).MessagePreview, this.Host.Font, maximumSize.Width - indentWidth);

            // Takes the smaller height, so a long preview is capped at three lines. For example,
            // if three lines measure 45 and the preview measures 100, previewHeight is 49.
            var previewHeight = (int)Math.Min(textSizeNumbers.Height+4, textSizePreview.Height+4);

            height += previewHeight;

            // Height is converted from an absolute bottom to a size by subtracting the row's top.
            this.Size = new Size(this.HeaderSection.Rectangle.Width, height - this.Rectangle.Top);
        }

        /// <summary>
        /// Children must be laid out before painting, because the indent and preview positions are
        /// derived from them.
        /// </summary>
        public override void Paint(GraphicsSettings gs, Rectangle clipRect)
        {
            if (Children.Count > 0)
            {
                var rect = this.HostBasedRectangle;
                // The indent spans from the row's left edge to the first cell's left edge.
                var indentRect = new Rectangle(rect.X, this.Rectangle.Y, Children[0].HostBasedRectangle.X - rect.X, rect.Height);
                PaintIndentArea(gs.Graphics, indentRect);
            }

            int height = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                Section childSection = Children[i];
                if (childSection != null)
                {
                    if (clipRect.IntersectsWith(childSection.HostBasedRectangle))
                    {
                        childSection.Paint(gs, clipRect);
                    }
                    // Uses cell heights rather than bottoms, so height is measured from the row's
                    // top, and the preview is placed just below the tallest cell.
                    height = Math.Max(height, childSection.Size.Height);
                }
            }


            var rectBase = HostBasedRectangle;
            var indentWidth = this.IndentWidth;

            // The preview starts 2 pixels below the tallest cell and IndentWidth + 25 pixels from
            // the left. Its width also gives up the width of a vertical scrollbar so the text does
            // not run under it.
            Rectangle rctNow = new Rectangle(rectBase.X + indentWidth + 25, height + rectBase.Y + 2, rectBase.Width - indentWidth - 25 - SystemInformation.VerticalScrollBarWidth, rectBase.Height - 2 - height);

            // The text uses the highlight colour only when the list has focus and this row is
            // selected; otherwise it is blue.
            GdiPlusEx.DrawString(gs.Graphics
                                    , ((BaseMyListItem)Item).MessagePreview
                                    , Host.Font
                                    , (Host.FocusedSection == ListSection && IsSelected ? SystemColors.HighlightText : Color.Blue)
                                    , rctNow
                                    , GdiPlusEx.Alignment.Left
                                    , GdiPlusEx.VAlignment.Top
                                    , GdiPlusEx.TextSplitting.MultiLine
                                    , GdiPlusEx.Ampersands.Display);

            // The separator line starts at IndentWidth, so it does not cross the indent area.
            Rectangle linePain = this.Rectangle;
            linePain.X += IndentWidth;
            this.PaintSeparatorLine(gs.Graphics, linePain);

        }

    }
}
