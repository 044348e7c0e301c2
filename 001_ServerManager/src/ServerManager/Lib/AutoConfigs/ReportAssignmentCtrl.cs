using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.AutoConfigs
{
    /// <summary>
    /// The reports and report groups an auto configurator assigns to the hosts it finds
    /// (AutoConfigCfg.ReportsCfg and ReportGroupsCfg). With several auto configurators edited, an
    /// item held by only some of them is indeterminate; each change applies to all.
    /// </summary>
    public class ReportAssignmentCtrl : UserControl, IReportsCfgImpl, IGroupsCfgImpl
    {
        private readonly SelectReportsCtrl selectReportsCtrl = new SelectReportsCtrl();
        private readonly SelectGroupsCtrl selectReportGroupsCtrl = new SelectGroupsCtrl();
        private Dats dats;
        private List<AutoConfigCfg> cfgs = new List<AutoConfigCfg>();

        public event EventHandler ValueChanged;

        public ReportAssignmentCtrl()
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 60F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            selectReportsCtrl.Dock = DockStyle.Fill;
            selectReportGroupsCtrl.Dock = DockStyle.Fill;
            selectReportGroupsCtrl.Text = "Report Groups";
            table.Controls.Add(selectReportsCtrl, 0, 0);
            table.Controls.Add(selectReportGroupsCtrl, 0, 1);
            Controls.Add(table);
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
            selectReportsCtrl.Initialize(dats, this);
            selectReportGroupsCtrl.Initialize(dats, typeof(ReportGroupCfg), this);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<AutoConfigCfg> Values
        {
            get { return cfgs; }
            set
            {
                cfgs = value ?? new List<AutoConfigCfg>();
                selectReportsCtrl.ShowCheckBoxes = selectReportGroupsCtrl.ShowCheckBoxes = cfgs.Count > 1;
                selectReportsCtrl.Values = GetReportCfgItems(this);
                selectReportGroupsCtrl.Value = GetGroupCfgItems(this);
            }
        }

        private void OnValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Checked when every edited auto configurator holds the id, unchecked when none does.
        /// </summary>
        private CheckState GetCheckState(Func<AutoConfigCfg, FkIdsCfg> ids, uint id)
        {
            int count = cfgs.Count(c => ids(c).ContainsId(id));
            return count == cfgs.Count ? CheckState.Checked : (count == 0 ? CheckState.Unchecked : CheckState.Indeterminate);
        }

        #region IReportsCfgImpl Members
        public void AddReport(object sender, uint id)
        {
            foreach (AutoConfigCfg cfg in cfgs)
                cfg.ReportsCfg.AddId(id);
            OnValueChanged();
        }

        public void AddReports(object sender, List<ReportCfg> reportCfgs)
        {
            foreach (ReportCfg reportCfg in reportCfgs)
                foreach (AutoConfigCfg cfg in cfgs)
                    cfg.ReportsCfg.AddId(reportCfg.Id);
            OnValueChanged();
        }

        public void RemoveReport(object sender, uint id)
        {
            foreach (AutoConfigCfg cfg in cfgs)
                cfg.ReportsCfg.RemoveId(id);
            OnValueChanged();
        }

        public List<ReportCfgItem> GetReportCfgItems(object sender)
        {
            var items = new List<ReportCfgItem>();
            foreach (uint id in cfgs.SelectMany(c => c.ReportsCfg.Ids).Distinct())
            {
                ReportCfg reportCfg = dats.ReportsDat.GetItem(id);
                if (reportCfg != null)
                    items.Add(new ReportCfgItem(reportCfg, GetCheckState(c => c.ReportsCfg, id)));
            }
            return items.OrderBy(i => i.Text).ToList();
        }
        #endregion

        #region IGroupsCfgImpl Members
        public void AddGroup(object sender, BaseGroupCfg groupCfg)
        {
            foreach (AutoConfigCfg cfg in cfgs)
                cfg.ReportGroupsCfg.AddId(groupCfg.Id);
            OnValueChanged();
        }

        public void RemoveGroup(object sender, BaseGroupCfg groupCfg)
        {
            foreach (AutoConfigCfg cfg in cfgs)
                cfg.ReportGroupsCfg.RemoveId(groupCfg.Id);
            OnValueChanged();
        }

        public void ClearGroups(object sender)
        {
            foreach (AutoConfigCfg cfg in cfgs)
                cfg.ReportGroupsCfg.Clear();
            OnValueChanged();
        }

        public List<GroupCfgItem> GetGroupCfgItems(object sender)
        {
            var items = new List<GroupCfgItem>();
            foreach (uint id in cfgs.SelectMany(c => c.ReportGroupsCfg.Ids).Distinct())
            {
                BaseGroupCfg groupCfg = dats.ReportGroupsDat.GetItem(id);
                if (groupCfg != null)
                    items.Add(new GroupCfgItem(groupCfg, GetCheckState(c => c.ReportGroupsCfg, id)));
            }
            return items;
        }
        #endregion
    }
}
