/*
 * Checks an IMAP server by connecting with the template's port, user name, password and SSL
 * setting, then disconnecting at once. A successful round trip yields a normal result naming the
 * host and port. When a UI observer is attached, the monitor also serves as the client's observer
 * and forwards each request, response and status line to the UI, tagged with its command id.
 */
using System;

using ServerManager.Lib.Email.Imap;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Imap;

namespace ServerManager.Lib.Monitors.ServerMonitors.Imap
{
    public class ImapMonitor : BaseServerMonitor, IClientObserverEx
    {
        public ImapMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer)
        {
        }

        protected override MonitorResult Execute()
        {
            // Normal result

            MonitorResult monResult = new MonitorResult();

            ImapTemplateCfg templateSettings = (ImapTemplateCfg)templateCfg.BaseCfg;

            ImapClient client = new ImapClient();

            // The client gets this monitor as its observer only when a UI is watching, so without
            // one no protocol traffic is forwarded.
            if (uiMonitorObserver != null)
            {
                client.IClientObserverEx = this;
            }

            // Any exception from Connect is not caught here, so a failed connect or login never
            // reaches the success message below.
            client.Connect(hostCfg.Host, templateSettings.Port, templateSettings.UserName, templateSettings.Password, templateSettings.UseSsl);
            client.Disconnect();

            // The success message is also sent as verbose Info status, so the UI and the result
            // show the same text.
            monResult.Message = String.Format("Successfully connected to {0}:{1}", hostCfg.Host, templateSettings.Port);

            StatusVerbose(Priority.Info, monResult.Message);

            return monResult;
        }

        public void ResponseReceived(string response)
        {
            if (uiMonitorObserver != null)
            {
                uiMonitorObserver.ResponseReceived(this.commandId, response);
            }
        }

        public void RequestSent(string request)
        {
            if (uiMonitorObserver != null)
            {
                uiMonitorObserver.RequestSent(this.commandId, request);
            }
        }

        public void ClientStatus(Priority pri, string msg)
        {
            if (uiMonitorObserver != null)
            {
                uiMonitorObserver.ClientStatus(pri, msg, this.commandId);
            }
        }
    }
}
