/*
 * Checks a POP3 server by connecting with the configured port, SSL flag and credentials and then
 * disconnecting. A successful round trip produces the "Successfully connected" message at verbose
 * info level. The class also implements IClientObserverEx: when a UI observer is attached, the
 * client's requests, responses and status messages are forwarded to it, tagged with this monitor's
 * commandId.
 */
using System;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Pop3;
using ServerManager.Lib.Email.Pop3;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Monitors.ServerMonitors.Pop3
{
    public class Pop3Monitor : BaseServerMonitor, IClientObserverEx
    {
        public Pop3Monitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
        }

        protected override MonitorResult Execute()
        {
            MonitorResult result = new MonitorResult();

            Pop3TemplateCfg cfg = (Pop3TemplateCfg)templateCfg.BaseCfg;
            Pop3Client client = new Pop3Client(hostCfg.Host, cfg.Port, cfg.UseSsl, cfg.UserName, cfg.Password);

            // The client reports back to this monitor only when a UI observer exists; with none,
            // no protocol traffic is forwarded.
            if (uiMonitorObserver != null) client.IClientObserverEx = this;

            // Connect performs the server exchange that proves the check. An exception here leaves
            // Execute before Disconnect, so no success message is produced.
            client.Connect();
            client.Disconnect();

            result.Message = string.Format("Successfully connected to {0}:{1}", hostCfg.Host, cfg.Port);
            StatusVerbose(Priority.Info, result.Message);

            return result;
        }

        /// <summary>
        /// The client calls this on each server response; the null check repeats here because
        /// uiMonitorObserver is read afresh on every call.
        /// </summary>
        public void ResponseReceived(string response)
        {
            if (uiMonitorObserver != null)
            {
                uiMonitorObserver.ResponseReceived(commandId, response);
            }
        }

        /// <summary>
        /// Handle the requests
        /// </summary>
        public void RequestSent(string request)
        {
            // Forwards each command the client sends, tagged with commandId so the UI can match it
            // to this monitor.
            if (uiMonitorObserver != null)
            {
                uiMonitorObserver.RequestSent(commandId, request);
            }
        }

        /// <summary>
        /// Handle the internal status message
        /// </summary>
        public void ClientStatus(Priority pri, string msg)
        {
            // The argument order changes here: the observer takes the priority and message before
            // the commandId.
            if (uiMonitorObserver != null)
            {
                uiMonitorObserver.ClientStatus(pri, msg, commandId);
            }
        }
    }
}
