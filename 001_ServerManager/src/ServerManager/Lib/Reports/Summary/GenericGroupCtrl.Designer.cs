using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary
{
    public class GenericGroupCtrl : BaseGroupCtrl
    {
        private IContainer components;
        private GenericListCtrl lst;

        #region Constructor

        public GenericGroupCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            base.Initialize(owner, cfg, items);
            lst.Initialize(cfg, items);
            lst.Top = 1 + base.IdealHeight;
            lst.SetColumnWidths();
            this.Height = this.IdealHeight;
        }

        #region IdealHeight

        public override int IdealHeight
        {
            get { return base.IdealHeight + lst.IdealHeight; }
        }

        #endregion

        #region SaveSettings

        public override void SaveSettings()
        {
            lst.SaveSettings();
        }

        #endregion

        #region SynchronizePointerObject

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            lst.Invalidate();
        }

        #endregion

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lst = new GenericListCtrl();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.Location = new Point(0, 20);
            this.lst.Name = "lst";
            this.lst.Size = new Size(640, 460);
            this.lst.TabIndex = 0;
            // 
            // GenericGroupCtrl
            // 
            this.Controls.Add(this.lst);
            this.Size = new Size(640, 480);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
