using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Forms;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Reports.LogMonitors;
using ServerManager.Lib.Reports.LogMonitors.Syslogs;
using ServerManager.Lib.Reports.LogMonitors.TextLogs;

namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// The stored logs a log report reads: event logs (a log name alone applies to the assigned
    /// computers), syslogs of a host, or text logs of a host. The list shows the first report's
    /// logs; adding and removing apply to every report edited.
    /// </summary>
    public class LogsCtrl : CBCtrl
    {
        private Dats dats;
        private List<ReportCfg> cfgs = new List<ReportCfg>();
        private readonly ListBox lst = new ListBox();
        private readonly TextBox txtHost = new TextBox();
        private readonly TextBox txtLog = new TextBox();
        private readonly Button btnAdd = new Button();
        private readonly Button btnRemove = new Button();

        public event EventHandler ValueChanged;

        public LogsCtrl()
        {
            Label lblHost = new Label { Text = "&Host:", Location = new Point(0, 3), AutoSize = true };
            Label lblLog = new Label { Text = "&Log:", Location = new Point(168, 3), AutoSize = true };
            this.txtHost.Location = new Point(40, 0);
            this.txtHost.Size = new Size(120, 20);
            this.txtLog.Location = new Point(200, 0);
            this.txtLog.Size = new Size(160, 20);
            this.btnAdd.Text = "&Add";
            this.btnAdd.Location = new Point(368, 0);
            this.btnAdd.Size = new Size(56, 22);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnRemove.Text = "&Remove";
            this.btnRemove.Location = new Point(428, 0);
            this.btnRemove.Size = new Size(60, 22);
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            this.lst.Location = new Point(0, 32);
            this.lst.Size = new Size(488, 388);
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.SelectionMode = SelectionMode.MultiExtended;
            this.Controls.AddRange(new Control[] { lblHost, this.txtHost, lblLog, this.txtLog, this.btnAdd, this.btnRemove, this.lst });
            this.Size = new Size(488, 424);
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ReportCfg> Values
        {
            set
            {
                this.cfgs = value ?? new List<ReportCfg>();
                BaseReportCfg first = this.cfgs.Count > 0 ? this.cfgs[0].BaseCfg : null;
                // Syslogs have no log name; text and event logs need one.
                this.txtLog.Enabled = !(first is BaseSyslogReportCfg);
                PopulateControls();
            }
        }

        private class Item
        {
            public string Text;
            public object Id;
            public override string ToString() { return this.Text; }
        }

        private void PopulateControls()
        {
            this.lst.Items.Clear();
            if (this.cfgs.Count == 0)
            {
                return;
            }
            BaseReportCfg cfg = this.cfgs[0].BaseCfg;
            if (cfg is BaseEventLogReportCfg)
            {
                BaseEventLogReportCfg c = (BaseEventLogReportCfg)cfg;
                foreach (string log in c.Logs)
                {
                    this.lst.Items.Add(new Item { Text = log + " (assigned computers)", Id = log });
                }
                foreach (RepositoryEventLogId id in c.RepLogIds)
                {
                    this.lst.Items.Add(new Item { Text = id.FullHost + "\\" + id.Log, Id = id });
                }
            }
            else if (cfg is BaseSyslogReportCfg)
            {
                foreach (RepositorySyslogId id in ((BaseSyslogReportCfg)cfg).RepLogIds)
                {
                    this.lst.Items.Add(new Item { Text = id.FullHost, Id = id });
                }
            }
            else if (cfg is BaseTextLogReportCfg)
            {
                foreach (RepositoryTextLogId id in ((BaseTextLogReportCfg)cfg).RepLogIds)
                {
                    this.lst.Items.Add(new Item { Text = id.FullHost + "\\" + id.Log, Id = id });
                }
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string host = this.txtHost.Text.Trim();
                string log = this.txtLog.Text.Trim();
                DataProviderCfg dp = this.dats.DataProvidersDat.PrimaryDataProviderCfg;
                foreach (ReportCfg reportCfg in this.cfgs)
                {
                    BaseReportCfg cfg = reportCfg.BaseCfg;
                    if (cfg is BaseEventLogReportCfg)
                    {
                        if (log.Length == 0) throw new Exception("Enter the name of the event log.");
                        if (host.Length == 0) ((BaseEventLogReportCfg)cfg).AddLog(log);
                        else ((BaseEventLogReportCfg)cfg).AddRepLog(new RepositoryEventLogId(dp, host, log));
                    }
                    else if (cfg is BaseSyslogReportCfg)
                    {
                        if (host.Length == 0) throw new Exception("Enter the host whose syslog messages are reported.");
                        ((BaseSyslogReportCfg)cfg).AddRepLog(new RepositorySyslogId(dp, host));
                    }
                    else if (cfg is BaseTextLogReportCfg)
                    {
                        if (host.Length == 0 || log.Length == 0) throw new Exception("Enter the host and the text log.");
                        ((BaseTextLogReportCfg)cfg).AddRepLog(new RepositoryTextLogId(dp, host, log));
                    }
                }
                this.txtHost.Clear();
                this.txtLog.Clear();
                PopulateControls();
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                List<Item> items = this.lst.SelectedItems.Cast<Item>().ToList();
                foreach (ReportCfg reportCfg in this.cfgs)
                {
                    foreach (Item item in items)
                    {
                        BaseReportCfg cfg = reportCfg.BaseCfg;
                        if (cfg is BaseEventLogReportCfg && item.Id is string) ((BaseEventLogReportCfg)cfg).RemoveLog((string)item.Id);
                        else if (cfg is BaseEventLogReportCfg && item.Id is RepositoryEventLogId) ((BaseEventLogReportCfg)cfg).RemoveRepLog((RepositoryEventLogId)item.Id);
                        else if (cfg is BaseSyslogReportCfg && item.Id is RepositorySyslogId) ((BaseSyslogReportCfg)cfg).RemoveRepLog((RepositorySyslogId)item.Id);
                        else if (cfg is BaseTextLogReportCfg && item.Id is RepositoryTextLogId) ((BaseTextLogReportCfg)cfg).RemoveRepLog((RepositoryTextLogId)item.Id);
                    }
                }
                PopulateControls();
                OnValueChanged();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }
    }
}
