using System.IO;
using System.Linq;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Web;
using Xunit;
using ServerManager.Tests.Service;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// Web output (job 13): the status pages the service writes into the configured folder.
    /// </summary>
    public class WebServerOutputTests
    {
        [Fact]
        public void IndexLinksEachGroupAndHostToItsSummaryPage()
        {
            using (ServiceDataFolder folder = new ServiceDataFolder())
            {
                Dats dats = new Dats();
                string web = Path.Combine(folder.Path, "www");
                dats.WebServerOutputDat.Path = web;
                dats.WebServerOutputDat.Save();
                dats = new Dats();      // the folder set in the configuration, as the service reads it
                HostGroupCfg group = new HostGroupCfg(dats, "Web's servers");
                dats.HostGroupsDat.SetItem(group, true);
                HostCfg host = dats.HostsDat.Items.Single();      // this machine, with the default monitors

                WebServerOutput.Execute(dats);

                string index = File.ReadAllText(Path.Combine(web, "index.html"));
                Assert.Contains("'Web\\'s servers','Web\\'s servers_" + group.Id + ".html'", index);
                Assert.Contains("'" + host.Name + "','" + host.Name + ".html'", index);
                Assert.Contains("'CPU','',''", index);
                Assert.True(File.Exists(Path.Combine(web, "Web's servers_" + group.Id + ".html")));
                string hostPage = File.ReadAllText(Path.Combine(web, host.Name + ".html"));
                Assert.Contains("<td>" + host.Name + "</td><td>Initialized</td>", hostPage);
                Assert.True(File.Exists(Path.Combine(web, "monitor_initialized.gif")));
            }
        }
    }
}
