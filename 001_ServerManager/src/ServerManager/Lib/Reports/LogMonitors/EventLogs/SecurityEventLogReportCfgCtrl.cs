using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    /// <summary>
    /// Settings of the Security event log reports: general, the users to include or exclude, the
    /// report type's own options (when the type has any), the date and time range, actions and
    /// history. The computers are assigned beside it in ReportCfgCtrl.
    /// </summary>
    public class SecurityEventLogReportCfgCtrl : BaseReportCfgCtrl
    {
        private readonly FilterUsersCtrl filterUsersCtrl = new FilterUsersCtrl();
        private readonly DateCriteriaCfgCtrl dtRangeCtrl = new DateCriteriaCfgCtrl();
        private readonly DayTimeXCfgCtrl dayTimeXCfgCtrl = new DayTimeXCfgCtrl();
        private BaseReportTypeCfgCtrl optionsCtrl;
        private List<BaseSecurityEventLogReportCfg> typeCfgs = new List<BaseSecurityEventLogReportCfg>();

        public SecurityEventLogReportCfgCtrl()
        {
            AddGeneralTab();
            this.filterUsersCtrl.Size = new Size(600, 424);
            this.filterUsersCtrl.ValueChanged += new EventHandler(this.OnChildValueChanged);
            AddTab("Users", this.filterUsersCtrl);
            Panel range = new Panel { Size = new Size(600, 424) };
            this.dtRangeCtrl.Location = new Point(0, 24);
            this.dtRangeCtrl.Size = new Size(400, 72);
            this.dtRangeCtrl.ValueChanged += new EventHandler(this.OnChildValueChanged);
            this.dayTimeXCfgCtrl.Location = new Point(0, 104);
            this.dayTimeXCfgCtrl.Size = new Size(400, 300);
            range.Controls.Add(new Label { Text = "&Date and time range to include within the report:", Location = new Point(0, 0), AutoSize = true });
            range.Controls.Add(this.dtRangeCtrl);
            range.Controls.Add(this.dayTimeXCfgCtrl);
            AddTab("Date and Time Range", range);
            AddActionsTab();
            AddHistoryTab();
        }

        public override void Initialize(Dats dats)
        {
            base.Initialize(dats);
            if (this.optionsCtrl != null)
            {
                this.optionsCtrl.Initialize(dats);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;
                this.typeCfgs = cfgs.Where(i => i.BaseCfg is BaseSecurityEventLogReportCfg).Select(i => (BaseSecurityEventLogReportCfg)i.BaseCfg).ToList();
                initialized = false;
                // The options page belongs to the report type, so it is made for the first report.
                if (this.optionsCtrl == null && cfgs.Count > 0)
                {
                    this.optionsCtrl = ReportFactory.CreateReportTypeCfgCtrl(cfgs[0].BaseCfg.Type);
                    if (this.optionsCtrl != null)
                    {
                        this.optionsCtrl.Initialize(dats);
                        this.optionsCtrl.ValueChanged += new EventHandler(this.OnChildValueChanged);
                        TabPage page = AddTab("Options", this.optionsCtrl);
                        TabCtrl.TabPages.Remove(page);
                        TabCtrl.TabPages.Insert(2, page);
                    }
                }
                PopulateStandardTabs();
                this.filterUsersCtrl.Values = cfgs;
                if (this.optionsCtrl != null)
                {
                    this.optionsCtrl.Values = cfgs;
                }
                this.dtRangeCtrl.Values = this.typeCfgs.Select(i => i.DateCriteriaCfg).ToList();
                this.dayTimeXCfgCtrl.SetValues(this.typeCfgs.Select(i => i.DayTimeXCfg).ToList());
                initialized = true;
            }
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            foreach (BaseSecurityEventLogReportCfg cfg in this.typeCfgs)
            {
                cfg.ValidateConfiguration();
            }
            ValidateActions();
        }

        private void OnChildValueChanged(object sender, EventArgs e)
        {
            if (initialized)
            {
                OnValueChanged(sender, e);
            }
        }
    }
}
