/*
 * A Button that paints its own face: centred text, an optional etched separator and a
 * downward-pointing triangle at the right edge. base.OnPaint draws the button frame, then OnPaint
 * draws over it using the myText field exposed through the Text property. The mouse-down and
 * mouse-up overrides switch a Pushed state that shifts the text, separator and arrow one pixel
 * down and right for a pressed look.
 */
#region Using Directives

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

#endregion

namespace ServerManager.Lib.Forms
{
    public class DropDownButtonCtrl : Button
    {
        /// <summary>
        /// Drawn by OnPaint; each reassignment through Text invalidates so the change repaints.
        /// </summary>
        private string myText = "Drop Down Button";
        private bool showSeparator = true;
        /// <summary>
        /// Pixels taken by the separator: a shadow line and a highlight line one pixel to its
        /// right.
        /// </summary>
        private const int SEPARATOR_WIDTH = 2;

        private ButtonState state = ButtonState.Normal;

        public DropDownButtonCtrl()
        {
            // UserPaint lets OnPaint draw the face; double buffering avoids flicker on repaint.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

        [DefaultValue("Drop Down Button")]
        public string Text
        {
            get { return myText; }
            set
            {
                myText = value;
                Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool ShowSeparator
        {
            get { return showSeparator; }
            set 
            {
                showSeparator = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        public ButtonState State
        {
            get { return state; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Set before base handling so any repaint triggered by the press already sees Pushed.
            state = ButtonState.Pushed;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            state = ButtonState.Normal;
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            //  Handle base painting
            base.OnPaint(e);

            // Border3DSize gives the 3D edge thickness per side, the totals cover both sides. With
            // a separator the arrow area is square, as wide as the inner height; without one it
            // spans the whole inner width.
            int horBorderSize = SystemInformation.Border3DSize.Width;
            int verBorderSize = SystemInformation.Border3DSize.Height;
            int horBorderTotal = SystemInformation.Border3DSize.Width +
                SystemInformation.Border3DSize.Width;
            int verBorderTotal = SystemInformation.Border3DSize.Height +
                SystemInformation.Border3DSize.Height;

            //  Determine arrow size
            int arrowWidth = showSeparator ? 
                (ClientSize.Height - verBorderTotal) : 
                (ClientSize.Width - horBorderTotal);

            //  Draw button text and separator line
            if(showSeparator)
            {
                // The text area is the inner width less the arrow area, the separator and one more
                // pixel; e.g. a 100x23 button with 2-pixel borders gives arrowWidth 19 and a text
                // width of 100 - 4 - 19 - 2 - 1 = 74.
                Rectangle textRect = new Rectangle(horBorderSize,
                    verBorderSize,
                    (ClientRectangle.Width - horBorderTotal -
                    arrowWidth - SEPARATOR_WIDTH - 1),
                    (ClientRectangle.Height - verBorderTotal - 1));
                if (state == ButtonState.Pushed) textRect.Offset(1, 1);

                // Centred, cut with an ellipsis when too long, and grey while disabled.
                TextRenderer.DrawText(e.Graphics,
                    Text,
                    Font,
                    textRect,
                    (Enabled ? SystemColors.ControlText : SystemColors.GrayText),
                    Color.Transparent,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter |
                    TextFormatFlags.HorizontalCenter);

                // The separator sits at the left edge of the arrow area and spans the inner
                // height.
                Point p1 = new Point(ClientRectangle.Width - horBorderTotal -
                    arrowWidth, verBorderSize + 1);
                Point p2 = new Point(ClientRectangle.Width - horBorderTotal -
                    arrowWidth, ClientRectangle.Height - verBorderTotal - 1);
                if (state == ButtonState.Pushed)
                {
                    p1.Offset(1, 1);
                    p2.Offset(1, 1);
                }

                // Pens are disposed in finally so they are released even if drawing throws.
                Pen p = null;
                Pen p2b = null;
                try
                {
                    p = new Pen(SystemBrushes.ButtonShadow);
                    p2b = new Pen(SystemBrushes.ButtonHighlight);

                    e.Graphics.DrawLine(p, p1, p2);
                    // The second line, one pixel right in the highlight colour, gives the etched
                    // look.
                    p1.Offset(1, 0);
                    p2.Offset(1, 0);
                    e.Graphics.DrawLine(p2b, p1, p2);
                }
                finally
                {
                    if (p != null)
                        p.Dispose();
                    if (p2b != null)
                        p2b.Dispose();
                }
            }

            //  Paint arrow
            int indent = arrowWidth / 4;
            // The arrow spans the arrow area less a quarter of its width at each side, and its top
            // row is lowered by a quarter of its own span; with the 100x23 example, indent 4 gives
            // left 82, right 94 and bottom 7 + 3 = 10.
            int left = ClientRectangle.Width - horBorderTotal - arrowWidth +
                indent + 1;
            int right = ClientRectangle.Width - horBorderSize - indent;
            int bottom = verBorderSize + indent + 1;
            bottom += (right - left) / 4;

            if (state == ButtonState.Pushed)
            {
                left++;
                right++;
                bottom++;
            }

            // Each pass fills a one-pixel row, then narrows it by one on both sides and moves
            // down, so the rows form a downward triangle; left 82 and right 94 give six rows of
            // 12, 10, 8, 6, 4 and 2 pixels.
            while (right > left)
            {
                e.Graphics.FillRectangle(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                    left,
                    bottom,
                    right - left,
                    1);

                left++;
                right--;
                bottom++;
            }
        }
    }
}
