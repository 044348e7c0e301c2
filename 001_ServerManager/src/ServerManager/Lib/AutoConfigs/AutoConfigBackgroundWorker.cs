/*
 * Runs one auto configurator over the IPC client and relays its progress to a status window.
 * RunAsync must come first: it stores the owner form and observer that every callback
 * dereferences, then starts the run with this object as the callback target and keeps the returned
 * Command for Cancel. Callbacks that arrive off the UI thread are re-posted to the owner with
 * BeginInvoke, so the observer and the form are touched only on the UI thread.
 */
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.AutoConfigs
{
    public class AutoConfigBackgroundWorker : IBackgroundStatus, IFunctionObserver
    {
        private Dats dats;
        private AutoConfigCfg cfg;

        private AutoConfigBackgroundStatusForm owner;
        private IStatus observer;
        private bool canceled;
        /// <summary>
        /// Handle returned by ExecuteAutoConfig; Cancel passes it back to the IPC client, so it
        /// stays null until RunAsync has run.
        /// </summary>
        private Command cmd;

        public AutoConfigBackgroundWorker(AutoConfigCfg cfg)
        {
            this.dats = cfg.Dats;
            this.cfg = cfg;
        }

        #region Private Methods

        private delegate void StatusHandler(Priority pri, string msg);
        #endregion
        public void Status(Priority pri, string msg)
        {
            // BeginInvoke queues a call to this same method on the owner's thread and returns at
            // once, so the IPC side does not wait for the UI.
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new StatusHandler(Status), new object[] { pri, msg });
                return;
            }
            try
            {
                this.observer.Status(pri, msg);
            }
            catch (System.Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }

        public void MessagesReceivied(FunctionLogMessage[] msgs)
        {
            // Each message goes through Status on its own, so each is marshalled and shown
            // separately, in order.
            foreach (FunctionLogMessage msg in msgs)
            {
                this.Status(msg.Pri, msg.Msg);
            }
        }

        public void OnComplete()
        {
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new CompleteHandler(OnComplete));
                return;
            }
            try
            {
                this.observer.Status(Priority.Info, "Complete");
                this.owner.OnComplete();
            }
            catch (System.Exception ex)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex);
            }
        }

        private delegate void CompleteHandler();
        public void OnError(System.Exception ex)
        {
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new ErrorHandler(OnError), new object[] { ex });
                return;
            }
            try
            {
                // After Cancel a failure is expected, so the error status and message box are
                // suppressed, but the owner's OnError still runs.
                if (!this.Canceled)
                {
                    this.observer.Status(Priority.Error, ex.Message);
                    ServerManager.Lib.Forms.CBMessageBox.Show(ex);
                }
                this.owner.OnError();
            }
            catch (System.Exception ex2)
            {
                ServerManager.Lib.Forms.CBMessageBox.Show(ex2);
            }
        }

        private delegate void ErrorHandler(System.Exception ex);
        public bool Canceled
        {
            get { return this.canceled; }
        }

        public void RunAsync(AutoConfigBackgroundStatusForm owner, IStatus observer)
        {
            this.owner = owner;
            this.observer = observer;
            this.cmd = this.dats.IpcClient.ExecuteAutoConfig(this.cfg, this);
        }

        public void Cancel()
        {
            // The flag is set before the IPC cancel so that an OnError raised by the cancellation
            // already sees Canceled as true.
            this.canceled = true;
            this.dats.IpcClient.Cancel(this.cmd);
        }
    }
}
