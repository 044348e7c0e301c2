using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Templates.ServerMonitors;
using ServerManager.Lib.Templates.ServerMonitors.PerformanceCounter;
using ServerManager.Lib.Templates.ServerMonitors.Tcp;
using Xunit;

namespace ServerManager.Tests.Monitors
{
    public class ServerMonitorTests
    {
        // Job 3, server/network family: a TCP check on a loopback port. Listening, the run is OK;
        // once the port is closed the first failure stays under the failure rate (two in an hour)
        // and fires nothing, the second is an Error whose error actions run.
        [Fact]
        public void Tcp_ClosedPort_AlertsOnceTheFailureRateIsReached()
        {
            using (TempDats t = new TempDats())
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                HostCfg host = t.AddHost("127.0.0.1");
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.Tcp);
                TcpTemplateCfg cfg = (TcpTemplateCfg)tc.BaseCfg;
                cfg.Port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
                cfg.ErrorRateCfg.ErrorRateEnabled = true;
                cfg.ErrorRateCfg.ErrorRateThresholdValue = 2;
                cfg.ErrorRateCfg.ErrorRatePeriodValue = 1;
                cfg.ErrorRateCfg.ErrorRateUnits = ErrorRateUnits.Hours;
                cfg.ErrorActionsCfg.ActionIdsCfg.AddId(t.AddFileAction("alert.txt").Id);
                string alert = Path.Combine(t.Dir, "alert.txt");
                SystemStatus.Load();

                Func<MonitorResult> run = () => TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal(MonitorStates.OK, run().MonitorState);

                listener.Stop();
                Assert.Equal(MonitorStates.Error, run().MonitorState);
                Assert.Equal(MonitorStates.OK, TemplateFactory.GetState(host, tc).MonitorState);
                Assert.False(File.Exists(alert));
                // the kept OK result is not written to the history a second time
                Assert.Single(ServerManager.Lib.History.HistoryFactory.Create(host, tc, new TempDats.Messages()).GetHistory());

                Assert.Equal(MonitorStates.Error, run().MonitorState);
                Assert.Equal(MonitorStates.Error, TemplateFactory.GetState(host, tc).MonitorState);
                Assert.Contains("127.0.0.1", File.ReadAllText(alert));
            }
        }

        // Job 3: the local host's performance counter is read from this machine: the total physical
        // memory Mono's counter gives is /proc/meminfo's, so a "< 1000" rule stays quiet.
        [Fact]
        public void PerformanceCounter_LocalHost_ReportsThisMachinesValue()
        {
            using (TempDats t = new TempDats())
            {
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.PerformanceCounter);
                PerformanceCounterTemplateCfg cfg = (PerformanceCounterTemplateCfg)tc.BaseCfg;
                cfg.Category = "Mono Memory";
                cfg.Counter = "Total Physical Memory";
                cfg.Instance = "";
                cfg.Trigger = true;
                cfg.Operand = "<";
                cfg.Value = 1000;
                SystemStatus.Load();

                var result = (PerformanceCounterResult)TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal(MonitorStates.OK, result.MonitorState);
                double bytes = 1024.0 * long.Parse(File.ReadAllLines("/proc/meminfo")[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]);
                Assert.InRange(result.Value, bytes * 0.99, bytes * 1.01);
            }
        }
    }
}
