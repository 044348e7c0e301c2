using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logging.SyslogServer;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Net;
using ServerManager.Lib.Templates;
using ServerManager.Service.Ipc;

namespace ServerManager.Service.Syslog
{
    /// <summary>
    /// What the UDP and TCP syslog servers share: the settings (SyslogServerDat), the cache of
    /// senders' hosts, the statistics, and the event that hands each entry on. A sender that is no
    /// host yet is added (group "Syslog Devices", linked to the default syslog consolidation
    /// template) when SaveAll is on; otherwise its messages are dropped.
    /// </summary>
    public abstract class BaseSyslogServer : ISyslogServer
    {
        private const string SYSLOG_DEVICES = "Syslog Devices";
        private const string SYSLOG_CONSOLIDATION = "Syslog Consolidation";

        public event SyslogServerHelper.SyslogEntryReceived OnSyslogEntryReceived;

        public SyslogServerStats stats = new SyslogServerStats();

        protected Dats dats;
        protected volatile bool signalStop;
        private volatile bool isRunning;
        private Thread thread;
        private Dictionary<string, ClientId> clientCache = new Dictionary<string, ClientId>();

        protected BaseSyslogServer(Dats dats)
        {
            this.dats = dats;
        }

        protected abstract string Protocol { get; }
        protected abstract bool Enabled { get; }
        protected abstract ushort Port { get; }
        protected abstract string BindAddress { get; }

        /// <summary>
        /// Opens the listening socket on the given end point.
        /// </summary>
        protected abstract void Open(IPEndPoint endPoint);

        /// <summary>
        /// Receives until signalStop is set.
        /// </summary>
        protected abstract void Listen();

        /// <summary>
        /// Closes the listening socket (and any connections), which ends Listen.
        /// </summary>
        protected abstract void Close();

        public bool IsRunning
        {
            get { return isRunning; }
        }

        /// <summary>
        /// Starts listening with the current settings, when enabled and not running yet.
        /// </summary>
        public void Bind()
        {
            if (isRunning)
            {
                return;
            }

            if (!Enabled)
            {
                Status(Priority.Info, "Disabled.");
                return;
            }

            try
            {
                IPAddress address = string.IsNullOrEmpty(BindAddress) ? IPAddress.Any : IPAddress.Parse(BindAddress);
                signalStop = false;
                Open(new IPEndPoint(address, Port));
                stats.ServerException = null;
                isRunning = true;

                thread = new Thread(Run);
                thread.IsBackground = true;
                thread.Name = GetType().Name;
                thread.Start();

                Status(Priority.Info, string.Format("Listening on {0} {1} port {2}...", address, Protocol, Port));
            }
            catch (Exception ex)
            {
                stats.ServerException = ex;
                Close();
                Status(Priority.Error, string.Format("Unable to start on {0} port {1}.  {2}", Protocol, Port, ex.Message));
            }
        }

        public void SignalStop()
        {
            signalStop = true;
            Close();
        }

        public async Task WaitForStop()
        {
            while (isRunning)
            {
                await Task.Delay(100);
            }
        }

        private void Run()
        {
            try
            {
                Listen();
            }
            catch (Exception ex)
            {
                if (!signalStop)
                {
                    stats.ServerException = ex;
                    Status(Priority.Error, ex.Message);
                }
            }
            finally
            {
                Close();
                isRunning = false;
                Status(Priority.Info, "Stopped.");
            }
        }

        /// <summary>
        /// Forgets the senders whose host was looked up more than an hour ago.
        /// </summary>
        public void ExpireCache()
        {
            lock (clientCache)
            {
                List<string> expired = new List<string>();

                foreach (KeyValuePair<string, ClientId> kvp in clientCache)
                {
                    if (kvp.Value.IsExpired)
                    {
                        expired.Add(kvp.Key);
                    }
                }

                foreach (string ipAddress in expired)
                {
                    clientCache.Remove(ipAddress);
                }
            }
        }

        public void FlushCache()
        {
            lock (clientCache)
            {
                clientCache.Clear();
            }
        }

        /// <summary>
        /// Hands one received message on as an entry of its sender's host.
        /// </summary>
        protected void MessageReceived(IPAddress sender, string data)
        {
            stats.MessageReceiveCount++;
            stats.LastPacketDT = DateTime.Now;

            try
            {
                HostCfg hostCfg = GetHostCfg(sender.ToString());

                if (hostCfg == null)
                {
                    stats.MessageDropCount++;
                    return;
                }

                SyslogEntry entry = new SyslogEntry(hostCfg.Host, data);
                OnSyslogEntryReceived?.Invoke(hostCfg, entry);
            }
            catch (Exception ex)
            {
                stats.MessageDropCount++;
                Status(Priority.Error, ex.Message);
            }
        }

