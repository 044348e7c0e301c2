using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.TempFiles;
using ServerManager.Lib.Registry;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Cpu;
using ServerManager.Lib.Templates.ServerMonitors.CreateProcess;
using ServerManager.Lib.Templates.ServerMonitors.Memory;
using ServerManager.Lib.Templates.ServerMonitors.Process;
using ServerManager.Lib.Templates.ServerMonitors.ProcessResources;
using ServerManager.Lib.Templates.ServerMonitors.Registry;
using ServerManager.Lib.Templates.ServerMonitors.WindowsService;
using Xunit;

namespace ServerManager.Tests.Monitors
{
    // Job 3, the monitors that ask WMI, on this machine (the WMI stand-in answers for it).
    public class WmiMonitorTests
    {
        private static MonitorResult Run(HostCfg host, TemplateCfg tc)
        {
            return TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);
        }

        // The run tells the load it read: OK under the limit, a Critical alert at it (a busy machine's CPU).
        [Theory]
        [InlineData(TemplateTypes.Cpu)]
        [InlineData(TemplateTypes.Memory)]
        public void LoadMonitorReportsThisMachinesLoad(TemplateTypes type)
        {
            using (TempDats t = new TempDats())
            {
                SystemStatus.Load();
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, type);
                if (type == TemplateTypes.Cpu)
                    ((CpuTemplateCfg)tc.BaseCfg).MaximumLoadPercentage = 100;
                else
                    ((MemoryTemplateCfg)tc.BaseCfg).MaximumLoadPercentage = 100;

                MonitorResult r = Run(host, tc);

                Assert.True(r.MonitorState == MonitorStates.OK || r.MonitorState == MonitorStates.Critical, r.MonitorState + " " + r.Exception);
                Assert.Matches(@"(?i)load(:| is) \d+%", r.MonitorState == MonitorStates.OK ? r.Message : r.Exception.Message);
            }
        }

        // Another machine's WMI cannot be reached from here: the run fails with that error.
        [Fact]
        public void LoadMonitorOnAnotherHostFailsAsUnreachable()
        {
            using (TempDats t = new TempDats())
            {
                SystemStatus.Load();
                HostCfg host = t.AddHost("other-host.invalid");
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.Memory);

                MonitorResult r = Run(host, tc);

                Assert.NotEqual(MonitorStates.OK, r.MonitorState);
                Assert.Contains("RPC server is unavailable", r.Exception.ToString());
            }
        }

        // CreateProcess starts a program, ProcessResources measures it, the Process monitor stops it.
        [Fact]
        public void StartedProcessIsMeasuredAndStopped()
        {
            using (TempDats t = new TempDats())
            {
                SystemStatus.Load();
                string exe = Path.Combine(t.Dir, "smsleep");
                Process.Start("cp", "-p /bin/sleep " + exe).WaitForExit();
                HostCfg host = t.AddHost();
                TemplateCfg create = t.AddTemplate(host, TemplateTypes.CreateProcess);
                ((CreateProcessTemplateCfg)create.BaseCfg).FileName = exe;
                ((CreateProcessTemplateCfg)create.BaseCfg).Args = "60";
                TemplateCfg resources = t.AddTemplate(host, TemplateTypes.ProcessResources);
                ProcessResourcesTemplateCfg rc = (ProcessResourcesTemplateCfg)resources.BaseCfg;
                rc.FileName = exe;
                rc.MonitorThreadCount = true;
                rc.MaxThreadCount = 1;
                TemplateCfg process = t.AddTemplate(host, TemplateTypes.Process);
                ((ProcessTemplateCfg)process.BaseCfg).FileName = exe;
                ((ProcessTemplateCfg)process.BaseCfg).Options = ProcessOptions.STOP_AND_FIRE;

                MonitorResult started = Run(host, create);
                Assert.Equal(MonitorStates.OK, started.MonitorState);
                Assert.Contains("process id", started.Message);

                MonitorResult measured = Run(host, resources);
                Assert.Equal(MonitorStates.Critical, measured.MonitorState);
                Assert.Contains("Thread count is 1.", measured.Exception.Message);

                Assert.Equal(MonitorStates.Critical, Run(host, process).MonitorState);
                System.Threading.Thread.Sleep(500);
                Assert.Equal(MonitorStates.OK, Run(host, process).MonitorState);
            }
        }

        // A Process monitor subscribed to process events (not scanning) sees the program end and start again. Each run
        // of the program lasts until the monitor has seen it: a run shorter than the watches' polling may go unseen.
        [Fact]
        public void SubscribedProcessMonitorSeesTheProgramStartAndEnd()
        {
            using (TempDats t = new TempDats())
            {
                SystemStatus.Load();
                string exe = Path.Combine(t.Dir, "smsleep");
                Process.Start("cp", "-p /bin/sleep " + exe).WaitForExit();
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.Process);
                ProcessTemplateCfg cfg = (ProcessTemplateCfg)tc.BaseCfg;
                cfg.FileName = exe;
                cfg.Options = ProcessOptions.FIRE_STOPPED;
                cfg.Scan = false;
                BaseMonitor monitor = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null);
                Func<MonitorStates, bool> reaches = state =>
                {
                    for (int i = 0; i < 300 && TemplateFactory.GetState(host, tc).MonitorState != state; i++)
                        System.Threading.Thread.Sleep(100);
                    return TemplateFactory.GetState(host, tc).MonitorState == state;
                };
                Process program = Process.Start(exe, "60");
                monitor.Start();
                try
                {
                    Assert.True(reaches(MonitorStates.OK), "running at first");
                    program.Kill();
                    Assert.True(reaches(MonitorStates.Error), "ended");
                    Assert.Contains("is not running", TemplateFactory.GetState(host, tc).Result.Message);
                    program = Process.Start(exe, "60");
                    Assert.True(reaches(MonitorStates.OK), "started");
                }
                finally
                {
                    monitor.SignalStop();
                    if (!program.HasExited)
                        program.Kill();
                }
            }
        }

        // A subscribed Process or Windows Service monitor re-subscribes when the template's edit changes the file name
        // or service: its Refresh kept the previous one only after reading the edited template, so both were equal.
        [Theory]
        [InlineData(TemplateTypes.Process)]
        [InlineData(TemplateTypes.WindowsService)]
        public void SubscribedMonitorRefreshSeesTheChangedFileNameOrService(TemplateTypes type)
        {
            using (TempDats t = new TempDats())
            {
                SystemStatus.Load();
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, type);
                Action<TemplateCfg, string> watch = (c, name) =>
                {
                    c.BaseCfg.Scan = false;
                    if (type == TemplateTypes.Process)
                        ((ProcessTemplateCfg)c.BaseCfg).FileName = name;
                    else
                        ((WindowsServiceTemplateCfg)c.BaseCfg).ServiceKey = name;
                };
                watch(tc, "smtest-prog1");
                BaseMonitor monitor = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null);
                TempDats.Messages messages = new TempDats.Messages();
                monitor.UIMonitorObserver = messages;
                monitor.Start();
                try
                {
                    // The service replaces the template with the one the client sent.
                    TemplateCfg edited = new TemplateCfg(t.Dats, tc);
                    watch(edited, "smtest-prog2");
                    t.Dats.TemplatesDat.SetItem(edited, true);
                    monitor.Refresh(DateTime.Now);

                    Assert.Contains("changed from 'smtest-prog1' to 'smtest-prog2'.  Re-subscribing...", messages.ToString());
                }
                finally
                {
                    monitor.SignalStop();
                    Assert.True(ServerManager.Tests.Service.ServiceDataFolder.WaitUntil(() => !monitor.IsRunning), "stopped");
                }
            }
        }

        // A subscribed Process, Windows Service or event log monitor stops its WMI event watches when its subscription
        // ends: they were left polling (a thread each, "WMI event watch") after every re-subscription.
        [Theory]
        [InlineData(TemplateTypes.Process)]
        [InlineData(TemplateTypes.WindowsService)]
        [InlineData(TemplateTypes.EventLogMonitor)]
        public void SubscribedMonitorStopsItsWatchesWhenItEnds(TemplateTypes type)
        {
            // A registered (stopped) service for the Windows Service monitor to watch.
            string name = "smtest-" + Guid.NewGuid().ToString("N"), service = @"SYSTEM\CurrentControlSet\Services\" + name;
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(service))
                k.SetValue("ImagePath", "/bin/true");
            Func<string[]> watches = () => Array.FindAll(Directory.GetDirectories("/proc/self/task"),
                d => { try { return File.ReadAllText(d + "/comm").Trim() == "WMI event watch"; } catch (IOException) { return false; } });
            using (TempDats t = new TempDats())
            {
                SystemStatus.Load();
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, type);
                tc.BaseCfg.Scan = false;
                if (type == TemplateTypes.Process)
                    ((ProcessTemplateCfg)tc.BaseCfg).Options = ProcessOptions.FIRE_STOPPED;
                else if (type == TemplateTypes.WindowsService)
                {
                    ((WindowsServiceTemplateCfg)tc.BaseCfg).ServiceKey = name;
                    ((WindowsServiceTemplateCfg)tc.BaseCfg).Options = WindowsServiceOptions.FIRE_STOPPED;
                }
                else
                    ((ServerManager.Lib.Templates.LogMonitors.EventLog.Monitor.EventLogMonitorTemplateCfg)tc.BaseCfg).AddLog("Application");
                BaseMonitor monitor = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null);
                string[] before = watches(), mine = null;
                monitor.Start();
                try
                {
                    Assert.True(ServerManager.Tests.Service.ServiceDataFolder.WaitUntil(() =>
                        (mine = Array.FindAll(watches(), w => Array.IndexOf(before, w) < 0)).Length >= (type == TemplateTypes.Process ? 2 : 1)), "watching");
                }
                finally
                {
                    monitor.SignalStop();
                    Registry.LocalMachine.DeleteSubKeyTree(service);
                    Assert.True(ServerManager.Tests.Service.ServiceDataFolder.WaitUntil(() => !monitor.IsRunning), "stopped");
                }
                Assert.True(ServerManager.Tests.Service.ServiceDataFolder.WaitUntil(() => Array.TrueForAll(mine, w => Array.IndexOf(watches(), w) < 0)), "watches stopped");
            }
        }

        // The Registry monitor reads the value through StdRegProv and alerts when it holds the pattern; a value
        // that is not there is an error, not an empty value.
        [Fact]
        public void RegistryMonitorAlertsOnTheValueItReads()
        {
            string key = @"Software\smtest-" + Guid.NewGuid().ToString("N");
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
                k.SetValue("Version", "2.5-beta");
            try
            {
                using (TempDats t = new TempDats())
                {
                    SystemStatus.Load();
                    HostCfg host = t.AddHost();
                    TemplateCfg tc = t.AddTemplate(host, TemplateTypes.Registry);
                    RegistryTemplateCfg cfg = (RegistryTemplateCfg)tc.BaseCfg;
                    cfg.Key = @"HKEY_CURRENT_USER\" + key;
                    cfg.Value = new RegistryAttributeValue(new RegistryAttribute("Version", RegistryValueKind.String), "beta");
                    cfg.Operand = "Contains";
                    cfg.Trigger = true;

                    MonitorResult r = Run(host, tc);
                    Assert.Equal(MonitorStates.Critical, r.MonitorState);
                    Assert.Contains("2.5-beta", r.Exception.Message);

                    cfg.Value = new RegistryAttributeValue(new RegistryAttribute("Build", RegistryValueKind.String), "beta");
                    r = Run(host, tc);
                    Assert.NotEqual(MonitorStates.OK, r.MonitorState);
                    Assert.DoesNotContain("2.5-beta", r.Exception.Message);
                }
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key);
            }
        }

        // Job 3, disk family: "all disk shares" reaches this machine's disks through the administrative shares WMI lists
        // for them, as C$ on Windows (the root disk, "/", here): Smart finds no S.M.A.R.T. data, Defrag is refused (2).
        [Theory]
        [InlineData(TemplateTypes.Smart, "S.M.A.R.T. status not available")]
        [InlineData(TemplateTypes.Defrag, "Defrag of / returned 2.")]
        public void AllDiskSharesReachesTheRootDisk(TemplateTypes type, string expected)
        {
            using (TempDats t = new TempDats())
            {
                SystemStatus.Load();
                HostCfg host = t.AddHost();

                MonitorResult r = Run(host, t.AddTemplate(host, type));

                Assert.Contains("'/': " + expected, r.Message + " " + r.Exception);
            }
        }

        // Find 50: a S.M.A.R.T. run that saves no state and leaves its observer to be told, on a disk without
        // S.M.A.R.T. data (the failed scan), tells its observer once.
        [Fact]
        public void SmartRunWithoutSavingCompletesItsObserverWhenTheScanFails()
        {
            using (TempDats t = new TempDats())
            {
                SystemStatus.Load();
                HostCfg host = t.AddHost();
                var observer = new DiskMonitorTests.Completions();

                MonitorResult r = TemplateFactory.CreateMonitor(host, t.AddTemplate(host, TemplateTypes.Smart), DateTime.Now, observer).Execute(null, false, false);

                Assert.Contains("S.M.A.R.T. status not available", r.Message + " " + r.Exception);
                Assert.Equal(1, observer.Count);
            }
        }

        // Job 37: "Calculate size on disk" reads the block size of the disk that holds a directory, without an error.
        [Fact]
        public void BlockSizeOfADirectoryIsReadWithoutError()
        {
            using (TempDats t = new TempDats())
            {
                var errors = new System.Collections.Generic.List<string>();
                Logger.LogMessageReceivedDelegate onLog = m => { if (m.Priority == Priority.Error) lock (errors) errors.Add(m.Message); };
                Logger.OnLogMessageReceived += onLog;
                try
                {
                    new Share(t.Dir).GetBlockSize(t.Dats);
                }
                finally
                {
                    Logger.OnLogMessageReceived -= onLog;
                }

                Assert.DoesNotContain(errors, e => e.Contains("Unable to retrieve"));
            }
        }

        // The TempFiles monitor on "localhost" scans the system temporary folder the registry names, at its own
        // (rooted) path on this machine.
        [Fact]
        public void TempFilesMonitorOnLocalhostCountsTheSystemTempFolder()
        {
            const string envKey = @"System\CurrentControlSet\Control\Session Manager\Environment";
            using (TempDats t = new TempDats())
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(envKey))
            {
                object saved = k.GetValue("TMP");
                string temp = Directory.CreateDirectory(Path.Combine(t.Dir, "Temp")).FullName;
                File.WriteAllText(Path.Combine(temp, "a.tmp"), "aaaa");
                k.SetValue("TMP", temp);
                try
                {
                    SystemStatus.Load();
                    HostCfg host = t.AddHost("localhost");
                    TempFilesResult r = (TempFilesResult)Run(host, t.AddTemplate(host, TemplateTypes.TempFiles));
                    Assert.Equal(1UL, r.FileCountBefore);
                }
                finally
                {
                    if (saved == null) k.DeleteValue("TMP"); else k.SetValue("TMP", saved);
                }
            }
        }

        // A system TMP kept unexpanded (REG_EXPAND_SZ, as Windows keeps %SystemRoot%\TEMP) is scanned at the
        // folder it names.
        [Fact]
        public void TempFilesMonitorExpandsTheSystemTempFolderTheRegistryNames()
        {
            const string envKey = @"System\CurrentControlSet\Control\Session Manager\Environment";
            using (TempDats t = new TempDats())
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(envKey))
            {
                object saved = k.GetValue("TMP", null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                RegistryValueKind savedKind = saved == null ? RegistryValueKind.String : k.GetValueKind("TMP");
                string temp = Directory.CreateDirectory(Path.Combine(t.Dir, "Temp")).FullName;
                File.WriteAllText(Path.Combine(temp, "a.tmp"), "aaaa");
                Environment.SetEnvironmentVariable("SMTEST_TEMP_ROOT", t.Dir);
                k.SetValue("TMP", Path.Combine("%SMTEST_TEMP_ROOT%", "Temp"), RegistryValueKind.ExpandString);
                try
                {
                    SystemStatus.Load();
                    HostCfg host = t.AddHost("localhost");
                    TempFilesResult r = (TempFilesResult)Run(host, t.AddTemplate(host, TemplateTypes.TempFiles));
                    Assert.Equal(1UL, r.FileCountBefore);
                }
                finally
                {
                    if (saved == null) k.DeleteValue("TMP"); else k.SetValue("TMP", saved, savedKind);
                    Environment.SetEnvironmentVariable("SMTEST_TEMP_ROOT", null);
                }
            }
        }
    }
}
