/*
 * Edits the least-accessed-files settings of one or more report configurations at once, through a
 * day-count text box and a size-on-disk check box. Setting Values or Value lets the base class
 * fill cfgs. It then keeps only the entries whose BaseCfg is a LeastAccessedFilesReportCfg and
 * refreshes the controls from them. User edits are written to every kept config and announced
 * through OnValueChanged.
 */
using System.ComponentModel;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.DiskMonitors.LeastAccessedFiles
{
    public partial class LeastAccessedFilesReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        /// <summary>
        /// The configs this control edits. The list is rebuilt on each Values or Value assignment
        /// and is shared by both change handlers.
        /// </summary>
        private List<LeastAccessedFilesReportCfg> typeCfgs = new List<LeastAccessedFilesReportCfg>();

        public LeastAccessedFilesReportCfgCtrl()
        {
            InitializeComponent();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;

                typeCfgs = (from i in cfgs
                            where i.BaseCfg is LeastAccessedFilesReportCfg
                            select i.BaseCfg as LeastAccessedFilesReportCfg).ToList<LeastAccessedFilesReportCfg>();

                // Cleared while the controls are filled, so the two change handlers return early
                // instead of writing the shown values back or raising OnValueChanged.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ReportCfg Value
        {
            set
            {
                base.Value = value;

                typeCfgs = (from i in cfgs
                            where i.BaseCfg is LeastAccessedFilesReportCfg
                            select i.BaseCfg as LeastAccessedFilesReportCfg).ToList<LeastAccessedFilesReportCfg>();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        private void txtMax_TextChanged(object sender, EventArgs e)
        {
            if (!initialized) { return; }

            ushort max;
            // Text that is not a whole number from 0 to 65535, such as "abc" or "70000", is
            // ignored. 0 is rejected too, so typing "30" sets Max to 30 on every config but "0"
            // leaves them unchanged.
            if (!ushort.TryParse(txtMax.Text, out max)) { return; }
            if (max == 0) { return; }

            foreach (LeastAccessedFilesReportCfg typeCfg in typeCfgs)
            {
                typeCfg.Max = max;
            }

            OnValueChanged(sender, e);
        }

        private void chkCalculateSizeOnDisk_CheckStateChanged(object sender, EventArgs e)
        {
            if (!initialized) { return; }

            try
            {
                foreach (LeastAccessedFilesReportCfg typeCfg in typeCfgs)
                {
                    // An Indeterminate state matches no case, so each config keeps its own value
                    // while OnValueChanged is still raised.
                    switch (chkCalculateSizeOnDisk.CheckState)
                    {
                        case CheckState.Unchecked: typeCfg.CalculateSizeOnDisk = false; break;
                        case CheckState.Checked: typeCfg.CalculateSizeOnDisk = true; break;
                    }
                }

                OnValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        /// <summary>
        /// Passes every config's value as a list, so the shared helpers decide what to show when
        /// the configs differ.
        /// </summary>
        private void PopulateControls()
        {
            CBControl.SetTextBox(typeCfgs.Select(i => i.Max.ToString()).ToList<string>(), txtMax);
            CBControl.SetCheckBox(typeCfgs.Select(i => i.CalculateSizeOnDisk).ToList<bool>(), chkCalculateSizeOnDisk);
        }
    }
}
