using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports.DiskMonitors
{
    /// <summary>
    /// Shows the messages of a directory scan while it runs and closes with OK when it completes,
    /// so the report view can show the result. Stays open after an error until it is closed
    /// (Cancel).
    /// </summary>
    public class DiskMonitorBackgroundStatusForm : CBForm, IStatus
    {
        private IBackgroundStatus engineImpl;
        private StatusCtrl lst;
        private CBTextBox lblStatus;
        private Button btnCancel;

        public DiskMonitorBackgroundStatusForm(IBackgroundStatus engineImpl)
        {
            this.engineImpl = engineImpl;
            InitializeComponent();
            this.Icon = engineImpl.Icon;
            this.Text = engineImpl.InitialMessage;
        }

        public void OnComplete()
        {
            bool canceled = this.engineImpl == null || this.engineImpl.Canceled;
            this.engineImpl = null;
            this.Text = "Complete";
            this.btnCancel.Text = "Close";
            this.DialogResult = canceled ? DialogResult.Cancel : DialogResult.OK;
        }

        public void OnError()
        {
            this.engineImpl = null;
            this.btnCancel.Text = "Close";
        }

        public void Status(Priority pri, string msg)
        {
            this.lblStatus.Text = msg;
            this.lst.AppendStatus(pri, msg);
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            try
            {
                this.engineImpl.RunAsync(this, this);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.engineImpl != null)
                {
                    this.engineImpl.Cancel();
                }
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void InitializeComponent()
        {
            this.lblStatus = new CBTextBox();
            this.lst = new StatusCtrl();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblStatus.Location = new Point(16, 16);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.ReadOnly = true;
            this.lblStatus.Size = new Size(560, 20);
            this.lblStatus.TabIndex = 0;
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.Location = new Point(16, 48);
            this.lst.MessageColumnCaption = "Errors";
            this.lst.Name = "lst";
            this.lst.Size = new Size(560, 176);
            this.lst.TabIndex = 1;
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(488, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.ClientSize = new Size(592, 272);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.btnCancel);
            this.Name = "DiskMonitorBackgroundStatusForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Shown += new EventHandler(this.Form_Shown);
            this.ResumeLayout(false);
        }
    }
}
