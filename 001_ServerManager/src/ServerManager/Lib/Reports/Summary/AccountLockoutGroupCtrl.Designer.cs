using System.Collections.Generic;
using System.Windows.Forms;
namespace ServerManager.Lib.Reports.Summary
{
    public class AccountLockoutGroupCtrl : BaseGroupCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private AccountLockoutListCtrl lst;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lst = new ServerManager.Lib.Reports.Summary.AccountLockoutListCtrl();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.Location = new System.Drawing.Point(0, 20);
            this.lst.Name = "lst";
            this.lst.Size = new System.Drawing.Size(640, 460);
            this.lst.TabIndex = 0;
            // 
            // AccountLockoutGroupCtrl
            // 
            this.Controls.Add(this.lst);
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }

        #endregion

        public AccountLockoutGroupCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            base.Initialize(owner, cfg, items);
            lst.Initialize(cfg, items);
            lst.SetColumnWidths();
            this.Height = this.IdealHeight;
        }
        public override int IdealHeight
        {
            get { return base.IdealHeight + lst.IdealHeight; }
        }

        public override void SaveSettings()
        {
            lst.SaveSettings();
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            lst.Invalidate();
        }
    }
}
