using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// "Run monitors now" from the client: asks the service to run the given monitors
    /// and shows the log messages the service sends back while they run, in the status form that
    /// drives it. Cancel asks the service to stop the run.
    /// </summary>
    public class MonitorBackgroundWorker : IBackgroundStatus, IFunctionObserver
    {
        private delegate void StatusHandler(Priority pri, string msg);
        private delegate void CompleteHandler();
        private delegate void ErrorHandler(Exception ex);

        private readonly Dats dats;
        private readonly string description;
        private readonly Func<IFunctionObserver, Command> start;
        private BackgroundStatusForm owner;
        private IStatus observer;
        private bool canceled;
        private Command cmd;

        private MonitorBackgroundWorker(Dats dats, string description, Func<IFunctionObserver, Command> start)
        {
            this.dats = dats;
            this.description = description;
            this.start = start;
        }

        /// <summary>
        /// One monitor: one template on one host.
        /// </summary>
        public MonitorBackgroundWorker(HostCfg hostCfg, TemplateCfg templateCfg)
            : this(hostCfg.Dats, string.Format("{0} ({1})", hostCfg, templateCfg.Name), o => hostCfg.Dats.IpcClient.Execute(hostCfg, templateCfg, o))
        {
        }

        public MonitorBackgroundWorker(Dats dats, List<HostTemplateContainer> containers)
            : this(dats, containers.Count == 1 ? containers[0].ToString() : string.Format("{0} monitors", containers.Count), o => dats.IpcClient.ExecuteMonitors(containers, o))
        {
        }

        /// <summary>
        /// Every monitor of a host.
        /// </summary>
        public MonitorBackgroundWorker(HostCfg hostCfg)
            : this(hostCfg.Dats, hostCfg.ToString(), o => hostCfg.Dats.IpcClient.ExecuteMonitors(hostCfg, o))
        {
        }

        /// <summary>
        /// Every monitor of a template (on all its hosts).
        /// </summary>
        public MonitorBackgroundWorker(TemplateCfg templateCfg)
            : this(templateCfg.Dats, templateCfg.Name, o => templateCfg.Dats.IpcClient.ExecuteMonitors(templateCfg, o))
        {
        }

        /// <summary>
        /// Every monitor of the hosts of a host group.
        /// </summary>
        public MonitorBackgroundWorker(HostGroupCfg hostGroupCfg)
            : this(hostGroupCfg.Dats, hostGroupCfg.ToString(), o => hostGroupCfg.Dats.IpcClient.ExecuteMonitors(hostGroupCfg, o))
        {
        }

        public Icon Icon
        {
            get { return Resources.monitor_running; }
        }

        public string InitialMessage
        {
            get { return string.Format("Executing {0}...", description); }
        }

        public bool Canceled
        {
            get { return canceled; }
        }

        public bool DisplayViewButton
        {
            get { return false; }
        }

        public void RunAsync(BackgroundStatusForm owner, IStatus observer)
        {
            this.owner = owner;
            this.observer = observer;
            this.cmd = start(this);
        }

        public void Cancel()
        {
            canceled = true;
            if (cmd != null) dats.IpcClient.Cancel(cmd);
        }

        public void Status(Priority pri, string msg)
        {
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new StatusHandler(Status), pri, msg);
                return;
            }
            try
            {
                observer.Status(pri, msg);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        public void MessagesReceivied(FunctionLogMessage[] msgs)
        {
            foreach (FunctionLogMessage msg in msgs)
            {
                Status(msg.Pri, msg.Msg);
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
                observer.Status(Priority.Info, "Complete");
                owner.OnComplete(DialogResult.OK);
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }

        public void OnError(Exception ex)
        {
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new ErrorHandler(OnError), ex);
                return;
            }
            try
            {
                if (!canceled)
                {
                    observer.Status(Priority.Error, ex.Message);
                }
                owner.OnError();
            }
            catch (Exception ex2)
            {
                CBMessageBox.Show(ex2);
            }
        }
    }
}
