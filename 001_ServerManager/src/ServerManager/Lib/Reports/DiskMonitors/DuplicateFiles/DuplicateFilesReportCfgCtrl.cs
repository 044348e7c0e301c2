using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles
{
    /// <summary>
    /// Options of the duplicate files report: which properties two files must share to count as
    /// duplicates (name, size, date modified).
    /// </summary>
    public class DuplicateFilesReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        private readonly CheckBox chkMatchName = new CheckBox();
        private readonly CheckBox chkMatchSize = new CheckBox();
        private readonly CheckBox chkMatchModifiedDate = new CheckBox();
        private List<DuplicateFilesReportCfg> typeCfgs = new List<DuplicateFilesReportCfg>();

        public DuplicateFilesReportCfgCtrl()
        {
            Label label = new Label { Text = "Files are duplicates when they have the same:", Location = new Point(0, 0), AutoSize = true };
            Setup(this.chkMatchName, "&Name", 24);
            Setup(this.chkMatchSize, "&Size", 48);
            Setup(this.chkMatchModifiedDate, "&Date modified", 72);
            this.Controls.AddRange(new Control[] { label, this.chkMatchName, this.chkMatchSize, this.chkMatchModifiedDate });
            this.Size = new Size(400, 100);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;
                this.typeCfgs = cfgs.Where(i => i.BaseCfg is DuplicateFilesReportCfg).Select(i => (DuplicateFilesReportCfg)i.BaseCfg).ToList();
                initialized = false;
                SetCheckBox(this.chkMatchName, this.typeCfgs.Select(i => i.MatchName));
                SetCheckBox(this.chkMatchSize, this.typeCfgs.Select(i => i.MatchSize));
                SetCheckBox(this.chkMatchModifiedDate, this.typeCfgs.Select(i => i.MatchModifiedDate));
                initialized = true;
            }
        }

        private void Setup(CheckBox chk, string text, int top)
        {
            chk.Text = text;
            chk.AutoSize = true;
            chk.Location = new Point(16, top);
            chk.CheckStateChanged += new EventHandler(this.chk_CheckStateChanged);
        }

        private static void SetCheckBox(CheckBox chk, IEnumerable<bool> values)
        {
            List<bool> list = values.ToList();
            bool mixed = list.Any(i => i) && list.Any(i => !i);
            chk.ThreeState = mixed;
            chk.CheckState = mixed ? CheckState.Indeterminate : (list.Count > 0 && list[0] ? CheckState.Checked : CheckState.Unchecked);
        }

        private void chk_CheckStateChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            if (!initialized || chk.CheckState == CheckState.Indeterminate)
            {
                return;
            }
            foreach (DuplicateFilesReportCfg cfg in this.typeCfgs)
            {
                if (chk == this.chkMatchName) cfg.MatchName = chk.Checked;
                else if (chk == this.chkMatchSize) cfg.MatchSize = chk.Checked;
                else cfg.MatchModifiedDate = chk.Checked;
            }
            OnValueChanged(this, e);
        }
    }
}
