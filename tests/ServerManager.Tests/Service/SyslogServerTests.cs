using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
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

        public void Complete(BaseMonitor m) { }
        public bool IsShuttingDown() { return false; }

        public void Dispose()
        {
            monitor?.SignalStop();
            udp?.SignalStop();
            tcp?.SignalStop();
            Thread.Sleep(1200);
            folder.Dispose();
        }

        [Fact]
        public void Udp_and_tcp_messages_of_an_unknown_sender_are_stored_as_its_entries()
        {
            var dats = new Dats();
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
            Assert.True(ServiceDataFolder.WaitUntil(() => dats.HostsDat.GetItem("127.0.0.1") != null));
            HostCfg host = dats.HostsDat.GetItem("127.0.0.1");
            TemplateCfg template = host.GetActiveTemplateCfg(TemplateTypes.SyslogConsolidation);
            Assert.NotNull(template);
            monitor = template.CreateMonitor(host, DateTime.Now, this);
            monitor.Start();
            Thread.Sleep(1000);

            byte[] udpMessage = Encoding.ASCII.GetBytes("<34>Oct 11 22:14:15 mymachine su: over udp");
            sender.Send(udpMessage, udpMessage.Length, "127.0.0.1", settings.UdpPort);
            IRepositorySyslog repository = SyslogRepositoryFactory.Create(dats, host.Host);
            Assert.True(ServiceDataFolder.WaitUntil(() => repository.GetLastEntry()?.Message.Contains("over udp") == true));

            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, settings.TcpPort);
                byte[] tcpMessage = Encoding.ASCII.GetBytes("<34>Oct 11 22:14:16 mymachine su: over tcp\n");
                client.GetStream().Write(tcpMessage, 0, tcpMessage.Length);
                Assert.True(ServiceDataFolder.WaitUntil(() => repository.GetLastEntry()?.Message.Contains("over tcp") == true));
            }
        }
    }
}
