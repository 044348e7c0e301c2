using System;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// Tool window that shows the service's log output as it arrives ("Service Output"). It
    /// subscribes to the service's logger while open and unsubscribes when closed; the newest
    /// lines are kept, up to MaxLines.
    /// </summary>
    public class LoggerCtrl : BaseToolWindowCtrl
    {
        private const int MaxLines = 5000;
        private readonly ListBox lst = new ListBox();
        private Dats dats;

        public LoggerCtrl()
        {
            lst.Dock = DockStyle.Fill;
            lst.IntegralHeight = false;
            lst.HorizontalScrollbar = true;
            lst.SelectionMode = SelectionMode.MultiExtended;
            lst.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 8.25f);
            lst.KeyDown += lst_KeyDown;
            Controls.Add(lst);
        }

        public void Initialize(Dats dats)
        {
            this.dats = dats;
            dats.IpcClient.OnLogMessageReceived += IpcClient_OnLogMessageReceived;
            dats.IpcClient.SubscribeToLogger();
        }

        /// <summary>
        /// Shows the window again for dats; a different connection replaces the subscription.
        /// </summary>
        public void Activate(Dats dats)
        {
            if (this.dats != dats)
            {
                Unsubscribe();
                Initialize(dats);
            }
            if (tw != null)
            {
                tw.Activate();
            }
        }

        private void Unsubscribe()
        {
            if (dats != null && dats.IpcClient != null)
            {
                dats.IpcClient.OnLogMessageReceived -= IpcClient_OnLogMessageReceived;
                try
                {
                    dats.IpcClient.UnSubscribeFromLogger();
                }
                catch (Exception ex)
                {
                    Logger.Log(Priority.Warning, ex.Message);
                }
            }
        }

        private void IpcClient_OnLogMessageReceived(object sender, LogMessage logMessage)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            BeginInvoke(new MethodInvoker(delegate
            {
                lst.BeginUpdate();
                lst.Items.Add(string.Format("{0:G}  {1,-9} {2}", logMessage.DateTime, logMessage.Priority, logMessage.Message));
                while (lst.Items.Count > MaxLines)
                {
                    lst.Items.RemoveAt(0);
                }
                lst.TopIndex = lst.Items.Count - 1;
                lst.EndUpdate();
            }));
        }

        private void lst_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Control | Keys.C) && lst.SelectedItems.Count > 0)
            {
                var text = new System.Text.StringBuilder();
                foreach (object line in lst.SelectedItems)
                {
                    text.AppendLine(line.ToString());
                }
                Clipboard.SetText(text.ToString());
                e.Handled = true;
            }
        }

        public override void Close(TabbedMdiWindowClosingEventArgs e)
        {
            Unsubscribe();
            base.Close(e);
        }
    }
}
