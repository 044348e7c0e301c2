using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Service.Ipc;
using Xunit;

namespace ServerManager.Tests.Service
{
    /// <summary>
    /// Jobs 8 and 15: the service's own IPC server, started in-process on a free loopback port from its Config.xml,
    /// and the client's IpcClient signing in (NegotiateStream stand-in, Administrators check) and receiving the Dats.
    /// </summary>
    public class StartAndConnectTests : IDisposable
    {
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "sm-start-" + Guid.NewGuid().ToString("N"));

        public StartAndConnectTests()
        {
            // The data folders (Config.xml, the Dats) in a temporary folder instead of the machine's.
            Directory.CreateDirectory(dataDir);
            foreach (string field in new[] { "commonApplicationDataPath", "userApplicationDataPath" })
                typeof(RenneNor).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dataDir);
        }

        public void Dispose()
        {
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }

        private static ushort FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            ushort port = (ushort)((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public async Task Client_connects_to_the_service_and_reads_its_dats()
        {
            ushort port = FreePort();
            Config.Save(new ConfigXmlCfg { Port = port, BindAddress = "127.0.0.1" });
            Config.Load();

            var dats = new Dats();
            dats.HostsDat.SetItem(new HostCfg(dats, "web01"), true);
            var server = new IpcServer(dats);
            IpcClient client = null;
            try
            {
                client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = port }, false);
                var clientDats = new Dats(client);
                client.Dats = clientDats;
                // Open waits for the sign-in and then for the Dats without a limit of its own.
                Task open = Task.Run(() => client.Open());
                Assert.Same(open, await Task.WhenAny(open, Task.Delay(TimeSpan.FromSeconds(60))));
                await open;

                // The service's hosts (its default one for this machine and the one added here), as the service has them.
                Assert.True(client.IsConnected);
                Assert.Contains("web01", clientDats.HostsDat.Items.Select(h => h.Host));
                Assert.Equal(dats.HostsDat.Items.Select(h => h.Host).OrderBy(h => h), clientDats.HostsDat.Items.Select(h => h.Host).OrderBy(h => h));
                Assert.Equal(dats.TemplatesDat.Items.Count, clientDats.TemplatesDat.Items.Count);
            }
            finally
            {
                client?.Stop();
                server.Stop();
            }
        }
    }
}
