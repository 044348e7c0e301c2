using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.TreeNodes;
using ServerManager.Service.Ipc;
using ServerManager.Tests.Service;
using Xunit;

namespace ServerManager.Tests.Client
{
  // Job 23: a host copied once and pasted into two host groups in turn, connected to the service. Mono's clipboard
  // hands back a copy of the host as it was at Copy time, without its Dats.
  public class PasteTests : IDisposable
  {
    private readonly ServiceDataFolder folder = new ServiceDataFolder();

    public void Dispose()
    {
      folder.Dispose();
    }

    [Fact]
    public async Task Host_pasted_into_two_groups_stays_in_both()
    {
      var dats = new Dats();
      dats.Licenses = new List<License> { new License(DateTime.Now, "001A2B3C4D5E") };   // the trial, as the service installs it
      var host = new HostCfg(dats, "web01");
      dats.HostsDat.SetItem(host, true);
      dats.HostGroupsDat.AddItem(new HostGroupCfg(dats, "A"), true);
      dats.HostGroupsDat.AddItem(new HostGroupCfg(dats, "B"), true);
      IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
      IpcClient client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
      try
      {
        var clientDats = new Dats(client);
        client.Dats = clientDats;
        Task open = Task.Run(() => client.Open());
        Assert.Same(open, await Task.WhenAny(open, Task.Delay(TimeSpan.FromSeconds(60))));
        await open;

        Clipboard.SetData(typeof(HostCfg).ToString(), clientDats.HostsDat.GetItem(host.Id));
        var tvw = new TreeView();
        foreach (string name in new[] { "A", "B" })
        {
          var node = new HostGroupTreeNode(null, (HostGroupCfg)clientDats.HostGroupsDat.GetItem(name));
          tvw.Nodes.Add(node);
          typeof(HostGroupTreeNode).GetMethod("Paste", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(node, null);
        }

        HostCfg pasted = clientDats.HostsDat.GetItem(host.Id);
        Assert.Same(clientDats, pasted.Dats);
        Assert.True(pasted.GroupAssignmentsCfg.IsLinkedToGroup(clientDats.HostGroupsDat.GetItem("A").Id));
        Assert.True(pasted.GroupAssignmentsCfg.IsLinkedToGroup(clientDats.HostGroupsDat.GetItem("B").Id));
      }
      finally
      {
        client.Stop();
        server.Stop();
      }
    }
  }
}
