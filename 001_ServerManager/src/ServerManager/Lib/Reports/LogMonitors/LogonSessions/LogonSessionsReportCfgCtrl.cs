using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.LogMonitors.LogonSessions
{
    /// <summary>
    /// Options of the logon sessions report: the logon types included and whether only each
    /// user's latest session is shown.
    /// </summary>
    public class LogonSessionsReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        private class Option
        {
            public CheckBox Box;
            public Func<LogonSessionsReportCfg, bool> Get;
            public Action<LogonSessionsReportCfg, bool> Set;
        }

        private readonly List<Option> options = new List<Option>();
        private List<LogonSessionsReportCfg> typeCfgs = new List<LogonSessionsReportCfg>();

        public LogonSessionsReportCfgCtrl()
        {
            Add("Show only the &latest session of each user", i => i.OnlyShowLatest, (i, v) => i.OnlyShowLatest = v);
            Add("&Interactive", i => i.Interactive, (i, v) => i.Interactive = v);
            Add("&Network", i => i.Network, (i, v) => i.Network = v);
            Add("&Batch", i => i.Batch, (i, v) => i.Batch = v);
            Add("&Service", i => i.Service, (i, v) => i.Service = v);
            Add("&Unlock", i => i.Unlock, (i, v) => i.Unlock = v);
            Add("Network &clear text", i => i.NetworkClearText, (i, v) => i.NetworkClearText = v);
            Add("New cr&edentials", i => i.NewCredentials, (i, v) => i.NewCredentials = v);
            Add("&Remote interactive", i => i.RemoteInteractive, (i, v) => i.RemoteInteractive = v);
            Add("C&ached interactive", i => i.CachedInteractive, (i, v) => i.CachedInteractive = v);
            this.Size = new Size(400, 24 * this.options.Count + 8);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;
                this.typeCfgs = cfgs.Where(i => i.BaseCfg is LogonSessionsReportCfg).Select(i => (LogonSessionsReportCfg)i.BaseCfg).ToList();
                initialized = false;
                foreach (Option option in this.options)
                {
                    List<bool> values = this.typeCfgs.Select(option.Get).ToList();
                    bool mixed = values.Any(i => i) && values.Any(i => !i);
                    option.Box.ThreeState = mixed;
                    option.Box.CheckState = mixed ? CheckState.Indeterminate : (values.Count > 0 && values[0] ? CheckState.Checked : CheckState.Unchecked);
                }
                initialized = true;
            }
        }

        private void Add(string text, Func<LogonSessionsReportCfg, bool> get, Action<LogonSessionsReportCfg, bool> set)
        {
            Option option = new Option { Box = new CheckBox(), Get = get, Set = set };
            option.Box.Text = text;
            option.Box.AutoSize = true;
            // The logon types are indented under the first option.
            option.Box.Location = new Point(this.options.Count == 0 ? 0 : 16, 24 * this.options.Count);
            option.Box.CheckStateChanged += delegate(object sender, EventArgs e)
            {
                if (!initialized || option.Box.CheckState == CheckState.Indeterminate)
                {
                    return;
                }
                foreach (LogonSessionsReportCfg cfg in this.typeCfgs)
                {
                    option.Set(cfg, option.Box.Checked);
                }
                OnValueChanged(this, e);
            };
            this.options.Add(option);
            this.Controls.Add(option.Box);
        }
    }
}
