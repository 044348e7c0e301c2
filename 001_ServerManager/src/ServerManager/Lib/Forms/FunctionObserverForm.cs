using System;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// Work the service carries out for the client (running monitors now, for example) that
    /// reports back to an IFunctionObserver: messages as they come, then OnComplete or OnError.
    /// </summary>
    public interface IFunctionBackgroundStatus
    {
        /// <summary>The title of the observer window.</summary>
        string Text { get; }

        /// <summary>Starts the work and returns; the observer is called from other threads.</summary>
        void RunAsync(FunctionObserverForm owner, IFunctionObserver observer);

        void Cancel();
    }

    /// <summary>
    /// Shows the messages of an IFunctionBackgroundStatus job while it runs and closes with OK when
    /// it completes. After an error the form stays open with the error listed, and Close ends it
    /// with Cancel; Cancel while running asks the job to stop and ends with Cancel.
    /// </summary>
    public class FunctionObserverForm : CBForm, IFunctionObserver
    {
        private readonly IFunctionBackgroundStatus job;
        private readonly StatusCtrl lst = new StatusCtrl();
        private readonly Button btnCancel = new Button();
        private bool running;

        public FunctionObserverForm(IFunctionBackgroundStatus job)
        {
            this.job = job;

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
            this.ClientSize = new Size(480, 264);
            this.Controls.Add(this.lst);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FunctionObserverForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = job.Text;
            this.ResumeLayout(false);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                running = true;
                job.RunAsync(this, this);
            }
            catch (Exception ex)
            {
                OnError(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (running)
            {
                running = false;
                try
                {
                    job.Cancel();
                }
                catch (Exception ex)
                {
                    CBMessageBox.Show(ex);
                }
            }
            this.DialogResult = DialogResult.Cancel;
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

        public void OnComplete()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(OnComplete));
                return;
            }
            running = false;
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
            running = false;
            this.lst.AppendStatus(Priority.Error, ex.Message);
            this.btnCancel.Text = "Close";
        }
    }
}
