using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.History;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    /// <summary>
    /// Asked before a Security event log report runs in the client: the date range and the users
    /// to include or exclude. The choices are written into the report's settings; OK runs it.
    /// </summary>
    public class SecurityEventLogOptionsForm : CBForm
    {
        private readonly ReportCfg cfg;
        private TabControl tabCtrl;
        private DateCriteriaCfgCtrl dtRangeCtrl;
        private FilterUsersCtrl filterUsersCtrl;
        private Button btnOK;
        private Button btnCancel;

        public SecurityEventLogOptionsForm(ReportCfg cfg)
        {
            this.cfg = cfg;
            InitializeComponent();

            BaseSecurityEventLogReportCfg typeCfg = (BaseSecurityEventLogReportCfg)cfg.BaseCfg;
            this.Text = string.Format("{0} - Options", cfg.Name);
            this.dtRangeCtrl.Value = typeCfg.DateCriteriaCfg;
            this.filterUsersCtrl.Value = cfg;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                ((BaseSecurityEventLogReportCfg)this.cfg.BaseCfg).DateCriteriaCfg.ValidateConfiguration();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void InitializeComponent()
        {
            this.tabCtrl = new TabControl();
            this.dtRangeCtrl = new DateCriteriaCfgCtrl();
            this.filterUsersCtrl = new FilterUsersCtrl();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            TabPage tpDateRange = new TabPage("Date Range");
            TabPage tpUsers = new TabPage("Users");
            this.SuspendLayout();
            this.dtRangeCtrl.Location = new Point(16, 16);
            this.dtRangeCtrl.Size = new Size(400, 72);
            tpDateRange.Controls.Add(this.dtRangeCtrl);
            this.filterUsersCtrl.Dock = DockStyle.Fill;
            tpUsers.Controls.Add(this.filterUsersCtrl);
            this.tabCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabCtrl.Location = new Point(8, 8);
            this.tabCtrl.Size = new Size(656, 504);
            this.tabCtrl.TabPages.Add(tpDateRange);
            this.tabCtrl.TabPages.Add(tpUsers);
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(480, 520);
            this.btnOK.Size = new Size(88, 24);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(576, 520);
            this.btnCancel.Size = new Size(88, 24);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.ClientSize = new Size(672, 552);
            this.Controls.Add(this.tabCtrl);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "SecurityEventLogOptionsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
