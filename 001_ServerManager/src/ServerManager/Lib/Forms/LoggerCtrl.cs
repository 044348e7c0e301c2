using System;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// The "Service Output" tool window: the service's log messages as they arrive, for the
    /// service the window was opened for. The client subscribes to the service log while the
    /// window is open.
    /// </summary>
    public class LoggerCtrl : BaseToolWindowCtrl
    {
        private readonly StatusCtrl lst = new StatusCtrl();
        private IpcClient ipcClient;

        public LoggerCtrl()
        {
            lst.Dock = DockStyle.Fill;
            Controls.Add(lst);
        }

        public void Initialize(Dats dats)
        {
            Attach(dats.IpcClient);
        }

        /// <summary>Shows the window for the service of dats, switching to it when it was another's.</summary>
        public void Activate(Dats dats)
        {
            if (dats.IpcClient != ipcClient)
            {
                Detach();
                Attach(dats.IpcClient);
            }
            if (tw != null)
                tw.Activate(true);
        }

        private void Attach(IpcClient client)
        {
            ipcClient = client;
            if (ipcClient == null)
                return;
            ipcClient.OnLogMessageReceived += ipcClient_OnLogMessageReceived;
            ipcClient.SubscribeToLogger();
        }

        private void Detach()
        {
            if (ipcClient == null)
                return;
            ipcClient.OnLogMessageReceived -= ipcClient_OnLogMessageReceived;
            try
            {
                ipcClient.UnSubscribeFromLogger();
            }
            catch (Exception ex)
            {
                Logger.Log(Priority.Error, String.Format("Unable to stop watching the service log.  {0}", ex.Message));
            }
            ipcClient = null;
        }

        private void ipcClient_OnLogMessageReceived(object sender, LogMessage logMessage)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new IpcClient.OnLogMessageReceivedHandler(ipcClient_OnLogMessageReceived), sender, logMessage);
                return;
            }
            lst.AppendStatus(logMessage.Priority, logMessage.Message);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Detach();
            base.Dispose(disposing);
        }
    }
}
