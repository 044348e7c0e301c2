using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using Xunit;

namespace ServerManager.Tests.Client
{
  // Job 15: File > New > Server Manager Connection... opens the connect dialog on the saved connections.
  public class ConnectFormTests
  {
    [Fact]
    public void PickingAConnectionKeepsTheNameOfTheOneShownBefore()
    {
      using (new TempDats())
      {
        IpcServersDat.CreateInstance();
        var office = new IpcServerCfg { Name = "Office", Host = "127.0.0.1" };
        var lab = new IpcServerCfg { Name = "Lab", Host = "127.0.0.2" };
        IpcServersDat.Instance.SetItems(new[] { office, lab }.ToList(), true);
        using (var form = new IpcServerConnectForm(office))
        {
          form.Show();
          var combo = (ComboBox)form.Controls.Find("cbxIpcServers", true)[0];
          // The user picks Lab from the list.
          combo.SelectedItem = combo.Items.OfType<IpcServerCfg>().Single(i => i.Id == lab.Id);
          typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });

          Assert.Equal(new[] { "Office", "Lab" }, combo.Items.OfType<IpcServerCfg>().Select(i => i.Name));
        }
      }
    }

    // Picking "(All)" shows differing encryption keys as blank and leaves each connection's key as it was.
    [Fact]
    public void PickingAllKeepsEachEncryptionKey()
    {
      using (new TempDats())
      {
        IpcServersDat.CreateInstance();
        var office = new IpcServerCfg { Name = "Office", Host = "127.0.0.1", EncryptKey = "k1" };
        var lab = new IpcServerCfg { Name = "Lab", Host = "127.0.0.2", EncryptKey = "k2" };
        IpcServersDat.Instance.SetItems(new[] { office, lab }.ToList(), true);
        using (var form = new IpcServerConnectForm(office))
        {
          form.Show();
          var combo = (ComboBox)form.Controls.Find("cbxIpcServers", true)[0];
          combo.SelectedItem = "(All)";
          Assert.Equal(new[] { "k1", "k2" }, combo.Items.OfType<IpcServerCfg>().Select(i => i.EncryptKey));
        }
      }
    }
  }
}
