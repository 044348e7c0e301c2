/*
 * Modal dialog that edits a largest-files report configuration through an embedded
 * LargestFilesReportCfgCtrl fed with the configuration's ReportCfg. OK validates the configuration
 * and closes the dialog only when validation does not throw; otherwise the error is shown and the
 * dialog stays open. Cancel closes it through the button's DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Reports.DiskMonitors.LargestFiles {
    public class LargestFilesOptionsForm : System.Windows.Forms.Form {
        private LargestFilesReportCfg cfg;
        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private LineControl lineControl1;
        private LargestFilesReportCfgCtrl ctrl;

        public LargestFilesOptionsForm(LargestFilesReportCfg cfg) {
            InitializeComponent();

            this.cfg = cfg;

            // This must come after InitializeComponent, because ctrl is created there.
            ctrl.Value = cfg.ReportCfg;
        }

        private void btnOK_Click(object sender, EventArgs e) {
            try {
                cfg.ValidateConfiguration();

                // Setting DialogResult closes the modal form; a throw from validation skips this
                // line, so the form stays open.
                DialogResult = DialogResult.OK;
            } catch (Exception ex) {
                CBMessageBox.Show(ex);
            }
        }

        private void Form_HelpRequested(object sender, HelpEventArgs hlpevent) {
            CBHelpNavigator.Show(HelpTopics.LARGEST_FILES_REPORTS);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LargestFilesOptionsForm));
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lineControl1 = new LineControl();
            this.ctrl = new LargestFilesReportCfgCtrl();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(109, 144);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(197, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lineControl1
            // 
            this.lineControl1.Location = new Point(8, 136);
            this.lineControl1.Name = "lineControl1";
            this.lineControl1.Size = new Size(368, 2);
            this.lineControl1.TabIndex = 4;
            // 
            // ctrl
            // 
            this.ctrl.Location = new Point(16, 16);
            this.ctrl.Name = "ctrl";
            this.ctrl.Size = new Size(344, 112);
            this.ctrl.TabIndex = 0;
            // 
            // LargestFilesOptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(386, 174);
            this.Controls.Add(this.ctrl);
            this.Controls.Add(this.lineControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LargestFilesOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Largest Files Report Options";
            this.HelpRequested += new HelpEventHandler(this.Form_HelpRequested);
            this.ResumeLayout(false);
        }
    }
}