        private HostCfg GetHostCfg(string ipAddress)
        {
            lock (clientCache)
            {
                ClientId clientId;

                if (clientCache.TryGetValue(ipAddress, out clientId) && !clientId.IsExpired && clientId.HostCfg != null)
                {
                    return clientId.HostCfg;
                }

                string hostName;

                try
                {
                    hostName = dats.SyslogServerDat.DnsLookup ? Dns.GetHostEntry(ipAddress).HostName : ipAddress;
                }
                catch (Exception)
                {
                    hostName = ipAddress;
                }

                HostCfg hostCfg = CreateHostCfg(hostName);

                if (hostCfg == null)
                {
                    return null;
                }

                clientCache[ipAddress] = new ClientId(ipAddress, hostCfg);
                OnClientCacheChanged(clientCache.Count);
                return hostCfg;
            }
        }

        /// <summary>
        /// The UDP server counts its senders as its clients.
        /// </summary>
        protected virtual void OnClientCacheChanged(int count)
        {
        }

        private HostCfg CreateHostCfg(string hostName)
        {
            HostCfg hostCfg = dats.HostsDat.GetItem(hostName);
            bool isNewHost = hostCfg == null && dats.SyslogServerDat.SaveAll;

            if (isNewHost)
            {
                hostCfg = new HostCfg(dats, hostName);

                HostGroupCfg hostGroupCfg = dats.HostGroupsDat.GetItem(SYSLOG_DEVICES) as HostGroupCfg;

                if (hostGroupCfg == null)
                {
                    hostGroupCfg = new HostGroupCfg(dats, SYSLOG_DEVICES);
                    dats.HostGroupsDat.AddItem(hostGroupCfg, true);
                    IpcServer.Instance?.DatsChanged(dats.HostGroupsDat);
                }

                hostCfg.GroupAssignmentsCfg.MoveGroup(hostGroupCfg.Id);
            }

            if (hostCfg == null)
            {
                return null;
            }

            TemplateCfg templateCfg = hostCfg.GetActiveTemplateCfg(TemplateTypes.SyslogConsolidation);
            bool isNewLink = templateCfg == null;

            if (isNewLink)
            {
                if (!dats.SyslogServerDat.SaveAll)
                {
                    return null;
                }

                templateCfg = dats.SyslogServerDat.DefaultConsolidationCfg ?? dats.TemplatesDat.GetItem(SYSLOG_CONSOLIDATION);

                if (templateCfg == null)
                {
                    templateCfg = new TemplateCfg(dats);
                    TemplateFactory.CreateBaseCfg(TemplateTypes.SyslogConsolidation, templateCfg);
                    templateCfg.Name = SYSLOG_CONSOLIDATION;
                    dats.TemplatesDat.SetItem(templateCfg, true);
                    IpcServer.Instance?.DatsChanged(dats.TemplatesDat);
                }
            }

            if (isNewHost || isNewLink)
            {
                // The host and its link are checked in scratch copies against the licence's node
                // limit, as SmpImpl.SetDat does: a sender past it throws here and is not added.
                HostsDat hostsToCheck = new HostsDat(dats.HostsDat);
                hostsToCheck.SetItem(hostCfg, false);
                HostTemplateLinksDat linksToCheck = new HostTemplateLinksDat(dats.HostTemplateLinksDat);
                linksToCheck.AddItem(hostCfg, templateCfg, false);
                dats.CheckLicenses(hostsToCheck, dats.TemplatesDat, dats.HostGroupsDat, dats.TemplateGroupsDat, linksToCheck, dats.HostTemplateExclusionLinksDat, dats.HostTemplateGroupLinksDat, dats.HostGroupTemplateLinksDat, dats.HostGroupTemplateGroupLinksDat);
            }

            if (isNewHost)
            {
                dats.HostsDat.SetItem(hostCfg, true);
                IpcServer.Instance?.DatsChanged(dats.HostsDat);
            }

            if (isNewLink)
            {
                dats.HostTemplateLinksDat.AddItem(hostCfg, templateCfg, true);
                IpcServer.Instance?.DatsChanged(dats.HostTemplateLinksDat);
            }

            return hostCfg;
        }

        protected void Status(Priority pri, string msg)
        {
            Logger.Log(pri, string.Format("{0} Syslog Server: {1}", Protocol, msg));
        }
    }
}
