using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Reports.LogMonitors.EventLogs
{
    /// <summary>
    /// Shows the service's messages while a security report reads the user names of its entries,
    /// and closes with OK and the names in Value when they arrive. Callbacks come from worker
    /// threads and are marshalled to the UI thread.
    /// </summary>
    public class GetSecurityEventLogUsersBackgroundStatusForm : CBForm, IFunctionObserver
    {
        private IGetSecurityEventLogUsersBackgroundStatus impl;
        private string[] value;

        private StatusCtrl lst;
        private Button btnCancel;

        public GetSecurityEventLogUsersBackgroundStatusForm(IGetSecurityEventLogUsersBackgroundStatus impl)
        {
            this.impl = impl;
            InitializeComponent();
        }

        /// <summary>The user names read, or null until they arrive.</summary>
        public string[] Value
        {
            get { return this.value; }
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            try
            {
                this.impl.RunAsync(this, this);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private delegate void StatusHandler(Priority pri, string msg);

        public void Status(Priority pri, string msg)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StatusHandler(Status), new object[] { pri, msg });
                return;
            }
            this.lst.AppendStatus(pri, msg);
        }

        public void MessagesReceivied(FunctionLogMessage[] msgs)
        {
            foreach (FunctionLogMessage msg in msgs)
            {
                this.Status(msg.Pri, msg.Msg);
            }
        }

        /// <summary>The command is done; the names come through OnComplete(string[]).</summary>
        public void OnComplete()
        {
        }

        private delegate void CompleteHandler(string[] users);

        public void OnComplete(string[] users)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new CompleteHandler(OnComplete), new object[] { users });
                return;
            }
            this.value = users ?? new string[0];
            this.DialogResult = DialogResult.OK;
        }

        private delegate void ErrorHandler(Exception ex);

        public void OnError(Exception ex)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ErrorHandler(OnError), new object[] { ex });
                return;
            }
            // The form stays open with the error listed; Close ends it with Cancel.
            this.lst.AppendStatus(Priority.Error, ex.Message);
            this.btnCancel.Text = "Close";
        }

        private void InitializeComponent()
        {
            this.lst = new StatusCtrl();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.Location = new Point(8, 8);
            this.lst.Name = "lst";
            this.lst.Size = new Size(464, 216);
            this.lst.TabIndex = 0;
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(384, 232);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(480, 264);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.btnCancel);
            this.Name = "GetSecurityEventLogUsersBackgroundStatusForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Reading Users...";
            this.Shown += new EventHandler(this.Form_Shown);
            this.ResumeLayout(false);
        }
    }
}
