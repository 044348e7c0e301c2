using System;
using System.Linq;
using System.Threading.Tasks;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Service.Ipc;
using Xunit;

namespace ServerManager.Tests.Service
{
    /// <summary>
    /// Jobs 8 and 15: the service's own IPC server in-process on a free loopback port (its Config.xml), and the client's
    /// IpcClient signing in (NegotiateStream stand-in, the Administrators check) and receiving the service's Dats.
    /// </summary>
    public class StartAndConnectTests : IDisposable
    {
        private readonly ServiceDataFolder folder = new ServiceDataFolder();

        public void Dispose()
        {
            folder.Dispose();
        }

        [Fact]
        public async Task Client_connects_to_the_service_and_reads_its_dats()
        {
            var dats = new Dats();
            dats.HostsDat.SetItem(new HostCfg(dats, "web01"), true);
            IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
            IpcClient client = null;
            try
            {
                client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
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
