using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.LogMonitors.ObjectAccess
{
    /// <summary>
    /// Options of the object access report: counting equal accesses and how rows are grouped.
    /// </summary>
    public class ObjectAccessReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        private readonly CheckBox chkShowCount = new CheckBox();
        private readonly ComboBox cbxGroupBy = new ComboBox();
        private List<ObjectAccessReportCfg> typeCfgs = new List<ObjectAccessReportCfg>();

        public ObjectAccessReportCfgCtrl()
        {
            this.chkShowCount.Text = "&Count equal accesses instead of listing each one";
            this.chkShowCount.AutoSize = true;
            this.chkShowCount.Location = new Point(0, 0);
            this.chkShowCount.CheckStateChanged += new EventHandler(this.chkShowCount_CheckStateChanged);
            Label label = new Label { Text = "&Group by:", Location = new Point(0, 35), AutoSize = true };
            this.cbxGroupBy.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxGroupBy.Location = new Point(80, 32);
            this.cbxGroupBy.Size = new Size(160, 21);
            this.cbxGroupBy.Items.AddRange(Enum.GetValues(typeof(GroupBy)).Cast<object>().ToArray());
            this.cbxGroupBy.SelectedIndexChanged += new EventHandler(this.cbxGroupBy_SelectedIndexChanged);
            this.Controls.AddRange(new Control[] { this.chkShowCount, label, this.cbxGroupBy });
            this.Size = new Size(400, 64);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;
                this.typeCfgs = cfgs.Where(i => i.BaseCfg is ObjectAccessReportCfg).Select(i => (ObjectAccessReportCfg)i.BaseCfg).ToList();
                initialized = false;
                List<bool> counts = this.typeCfgs.Select(i => i.ShowCount).ToList();
                bool mixed = counts.Any(i => i) && counts.Any(i => !i);
                this.chkShowCount.ThreeState = mixed;
                this.chkShowCount.CheckState = mixed ? CheckState.Indeterminate : (counts.Count > 0 && counts[0] ? CheckState.Checked : CheckState.Unchecked);
                List<GroupBy> groups = this.typeCfgs.Select(i => i.GroupBy).Distinct().ToList();
                this.cbxGroupBy.SelectedItem = groups.Count == 1 ? (object)groups[0] : null;
                initialized = true;
            }
        }

        private void chkShowCount_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized || this.chkShowCount.CheckState == CheckState.Indeterminate)
            {
                return;
            }
            foreach (ObjectAccessReportCfg cfg in this.typeCfgs)
            {
                cfg.ShowCount = this.chkShowCount.Checked;
            }
            OnValueChanged(this, e);
        }

        private void cbxGroupBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initialized || this.cbxGroupBy.SelectedItem == null)
            {
                return;
            }
            foreach (ObjectAccessReportCfg cfg in this.typeCfgs)
            {
                cfg.GroupBy = (GroupBy)this.cbxGroupBy.SelectedItem;
            }
            OnValueChanged(this, e);
        }
    }
}
