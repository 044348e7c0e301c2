using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.ServerMonitors;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Reports;
using ServerManager.Service.Ipc;
using Xunit;

namespace ServerManager.Tests.Service
{
    // Job 8: the client's IpcClient and the service's IpcServer on loopback: sign-in, the framed packets, with and
    // without the encryption Config.xml asks for, and one command (the service's Config.xml settings).
    [Collection(IpcRoundTripTests.Alone)]
    public class IpcRoundTripTests : IDisposable
    {
        // The stalled-console case logs for half a minute through the one Logger, so no other test runs beside it.
        public const string Alone = "IPC, alone";
        private readonly ServiceDataFolder folder = new ServiceDataFolder();
        private IpcServer server;
        private IpcClient client;

        public void Dispose()
        {
            client?.Stop();
            server?.Stop();
            folder.Dispose();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Client_reads_the_service_settings(bool encrypt)
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), encrypt, "s3cret");

            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port, Encrypt = encrypt, EncryptKey = "s3cret" }, true);
            client.Open();
            ConfigXmlCfg read = client.GetConfigXmlCfg();

            Assert.Equal(Config.Port, read.Port);
            Assert.Equal(encrypt, read.Encrypt);
            Assert.Equal(encrypt ? "s3cret" : "", read.Key);
        }

        // Job 8: a session that failed to decrypt (a service with another key) leaves the client's next session able to
        // decrypt, and that session stays up while the service sends it packets (its log messages) from several threads.
        [Fact]
        public void Encrypted_session_reconnects_after_a_crypt_error_and_stays_up()
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), true, "other");
            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port, Encrypt = true, EncryptKey = "s3cret" }, true);
            client.Start();
            Assert.True(ServiceDataFolder.WaitUntil(() => client.LastException != null));
            server.Stop();
            server = ServiceDataFolder.StartIpcServer(new Dats(), true, "s3cret");
            client.Cfg.Port = Config.Port;
            Assert.True(ServiceDataFolder.WaitUntil(() => client.IsConnected) || ServiceDataFolder.WaitUntil(() => client.IsConnected));   // reconnects after 15 s

            int received = 0;
            client.OnLogMessageReceived += (sender, m) => Interlocked.Increment(ref received);
            client.SubscribeToLogger();
            Assert.True(ServiceDataFolder.WaitUntil(() => { Logger.Log(Priority.Info, "subscribed?"); return received > 0; }));
            int expected = received + 2000;
            Parallel.For(0, 4, t => { for (int i = 0; i < 500; i++) Logger.Log(Priority.Info, "packet " + i); });

            Assert.True(ServiceDataFolder.WaitUntil(() => received >= expected));
            Assert.True(client.IsConnected);
        }

        // Jobs 14, 15: the error report the client opens on connect (Options: Error Report, the service not in the
        // Running state) is read in the format the service sends it: here the Disk Space errors of two hosts, on a
        // disk that is not there.
        [Fact]
        public void Client_reads_the_error_report()
        {
            var dats = new Dats();
            var template = new TemplateCfg(dats) { Name = "disks" };
            TemplateFactory.CreateBaseCfg(TemplateTypes.DiskSpace, template);
            ((DiskSpaceTemplateCfg)template.BaseCfg).ClearNetNames();
            ((DiskSpaceTemplateCfg)template.BaseCfg).AddNetName(Path.Combine(folder.Path, "missing"));
            dats.TemplatesDat.SetItem(template, true);
            SystemStatus.Load();
            foreach (string name in new[] { "127.0.0.1", "localhost" })
            {
                var host = new HostCfg(dats, name);
                dats.HostsDat.SetItem(host, true);
                dats.HostTemplateLinksDat.AddItem(host, template, true);
                TemplateFactory.CreateMonitor(host, template, DateTime.Now, null).Execute(false, true, true);
            }
            server = ServiceDataFolder.StartIpcServer(dats, false, "");

            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
            client.Dats = new Dats(client);
            client.Open();
            List<SummaryReportItem> report = client.GetErrorReport();

            Assert.Equal(new[] { "127.0.0.1", "localhost" }, report.ConvertAll(i => i.HostCfg.Host));
            Assert.All(report, i => Assert.Equal(MonitorStates.Error, i.Result.MonitorState));
        }

        [Fact]
        public void Client_with_another_key_is_told_so()
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), true, "s3cret");

            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port, Encrypt = true, EncryptKey = "other" }, true);
            Exception ex = Assert.ThrowsAny<Exception>(() => client.Open());

            Assert.Contains("could not be decrypted", ex.Message);   // STR_IPC_CRYPT_ERROR
        }

        // Job 35: a saved summary report opened in the client (GET_REPORT) reads the disk item the service sends.
        [Fact]
        public void Client_reads_a_saved_summary_reports_disk_item()
        {
            var dats = new Dats();
            var host = new HostCfg(dats, "srv1");
            dats.HostsDat.SetItem(host, true);
            var template = new TemplateCfg(dats) { Name = "Disk" };
            template.BaseCfg = TemplateFactory.CreateBaseCfg(TemplateTypes.DiskSpace, template);
            dats.TemplatesDat.SetItem(template, true);
            dats.HostTemplateLinksDat.AddItem(host, template, true);
            var disk = new DiskSpaceResult(DateTime.Now);
            disk.Add(new DiskSpaceResultItem("/", MonitorStates.OK, "") { Size = 100, UsedSpace = 60, FreeSpace = 40 });
            TemplateFactory.GetState(host, template).SaveState(DateTime.Now, disk, false);
            var report = new ReportCfg(dats) { Name = "Disks" };
            ReportFactory.CreateBaseCfg(ReportTypes.Summary, report);
            report.AssignHost(host);
            dats.ReportsDat.SetItem(report, true);
            dats.HostReportLinksDat.ReplaceHosts(new List<ReportCfg> { report }, true);
            server = ServiceDataFolder.StartIpcServer(dats, false, "");

            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
            var clientDats = new Dats(client);
            client.Dats = clientDats;
            client.Open();
            var item = client.GetSummaryReport(clientDats.ReportsDat.GetItem(report.Id)).Single(i => i.TemplateCfg.Id == template.Id);

            Assert.Equal(40UL, ((DiskSpaceResultItem)((DiskSpaceResult)item.Result).ResultItems.Single()).FreeSpace);
        }

        // Jobs 3, 34, 35: a Ping that failed with an exception (here an address it cannot parse) under a failure rate is
        // read back as Error after a restart, and a saved summary report lists its rows as Ping results, one after the other.
        [Fact]
        public void Client_reads_a_saved_summary_report_with_a_failed_ping()
        {
            var dats = new Dats();
            var template = new TemplateCfg(dats) { Name = "Ping" };
            var ping = (BaseServerMonitorTemplateCfg)TemplateFactory.CreateBaseCfg(TemplateTypes.Ping, template);
            ping.ErrorRateCfg.ErrorRateEnabled = true;
            ping.ErrorRateCfg.ErrorRateThresholdValue = 1;
            dats.TemplatesDat.SetItem(template, true);
            var report = new ReportCfg(dats) { Name = "Pings" };
            ReportFactory.CreateBaseCfg(ReportTypes.Summary, report);
            foreach (string name in new[] { "1.2.3.4.5", "srv2" })
            {
                var host = new HostCfg(dats, name);
                dats.HostsDat.SetItem(host, true);
                dats.HostTemplateLinksDat.AddItem(host, template, true);
                report.AssignHost(host);
            }
            dats.ReportsDat.SetItem(report, true);
            dats.HostReportLinksDat.ReplaceHosts(new List<ReportCfg> { report }, true);
            SystemStatus.Load();
            TemplateFactory.CreateMonitor(dats.HostsDat.GetItem("1.2.3.4.5"), template, DateTime.Now, null).Execute(false, true, true);
            server = ServiceDataFolder.StartIpcServer(new Dats(), false, "");   // restarted: states are read from their files
            SystemStatus.Load();

            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
            client.Dats = new Dats(client);
            client.Open();
            var items = client.GetSummaryReport(client.Dats.ReportsDat.GetItem(report.Id));

            Assert.Equal(new[] { "1.2.3.4.5", "srv2" }, items.Select(i => i.HostCfg.Host).OrderBy(h => h));
            Assert.All(items, i => Assert.IsType<PingResult>(i.Result));
            Assert.Equal(MonitorStates.Error, items.Single(i => i.HostCfg.Host == "1.2.3.4.5").Result.MonitorState);
        }

        // Jobs 11, 12, 19: a console that no longer reads must not hold up the service's log lines (and so the monitors
        // that write them) past the send monitor's ten seconds: the monitor closes that connection before its own log
        // line, which is also handed to that console.
        [Fact]
        public void Service_log_does_not_wait_on_a_console_that_stopped_reading()
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), false, "");
            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, true);
            client.Open();
            client.SubscribeToLogger();
            Thread.Sleep(1000);
            // The console's reader takes this lock before each read: while it is held, the console reads nothing.
            object queue = typeof(IpcClient).GetField("commandQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
            var release = new ManualResetEvent(false);
            new Thread(() => { lock (queue) release.WaitOne(); }).Start();
            try
            {
                TimeSpan longest = TimeSpan.Zero;
                Stopwatch run = Stopwatch.StartNew();
                while (run.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Stopwatch one = Stopwatch.StartNew();
                    Logger.Log(Priority.Info, new string('x', 2000));
                    if (one.Elapsed > longest) longest = one.Elapsed;
                    Thread.Sleep(1);
                }
                Assert.True(longest < TimeSpan.FromSeconds(15), longest.ToString());
            }
            finally
            {
                release.Set();
            }
        }

        // Jobs 11, 12, 19: closing the data provider's "Testing Connection..." dialog (the title bar's X) while the test
        // runs cancels its command as Cancel does, so it no longer waits on the service for a dialog that is gone.
        [Fact]
        public void Closing_a_running_test_dialog_cancels_its_command()
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), false, "");
            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, true);
            client.Dats = new Dats(client);
            client.Open();
            var silent = new TcpListener(IPAddress.Loopback, 0);   // takes the connection and never greets
            silent.Start();
            var provider = new DataProviderCfg(client.Dats, DataProviderTypes.Oracle);
            ((OracleDataProviderCfg)provider.BaseCfg).Host = "127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
            ((OracleDataProviderCfg)provider.BaseCfg).Database = "orcl";
            Command cmd = null;
            using (var form = new FunctionObserverForm2(client.Dats, null, "Testing Connection...", o => cmd = client.TestDataProvider(provider, o), null))
            {
                form.Show();
                Assert.True(ServiceDataFolder.WaitUntil(() => { Application.DoEvents(); return cmd != null; }));
                form.Close();
                Assert.True(cmd.IsComplete);
            }
            Assert.Equal(Config.Port, client.GetConfigXmlCfg().Port);
            silent.Stop();
        }

        // Job 41: a console asks for the saved state of each monitor run that ends and waits for it on the window's
        // thread; a syslog flood ends a run every 50 ms, so each answer has to come well within that.
        [Fact]
        public void Client_gets_answers_sooner_than_a_floods_runs_end()
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), false, "");
            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, true);
            client.Open();
            Stopwatch run = Stopwatch.StartNew();
            for (int i = 0; i < 40; i++)
                client.GetConfigXmlCfg();

            Assert.True(run.ElapsedMilliseconds < 1000, run.ElapsedMilliseconds + " ms for 40 answers");
        }

        // Find 54: a request left unanswered times out and stays listed for a longer wait; when the ids come round to
        // its id, the request sent under it is answered, not refused as a key already added.
        [Fact]
        public void Request_under_the_id_of_one_that_timed_out_is_answered()
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), false, "");
            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, true);
            client.Open();
            var unanswered = new Command((ushort)CommandIds.CNCL) { Timeout = 200 };   // cancels nothing: no reply
            MethodInfo wait = typeof(IpcClient).GetMethod("WaitForResponse", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Command) }, null);
            Assert.IsType<SMTimeoutException>(Assert.Throws<TargetInvocationException>(() => wait.Invoke(client, new object[] { unanswered })).InnerException);
            typeof(CommandId).GetField("nextId", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, (ushort)(unanswered.CommandId - 1));

            Assert.Equal(Config.Port, client.GetConfigXmlCfg().Port);
        }

        // Job 8: a connection holding part of a packet's header (its version and 2 of the 4 length bytes) leaves the
        // service's reader and the console's IpcClient thread waiting, not reading that socket in a busy loop.
        [Fact]
        public void Part_of_a_header_keeps_neither_end_busy()
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), false, "");
            client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, true);
            client.Open();
            var sessions = (System.Collections.IList)typeof(IpcServer).GetField("sessions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
            lock (sessions) ((BaseSession)sessions[0]).Socket.Send(new byte[] { 1, 0x10, 0 });   // to the console
            using (var raw = new TcpClient("127.0.0.1", Config.Port))
            {
                raw.GetStream().Write(new byte[] { 1, 0x10, 0 }, 0, 3);   // to the service
                Assert.True(ServiceDataFolder.WaitUntil(() => { lock (sessions) return sessions.Count == 2; }));
                Dictionary<string, long> before = ThreadTicks();
                Thread.Sleep(1000);
                // each thread on its own: other tests' leftover threads share the process's CPU time
                long used = ThreadTicks().Max(t => t.Value - (before.TryGetValue(t.Key, out long b) ? b : 0));

                Assert.True(used < 50, used * 10 + " ms of CPU in 1 s on one thread");
            }
        }

        // Find 42: a packet the service cannot read whose error report fails (a console listening to the log could not
        // take it) leaves its connection served: the next packet is read and, being bad too, closes the connection.
        [Fact]
        public void Session_is_served_again_after_a_receive_that_failed()
        {
            server = ServiceDataFolder.StartIpcServer(new Dats(), false, "");
            int failed = 0;
            Logger.LogMessageReceivedDelegate failOnce = m =>
            {
                if (m.Message.Contains("Recv error") && Interlocked.Exchange(ref failed, 1) == 0)
                    throw new IOException("The console is gone.");
            };
            Logger.OnLogMessageReceived += failOnce;
            try
            {
                using (var raw = new TcpClient("127.0.0.1", Config.Port))
                {
                    byte[] notPlp = { 1, 1, 0, 0, 0, 0xFF };   // an NLP packet holding one byte, no PLP packet
                    NetworkStream stream = raw.GetStream();
                    stream.Write(notPlp, 0, notPlp.Length);
                    Assert.True(ServiceDataFolder.WaitUntil(() => failed == 1));
                    stream.Write(notPlp, 0, notPlp.Length);

                    raw.ReceiveTimeout = 10000;
                    var buffer = new byte[256];
                    while (stream.Read(buffer, 0, buffer.Length) > 0) { }   // the heartbeat, then the close
                }
            }
            finally
            {
                Logger.OnLogMessageReceived -= failOnce;
            }
        }

        // CPU time of each thread of this process in ticks of 10 ms (utime + stime of /proc/self/task/ID/stat)
        static Dictionary<string, long> ThreadTicks()
        {
            var ticks = new Dictionary<string, long>();
            foreach (string task in Directory.GetDirectories("/proc/self/task"))
                try
                {
                    string stat = File.ReadAllText(task + "/stat");
                    string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
                    ticks[Path.GetFileName(task)] = long.Parse(fields[11]) + long.Parse(fields[12]);
                }
                catch (IOException) { }   // the thread ended
            return ticks;
        }
    }

    [CollectionDefinition(IpcRoundTripTests.Alone, DisableParallelization = true)]
    public class IpcRoundTripCollection
    {
    }
}
