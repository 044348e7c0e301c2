using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.Win32;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Actions.ManageService;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.ServiceProcess;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.WindowsService;
using ServerManager.Tests.Monitors;
using Xunit;

namespace ServerManager.Tests.Service
{
    /// <summary>
    /// Jobs 16, 17, 3 and 5 on the service manager stand-in: a small ServiceBase program registered as a service (its key
    /// in Mono's registry with the ImagePath, as -i writes it), which notes its OnStart and OnStop in a file beside it.
    /// </summary>
    public class ServiceManagerTests : IDisposable
    {
        private const string Source = @"using System.IO; using System.ServiceProcess;
class S : ServiceBase {
  static void Main() { Run(new S()); }
  static void Note(string s) { File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(S).Assembly.Location), ""state.txt""), s); }
  protected override void OnStart(string[] args) { Note(""started"" + string.Join("" "", args)); }
  protected override void OnStop() { Note(""stopped""); }
}";

        private readonly string name = "smtest-" + Guid.NewGuid().ToString("N");
        private readonly string dir;

        public ServiceManagerTests()
        {
            dir = Path.Combine(Path.GetTempPath(), name);
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "TestService.exe");
            CompilerResults compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { "System.dll", "System.ServiceProcess.dll" }, exe) { GenerateExecutable = true }, Source);
            Assert.False(compiled.Errors.HasErrors);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\" + name))
                key.SetValue("ImagePath", exe);
        }

        public void Dispose()
        {
            ServiceUtil.StopService(name);
            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Services\" + name);
            Directory.Delete(dir, true);
        }

        private bool NoteIs(string state)
        {
            return ServiceDataFolder.WaitUntil(() => File.Exists(Path.Combine(dir, "state.txt")) && File.ReadAllText(Path.Combine(dir, "state.txt")) == state);
        }

        [Fact]
        public void ServiceUtil_starts_stops_and_sets_the_logon_account_of_a_registered_service()
        {
            Assert.True(ServiceUtil.IsServiceInstalled(name.ToUpperInvariant()));
            Assert.False(ServiceUtil.IsServiceInstalled(name + "-not-registered"));

            Assert.True(ServiceUtil.StartService(name, new[] { "-v" }));
            Assert.True(NoteIs("started-v"));
            Assert.False(ServiceUtil.StartService(name, null));

            ServiceUtil.StopService(name);
            Assert.Equal("stopped", File.ReadAllText(Path.Combine(dir, "state.txt")));

            // An account this machine does not have is refused (Win32_Service.Change's 22); the local system account is taken.
            Assert.Contains("error 22", Assert.Throws<Exception>(() => ServiceUtil.ChangeLogon(name, @".\no-such-user", "pw")).Message);
            ServiceUtil.ChangeLogon(name, null, null);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + name))
                Assert.Equal("LocalSystem", key.GetValue("ObjectName"));
        }

        [Fact]
        public void WindowsService_monitor_starts_the_stopped_service_and_ManageService_stops_it()
        {
            using (TempDats t = new TempDats())
            {
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.WindowsService);
                WindowsServiceTemplateCfg cfg = (WindowsServiceTemplateCfg)tc.BaseCfg;
                cfg.ServiceKey = cfg.ServiceName = name;
                cfg.Options = WindowsServiceOptions.START_AND_FIRE;

                MonitorResult result = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);
                Assert.Equal(MonitorStates.Critical, result.MonitorState);
                Assert.True(NoteIs("started"));

                ActionCfg action = new ActionCfg(t.Dats, ActionTypes.ManageService, 0);
                ManageServiceCfg manage = (ManageServiceCfg)action.BaseCfg;
                manage.Key = manage.Name = name;
                manage.Function = ServiceFunction.Stop;
                manage.IsHostValid = true;
                manage.HostId = host.Id;
                Assert.StartsWith("Successfully stopped", manage.Test());
                Assert.True(NoteIs("stopped"));
            }
        }
    }
}
