using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Service;
using ServerManager.Service.Ipc;
using ServerManager.Service.Syslog;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Job 6: the service's syslog servers (settings from SyslogServerDat) receive messages over UDP and TCP; an
    // unknown sender becomes a host with the syslog consolidation template (SaveAll), whose monitor stores them.
    public class SyslogServerTests : IDisposable, IMonitorObserver
    {
        private readonly ServiceDataFolder folder = new ServiceDataFolder();
        private UdpSyslogServer udp;
        private TcpSyslogServer tcp;
        private BaseMonitor monitor;
        private IpcServer ipcServer;
        private IpcClient client;

        // The configuration as the service starts its syslog servers: its licences (here the 50-node trial) are loaded.
        internal static Dats ServiceDats()
        {
            return new Dats { Licenses = new List<License> { new License(DateTime.Now, "001A2B3C4D5E") } };
        }

        public void Complete(BaseMonitor m) { }
        public bool IsShuttingDown() { return false; }

        public void Dispose()
        {
            monitor?.SignalStop();
            client?.Stop();
            ipcServer?.Stop();
            udp?.SignalStop();
            tcp?.SignalStop();
            Thread.Sleep(1200);
            folder.Dispose();
        }

        [Fact]
        public void Udp_and_tcp_messages_of_an_unknown_sender_are_stored_as_its_entries()
        {
            var dats = ServiceDats();
            var repositoryCfg = new DataProviderCfg(dats);   // the file system log repository, as the setup wizard adds it
            repositoryCfg.SetRole(DataProviderRoles.LogRepository);
            dats.DataProvidersDat.SetItem(repositoryCfg, true);
            SyslogServerDat settings = dats.SyslogServerDat;
            settings.DnsLookup = false;
            settings.UdpBindAddress = settings.TcpBindAddress = "127.0.0.1";
            settings.UdpPort = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
            settings.TcpPort = ServiceDataFolder.FreePort(SocketType.Stream, ProtocolType.Tcp);
            settings.TcpEnabled = true;

            udp = new UdpSyslogServer(dats);
            tcp = new TcpSyslogServer(dats);
            Assert.True(udp.IsRunning && tcp.IsRunning);

            var sender = new UdpClient();
            sender.Send(new byte[] { (byte)'x' }, 1, "127.0.0.1", settings.UdpPort);

            // SaveAll (the default): the sender is now a host with the consolidation template; the service starts its monitor.
            Assert.True(ServiceDataFolder.WaitUntil(() => dats.HostsDat.GetItem("127.0.0.1")?.GetActiveTemplateCfg(TemplateTypes.SyslogConsolidation) != null));
            HostCfg host = dats.HostsDat.GetItem("127.0.0.1");
            TemplateCfg template = host.GetActiveTemplateCfg(TemplateTypes.SyslogConsolidation);
            Assert.NotNull(template);
            monitor = template.CreateMonitor(host, DateTime.Now, this);
            monitor.Start();

            byte[] udpMessage = Encoding.ASCII.GetBytes("<34>Oct 11 22:14:15 mymachine su: over udp");
            IRepositorySyslog repository = SyslogRepositoryFactory.Create(dats, host.Host);
            // Sent again until stored: the monitor subscribes on its own thread.
            Assert.True(ServiceDataFolder.WaitUntil(() => sender.Send(udpMessage, udpMessage.Length, "127.0.0.1", settings.UdpPort) > 0 &&
                repository.GetLastEntry()?.Message.Contains("over udp") == true));

            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, settings.TcpPort);
                byte[] tcpMessage = Encoding.ASCII.GetBytes("<34>Oct 11 22:14:16 mymachine su: over tcp\n");
                client.GetStream().Write(tcpMessage, 0, tcpMessage.Length);
                Assert.True(ServiceDataFolder.WaitUntil(() => repository.GetLastEntry()?.Message.Contains("over tcp") == true));
            }
        }

        // Job 14: on the 50-node trial, a sender past the limit is not added (its message is dropped); once a
        // node is free it is.
        [Fact]
        public void Sender_past_the_licences_node_limit_is_not_added()
        {
            var dats = ServiceDats();
            dats.SyslogServerDat.DnsLookup = false;
            dats.SyslogServerDat.UdpBindAddress = "127.0.0.1";
            dats.SyslogServerDat.UdpPort = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
            var template = new TemplateCfg(dats) { Name = "Syslog Consolidation" };
            TemplateFactory.CreateBaseCfg(TemplateTypes.SyslogConsolidation, template);
            dats.TemplatesDat.SetItem(template, true);
            HostCfg last = null;
            while (dats.GetCurrentHostCount(dats.Licenses[0].Product) < 50)
            {
                last = new HostCfg(dats, "device" + dats.HostsDat.Items.Count);
                dats.HostsDat.SetItem(last, true);
                dats.HostTemplateLinksDat.AddItem(last, template, true);
            }
            udp = new UdpSyslogServer(dats);

            var sender = new UdpClient();
            sender.Send(new byte[] { (byte)'x' }, 1, "127.0.0.1", dats.SyslogServerDat.UdpPort);
            Assert.True(ServiceDataFolder.WaitUntil(() => udp.stats.MessageDropCount == 1));
            Assert.Null(dats.HostsDat.GetItem("127.0.0.1"));

            dats.HostsDat.DeleteItem(last, true);
            sender.Send(new byte[] { (byte)'x' }, 1, "127.0.0.1", dats.SyslogServerDat.UdpPort);
            Assert.True(ServiceDataFolder.WaitUntil(() => dats.HostsDat.GetItem("127.0.0.1") != null));
            Assert.Equal(50, dats.GetCurrentHostCount(dats.Licenses[0].Product));
        }

        // Job 6: a new sender's first message is stored: the service starts the consolidation monitor of the
        // sender's new link (on the link's change, as for a template assigned in the client) before the message is
        // handed on.
        [Fact]
        public void First_message_of_a_new_sender_is_stored()
        {
            var dats = ServiceDats();
            ipcServer = ServiceDataFolder.StartIpcServer(dats, false, "");
            var service = ServiceTickTests.Service(dats);
            MethodInfo datChanged = typeof(Program).GetMethod("ipcServer_OnDatChanged", BindingFlags.Instance | BindingFlags.NonPublic);
            ipcServer.OnDatChanged += (sender, dat) => datChanged.Invoke(service, new object[] { sender, dat });
            SystemStatus.Load();
            dats.SyslogServerDat.DnsLookup = false;
            dats.SyslogServerDat.UdpBindAddress = "127.0.0.1";
            dats.SyslogServerDat.UdpPort = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
            udp = new UdpSyslogServer(dats);

            byte[] message = Encoding.ASCII.GetBytes("<34>Oct 11 22:14:15 mymachine su: first message");
            new UdpClient().Send(message, message.Length, "127.0.0.1", dats.SyslogServerDat.UdpPort);

            IRepositorySyslog repository = SyslogRepositoryFactory.Create(dats, "127.0.0.1");
            bool stored = ServiceDataFolder.WaitUntil(() => repository.GetLastEntry()?.Message.Contains("first message") == true);
            lock (ServiceTickTests.Monitors(service))
                foreach (BaseMonitor m in ServiceTickTests.Monitors(service).Values)
                    m.SignalStop();
            Assert.True(stored);
        }

        // Job 6: a known sender's message that comes after the service starts, before its first minute tick, is
        // stored: the service starts the consolidation monitors as it starts.
        [Fact]
        public void Known_senders_message_before_the_first_tick_is_stored()
        {
            var dats = ServiceDats();
            dats.SyslogServerDat.DnsLookup = false;
            dats.SyslogServerDat.UdpBindAddress = "127.0.0.1";
            dats.SyslogServerDat.UdpPort = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
            var template = new TemplateCfg(dats) { Name = "Syslog Consolidation" };
            TemplateFactory.CreateBaseCfg(TemplateTypes.SyslogConsolidation, template);
            dats.TemplatesDat.SetItem(template, true);
            var host = new HostCfg(dats, "127.0.0.1");
            dats.HostsDat.SetItem(host, true);
            dats.HostTemplateLinksDat.AddItem(host, template, true);
            new ConfigXmlCfg { Port = ServiceDataFolder.FreePort(SocketType.Stream, ProtocolType.Tcp), BindAddress = "127.0.0.1" }.Save();
            Config.Load();
            var service = ServiceTickTests.Service(dats);
            typeof(Program).GetMethod("PostStartInitialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, new object[] { DateTime.Now.Ticks });
            ipcServer = (IpcServer)typeof(Program).GetField("ipcServer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);
            udp = (UdpSyslogServer)typeof(Program).GetField("udpSyslogServer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);
            tcp = (TcpSyslogServer)typeof(Program).GetField("tcpSyslogServer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);

            byte[] message = Encoding.ASCII.GetBytes("<34>Oct 11 22:14:15 mymachine su: before the tick");
            new UdpClient().Send(message, message.Length, "127.0.0.1", dats.SyslogServerDat.UdpPort);

            IRepositorySyslog repository = SyslogRepositoryFactory.Create(dats, "127.0.0.1");
            bool stored = ServiceDataFolder.WaitUntil(() => repository.GetLastEntry()?.Message.Contains("before the tick") == true);
            lock (ServiceTickTests.Monitors(service))
                foreach (BaseMonitor m in ServiceTickTests.Monitors(service).Values)
                    m.SignalStop();
            Assert.True(stored);
        }

        [Fact]
        public void Entry_is_pushed_to_a_client_that_subscribed_to_syslog()
        {
            var dats = ServiceDats();
            ipcServer = ServiceDataFolder.StartIpcServer(dats, false, "");
            dats.SyslogServerDat.DnsLookup = false;
            dats.SyslogServerDat.UdpBindAddress = "127.0.0.1";
            dats.SyslogServerDat.UdpPort = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
            udp = new UdpSyslogServer(dats);

            // The client as the program opens it: its own Dats, filled from the service's.
            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
            client.Dats = new Dats(client);
            client.Open();
            HostLogEntry pushed = null;
            client.OnHostLogEntryReceived += (sender, e) => pushed = e;
            client.SubscribeToSyslog(null);

            byte[] message = Encoding.ASCII.GetBytes("<11>Oct 11 22:14:15 router: link down");
            new UdpClient().Send(message, message.Length, "127.0.0.1", dats.SyslogServerDat.UdpPort);

            Assert.True(ServiceDataFolder.WaitUntil(() => pushed != null));
            Assert.Equal("127.0.0.1", pushed.HostCfg.Host);
            Assert.Contains("link down", ((SyslogEntry)pushed.BaseEntry).Message);
        }

        // The service's own strings (Properties/Resources): a second subscription is refused with its message, and the
        // licence notices carry the tags License.ReplaceTags fills.
        [Fact]
        public void Second_syslog_subscription_is_refused_and_the_licence_notices_are_filled()
        {
            var dats = ServiceDats();
            ipcServer = ServiceDataFolder.StartIpcServer(dats, false, "");
            dats.SyslogServerDat.UdpBindAddress = "127.0.0.1";
            dats.SyslogServerDat.UdpPort = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
            udp = new UdpSyslogServer(dats);
            tcp = new TcpSyslogServer(dats);   // disabled: only its handler is there, as in the service
            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
            client.Dats = new Dats(client);
            client.Open();
            client.SubscribeToSyslog(null);
            Assert.Contains("Already subscribed.", Assert.ThrowsAny<Exception>(() => client.SubscribeToSyslog(null)).Message);

            var strings = new System.Resources.ResourceManager("ServerManager.Service.Properties.Resources", typeof(Config).Assembly);
            License license = dats.Licenses[0];
            foreach (string name in new[] { "GraceNotice_txt", "GraceNotice_html", "InvalidRegistrationNotice_txt", "InvalidRegistrationNotice_html" })
            {
                string notice = license.ReplaceTags(strings.GetString(name), 12, name.EndsWith("html"));
                Assert.Contains(license.ProductName, notice);
                Assert.DoesNotContain(" />", notice.Replace("<br />", ""));
            }
            Assert.Equal("Not found.", strings.GetString("ERR_NOT_FOUND"));
        }

        [Fact]
        public void Tcp_connection_idle_past_its_timeout_is_closed_by_the_tick()
        {
            var dats = new Dats();
            dats.SyslogServerDat.TcpEnabled = true;
            dats.SyslogServerDat.TcpBindAddress = "127.0.0.1";
            dats.SyslogServerDat.TcpPort = ServiceDataFolder.FreePort(SocketType.Stream, ProtocolType.Tcp);
            dats.SyslogServerDat.TcpIdleTimeout = 1;
            tcp = new TcpSyslogServer(dats);

            using (var idle = new TcpClient())
            {
                idle.Connect(IPAddress.Loopback, dats.SyslogServerDat.TcpPort);
                Assert.True(ServiceDataFolder.WaitUntil(() => tcp.stats.ActiveClientCount == 1));
                tcp.RemoveIdleConnections();
                Assert.Equal(1, tcp.stats.ActiveClientCount);

                Thread.Sleep(1100);
                tcp.RemoveIdleConnections();
                Assert.True(ServiceDataFolder.WaitUntil(() => tcp.stats.ActiveClientCount == 0));
                Assert.Equal(0, idle.GetStream().Read(new byte[1], 0, 1));
            }
        }
    }
}
