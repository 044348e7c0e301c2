/*
 * Receives SNMP v1 and v2 traps and reports each one through OnSnmpTrapReceived, together with the
 * host configuration it came from. Refresh compares SnmpServerDat with the running state and
 * starts, stops or leaves the engine alone; the trap handlers it registers all lead into
 * WatcherTrapReceived. That method maps the sender's address to a HostCfg through a cache,
 * optionally resolving names by DNS. CreateHostCfg can add the host, its group, its trap template
 * and the link, announcing each change through IpcServer. The constructor registers the instance
 * in SnmpServerHelper.ISnmpServer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Pipeline;
using Lextm.SharpSnmpLib.Security;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Net;
using ServerManager.Lib.Snmp;
using ServerManager.Lib.Templates;
using ServerManager.Service.Ipc;

namespace ServerManager.Service.Snmp
{
    public class SnmpServer : ISnmpServer, ILogger
    {
        private const string SNMP_DEVICES = "SNMP Devices";

        public event SnmpServerHelper.OnTrapReceived OnSnmpTrapReceived;

        private Dats dats;
        private SnmpEngine engine;
        /// <summary>
        /// Maps a sender's address string to its resolved ClientId; every use locks on the
        /// dictionary itself.
        /// </summary>
        private Dictionary<string, ClientId> clientCache = new Dictionary<string, ClientId>();
        private bool isRunning = false;
        /// <summary>
        /// The port and address the engine was last started with, compared in Refresh and used in
        /// status messages.
        /// </summary>
        private ushort port;
        private string bindAddress;

        public SnmpServerStats stats = new SnmpServerStats();

        public SnmpServer(Dats dats)
        {
            this.dats = dats;
            SnmpServerHelper.ISnmpServer = this;
        }

        public void Stop()
        {
            if (engine != null)
            {
                engine.Stop();
                isRunning = false;
                // Reports "Stopped." if the server is still enabled, or "Disabled." otherwise.
                Status(Priority.Info, StatusString(false));
            }
        }

        public void Refresh()
        {
            SnmpServerDat snmpServerDat = dats.SnmpServerDat;

            if (snmpServerDat.Enabled)
            {
                if (isRunning)
                {
                    // A changed port or address only stops the engine and returns; the next
                    // Refresh call finds it stopped and starts it with the new settings.
                    if (port != snmpServerDat.Port ||
                        bindAddress != snmpServerDat.BindAddress)
                    {
                        Stop();
                        return;
                    }
                }

                if (!isRunning)
                {
                    try
                    {
                        List<IMembershipProvider> membershipProviderList = new List<IMembershipProvider>();

                        // Each community string is accepted for both read and write, once for v1
                        // and once for v2.
                        foreach (string community in snmpServerDat.Communities)
                        {
                            membershipProviderList.Add(new Version1MembershipProvider(new OctetString(community), new OctetString(community)));
                            membershipProviderList.Add(new Version2MembershipProvider(new OctetString(community), new OctetString(community)));
                        }

                        // When no communities are configured, "public" is used for both versions.
                        if (membershipProviderList.Count == 0)
                        {
                            membershipProviderList.Add(new Version1MembershipProvider(new OctetString("public"), new OctetString("public")));
                            membershipProviderList.Add(new Version2MembershipProvider(new OctetString("public"), new OctetString("public")));
                        }

                        ComposedMembershipProvider provider = new ComposedMembershipProvider(membershipProviderList.ToArray());

                        var v1Handler = new TrapV1MessageHandler();
                        v1Handler.MessageReceived += WatcherTrapV1Received;

                        var v2Handler = new TrapV2MessageHandler();
                        v2Handler.MessageReceived += WatcherTrapV2Received;

                        // v1 messages go to the TRAPV1 handler and v2 or v3 messages go to the
                        // TRAPV2 handler; both end in WatcherTrapReceived.
                        var handlerMappings = new[]
                        {
                            new HandlerMapping("v1", "TRAPV1", v1Handler),
                            new HandlerMapping("v2,v3", "TRAPV2", v2Handler)
                        };

                        var factory = new SnmpApplicationFactory(new ObjectStore(), provider, new MessageHandlerFactory(handlerMappings));
                        var listener = new Listener();

                        // Registers three SNMPv3 users: one without authentication or privacy, one
                        // with MD5 authentication, and one with MD5 authentication plus DES
                        // privacy.
                        listener.Users.Add(new OctetString("neither"), DefaultPrivacyProvider.DefaultPair);
                        listener.Users.Add(new OctetString("authen"), new DefaultPrivacyProvider(new MD5AuthenticationProvider(new OctetString("authentication"))));
                        listener.Users.Add(new OctetString("privacy"), new DESPrivacyProvider(new OctetString("privacyphrase"), new MD5AuthenticationProvider(new OctetString("authentication"))));

                        var group = new EngineGroup();
                        
                        engine = new SnmpEngine(factory, listener, group);

                        // These are stored before binding, so a failure below is reported with the
                        // values that were attempted.
                        port = snmpServerDat.Port;
                        bindAddress = snmpServerDat.BindAddress;

                        // An empty address binds every interface; otherwise IPAddress.Parse throws
                        // on an invalid string, and the catch logs the error.
                        if (string.IsNullOrEmpty(dats.SnmpServerDat.BindAddress))
                        {
                            engine.Listener.AddBinding(new IPEndPoint(IPAddress.Any, dats.SnmpServerDat.Port));
                        }
                        else
                        {
                            engine.Listener.AddBinding(new IPEndPoint(IPAddress.Parse(dats.SnmpServerDat.BindAddress), dats.SnmpServerDat.Port));
                        }                        

                        engine.Start();

                        isRunning = true;
                        Status(Priority.Info, StatusString(true));
                    }
                    catch (Exception ex)
                    {
                        Status(Priority.Error, StatusString(ex));
                    }
                }
            }
            else if (isRunning)
            {
                Stop();
            }
        }

        public void FlushCache()
        {
            // Clearing the cache makes the next trap from each address resolve its host again.
            lock (clientCache)
            {
                clientCache.Clear();
            }
        }

        private void WatcherTrapReceived(IPEndPoint endPoint, ObjectIdentifier oid, IList<Variable> variables)
        {
            ClientId clientId;

            try
            {
                Status(Priority.Debug, $"Trap received.  IP: {endPoint.Address}  OID: {oid}");

                // The count is taken before any lookup, so it includes traps later dropped because
                // no host could be found.
                stats.TrapReceiveCount++;

                string ipAddress = DnsHelper.GetAddress(endPoint);

                lock (clientCache)
                {
                    // A cached entry is reused as it is until IsExpired; then its host name is
                    // resolved again.
                    if (clientCache.ContainsKey(ipAddress))
                    {
                        clientId = clientCache[ipAddress];

                        if (clientId.IsExpired)
                        {
                            string hostName;

                            try
                            {
                                // With DnsLookup on, a reverse lookup supplies the host name; any
                                // lookup failure falls back to the address.
                                hostName = dats.SnmpServerDat.DnsLookup ? System.Net.Dns.GetHostEntry(ipAddress).HostName : ipAddress;
                            }
                            catch (Exception)
                            {
                                hostName = ipAddress;
                            }

                            // The HostCfg is replaced only when none is set or the name has
                            // changed, compared case-insensitively. If no replacement can be made,
                            // the trap is dropped and the entry keeps its old time, so the next
                            // trap tries again.
                            if (clientId.HostCfg == null ||
                                String.Compare(clientId.HostCfg.Host, hostName, true) != 0)
                            {
                                clientId.HostCfg = CreateHostCfg(hostName);

                                if (clientId.HostCfg == null)
                                {
                                    return;
                                }
                            }

                            // Stamps the entry with the current time once the check succeeds.
                            clientId.DateTime = DateTime.Now;
                        }
                    }
                    else
                    {
                        string hostName;

                        try
                        {
                            hostName = dats.SnmpServerDat.DnsLookup ? Dns.GetHostEntry(ipAddress).HostName : ipAddress;
                        }
                        catch (Exception)
                        {
                            hostName = ipAddress;
                        }

                        HostCfg hostCfg = CreateHostCfg(hostName);

                        // A sender without a host is dropped and not cached, so each of its traps
                        // repeats the lookup.
                        if (hostCfg == null)
                        {
                            return;
                        }

                        clientId = new ClientId(ipAddress, hostCfg);
                        clientCache.Add(ipAddress, clientId);
                        stats.ActiveClientCount = clientCache.Count;
                    }
                }

                // Raised after the lock is released; the null check skips it when nothing has
                // subscribed.
                OnSnmpTrapReceived?.Invoke(clientId.HostCfg, oid, variables);
            }
            catch (Exception ex)
            {
                Status(Priority.Error, ex.Message);
            }
        }

        void WatcherTrapV1Received(object sender, TrapV1MessageReceivedEventArgs e)
        {
            // Both trap versions pass the message's Enterprise OID and its variable bindings.
            WatcherTrapReceived(e.Sender, e.TrapV1Message.Enterprise, e.TrapV1Message.Scope.Pdu.Variables);
        }

        void WatcherTrapV2Received(object sender, TrapV2MessageReceivedEventArgs e)
        {
            WatcherTrapReceived(e.Sender, e.TrapV2Message.Enterprise, e.TrapV2Message.Scope.Pdu.Variables);
        }

        private HostCfg CreateHostCfg(string hostName)
        {
            // Looks the host up by the name given, which is either the DNS name or the address.
            HostCfg hostCfg = dats.HostsDat.GetItem(hostName);

            // Unknown hosts are created only when SaveAll is set; they are placed in the "SNMP
            // Devices" group, which is created if missing.
            if (hostCfg == null &&
                dats.SnmpServerDat.SaveAll)
            {
                hostCfg = new HostCfg(dats, hostName);

                HostGroupCfg hostGroupCfg = dats.HostGroupsDat.GetItem(SNMP_DEVICES) as HostGroupCfg;

                if (hostGroupCfg == null)
                {
                    hostGroupCfg = new HostGroupCfg(dats, SNMP_DEVICES);
                    dats.HostGroupsDat.AddItem(hostGroupCfg, true);
                    // Every change to a store is followed by a DatsChanged call for that store.
                    IpcServer.Instance.DatsChanged(dats.HostGroupsDat);
                }

                hostCfg.GroupAssignmentsCfg.MoveGroup(hostGroupCfg.Id);

                dats.HostsDat.SetItem(hostCfg, true);
                IpcServer.Instance.DatsChanged(dats.HostsDat);
            }

            if (hostCfg == null)
            {
                return null;
            }

            TemplateCfg templateCfg = hostCfg.GetActiveTemplateCfg(TemplateTypes.SnmpTrap);

            // A host with no active SNMP trap template is refused unless SaveAll is set. In that
            // case the shared "SNMP Traps" template is found or created and linked to the host.
            if (templateCfg == null)
            {
                if (!dats.SnmpServerDat.SaveAll)
                {
                    return null;
                }

                templateCfg = dats.TemplatesDat.GetItem("SNMP Traps");

                if (templateCfg == null)
                {
                    templateCfg = new TemplateCfg(dats);
                    TemplateFactory.CreateBaseCfg(TemplateTypes.SnmpTrap, templateCfg);
                    templateCfg.Name = "SNMP Traps";
                    dats.TemplatesDat.SetItem(templateCfg, true);
                    IpcServer.Instance.DatsChanged(dats.TemplatesDat);
                }

                dats.HostTemplateLinksDat.AddItem(hostCfg, templateCfg, true);
                IpcServer.Instance.DatsChanged(dats.HostTemplateLinksDat);
            }

            return hostCfg;
        }

        private void Status(Priority pri, string msg)
        {
            Logger.Log(pri, string.Format("SNMP Server: {0}", msg));
        }

        private string StatusString(bool isRunning)
        {
            if (isRunning)
            {
                if (string.IsNullOrEmpty(bindAddress) || bindAddress == "0.0.0.0")
                {
                    return $"Listening on port {port}...";
                }

                return $"Listening on {bindAddress} port {port}...";
            }

            if (dats.SnmpServerDat.Enabled)
            {
                return "Stopped.";
            }

            return "Disabled.";
        }

        private string StatusString(Exception ex)
        {
            if (string.IsNullOrEmpty(bindAddress) || bindAddress == "0.0.0.0")
            {
                return $"Unable to start on port {port}.  {ex.Message}";
            }

            return $"Unable to start on {bindAddress} port {port}.  {ex.Message}";
        }

        public void Log(ISnmpContext context)
        {
            // Ignores the context and writes a fixed Info-level message.
            Status(Priority.Info, "Foobar");
        }
    }
}
