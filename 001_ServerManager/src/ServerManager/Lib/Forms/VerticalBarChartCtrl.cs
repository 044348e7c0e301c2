/*
 * Draws a small fixed-size vertical level meter whose filled height shows a fraction from 0 to 1.
 * On the first Paint the image is built once into a cached bitmap. Setting Value disposes that
 * bitmap and invalidates the control, so the next Paint rebuilds it at the new level. Double
 * buffering and the 31 by 46 size are set in InitializeComponent.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ServerManager.Lib.Forms
{
    public class VerticalBarChartCtrl : BaseNoFocusCtrl
    {
        private Bitmap bmp;
        private decimal value;
        private System.ComponentModel.IContainer components;

        public VerticalBarChartCtrl()
        {
            InitializeComponent();
        }

        public decimal Value
        {
            get
            {
                return value;
            }
            set
            {
                // Out-of-range input is reset to 0, not clamped, so 1.2 and -0.1 both show an
                // empty bar.
                if (value > 1 || value < 0) value = 0;
                this.value = value;
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }

                Invalidate();
            }
        }

        private void VerticalBarChartCtrl_Paint(object sender, PaintEventArgs e)
        {
            // GetBitmap returns null for a zero-size client area. Then nothing is drawn, and the
            // next Paint tries again.
            if (bmp == null)
                bmp = GetBitmap(e.Graphics);

            if (bmp != null)
                e.Graphics.DrawImage(bmp, new Point(0, 0));
        }

        private Bitmap GetBitmap(Graphics g)
        {
            Rectangle rc = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height);

            if (rc.Width == 0 || rc.Height == 0)
                return null;

            // Passing the paint Graphics gives the bitmap that device's resolution.
            Bitmap bmp = new Bitmap(rc.Width, rc.Height, g);
            using (Graphics graphics = Graphics.FromImage(bmp))
            {
                Pen palePen = new Pen(new SolidBrush(Color.FromArgb(52, 54, 56)));
                Pen line1Pen = new Pen(new SolidBrush(Color.FromArgb(92, 101, 109)));
                Pen line2Pen = new Pen(new SolidBrush(Color.FromArgb(101, 112, 121)));
                Pen line3Pen = new Pen(new SolidBrush(Color.FromArgb(110, 123, 132)));

                graphics.DrawRectangle(palePen, 0, 0, rc.Width - 1, rc.Height - 1);
                // Inside the one-pixel border, the drawing area at the control's fixed 31 by 46
                // size is 29 by 44, starting at (1,1).
                rc.Inflate(-1, -1);

                // Three rows at y 1 to 3, each a lighter shade than the one above, sit over the
                // background gradient, which starts at y 4.
                int y = 1;
                graphics.DrawLine(line1Pen, rc.X, y, rc.Width, y);
                y++;
                graphics.DrawLine(line2Pen, rc.X, y, rc.Width, y);
                y++;
                graphics.DrawLine(line3Pen, rc.X, y, rc.Width, y);
                y++;

                line1Pen.Dispose();
                line2Pen.Dispose();
                line3Pen.Dispose();

                using (LinearGradientBrush brush = new LinearGradientBrush(
                    new Point(rc.Left, rc.Top),
                    new Point(rc.Left, rc.Bottom),
                    Color.FromArgb(83, 95, 102),
                    Color.FromArgb(57, 62, 65)))
                {
                    graphics.FillRectangle(brush, rc.Left, y, rc.Width, rc.Bottom - y);

                    Brush brush2 = new LinearGradientBrush(
                        new Point(rc.Left, rc.Top),
                            new Point(rc.Left, rc.Bottom),
                            Color.FromArgb(196, 163, 225, 255),
                            Color.FromArgb(196, 20, 145, 255));

                    // The cast truncates. With Value 0.5 and a height of 44, h is 22 and y is 22,
                    // so the bar covers rows 23 to 44 and ends at the bottom edge of the drawing
                    // area.
                    int h = (int)(rc.Height * Value);
                    y = rc.Height - h;
                    Rectangle rc2 = new Rectangle(1, y + 1, rc.Width, h);

                    graphics.FillRectangle(brush2, rc2);

                    brush2.Dispose();

                    // Translucent lines every three pixels from y 8, plus one vertical line at x
                    // 15, are drawn over both the background and the bar, which gives the meter
                    // its segmented look.
                    palePen = new Pen(new SolidBrush(Color.FromArgb(96, 52, 54, 56)));

                    y = 8;
                    while (y < rc.Bottom)
                    {
                        graphics.DrawLine(palePen, rc.X, y, rc.Width, y);
                        y += 3;
                    }

                    graphics.DrawLine(palePen, 15, rc.Y, 15, rc.Bottom);
                }
                palePen.Dispose();
            }

            return bmp;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Equal minimum and maximum sizes hold the control at 31 by 46 pixels, and double
        /// buffering is turned on here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VerticalBarChartCtrl
            // 
            this.DoubleBuffered = true;
            this.MaximumSize = new System.Drawing.Size(31, 46);
            this.MinimumSize = new System.Drawing.Size(31, 46);
            this.Name = "VerticalBarChartCtrl";
            this.Size = new System.Drawing.Size(31, 46);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.VerticalBarChartCtrl_Paint);
            this.ResumeLayout(false);
        }
    }
}
