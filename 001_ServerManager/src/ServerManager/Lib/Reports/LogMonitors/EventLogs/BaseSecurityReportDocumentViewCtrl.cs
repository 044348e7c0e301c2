/*
 * Fills a header for a security event log report from its configuration. Initialize writes the
 * current time, report name, recomputed date range and host list into the header, while the users
 * combo box stays hidden until a derived class calls ShowUsers. Its selection changes reach
 * OnSelectedUserChanged only while initialized is true.
 */
using System;
using System.Windows.Forms;

using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    public partial class BaseSecurityReportDocumentViewCtrl : BaseReportDocumentViewCtrl
    {
        public BaseSecurityReportDocumentViewCtrl()
        {
            InitializeComponent();
        }

        public override void Initialize(Dats dats, BaseCfg baseCfg)
        {
            base.Initialize(dats, baseCfg);
            InitializeToolbar(toolbar);

            // The cast throws InvalidCastException if the base configuration is another type.
            BaseSecurityEventLogReportCfg securityEventLogReportCfg = (BaseSecurityEventLogReportCfg)cfg.BaseCfg;

            // header
            lblTimeVal.Text = DateTime.Now.ToString();
            lblReportVal.Text = securityEventLogReportCfg.Definition.Name;
            // The date range is recomputed against the current time before ToString formats it.
            securityEventLogReportCfg.DateCriteriaCfg.UpdateTimes(DateTime.Now);
            lblDateRangeVal.Text = securityEventLogReportCfg.DateCriteriaCfg.ToString();
            // Clearing first stops repeated Initialize calls from listing hosts twice.
            lstComputers.Items.Clear();
            lstComputers.Items.AddRange(securityEventLogReportCfg.HostArray());
        }

        public override void SynchronizePointerObject(ReportCfg cfg)
        {
            base.SynchronizePointerObject(cfg);
            lblReportVal.Text = cfg.Name;
        }

        private void cbxUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes are ignored while initialized is false.
            if (!initialized) { return; }
            else { OnSelectedUserChanged(cbxUsers.Text); }
        }

        protected virtual void OnSelectedUserChanged(string userName) { }

        protected void ShowUsers()
        {
            lblUsers.Visible = true;
            cbxUsers.Visible = true;
        }

        protected ComboBox CbxUsers { get { return cbxUsers; } }
    }
}
