using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// Shows the service's messages while one command runs. When shown it asks the caller for the
    /// command (CommandCallback, given this form as the observer); when the command completes it
    /// calls CompleteCallback and closes with OK. After an error the form stays open with the
    /// error listed; closing it while running (Cancel, the title bar) cancels the command.
    /// </summary>
    public class FunctionObserverForm2 : CBForm, IFunctionObserver
    {
        public delegate Command CommandCallback(IFunctionObserver sender);
        public delegate void CompleteCallback(IFunctionObserver sender);

        private readonly Dats dats;
        private readonly CommandCallback commandCallback;
        private readonly CompleteCallback completeCallback;
        private readonly StatusCtrl lst = new StatusCtrl();
        private readonly Button btnCancel = new Button();
        private Command cmd;
        private bool running;

        public FunctionObserverForm2(Dats dats, Icon icon, string text, CommandCallback commandCallback, CompleteCallback completeCallback)
        {
            this.dats = dats;
            this.commandCallback = commandCallback;
            this.completeCallback = completeCallback;

            this.SuspendLayout();
            this.lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lst.Location = new Point(8, 8);
            this.lst.Size = new Size(464, 216);
            this.lst.TabIndex = 0;
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(384, 232);
            this.btnCancel.Size = new Size(88, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.ClientSize = new Size(480, 264);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "FunctionObserverForm2";
            if (icon != null)
                this.Icon = icon;
            this.Text = text;
            this.ResumeLayout(false);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                running = true;
                cmd = commandCallback(this);
            }
            catch (Exception ex)
            {
                OnError(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Closing the form any way (Cancel, the title bar's X) while the command runs cancels it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && running && cmd != null)
            {
                running = false;
                try
                {
                    dats.IpcClient.Cancel(cmd);
                }
                catch (Exception ex)
                {
                    CBMessageBox.Show(ex);
                }
            }
        }

        private delegate void StatusHandler(Priority pri, string msg);

        public void Status(Priority pri, string msg)
        {
            if (this.InvokeRequired)
            {
                if (running)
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

        public void OnComplete()
        {
            if (this.InvokeRequired)
            {
                if (running)
                    this.BeginInvoke(new MethodInvoker(OnComplete));
                return;
            }
            running = false;
            try
            {
                if (completeCallback != null)
                    completeCallback(this);
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                OnError(ex);
            }
        }

        private delegate void ErrorHandler(Exception ex);

        public void OnError(Exception ex)
        {
            if (this.InvokeRequired)
            {
                if (running)
                    this.BeginInvoke(new ErrorHandler(OnError), new object[] { ex });
                return;
            }
            running = false;
            this.lst.AppendStatus(Priority.Error, ex.Message);
            this.btnCancel.Text = "Close";
        }
    }
}
