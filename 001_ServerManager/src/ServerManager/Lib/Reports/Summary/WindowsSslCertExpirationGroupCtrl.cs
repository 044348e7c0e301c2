/*
 * Wraps one WindowsSslCertExpirationListCtrl in a summary group. Initialize fills the list and
 * fits its columns, then sizes the group to the base height plus the list's ideal height. Saving
 * settings and pointer sync pass through to the list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.Summary
{
    public partial class WindowsSslCertExpirationGroupCtrl : BaseGroupCtrl
    {
        public WindowsSslCertExpirationGroupCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(SummaryReportCtrl owner, SummaryReportCfg cfg, List<SummaryReportItem> items)
        {
            base.Initialize(owner, cfg, items);

            this.lst.Initialize(cfg, items);
            this.lst.SetColumnWidths();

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
            this.lst.SaveSettings();
        }

        public override void SynchronizePointerObject()
        {
            base.SynchronizePointerObject();
            // The list is repainted after the base sync.
            this.lst.Invalidate();
        }
    }
}
