using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs.Standard
{
    /// <summary>
    /// Settings of the event log report: general, the logs to read, the filters, the date and time
    /// range, actions and history.
    /// </summary>
    public class EventLogReportCfgCtrl : BaseReportCfgCtrl
    {
        private readonly LogsCtrl logsCtrl = new LogsCtrl();
        private readonly EventLogReportFilterItemCfgCtrl optionsCtrl = new EventLogReportFilterItemCfgCtrl();
        private readonly DateCriteriaCfgCtrl dtRangeCtrl = new DateCriteriaCfgCtrl();
        private readonly DayTimeXCfgCtrl dayTimeXCfgCtrl = new DayTimeXCfgCtrl();
        private List<EventLogReportCfg> typeCfgs = new List<EventLogReportCfg>();

        public EventLogReportCfgCtrl()
        {
            AddGeneralTab();
            this.logsCtrl.ValueChanged += new EventHandler(this.OnChildValueChanged);
            AddTab("Logs", this.logsCtrl);
            this.optionsCtrl.Size = new Size(600, 424);
            this.optionsCtrl.ValueChanged += new EventHandler(this.OnChildValueChanged);
            AddTab("Options", this.optionsCtrl);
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
            this.logsCtrl.Initialize(dats);
            this.optionsCtrl.Initialize(dats);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;
                this.typeCfgs = cfgs.Where(i => i.BaseCfg is EventLogReportCfg).Select(i => (EventLogReportCfg)i.BaseCfg).ToList();
                initialized = false;
                PopulateStandardTabs();
                this.logsCtrl.Values = cfgs;
                this.optionsCtrl.Values = cfgs;
                this.dtRangeCtrl.Values = this.typeCfgs.Select(i => i.DateCriteriaCfg).ToList();
                this.dayTimeXCfgCtrl.SetValues(this.typeCfgs.Select(i => i.DayTimeXCfg).ToList());
                initialized = true;
            }
        }

        public override void ValidateConfiguration()
        {
            base.ValidateConfiguration();
            foreach (EventLogReportCfg cfg in this.typeCfgs)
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
