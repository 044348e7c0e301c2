using System;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib
{
    /// <summary>
    /// Shows the log of a monitor run started by a MonitorBackgroundWorker. Cancel stops the run;
    /// once it is over the button closes the window, with OK when the run completed.
    /// </summary>
    public class FunctionObserverForm : CBForm, IStatus
    {
        private readonly MonitorBackgroundWorker worker;
        private bool running;
        private DialogResult result = DialogResult.Cancel;

        public FunctionObserverForm(MonitorBackgroundWorker worker)
        {
            this.worker = worker;
            InitializeComponent();
        }

        public void Status(Priority pri, string msg)
        {
            lst.Items.Add(string.Format("{0:T}  {1,-9} {2}", DateTime.Now, pri, msg));
            lst.TopIndex = lst.Items.Count - 1;
        }

        public void OnComplete()
        {
            running = false;
            result = DialogResult.OK;
            Status(Priority.Info, "Complete");
            Text = "Complete";
            btnCancel.Text = "Close";
            if (chkAutoClose.Checked)
            {
                DialogResult = result;
            }
        }

        /// <summary>A null error is a run that was canceled.</summary>
        public void OnError(Exception ex)
        {
            running = false;
            if (ex != null)
            {
                Status(Priority.Error, ex.Message);
            }
            btnCancel.Text = "Close";
        }

        private void FunctionObserverForm_Shown(object sender, EventArgs e)
        {
            try
            {
                running = true;
                worker.RunAsync(this);
            }
            catch (Exception ex)
            {
                OnError(ex);
                CBMessageBox.Show(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (running)
            {
                try
                {
                    worker.Cancel();
                }
                catch (Exception ex)
                {
                    CBMessageBox.Show(ex);
                }
                running = false;
            }
            DialogResult = result;
        }

        private void FunctionObserverForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (running)
            {
                worker.Cancel();
                running = false;
            }
            DialogResult = result;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lst = new System.Windows.Forms.ListBox();
            this.chkAutoClose = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lst
            // 
            this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lst.HorizontalScrollbar = true;
            this.lst.IntegralHeight = false;
            this.lst.Location = new System.Drawing.Point(8, 8);
            this.lst.Name = "lst";
            this.lst.Size = new System.Drawing.Size(560, 312);
            this.lst.TabIndex = 0;
            // 
            // chkAutoClose
            // 
            this.chkAutoClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkAutoClose.AutoSize = true;
            this.chkAutoClose.Location = new System.Drawing.Point(8, 332);
            this.chkAutoClose.Name = "chkAutoClose";
            this.chkAutoClose.TabIndex = 1;
            this.chkAutoClose.Text = "Close when complete";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(488, 328);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FunctionObserverForm
            // 
            this.ClientSize = new System.Drawing.Size(576, 360);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.chkAutoClose);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "FunctionObserverForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Executing...";
            this.Shown += new System.EventHandler(this.FunctionObserverForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FunctionObserverForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ListBox lst;
        private CheckBox chkAutoClose;
        private Button btnCancel;

        #endregion
    }
}
