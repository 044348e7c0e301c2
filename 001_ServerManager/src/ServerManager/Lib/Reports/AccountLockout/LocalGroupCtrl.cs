/*
 * Group panel that hosts a LocalListCtrl for the report's local items. It follows the same
 * Initialize, IdealHeight and SaveSettings pattern as the error group, but its constructor sets no
 * caption.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.AccountLockout
{
    public class LocalGroupCtrl : BaseGroupCtrl
    {
        #region fields
        private System.ComponentModel.IContainer components;
        private LocalListCtrl lst;
        #endregion

        #region constructor(s)
        public LocalGroupCtrl()
        {
            InitializeComponent();
        }
        #endregion

        #region public
        public void Initialize(AccountLockoutReportDocumentViewCtrl owner, AccountLockoutReportCfg cfg, List<AccountLockoutReportItem> items)
        {
            base.Initialize(owner, cfg);
            lst.Initialize(cfg, items);
            lst.SetColumnWidths();
            // Set after the list is filled, because IdealHeight adds the list's own ideal height
            // to the caption height.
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
                // Returns a fresh List on each read; changing it does not change what the control
                // shows.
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
            this.lst = new LocalListCtrl();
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
            // LocalGroupCtrl
            // 
            this.Controls.Add(this.lst);
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
