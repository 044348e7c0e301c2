using System;
using System.ComponentModel;
using System.Windows.Forms;

using ServerManager.Lib.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Templates.ServerMonitors
{
    /// <summary>
    /// Runs the monitor of one host and template once, here in the client, and shows what it does
    /// (status messages, requests sent and responses received) as it runs. The dialog closes with
    /// OK when the check passed, with Cancel otherwise.
    /// </summary>
    public class UIMonitorObserverForm : CBForm, IClientObserver
    {
        private readonly HostTemplateContainer container;
        private TextBox txt;
        private Button btnClose;
        private BackgroundWorker worker;
        private bool passed;

        public UIMonitorObserverForm(HostTemplateContainer container)
        {
            this.container = container;
            InitializeComponent();
            Text = string.Format("Testing {0} on {1}", container.TemplateCfg, container.HostCfg);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            worker = new BackgroundWorker();
            worker.DoWork += (s, a) =>
            {
                BaseMonitor monitor = TemplateFactory.CreateMonitor(container.HostCfg, container.TemplateCfg, DateTime.Now, null);
                monitor.UIMonitorObserver = this;
                a.Result = monitor.Execute(null, false, false);
            };
            worker.RunWorkerCompleted += (s, a) =>
            {
                if (a.Error != null)
                {
                    Append(Priority.Error, a.Error.Message);
                }
                else
                {
                    MonitorResult result = (MonitorResult)a.Result;
                    passed = result != null && result.MonitorState == MonitorStates.OK;
                    if (result != null)
                        Append(passed ? Priority.Info : Priority.Alert, result.Exception != null ? result.Exception.Message : result.Message);
                }
                btnClose.Enabled = true;
            };
            worker.RunWorkerAsync();
        }

        public void Status(Priority pri, string msg)
        {
            Append(pri, msg);
        }

        public void ClientStatus(Priority pri, string msg, ushort commandId)
        {
            Append(pri, msg);
        }

        public void RequestSent(ushort commandId, string request)
        {
            Append(Priority.Debug, "> " + request);
        }

        public void ResponseReceived(ushort commandId, string response)
        {
            Append(Priority.Debug, "< " + response);
        }

        /// <summary>
        /// Adds one line; the monitor calls from the worker thread.
        /// </summary>
        private void Append(Priority pri, string msg)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Priority, string>(Append), pri, msg);
                return;
            }
            txt.AppendText(string.Format("{0:T} {1}: {2}{3}", DateTime.Now, pri, msg, Environment.NewLine));
        }

        private void InitializeComponent()
        {
            txt = new TextBox();
            btnClose = new Button();
            SuspendLayout();

            txt.Multiline = true;
            txt.ReadOnly = true;
            txt.ScrollBars = ScrollBars.Both;
            txt.WordWrap = false;
            txt.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txt.Location = new System.Drawing.Point(8, 8);
            txt.Size = new System.Drawing.Size(568, 312);

            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.Location = new System.Drawing.Point(496, 328);
            btnClose.Size = new System.Drawing.Size(80, 24);
            btnClose.Text = "Close";
            btnClose.Enabled = false;
            btnClose.Click += (s, e) => { DialogResult = passed ? DialogResult.OK : DialogResult.Cancel; Close(); };

            ClientSize = new System.Drawing.Size(584, 360);
            Controls.Add(txt);
            Controls.Add(btnClose);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Name = "UIMonitorObserverForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
