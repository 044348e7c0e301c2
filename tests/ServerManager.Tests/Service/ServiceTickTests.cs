using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Service;
using ServerManager.Service.Ipc;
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
