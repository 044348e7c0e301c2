using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Licensing;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Http;
using ServerManager.Service.Ipc;
using ServerManager.Service.Licensing;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Jobs 24, 36 and 29: a template or report made in the client reaches the service's configuration through
    // IpcClient.SetTemplate/SetReport, and an auto configurator run before it was applied is still added.
    public class NewCfgOverIpcTests : IDisposable
    {
        private readonly ServiceDataFolder folder = new ServiceDataFolder();

        public void Dispose()
        {
            folder.Dispose();
        }

        [Fact]
        public async Task New_template_and_report_from_the_client_are_added_and_saved()
        {
            var dats = new Dats();
            dats.Licenses = new List<License> { new License(DateTime.Now, "001A2B3C4D5E") };   // the trial, as the service installs it
            IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
            IpcClient client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
            try
            {
                var clientDats = new Dats(client);
                client.Dats = clientDats;
                Task open = Task.Run(() => client.Open());
                Assert.Same(open, await Task.WhenAny(open, Task.Delay(TimeSpan.FromSeconds(60))));
                await open;

                var template = new TemplateCfg(clientDats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.Ping, template);
                template.Name = "Ping new";
                client.SetTemplate(template);
                var report = new ReportCfg(clientDats);
                ReportFactory.CreateBaseCfg(ReportTypes.LargestFiles, report);
                report.Name = "Largest new";
                client.SetReport(report);

                // The service answers the ids it gave them, and its files hold them.
                Assert.NotEqual(0u, template.Id);
                Assert.Equal(template.Id, new Dats().TemplatesDat.GetItem("Ping new")?.Id);
                Assert.NotEqual(0u, report.Id);
                Assert.Equal(report.Id, new Dats().ReportsDat.GetItem("Largest new")?.Id);
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        // Job 19: settings applied in Server Properties are what the properties page reads back (it reloads
        // them after Apply), not the ones the service started with.
        [Fact]
        public async Task Server_properties_read_back_the_applied_settings()
        {
            IpcServer server = ServiceDataFolder.StartIpcServer(new Dats(), false, "");
            IpcClient client = await Connect(server);
            try
            {
                ConfigXmlCfg cfg = client.GetConfigXmlCfg();
                string bindAddress = cfg.BindAddress;
                cfg.BindAddress = "0.0.0.0";
                client.SetConfigXmlCfg(cfg);
                string readBack = client.GetConfigXmlCfg().BindAddress;
                cfg.BindAddress = bindAddress;
                client.SetConfigXmlCfg(cfg);
                Assert.Equal("0.0.0.0", readBack);
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        private static async Task<IpcClient> Connect(IpcServer server)
        {
            IpcClient client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
            client.Dats = new Dats(client);
            Task open = Task.Run(() => client.Open());
            Assert.Same(open, await Task.WhenAny(open, Task.Delay(TimeSpan.FromSeconds(60))));
            await open;
            return client;
        }

        // Jobs 19, 49: Server Properties opened from the server's node (View > Initialize) lists the service's
        // licences on its Licenses tab, and keeps its first tab shown.
        [Fact]
        public async Task Server_properties_from_the_tree_list_the_services_licences()
        {
            var dats = new Dats();
            InstalledLicenses.Items.Add(new License(DateTime.Now, "001A2B3C4D5E"));   // the trial, as the service installs it
            dats.Licenses = InstalledLicenses.Items;
            IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
            IpcClient client = await Connect(server);
            try
            {
                using (var view = new IpcServerPropertiesDocumentViewCtrl())
                {
                    view.Initialize(client.Dats);
                    var licenses = (System.Windows.Forms.ListView)typeof(IpcServerPropertiesDocumentViewCtrl).GetField("lvwLicenses", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                    var tab = (System.Windows.Forms.TabControl)typeof(IpcServerPropertiesDocumentViewCtrl).GetField("tab", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                    Assert.Equal("Demo", Assert.Single(licenses.Items.Cast<System.Windows.Forms.ListViewItem>()).SubItems[2].Text);
                    Assert.Equal(0, tab.SelectedIndex);
                }
            }
            finally
            {
                client.Stop();
                server.Stop();
                InstalledLicenses.Items.Clear();
            }
        }

        // Jobs 24, 25: an HTTP template made from a URL (New > Template > HTTP) is stored with the URL's new host
        // (SetHost with id 0), its port, and its link to that host.
        [Fact]
        public async Task Http_template_from_a_URL_keeps_its_new_host_and_port()
        {
            var dats = new Dats();
            dats.Licenses = new List<License> { new License(DateTime.Now, "001A2B3C4D5E") };
            IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
            IpcClient client = await Connect(server);
            try
            {
                using (var form = new SelectUrlForm(client.Dats))
                {
                    ((System.Windows.Forms.Control)typeof(SelectUrlForm).GetField("txtUrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text = "http://127.0.0.1:8064/status";
                    typeof(SelectUrlForm).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
                    client.SetTemplate(form.Value);

                    var stored = new Dats();
                    HostCfg host = stored.HostsDat.GetItem("127.0.0.1");
                    TemplateCfg template = stored.TemplatesDat.GetItem(form.Value.Id);
                    Assert.Equal(8064, ((HttpTemplateCfg)template.BaseCfg).Port);
                    Assert.True(stored.HostTemplateLinksDat.IsAssigned(host, template));
                }
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        // Job 25: a template's properties tab opened before the template was assigned from the tree, applied
        // afterwards, keeps that assignment.
        [Fact]
        public async Task Properties_tab_applied_after_an_assignment_from_the_tree_keeps_it()
        {
            var dats = new Dats();
            dats.Licenses = new List<License> { new License(DateTime.Now, "001A2B3C4D5E") };
            IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
            IpcClient client = await Connect(server);
            try
            {
                var host = new HostCfg(client.Dats, "web01");
                client.SetHost(host);
                var template = new TemplateCfg(client.Dats);
                TemplateFactory.CreateBaseCfg(TemplateTypes.Ping, template);
                template.Name = "Ping web";
                client.SetTemplate(template);

                using (var view = new TemplateCfgDocumentViewCtrl())
                {
                    view.Initialize(client.Dats, template);
                    var links = new HostTemplateLinksDat(client.Dats.HostTemplateLinksDat);   // tree > Assign
                    links.AddItem(host, template, false);
                    links.Save();
                    // waited for without await: the view made this thread's context the controls' one, which nothing pumps
                    ServiceDataFolder.WaitUntil(() => client.Dats.HostTemplateLinksDat.IsAssigned(host, template));
                    typeof(TemplateCfgDocumentViewCtrl).GetMethod("Store", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
                }

                Assert.True(new Dats().HostTemplateLinksDat.IsAssigned(host, template));
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        // Job 33: Execute Now (Verbose) on a monitor of a type without a rule of its own (CPU) runs it.
        [Fact]
        public async Task Verbose_run_of_a_cpu_monitor_reports_its_load()
        {
            var dats = new Dats();
            dats.Licenses = new List<License> { new License(DateTime.Now, "001A2B3C4D5E") };
            IpcServer server = ServiceDataFolder.StartIpcServer(dats, false, "");
            IpcClient client = await Connect(server);
            try
            {
                var observer = new Observer();
                client.Execute(client.Dats.HostsDat.Items.Single(), client.Dats.TemplatesDat.GetItem("CPU"), observer);
                Assert.True(ServiceDataFolder.WaitUntil(() => observer.Done));
                Assert.Contains(observer.Messages, m => m.Contains("Load:"));
            }
            finally
            {
                client.Stop();
                server.Stop();
            }
        }

        private class Observer : ServerManager.Lib.Logging.IFunctionObserver
        {
            public readonly System.Collections.Concurrent.ConcurrentQueue<string> Messages = new System.Collections.Concurrent.ConcurrentQueue<string>();
            public volatile bool Done;
            public void MessagesReceivied(ServerManager.Lib.Logging.FunctionLogMessage[] msgs) { foreach (var m in msgs) Messages.Enqueue(m.Msg); }
            public void OnComplete() { Done = true; }
            public void OnError(Exception ex) { Messages.Enqueue(ex.Message); Done = true; }
        }

        [Fact]
        public void Auto_configurator_written_out_before_it_was_applied_is_added()
        {
            var dats = new Dats();
            var cfg = new AutoConfigCfg(dats) { Name = "Servers OU", Path = "" };
            // Execute Now sends it to the service, which clears its new flag; it still has no id.
            cfg.SerializeOut(new System.IO.BinaryWriter(new System.IO.MemoryStream()));

            dats.AutoConfigsDat.SetItem(cfg, true);

            Assert.NotEqual(0u, cfg.Id);
            Assert.Equal("Servers OU", new Dats().AutoConfigsDat.GetItem(cfg.Id)?.Name);
        }
    }
}
