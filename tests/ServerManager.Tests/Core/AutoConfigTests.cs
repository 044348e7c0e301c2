using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.File;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using Xunit;
using ServerManager.Tests.Service;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// Auto-configuration (job 10) when the directory cannot be read: the run ends in the Error
    /// state, its error actions fire once, and a repeated failure is suppressed when so set. (No
    /// directory server can be had here, so the adding and removing of hosts is not run.)
    /// </summary>
    public class AutoConfigTests
    {
        private class Observer : IStatus
        {
            public void Status(Priority pri, string msg) { }
        }

        [Fact]
        public void UnreachableDirectory_EndsInErrorAndFiresErrorActionsOnce()
        {
            using (ServiceDataFolder folder = new ServiceDataFolder())
            {
                Dats dats = new Dats();
                ActionCfg action = new ActionCfg(dats, ActionTypes.File, 0) { Name = "Errors to file" };
                FileCfg file = (FileCfg)action.BaseCfg;
                file.FileName = Path.Combine(folder.Path, "errors.txt");
                file.SaveOptions = SaveOptions.APPEND;
                dats.ActionsDat.SetItem(action, true);

                TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
                closed.Start();
                int port = ((IPEndPoint)closed.LocalEndpoint).Port;
                closed.Stop();
                AutoConfigCfg cfg = new AutoConfigCfg(dats) { Name = "Servers OU", Path = "LDAP://127.0.0.1:" + port + "/OU=Servers,DC=example,DC=test" };
                cfg.ErrorActionsCfg.ActionIdsCfg.AddId(action.Id);
                cfg.ErrorActionsCfg.ActionRulesCfg.SuppressActions = true;
                dats.AutoConfigsDat.SetItem(cfg, true);

                cfg.Initialize(new Observer(), DateTime.Now);
                cfg.Execute(null);
                AutoConfigStateDat state = SystemStatus.GetState(cfg);
                Assert.Equal(AutoConfigStates.Error, state.AutoConfigState);
                string firstAlert = File.ReadAllText(file.FileName);
                Assert.Contains("OU=Servers", firstAlert);

                cfg.Execute(null);
                Assert.Equal(firstAlert, File.ReadAllText(file.FileName));
            }
        }
    }
}
