using System;
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib
{
    /// <summary>
    /// Runs monitors now on the service with their log shown as it comes (the verbose "execute
    /// now"): one host and template, all monitors of a host, a template, a host group, or a list
    /// of host/template pairs. The service's messages, completion and errors are handed to the
    /// FunctionObserverForm on its UI thread.
    /// </summary>
    public class MonitorBackgroundWorker : IFunctionObserver
    {
        private readonly Dats dats;
        private readonly Func<IFunctionObserver, Command> execute;
        private FunctionObserverForm owner;
        private Command cmd;
        private bool canceled;

        public MonitorBackgroundWorker(HostCfg hostCfg, TemplateCfg templateCfg)
            : this(hostCfg.Dats, o => hostCfg.Dats.IpcClient.Execute(hostCfg, templateCfg, o))
        {
        }

        public MonitorBackgroundWorker(HostCfg hostCfg)
            : this(hostCfg.Dats, o => hostCfg.Dats.IpcClient.ExecuteMonitors(hostCfg, o))
        {
        }

        public MonitorBackgroundWorker(TemplateCfg templateCfg)
            : this(templateCfg.Dats, o => templateCfg.Dats.IpcClient.ExecuteMonitors(templateCfg, o))
        {
        }

        public MonitorBackgroundWorker(HostGroupCfg hostGroupCfg)
            : this(hostGroupCfg.Dats, o => hostGroupCfg.Dats.IpcClient.ExecuteMonitors(hostGroupCfg, o))
        {
        }

        public MonitorBackgroundWorker(Dats dats, List<HostTemplateContainer> containers)
            : this(dats, o => dats.IpcClient.ExecuteMonitors(containers, o))
        {
        }

        private MonitorBackgroundWorker(Dats dats, Func<IFunctionObserver, Command> execute)
        {
            this.dats = dats;
            this.execute = execute;
        }

        public bool Canceled
        {
            get { return canceled; }
        }

        /// <summary>Starts the run; owner shows its progress.</summary>
        public void RunAsync(FunctionObserverForm owner)
        {
            this.owner = owner;
            cmd = execute(this);
        }

        public void Cancel()
        {
            canceled = true;
            if (cmd != null)
            {
                dats.IpcClient.Cancel(cmd);
            }
        }

        public void MessagesReceivied(FunctionLogMessage[] msgs)
        {
            foreach (FunctionLogMessage msg in msgs)
            {
                FunctionLogMessage m = msg;
                Post(() => owner.Status(m.Pri, m.Msg));
            }
        }

        public void OnComplete()
        {
            Post(() => owner.OnComplete());
        }

        public void OnError(Exception ex)
        {
            // After Cancel the error of the aborted run is not shown; the form is still told.
            Post(() => owner.OnError(canceled ? null : ex));
        }

        private void Post(Action action)
        {
            if (owner == null || owner.IsDisposed)
            {
                return;
            }
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
