/*
 * Group panel captioned "Errors" that hosts an ErrorListCtrl. Initialize loads the error items
 * into the list and then sizes the panel to fit, and the owning view reads Items back for email
 * and export.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.AccountLockout
{
    public class ErrorGroupCtrl : BaseGroupCtrl
    {
        #region fields
        private System.ComponentModel.IContainer components;
        private ErrorListCtrl lst;
        #endregion

        #region constructor(s)
        public ErrorGroupCtrl()
        {
            InitializeComponent();
            this.Text = "Errors";
        }
        #endregion

        #region public
        public void Initialize(AccountLockoutReportDocumentViewCtrl owner, AccountLockoutReportCfg cfg, List<AccountLockoutReportItem> items)
        {
            base.Initialize(owner, cfg);
            lst.Initialize(cfg, items);
            lst.SetColumnWidths();
            // Set last, because IdealHeight adds the list's height, which depends on the items
            // just loaded. The list is anchored on all sides, so it grows with the panel.
            this.Height = IdealHeight;
        }

        public override int IdealHeight
        {
            get
            {
                return base.IdealHeight + lst.IdealHeight;
            }
        }

        public override void SaveSettings()
        {
            lst.SaveSettings();
        }

        public List<AccountLockoutReportItem> Items
        {
            get
            {
                List<AccountLockoutReportItem> items = new List<AccountLockoutReportItem>();
                // Builds a new List on each read, so adding to or removing from the result leaves
                // the control unchanged.
                foreach (AccountLockoutReportItem item in lst.Items.ToArray())
                {
                    items.Add(item);
                }
                return items;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lst = new ErrorListCtrl();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lst.Location = new System.Drawing.Point(0, 20);
            this.lst.Name = "lst";
            this.lst.ShowCustomizeSection = false;
            this.lst.Size = new System.Drawing.Size(640, 460);
            this.lst.TabIndex = 0;
            // 
            // ErrorGroupCtrl
            // 
            this.Controls.Add(this.lst);
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
