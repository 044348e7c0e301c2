using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Service.Ipc;
using ServerManager.Service.Snmp;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Job 7: the SNMP trap server (settings from SnmpServerDat) takes v2c traps; an unknown sender becomes a host
    // with the "SNMP Traps" template only when SaveAll is on, and that template's monitor stores the trap.
    public class SnmpServerTests : IDisposable, IMonitorObserver
    {
        private readonly ServiceDataFolder folder = new ServiceDataFolder();
        private IpcServer ipcServer;
        private SnmpServer snmpServer;
        private BaseMonitor monitor;
        private IpcClient client;

        public void Complete(BaseMonitor m) { }
        public bool IsShuttingDown() { return false; }

        public void Dispose()
        {
            monitor?.SignalStop();
            client?.Stop();
            snmpServer?.Stop();
            ipcServer?.Stop();
            folder.Dispose();
        }

        private static void SendTrap(ushort port)
        {
            Messenger.SendTrapV2(1, VersionCode.V2, new IPEndPoint(IPAddress.Loopback, port), new OctetString("public"),
                new ObjectIdentifier("1.3.6.1.4.1.99.1"), 0, new[] { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99.2"), new OctetString("disk full")) });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Trap_of_an_unknown_sender_is_stored_only_when_SaveAll_is_on(bool saveAll)
        {
            var dats = new Dats();
            ipcServer = ServiceDataFolder.StartIpcServer(dats, false, "");
            dats.SnmpServerDat.DnsLookup = false;
            dats.SnmpServerDat.SaveAll = saveAll;
            dats.SnmpServerDat.BindAddress = "127.0.0.1";
            dats.SnmpServerDat.Port = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
            snmpServer = new SnmpServer(dats);
            snmpServer.Refresh();

            SendTrap(dats.SnmpServerDat.Port);
            Assert.True(ServiceDataFolder.WaitUntil(() => snmpServer.stats.TrapReceiveCount == 1));
            if (!saveAll)
            {
                Thread.Sleep(300);
                Assert.Null(dats.HostsDat.GetItem("127.0.0.1"));
                return;
            }

            // The host first, then its template link.
            Assert.True(ServiceDataFolder.WaitUntil(() => dats.HostsDat.GetItem("127.0.0.1")?.GetActiveTemplateCfg(TemplateTypes.SnmpTrap) != null));
            HostCfg host = dats.HostsDat.GetItem("127.0.0.1");

            Assert.True(host.GroupAssignmentsCfg.IsLinkedToGroup(dats.HostGroupsDat.GetItem("SNMP Devices").Id));
            TemplateCfg template = host.GetActiveTemplateCfg(TemplateTypes.SnmpTrap);
            Assert.Equal("SNMP Traps", template.Name);

            // The service starts the new host's trap monitor; the next trap is stored as its state.
            monitor = template.CreateMonitor(host, DateTime.Now, this);
            monitor.Start();
            SendTrap(dats.SnmpServerDat.Port);
            Assert.True(ServiceDataFolder.WaitUntil(() => TemplateFactory.GetState(host, template).MonitorState == MonitorStates.Critical));
        }

        // The Critical state a trap leaves clears by itself once the template's auto-clear time has passed.
        [Fact]
        public void Trap_alert_clears_itself_after_the_auto_clear_time()
        {
            var dats = new Dats();
            ipcServer = ServiceDataFolder.StartIpcServer(dats, false, "");
            dats.SnmpServerDat.DnsLookup = false;
            dats.SnmpServerDat.SaveAll = true;
            dats.SnmpServerDat.BindAddress = "127.0.0.1";
            dats.SnmpServerDat.Port = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
            snmpServer = new SnmpServer(dats);
            snmpServer.Refresh();
            SendTrap(dats.SnmpServerDat.Port);
            Assert.True(ServiceDataFolder.WaitUntil(() => dats.HostsDat.GetItem("127.0.0.1")?.GetActiveTemplateCfg(TemplateTypes.SnmpTrap) != null));
            HostCfg host = dats.HostsDat.GetItem("127.0.0.1");
            TemplateCfg template = host.GetActiveTemplateCfg(TemplateTypes.SnmpTrap);
            var rules = ((ServerManager.Lib.Templates.SnmpTraps.SnmpTrapTemplateCfg)template.BaseCfg).TriggerActionsCfg.ActionRulesCfg;
            rules.AutoClear = true;
            rules.Frequency = 5;
            rules.Units = ServerManager.Lib.Actions.ClearFrequencyUnits.Minutes;

            monitor = template.CreateMonitor(host, DateTime.Now, this);
            monitor.Start();
            SendTrap(dats.SnmpServerDat.Port);
            Assert.True(ServiceDataFolder.WaitUntil(() => TemplateFactory.GetState(host, template).MonitorState == MonitorStates.Critical));
            monitor.ClearMonitorState(DateTime.Now.AddMinutes(10));
            Assert.Equal(MonitorStates.Clear, TemplateFactory.GetState(host, template).MonitorState);
        }

        // Job 41: an open SNMP Trap Viewer's subscription is made again when the client reconnects to a restarted service.
        [Fact]
        public void Trap_viewer_gets_traps_again_after_the_service_restarts()
        {
            var dats = new Dats();
            ipcServer = ServiceDataFolder.StartIpcServer(dats, false, "");
            dats.SnmpServerDat.DnsLookup = false;
            dats.SnmpServerDat.BindAddress = "127.0.0.1";
            dats.SnmpServerDat.Port = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
            snmpServer = new SnmpServer(dats);
            snmpServer.Refresh();
            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
            client.Dats = new Dats(client);
            client.Open();
            int received = 0;
            client.OnSnmpTrapReceived += (sender, host, oid, variables) => Interlocked.Increment(ref received);
            client.SubscribeToSnmpTraps(null);
            // the sender's host is made now (SaveAll), not while the client reconnects and loads its dats
            Assert.True(ServiceDataFolder.WaitUntil(() => { SendTrap(dats.SnmpServerDat.Port); return received > 0; }));

            ipcServer.Stop();
            Assert.True(ServiceDataFolder.WaitUntil(() => !client.IsConnected));
            ipcServer = ServiceDataFolder.StartIpcServer(dats, false, "");
            client.Cfg.Port = Config.Port;
            Assert.True(ServiceDataFolder.WaitUntil(() => client.IsConnected) || ServiceDataFolder.WaitUntil(() => client.IsConnected));   // reconnects after 15 s

            // connected before its subscriptions reach the service: traps until one is pushed
            int before = received;
            Assert.True(ServiceDataFolder.WaitUntil(() => { SendTrap(dats.SnmpServerDat.Port); return received > before; }));
        }
    }
}
