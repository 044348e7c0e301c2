/*
 * Paints a header band: an optional image and a single-line title, a "Help" link with an icon at
 * the top right, and optional detail image and text below. All layout is computed in the paint
 * handler; the help rectangles it stores are what the click and move handlers test. Clicking the
 * help area opens help topic HelpTopic through CBHelpNavigator, and hovering it shows a hand
 * cursor. Setters for text, images and layout flags invalidate the control; TitleFont and
 * HelpTopic take effect at the next repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
    public class TitleCtrl : BaseNoFocusCtrl
    {
        private Font titleFont;
        private string detailText;
        private Image image;
        private Image detailImage;

        /// <summary>
        /// Gap in pixels after the title image, below the header and before the help text.
        /// </summary>
        private const int BUF = 8;
        /// <summary>
        /// Gap in pixels between the help icon and its text, and at the right end of the title.
        /// </summary>
        private const int SMALL_BUF = 4;
        /// <summary>
        /// Both rectangles are set only during paint, so before the first paint they are empty and
        /// no point hits them.
        /// </summary>
        private Rectangle helpImageRect;
        private Rectangle helpRect;

        /// <summary>
        /// When true, detail content starts at the title's left edge and the title is not centred
        /// against a taller image.
        /// </summary>
        private bool alignTexts = false;
        private bool wrapText = false;

        private int helpTopic = 2;

        public TitleCtrl()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            //initialize properties
            this.BackColor = SystemColors.Window;
            this.ForeColor = SystemColors.WindowText;
            this.titleFont = new Font("Microsoft Sans Serif", 12f);

            //add event handler
            this.Paint += new PaintEventHandler(OnPaint);

            this.MouseClick += new MouseEventHandler(OnMyMouseClick);
            this.MouseMove += new MouseEventHandler(OnMyMouseMove);
        }

        #region Properties

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(2)]
        public int HelpTopic
        {
            get { return this.helpTopic; }
            set
            {
                this.helpTopic = value;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        public string DetailText
        {
            get { return this.detailText; }
            set
            {
                this.detailText = value;
                this.Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(typeof(Color), "WindowText")]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(typeof(Font), "Microsoft Sans Serif, 12pt")]
        public Font TitleFont
        {
            get { return this.titleFont; }
            set
            {
                this.titleFont = value;
            }
        }

        [DefaultValue(null)]
        public Image Image
        {
            get { return this.image; }
            set
            {
                this.image = value;
                this.Invalidate();
            }
        }

        [DefaultValue(null)]
        public Image DetailImage
        {
            get { return this.detailImage; }
            set
            {
                this.detailImage = value;
                this.Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool AlignTexts
        {
            get { return alignTexts; }
            set
            {
                alignTexts = value;
                this.Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool WrapText
        {
            get { return this.wrapText; }
            set
            {
                this.wrapText = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Caps the detail text width in pixels; zero or a negative value means no cap.
        /// </summary>
        private int maximumDetailWidth = 600;
        [DefaultValue(600)]
        public int MaximumDetailWidth
        {
            get { return this.maximumDetailWidth; }
            set
            {
                this.maximumDetailWidth = value;
                this.Invalidate();
            }
        }

        #endregion

        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            //draw background
            using (SolidBrush backBuffer = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(backBuffer, this.ClientRectangle);
            }

            //get max height for helpRect and title string
            int height = 1 + (int)g.MeasureString("X", this.titleFont, this.ClientSize.Width).Height;

            int left = this.Margin.Left;
            int top = this.Margin.Top;
            int tempTop = this.Margin.Top;

            //draw icon
            if (image != null)
            {
                //draw image
                Rectangle imageRect = new Rectangle(this.Margin.Left, this.Margin.Top, image.Width, image.Height);
                e.Graphics.DrawImage(image, imageRect);
                left = imageRect.Right + TitleCtrl.BUF;
                // Centres the title against a taller image and starts details below the image. For
                // example, with an image of 32 and a line of 20, the title moves down 6 pixels and
                // details start 32 pixels below the margin plus BUF.
                if (!this.alignTexts && image.Height > height)
                {
                    top += (image.Height - height) / 2;
                    tempTop += image.Height;
                }
                else
                {
                    tempTop += height;
                }
            }
            else
            {
                tempTop += height;
            }

            //add a buffer to header
            tempTop += TitleCtrl.BUF;

            //draw help lable and icon
            SizeF helpStringSize = g.MeasureString("Help", this.Font, this.ClientSize.Width);
            int helpStringHeight = (int)helpStringSize.Height + 1;

            Image helpImage = ServerManager.Lib.Properties.Resources.help;
            int iconTop = this.Margin.Top;
            // When the icon is taller than the help text, the text is moved down to centre it on
            // the icon.
            if (helpImage.Height > helpStringHeight)
            {
                iconTop += (helpImage.Height - helpStringHeight) / 2;
            }
            // Right-aligns the help text. For example, a client width of 400, a right margin of 3
            // and text 30 pixels wide give x = 400 - 3 - 8 - 30 - 1 = 358.
            this.helpRect = new Rectangle((int)(this.ClientSize.Width - this.Margin.Right - TitleCtrl.BUF - helpStringSize.Width - 1), iconTop, (int)helpStringSize.Width + 1, (int)helpStringSize.Height + 1);
            this.helpImageRect = new Rectangle(this.helpRect.X - helpImage.Width - TitleCtrl.SMALL_BUF, this.Margin.Top, helpImage.Width, helpImage.Height);
            g.DrawImage(ServerManager.Lib.Properties.Resources.help, this.helpImageRect);
            using (SolidBrush brush = new SolidBrush(Color.CornflowerBlue))
            {
                g.DrawString("Help", this.Font, brush, this.helpRect);
            }

            if (!String.IsNullOrEmpty(this.Text))
            {
                //draw the title text
                using (SolidBrush titleBrush = new SolidBrush(this.ForeColor))
                {
                    StringFormat format = new StringFormat();
                    //clip text with ellipses
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    // The title ends SMALL_BUF before the help icon and is clipped with an
                    // ellipsis rather than running under it.
                    RectangleF textRect = new RectangleF(left, top, this.helpImageRect.Left - left - TitleCtrl.SMALL_BUF, height);
                    g.DrawString(this.Text, this.titleFont, titleBrush, textRect, format);
                }
            }

            int detailImageTop = tempTop;

            int detailLeft = left;
            // Without AlignTexts, detail content starts at the left margin, under the title image.
            if (!this.alignTexts)
            {
                detailLeft = this.Margin.Left;
            }
            if (this.detailImage != null)
            {
                //draw image
                Rectangle detailImageRect = new Rectangle(detailLeft, detailImageTop, this.detailImage.Width, this.detailImage.Height);
                e.Graphics.DrawImage(this.detailImage, detailImageRect);
                detailLeft = detailImageRect.Right + TitleCtrl.BUF;
            }
            if (!String.IsNullOrEmpty(this.detailText))
            {
                // Detail text fills to the right margin, limited by MaximumDetailWidth, and
                // extends down to the bottom margin.
                int width = this.ClientSize.Width - detailLeft - this.Margin.Right;
                if (this.maximumDetailWidth > 0)
                {
                    width = Math.Min(width, this.maximumDetailWidth);
                }
                Rectangle textRect = new Rectangle(detailLeft, detailImageTop, width, this.ClientSize.Height - this.Margin.Bottom - detailImageTop);

                //draw normal text
                using (SolidBrush normalBrush = new SolidBrush(this.ForeColor))
                {
                    StringFormat format = new StringFormat();
                    // With WrapText off, detail text stays on one line with an ellipsis; otherwise
                    // it wraps inside the rectangle.
                    if (!this.wrapText)
                    {
                        //clip text with ellipses
                        format.FormatFlags = StringFormatFlags.NoWrap;
                        format.Trimming = StringTrimming.EllipsisCharacter;
                    }
                    g.DrawString(this.detailText, this.Font, normalBrush, textRect, format);
                }
            }
        }

        /// <summary>
        /// Uses the rectangles from the last paint, so clicks register only over the help icon or
        /// text as last drawn.
        /// </summary>
        private void OnMyMouseClick(object sender, MouseEventArgs e)
        {
            if (this.helpImageRect.Contains(e.Location) || this.helpRect.Contains(e.Location))
            {
                CBHelpNavigator.Show(this.helpTopic);
            }
        }

        private void OnMyMouseMove(object sender, MouseEventArgs e)
        {
            if (this.helpImageRect.Contains(e.Location) || this.helpRect.Contains(e.Location))
            {
                //set cursor to hand
                if (this.Cursor != Cursors.Hand)
                {
                    this.Cursor = Cursors.Hand;
                }
            }
            else
            {
                //set cursor to default
                if (this.Cursor != Cursors.Default)
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }
    }
}
