using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Tcp;
using ServerManager.Service;
using ServerManager.Service.Ipc;
using ServerManager.Service.Licensing;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Job 2: the service's minute tick switches a temporarily disabled object on again once its period is over,
    // saved and pushed to the clients (Program.ClearDisabledStates, called by RunTask), and trims the service log.
    public class ServiceTickTests : IDisposable
    {
        private readonly ServiceDataFolder folder = new ServiceDataFolder();
        private IpcServer ipcServer;

        public void Dispose()
        {
            ipcServer?.Stop();
            folder.Dispose();
        }

        [Theory]
        [InlineData(6, true, false)]
        [InlineData(4, true, true)]
        [InlineData(6, false, true)]
        public void Disabled_host_is_enabled_again_once_its_period_is_over(int minutesLater, bool autoReEnable, bool stillDisabled)
        {
            var dats = new Dats();
            ipcServer = ServiceDataFolder.StartIpcServer(dats, false, "");
            var host = new HostCfg(dats, "web1");
            host.EnableDisableCfg.Disabled = true;
            host.EnableDisableCfg.AutoReEnable = autoReEnable;
            host.EnableDisableCfg.AutoReEnableInterval = TimeSpan.TicksPerMinute * 5;
            dats.HostsDat.SetItem(host, true);

            // The service itself (no service manager here): only its state that the tick reads.
            var program = (Program)FormatterServices.GetUninitializedObject(typeof(Program));
            typeof(Program).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(program, dats);
            typeof(Program).GetMethod("ClearDisabledStates", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(program, new object[] { DateTime.Now.AddMinutes(minutesLater) });

            Assert.Equal(stillDisabled, new HostsDat(dats).GetItem("web1").EnableDisableCfg.Disabled);
        }

        // The service itself (no service manager here): the state its tick and its monitor runs read.
        internal static Program Service(Dats dats)
        {
            var program = (Program)FormatterServices.GetUninitializedObject(typeof(Program));
            typeof(Program).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(program, dats);
            typeof(Program).GetField("executingMonitors", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(program, new Dictionary<ulong, BaseMonitor>());
            typeof(Program).GetField("cachedManagementScopes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(program, new Dictionary<uint, System.Management.ManagementScope>());
            return program;
        }

        internal static Dictionary<ulong, BaseMonitor> Monitors(Program program)
        {
            return (Dictionary<ulong, BaseMonitor>)typeof(Program).GetField("executingMonitors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(program);
        }

        // Job 3: a monitor on a schedule of every few seconds (here every second) runs at that rate, not once at the
        // minute tick: the tick that starts it gives it a thread of its own.
        [Fact]
        public void Monitor_on_a_seconds_schedule_runs_at_that_rate()
        {
            var dats = SyslogServerTests.ServiceDats();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var host = new HostCfg(dats, "127.0.0.1");
            dats.HostsDat.SetItem(host, true);
            var everySecond = new ScheduleCfg(dats) { Type = ScheduleTypes.Fixed };
            everySecond.FixedCfg.FrequencyType = FrequencyTypes.Seconds;
            everySecond.FixedCfg.EveryXSeconds = 1;
            everySecond.Name = everySecond.ConfigurationString();
            dats.SchedulesDat.SetItem(everySecond, true);
            var template = new TemplateCfg(dats) { Name = "tcp" };
            TemplateFactory.CreateBaseCfg(TemplateTypes.Tcp, template);
            ((TcpTemplateCfg)template.BaseCfg).Port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
            template.BaseCfg.SchedulesCfg.ScheduleId = everySecond.Id;
            dats.TemplatesDat.SetItem(template, true);
            dats.HostTemplateLinksDat.AddItem(host, template, true);
            SystemStatus.Load();
            Program program = Service(dats);

            typeof(Program).GetMethod("RefreshMonitors", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(program, new object[] { DateTime.Now });
            int runs = 0;
            DateTime end = DateTime.Now.AddSeconds(3.5);
            listener.Server.ReceiveTimeout = 500;
            while (DateTime.Now < end)
                if (listener.Pending()) { listener.AcceptTcpClient().Close(); runs++; }
                else System.Threading.Thread.Sleep(20);
            foreach (BaseMonitor monitor in Monitors(program).Values)
                monitor.SignalStop();
            // The host's own monitors (CPU takes seconds a run) log their shutdown into the shared Logger: wait for it.
            Assert.True(ServiceDataFolder.WaitUntil(() => Monitors(program).Count == 0));
            listener.Stop();

            Assert.InRange(runs, 3, 5);
        }

        // Job 14: past the trial's end (refused at the licence refresh, so no licence is loaded) the tick stops the
        // running monitors and runs nothing else.
        [Fact]
        public void Tick_past_the_trials_end_stops_the_monitors_and_runs_nothing_else()
        {
            var dats = new Dats();
            var host = new HostCfg(dats, "127.0.0.1");
            dats.HostsDat.SetItem(host, true);
            var template = new TemplateCfg(dats) { Name = "tcp" };
            TemplateFactory.CreateBaseCfg(TemplateTypes.Tcp, template);
            dats.TemplatesDat.SetItem(template, true);
            SystemStatus.Load();
            Program program = Service(dats);
            BaseMonitor running = template.CreateMonitor(host, DateTime.Now, program);
            Monitors(program).Add(running.HashCode, running);
            MethodInfo applyTrial = typeof(InstalledLicenses).GetMethod("ApplyDemoLicense", BindingFlags.Static | BindingFlags.NonPublic);
            try
            {
                var refused = Assert.Throws<TargetInvocationException>(() => applyTrial.Invoke(null, new object[] { DateTime.Now.AddDays(-40), "001A2B3C4D5E" }));
                Assert.Equal("Demo license expired.  Shutting down...", refused.InnerException.Message);

                // Anything past the expiry check would fail here: this service has no schedules or listeners.
                typeof(Program).GetMethod("RunTask", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(program, new object[] { DateTime.Now.Ticks });

                Assert.True(running.SignaledToStop);
            }
            finally
            {
                applyTrial.Invoke(null, new object[] { DateTime.Now, "001A2B3C4D5E" });
                InstalledLicenses.Items.Clear();
            }
        }

        [Fact]
        public void Service_log_past_its_size_is_trimmed_to_whole_entries()
        {
            string log = Path.Combine(folder.Path, "service.log");
            Logger.Start(log);
            try
            {
                string text = new string('x', 1000);
                for (int i = 0; i < 1100; i++)
                    Logger.Log(Priority.Info, text);

                Logger.TruncateLogFile();
                Logger.Log(Priority.Info, "after");
            }
            finally
            {
                Logger.Close();
            }

            string[] lines = File.ReadAllLines(log);
            Assert.InRange(new FileInfo(log).Length, 600000, Logger.MaxSizeInMBs * 1024 * 1024 * 0.71);
            Assert.StartsWith("<Info>", lines[0]);
            Assert.Contains("Truncated log file.", lines[lines.Length - 2]);
            Assert.EndsWith("after", lines[lines.Length - 1]);
        }
    }
}
