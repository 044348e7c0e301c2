/*
 * Edits the maximum file count and the size-on-disk flag of every recently-accessed-files config
 * in the current selection at once. Setting Values or Value first runs the base setter, then keeps
 * only the entries of cfgs whose BaseCfg is a RecentlyAccessedFilesReportCfg. It fills the text
 * box and check box from those entries while initialized is false, so the change handlers ignore
 * that fill. After that, each user edit writes the new value into every kept config and raises
 * OnValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.DiskMonitors.RecentlyAccessedFiles
{
    public class RecentlyAccessedFilesReportCfgCtrl : BaseReportTypeCfgCtrl
    {
        #region members

        /// <summary>
        /// Holds only the selected entries that carry a RecentlyAccessedFilesReportCfg, and every
        /// edit in the handlers below is applied to each of them.
        /// </summary>
        private List<RecentlyAccessedFilesReportCfg> typeCfgs = new List<RecentlyAccessedFilesReportCfg>();

        #endregion

        #region constructor

        public RecentlyAccessedFilesReportCfgCtrl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values
        {
            set
            {
                base.Values = value;

                // Reads cfgs as left by the base setter; entries of any other report type are
                // dropped, so a mixed selection edits only the matching configs.
                IEnumerable<RecentlyAccessedFilesReportCfg> items = cfgs.Where(i => i.BaseCfg is RecentlyAccessedFilesReportCfg).Select(i => i.BaseCfg as RecentlyAccessedFilesReportCfg);

                this.typeCfgs = items.ToList();
                // While initialized is false, the TextChanged and CheckStateChanged handlers
                // return at once, so PopulateControls setting the controls neither writes back
                // into the configs nor raises ValueChanged.
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ReportCfg Value
        {
            set
            {
                base.Value = value;

                // Same filtering as the Values setter, applied to the single config set here.
                IEnumerable<RecentlyAccessedFilesReportCfg> items = cfgs.Where(i => i.BaseCfg is RecentlyAccessedFilesReportCfg).Select(i => i.BaseCfg as RecentlyAccessedFilesReportCfg);

                this.typeCfgs = items.ToList();
                this.initialized = false;
                this.PopulateControls();
                this.initialized = true;
            }
        }

        #endregion

        #region events

        private void txtMax_TextChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            uint uVal;

            // Text that is not a whole number, that lies outside the uint range, or that is 0 is
            // ignored without a message, and the configs keep their old Max. For example, "25"
            // sets Max to 25 on every kept config, while "0" or "abc" changes nothing and raises
            // no change.
            if (uint.TryParse(this.txtMax.Text, out uVal) && uVal > 0)
            {
                foreach (RecentlyAccessedFilesReportCfg typeCfg in this.typeCfgs)
                {
                    typeCfg.Max = uVal;
                }

                this.OnValueChanged(sender, e);
            }
        }

        private void chkCalculateSizeOnDisk_CheckStateChanged(object sender, EventArgs e)
        {
            if (!this.initialized)
            {
                return;
            }

            try
            {
                foreach (RecentlyAccessedFilesReportCfg typeCfg in this.typeCfgs)
                {
                    // An Indeterminate state matches neither case, so each config keeps its own
                    // value, but OnValueChanged is still raised after the loop.
                    switch (this.chkCalculateSizeOnDisk.CheckState)
                    {
                        case (CheckState.Checked):
                            {
                                typeCfg.CalculateSizeOnDisk = true;
                                break;
                            }
                        case (CheckState.Unchecked):
                            {
                                typeCfg.CalculateSizeOnDisk = false;
                                break;
                            }
                    }
                }

                this.OnValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        #endregion

        #region helpers

        private void PopulateControls()
        {
            // Each list holds one value per kept config, in typeCfgs order, so the controls can
            // show the shared value across the selection.
            Forms.CBControl.SetTextBox(this.typeCfgs.Select(i => i.Max.ToString()).ToList(), this.txtMax);
            Forms.CBControl.SetCheckBox(this.typeCfgs.Select(i => i.CalculateSizeOnDisk).ToList(), this.chkCalculateSizeOnDisk);
        }

        #endregion

        #region initialize component

        private System.ComponentModel.IContainer components;
        private Forms.CBTextBox txtMax;
        private Label lbl;
        private Label lbl2;
        private Label lblCalculateSizeOnDiskWarning;
        private CheckBox chkCalculateSizeOnDisk;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtMax = new ServerManager.Lib.Forms.CBTextBox();
            this.lbl = new System.Windows.Forms.Label();
            this.lbl2 = new System.Windows.Forms.Label();
            this.lblCalculateSizeOnDiskWarning = new System.Windows.Forms.Label();
            this.chkCalculateSizeOnDisk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(96, 16);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new System.Drawing.Size(64, 20);
            this.txtMax.TabIndex = 1;
            this.txtMax.TextChanged += new System.EventHandler(this.txtMax_TextChanged);
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Location = new System.Drawing.Point(16, 19);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(74, 13);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "Show the last:";
            // 
            // lbl2
            // 
            this.lbl2.AutoSize = true;
            this.lbl2.Location = new System.Drawing.Point(168, 19);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(74, 13);
            this.lbl2.TabIndex = 2;
            this.lbl2.Text = "accessed files";
            // 
            // lblCalculateSizeOnDiskWarning
            // 
            this.lblCalculateSizeOnDiskWarning.AutoSize = true;
            this.lblCalculateSizeOnDiskWarning.Location = new System.Drawing.Point(40, 72);
            this.lblCalculateSizeOnDiskWarning.Name = "lblCalculateSizeOnDiskWarning";
            this.lblCalculateSizeOnDiskWarning.Size = new System.Drawing.Size(154, 13);
            this.lblCalculateSizeOnDiskWarning.TabIndex = 4;
            this.lblCalculateSizeOnDiskWarning.Text = "* Approximately 10 times slower";
            // 
            // chkCalculateSizeOnDisk
            // 
            this.chkCalculateSizeOnDisk.AutoSize = true;
            this.chkCalculateSizeOnDisk.Location = new System.Drawing.Point(24, 48);
            this.chkCalculateSizeOnDisk.Name = "chkCalculateSizeOnDisk";
            this.chkCalculateSizeOnDisk.Size = new System.Drawing.Size(128, 17);
            this.chkCalculateSizeOnDisk.TabIndex = 3;
            this.chkCalculateSizeOnDisk.Text = "Calculate size on disk";
            this.chkCalculateSizeOnDisk.UseVisualStyleBackColor = true;
            this.chkCalculateSizeOnDisk.CheckStateChanged += new System.EventHandler(this.chkCalculateSizeOnDisk_CheckStateChanged);
            // 
            // RecentlyAccessedFilesReportCfgCtrl
            // 
            this.Controls.Add(this.lblCalculateSizeOnDiskWarning);
            this.Controls.Add(this.chkCalculateSizeOnDisk);
            this.Controls.Add(this.txtMax);
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.lbl2);
            this.Name = "RecentlyAccessedFilesReportCfgCtrl";
            this.Size = new System.Drawing.Size(282, 98);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
