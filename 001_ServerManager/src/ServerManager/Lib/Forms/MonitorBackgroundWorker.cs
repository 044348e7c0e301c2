using System;
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Forms
{
    /// <summary>
    /// Has the service run monitors now, for a FunctionObserverForm that shows the service's
    /// messages: one monitor (host and template), the monitors of a host, of a template, of a host
    /// group, or a list of monitors. Cancel cancels the command.
    /// </summary>
    public class MonitorBackgroundWorker : IFunctionBackgroundStatus
    {
        private readonly Dats dats;
        private readonly Func<IFunctionObserver, Command> execute;
        private Command cmd;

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

        public string Text
        {
            get { return "Running Monitors..."; }
        }

        public void RunAsync(FunctionObserverForm owner, IFunctionObserver observer)
        {
            cmd = execute(observer);
        }

        public void Cancel()
        {
            if (cmd != null)
                dats.IpcClient.Cancel(cmd);
        }
    }
}
