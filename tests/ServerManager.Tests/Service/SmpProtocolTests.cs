using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;
using ServerManager.Tests.Monitors;
using Xunit;

namespace ServerManager.Tests.Service
{
    public class SmpProtocolTests
    {
        [Fact]
        public void Command_packet_has_the_header_the_service_reads()
        {
            var cancel = new Command(SmpConstants.CANCEL, 0x1234);

            var br = new BinaryReader(cancel.SerializeOut());
            br.BaseStream.Position = 0;

            // The service's SmpImpl.Recv: INITIAL_BYTE, then the command and its id (little endian).
            Assert.Equal(SmpConstants.INITIAL_BYTE, br.ReadByte());
            Assert.Equal(SmpConstants.CANCEL, br.ReadUInt16());
            Assert.Equal((ushort)0x1234, br.ReadUInt16());
            Assert.Equal(br.BaseStream.Length, br.BaseStream.Position);
        }

        [Fact]
        public void Client_tells_every_reply_apart()
        {
            // The client's SmpImpl switches on these values: two names on one code would send one
            // reply to the wrong handler (and the switch would not compile).
            var values = Enum.GetValues(typeof(SmpCommands)).Cast<ushort>().ToList();
            var names = Enum.GetNames(typeof(SmpCommands));

            Assert.Equal(names.Length, values.Distinct().Count());
        }

        // The console's reader of the service's replies, for a console holding these dats.
        private static ServerManager.Lib.Ipc.Client.SmpImpl Reader(IpcClient client)
        {
            var session = (ServerManager.Lib.Ipc.Client.Session)FormatterServices.GetUninitializedObject(typeof(ServerManager.Lib.Ipc.Client.Session));
            typeof(ServerManager.Lib.Ipc.Client.Session).GetField("ipcClient", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(session, client);
            var smp = new ServerManager.Lib.Ipc.Client.SmpImpl { Session = session };
            typeof(ServerManager.Lib.Ipc.Client.SmpImpl).GetField("authenticated", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(smp, true);
            return smp;
        }

        // A list the service pushes (command id 0): the count, then per item its ids as given, its start ticks, stop
        // flag and schedule, as the service's StatsWatcher.SendRunningMonitorList and SendRunningReportList write them.
        private static MemoryStream PushedList(SmpCommands command, params uint[][] items)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write(SmpConstants.Version);
            bw.Write((ushort)command);
            bw.Write((ushort)0);
            bw.Write(items.Length);
            foreach (uint[] ids in items)
            {
                foreach (uint id in ids)
                    bw.Write(id);
                bw.Write(DateTime.Now.Ticks);
                bw.Write(false);
                bw.Write("Every 5 minutes");
            }
            ms.Position = 0;
            return ms;
        }

        // Find 44: the running-monitor list the service pushes names a host the console's dats do not hold yet (added
        // from another console); that item is left out and the monitor behind it is still read.
        [Fact]
        public void Client_reads_the_running_monitors_after_one_on_an_unknown_host()
        {
            using (var t = new TempDats())
            {
                HostCfg host = t.AddHost("h");
                TemplateCfg template = t.AddTemplate(host, TemplateTypes.Ping);
                var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1" }, true) { Dats = t.Dats };
                List<RunningMonitor> read = null;
                var done = new ManualResetEvent(false);
                client.OnRunningMonitorListUpdated += (sender, items) => { read = items; done.Set(); };

                Reader(client).Recv(PushedList(SmpCommands.RecvRunningMonitorList,
                    new[] { host.Id + 1000, template.Id }, new[] { host.Id, template.Id }));

                Assert.True(done.WaitOne(10000));
                Assert.Equal(host.Id, Assert.Single(read).HostCfg.Id);
                Assert.Equal("Every 5 minutes", read[0].Schedule);
            }
        }

        // Find 44, the running-report list beside it: a report the console does not hold yet is left out and the
        // report behind it is still read.
        [Fact]
        public void Client_reads_the_running_reports_after_an_unknown_one()
        {
            using (var t = new TempDats())
            {
                var report = new ReportCfg(t.Dats) { Name = "Disks" };
                ReportFactory.CreateBaseCfg(ReportTypes.Summary, report);
                t.Dats.ReportsDat.SetItem(report, true);
                var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1" }, true) { Dats = t.Dats };
                List<RunningReport> read = null;
                var done = new ManualResetEvent(false);
                client.OnRunningReportListUpdated += (sender, items) => { read = items; done.Set(); };

                Reader(client).Recv(PushedList(SmpCommands.RecvRunningReportList, new[] { report.Id + 1000 }, new[] { report.Id }));

                Assert.True(done.WaitOne(10000));
                Assert.Equal(report.Id, Assert.Single(read).ReportCfg.Id);
                Assert.Equal("Every 5 minutes", read[0].Schedule);
            }
        }
    }
}
