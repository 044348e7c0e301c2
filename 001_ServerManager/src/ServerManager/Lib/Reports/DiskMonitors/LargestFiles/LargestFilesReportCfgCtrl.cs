/*
 * Editor control for the maximum file count and the size-on-disk option of one or more
 * largest-files configurations at once. Setting Value or Values lets the base class fill cfgs. The
 * control then keeps only the entries whose BaseCfg is a LargestFilesReportCfg and fills its
 * controls from them. During that fill, initialized is cleared, so the change events it triggers
 * are ignored. After that, each user edit writes the same value to every kept configuration and
 * raises OnValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.DiskMonitors.LargestFiles {
    public class LargestFilesReportCfgCtrl : BaseReportTypeCfgCtrl {
        private IContainer components;
        private CBTextBox txtMax;
        private Label lbl;
        private Label lbl2;
        private CheckBox chkCalculateSizeOnDisk;
        private Label lblCalculateSizeOnDiskWarning;
        /// <summary>
        /// These are the configurations edited together. The list is rebuilt on each Value or
        /// Values assignment.
        /// </summary>
        private List<LargestFilesReportCfg> typeCfgs = new List<LargestFilesReportCfg>();

        public LargestFilesReportCfgCtrl() {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override List<ReportCfg> Values {
            set {
                base.Values = value;

                // Entries of other configuration types are skipped. When none match, later edits
                // change nothing, although OnValueChanged still fires.
                var typeCfgs = this.cfgs
                    .Where(i => i.BaseCfg is LargestFilesReportCfg)
                    .Select(i => i.BaseCfg as LargestFilesReportCfg);

                this.typeCfgs = typeCfgs.ToList();

                // This is cleared while populating, so the handlers do not write the displayed
                // values back into the configurations.
                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override ReportCfg Value {
            set {
                base.Value = value;

                var typeCfgs = this.cfgs
                    .Where(i => i.BaseCfg is LargestFilesReportCfg)
                    .Select(i => i.BaseCfg as LargestFilesReportCfg);

                this.typeCfgs = typeCfgs.ToList();

                initialized = false;
                PopulateControls();
                initialized = true;
            }
        }

        private void txtMax_TextChanged(object sender, EventArgs e) {
            if (!initialized)
                return;

            uint max;
            // Text that is not a whole number above zero, such as "0", "-5", "abc" or empty, is
            // ignored. The configurations keep their previous Max, and no change is signalled.
            if (uint.TryParse(txtMax.Text, out max) && max > 0) {
                foreach (var typeCfg in typeCfgs)
                    typeCfg.Max = max;

                OnValueChanged(sender, e);
            }
        }

        private void chkCalculateSizeOnDisk_CheckStateChanged(object sender, EventArgs e) {
            if (!initialized)
                return;

            try {
                foreach (var typeCfg in typeCfgs) {
                    // An Indeterminate state matches neither case, so each configuration keeps its
                    // own setting, while OnValueChanged is still raised.
                    switch (chkCalculateSizeOnDisk.CheckState) {
                        case CheckState.Checked:
                            typeCfg.CalculateSizeOnDisk = true;
                            break;

                        case CheckState.Unchecked:
                            typeCfg.CalculateSizeOnDisk = false;
                            break;
                    }
                }

                OnValueChanged(sender, e);
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        private void PopulateControls() {
            // Max values go in as one string per configuration, and CBControl.SetTextBox decides
            // what the box shows.
            var maxs = typeCfgs.Select(i => i.Max.ToString()).ToList();
            CBControl.SetTextBox(maxs, txtMax);

            var calculateSizeOnDisks = typeCfgs.Select(i => i.CalculateSizeOnDisk).ToList();
            CBControl.SetCheckBox(calculateSizeOnDisks, chkCalculateSizeOnDisk);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.txtMax = new CBTextBox();
            this.lbl = new Label();
            this.lbl2 = new Label();
            this.chkCalculateSizeOnDisk = new CheckBox();
            this.lblCalculateSizeOnDiskWarning = new Label();
            this.SuspendLayout();
            // 
            // txtMax
            // 
            this.txtMax.Location = new Point(112, 16);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new Size(64, 20);
            this.txtMax.TabIndex = 1;
            this.txtMax.TextChanged += new EventHandler(this.txtMax_TextChanged);
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Location = new Point(16, 19);
            this.lbl.Name = "lbl";
            this.lbl.Size = new Size(89, 13);
            this.lbl.TabIndex = 0;
            this.lbl.Text = "Show the largest:";
            // 
            // lbl2
            // 
            this.lbl2.AutoSize = true;
            this.lbl2.Location = new Point(184, 19);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new Size(25, 13);
            this.lbl2.TabIndex = 2;
            this.lbl2.Text = "files";
            // 
            // chkCalculateSizeOnDisk
            // 
            this.chkCalculateSizeOnDisk.AutoSize = true;
            this.chkCalculateSizeOnDisk.Location = new Point(24, 48);
            this.chkCalculateSizeOnDisk.Name = "chkCalculateSizeOnDisk";
            this.chkCalculateSizeOnDisk.Size = new Size(128, 17);
            this.chkCalculateSizeOnDisk.TabIndex = 3;
            this.chkCalculateSizeOnDisk.Text = "Calculate size on disk";
            this.chkCalculateSizeOnDisk.UseVisualStyleBackColor = true;
            this.chkCalculateSizeOnDisk.CheckStateChanged += new EventHandler(this.chkCalculateSizeOnDisk_CheckStateChanged);
            // 
            // lblCalculateSizeOnDiskWarning
            // 
            this.lblCalculateSizeOnDiskWarning.AutoSize = true;
            this.lblCalculateSizeOnDiskWarning.Location = new Point(40, 72);
            this.lblCalculateSizeOnDiskWarning.Name = "lblCalculateSizeOnDiskWarning";
            this.lblCalculateSizeOnDiskWarning.Size = new Size(154, 13);
            this.lblCalculateSizeOnDiskWarning.TabIndex = 4;
            this.lblCalculateSizeOnDiskWarning.Text = "* Approximately 10 times slower";
            // 
            // LargestFilesReportCfgCtrl
            // 
            this.Controls.Add(this.lblCalculateSizeOnDiskWarning);
            this.Controls.Add(this.chkCalculateSizeOnDisk);
            this.Controls.Add(this.txtMax);
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.lbl2);
            this.Name = "LargestFilesReportCfgCtrl";
            this.Size = new Size(230, 98);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
