using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Registry;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Registry;
using ServerManager.Service;
using ServerManager.Service.Ipc;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Job 24: the Registry monitor editor lists the values of the chosen key, asked through the service when its
    // Attribute box is opened, the first time the user opens it.
    public class RegistryAttributePickTests
    {
        [Fact]
        public void Editor_ListsTheKeysValuesWhenTheAttributeBoxIsFirstOpened()
        {
            string key = @"Software\SmTest" + Guid.NewGuid().ToString("N");
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
                k.SetValue("Version", "1.2");
            Program previous = Program.WindowsService;
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                HostCfg host = new HostCfg(dats, Environment.MachineName);
                dats.HostsDat.SetItem(host, true);
                TemplateCfg template = new TemplateCfg(dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.Registry, template);
                ((RegistryTemplateCfg)template.BaseCfg).Key = @"HKEY_CURRENT_USER\" + key;
                dats.TemplatesDat.SetItem(template, true);
                dats.HostTemplateLinksDat.AddItem(host, template, true);
                Program.WindowsService = ServiceTickTests.Service(dats);
                typeof(Program).GetField("cachedRootDefaultManagementScopes", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(Program.WindowsService, new System.Collections.Generic.Dictionary<uint, System.Management.ManagementScope>());
                IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
                IpcClient client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
                try
                {
                    // The client as the program opens it: its own Dats, filled from the service's.
                    client.Dats = new Dats(client);
                    client.Open();
                    using (Form form = new Form())
                    {
                        RegistryTemplateCfgCtrl editor = new RegistryTemplateCfgCtrl();
                        form.Controls.Add(editor);
                        editor.Initialize(client.Dats);
                        editor.Value = client.Dats.TemplatesDat.GetItem(template.Id);
                        form.Show();
                        ComboBox box = (ComboBox)editor.Controls.Find("cbxAttribute", true)[0];
                        // The user's click on the (still empty) box.
                        typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                        Assert.Equal("Version", box.Items.Cast<RegistryAttribute>().Single().Name);
                        Assert.True(box.DroppedDown);
                        box.DroppedDown = false;
                    }
                }
                finally
                {
                    client.Stop();
                    server.Stop();
                    Program.WindowsService = previous;
                    Registry.CurrentUser.DeleteSubKeyTree(key);
                }
            }
        }
    }
}
