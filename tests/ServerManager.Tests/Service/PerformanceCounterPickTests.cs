using System;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Service.Ipc;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Job 24: the Performance Counter editor lists this machine's categories, a category's instances and an
    // instance's counters, asked through the service as the editor asks them when a host is chosen.
    public class PerformanceCounterPickTests
    {
        [Fact]
        public void Editor_ListsThisMachinesCategoriesInstancesAndCounters()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                HostCfg host = new HostCfg(dats, Environment.MachineName);
                dats.HostsDat.SetItem(host, true);
                IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
                IpcClient client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, true) { Dats = dats };
                try
                {
                    client.Open();
                    Assert.Contains("Processor", client.GetPerformanceCounterCategories(host));
                    Assert.Contains("_Total", client.GetPerformanceCounterInstances(host, "Processor"));
                    Assert.Contains("% Processor Time", client.GetPerformanceCounters(host, "Processor", "_Total"));
                }
                finally
                {
                    client.Stop();
                    server.Stop();
                }
            }
        }
    }
}
