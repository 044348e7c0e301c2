/*
 * Base for the report's group panels. It paints a caption band over its whole client area, in the
 * active caption colour when focused and the inactive one otherwise, and draws Text on one line in
 * a 10-point title font. Subclasses put a list below the caption, add the list's height in
 * IdealHeight and persist it in SaveSettings. Initialize must run first so that owner and cfg are
 * set.
 */
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.AccountLockout
{
    public class BaseGroupCtrl : CBPanel, ICommandClick
    {
        const int BUF = 4;
        const int SMALL_BUF = 2;
        const int LEFT_BUF = 8;

        protected AccountLockoutReportDocumentViewCtrl owner;
        protected AccountLockoutReportCfg cfg;
        protected AccountLockoutReportActionData ad;

        Font titleFont;

        #region constructor(s)
        public BaseGroupCtrl()
        {
            // Double buffering, painting only in WM_PAINT and ResizeRedraw let the full-area fill
            // be redrawn on each resize without flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.BackColor = SystemColors.Window;
            this.ForeColor = SystemColors.WindowText;

            titleFont = new Font("Microsoft Sans Serif", 10);
            this.Paint += new PaintEventHandler(OnPaint);
        }
        #endregion

        #region public
        public virtual void Initialize(AccountLockoutReportDocumentViewCtrl owner, AccountLockoutReportCfg cfg)
        {
            this.owner = owner;
            this.cfg = cfg;
        }

        public virtual void SaveSettings()
        {
        }

        /// <summary>
        /// One title line's measured height plus 1 and BUF. For example, a measured height of 16.4
        /// gives 1 + 16 + 4 = 21 pixels. A Graphics object is created and disposed on each read.
        /// </summary>
        public virtual int IdealHeight
        {
            get
            {
                int height = 0;
                using (Graphics g = this.CreateGraphics())
                {
                    height = 1 + (int)g.MeasureString("X", titleFont, this.ClientSize.Width).Height;
                    height += BUF;
                }
                return height;
            }
        }

        public virtual void SynchronizePointerObject(AccountLockoutReportCfg cfg)
        {
            // A null argument keeps the current config.
            if (cfg != null) { this.cfg = cfg; }
        }

        public virtual void SynchronizePointerObject()
        {
        }

        /// <summary>
        /// Copy puts the group's caption on the clipboard; other commands are left to the list.
        /// </summary>
        public virtual bool CommandClick(ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs e)
        {
            // Empty Text also returns false, so nothing goes to the clipboard.
            if (e.Command.FullName == "Edit.Copy" && !string.IsNullOrEmpty(this.Text))
            {
                Clipboard.SetText(this.Text);
                return true;
            }
            return false;
        }
        #endregion

        #region private 
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            using (SolidBrush blueBrush = new SolidBrush((this.Focused) ? SystemColors.ActiveCaption : SystemColors.InactiveCaption))
            {
                g.FillRectangle(blueBrush, this.ClientRectangle);
            }

            SizeF sf = g.MeasureString(this.Text, titleFont, this.ClientSize.Width);

            int height = 1 + (int)sf.Height;
            int left = LEFT_BUF;
            int top = SMALL_BUF;

            if (!string.IsNullOrEmpty(this.Text))
            {
                using (SolidBrush whiteBrush = new SolidBrush(SystemColors.ActiveCaptionText))
                {
                    StringFormat sFormat = new StringFormat();
                    sFormat.FormatFlags = StringFormatFlags.NoWrap;
                    sFormat.Trimming = StringTrimming.EllipsisCharacter;

                    // Width is the measured text width plus one pixel. NoWrap with
                    // EllipsisCharacter keeps the title on one line and ends text that does not
                    // fit with an ellipsis.
                    textRect = new Rectangle(left, top, (int)sf.Width + 1, height);

                    g.DrawString(this.Text, titleFont, whiteBrush, textRect, sFormat);
                }
            }
        }
        #endregion

        #region fields
        /// <summary>
        /// Bounds of the last drawn title, assigned only in OnPaint when Text is not empty.
        /// </summary>
        Rectangle textRect;
        #endregion
    }
}
