using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs;

namespace ServerManager.Lib.Views
{
    /// <summary>
    /// Asks which kind of logs to merge: event logs, syslog devices or text log files.
    /// </summary>
    public class SelectMergeTypeForm : CBForm
    {
        public SelectMergeTypeForm()
        {
            InitializeComponent();
        }

        /// <summary>The chosen kind of log.</summary>
        public LogType Value
        {
            get
            {
                if (rbSyslog.Checked) return LogType.Syslog;
                if (rbTextLog.Checked) return LogType.TextLog;
                return LogType.EventLog;
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lbl = new System.Windows.Forms.Label();
            this.rbEventLog = new System.Windows.Forms.RadioButton();
            this.rbSyslog = new System.Windows.Forms.RadioButton();
            this.rbTextLog = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl
            // 
            this.lbl.AutoSize = true;
            this.lbl.Location = new System.Drawing.Point(8, 8);
            this.lbl.Name = "lbl";
            this.lbl.Text = "Select the type of logs to merge:";
            // 
            // rbEventLog
            // 
            this.rbEventLog.AutoSize = true;
            this.rbEventLog.Checked = true;
            this.rbEventLog.Location = new System.Drawing.Point(16, 32);
            this.rbEventLog.Name = "rbEventLog";
            this.rbEventLog.TabIndex = 0;
            this.rbEventLog.Text = "&Event logs";
            // 
            // rbSyslog
            // 
            this.rbSyslog.AutoSize = true;
            this.rbSyslog.Location = new System.Drawing.Point(16, 56);
            this.rbSyslog.Name = "rbSyslog";
            this.rbSyslog.TabIndex = 1;
            this.rbSyslog.Text = "&Syslog devices";
            // 
            // rbTextLog
            // 
            this.rbTextLog.AutoSize = true;
            this.rbTextLog.Location = new System.Drawing.Point(16, 80);
            this.rbTextLog.Name = "rbTextLog";
            this.rbTextLog.TabIndex = 2;
            this.rbTextLog.Text = "&Text log files";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(80, 112);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(168, 112);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // SelectMergeTypeForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(256, 144);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lbl, this.rbEventLog, this.rbSyslog, this.rbTextLog, this.btnOK, this.btnCancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectMergeTypeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Merge Logs";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lbl;
        private RadioButton rbEventLog;
        private RadioButton rbSyslog;
        private RadioButton rbTextLog;
        private Button btnOK;
        private Button btnCancel;

        #endregion
    }
}
