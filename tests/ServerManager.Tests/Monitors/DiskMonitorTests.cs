using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors.DirectorySize;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates.DiskMonitors.FileCount;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor;
using Xunit;

namespace ServerManager.Tests.Monitors
{
    public class DiskMonitorTests
    {
        // Job 3, disk family: three files against a critical limit. Over the limit the run is
        // Critical, the state is saved so, and the critical actions run (a File action writes the
        // alert); at the limit the run is OK and nothing fires. The service has loaded its states
        // first: the monitor saves to the state kept for the pair (and its history to a file
        // system history store).
        [Theory]
        [InlineData(2u, MonitorStates.Critical)]
        [InlineData(3u, MonitorStates.OK)]
        public void FileCount_AlertsOnlyOverTheLimit(ulong limit, MonitorStates expected)
        {
            using (TempDats t = new TempDats())
            {
                string watched = Directory.CreateDirectory(Path.Combine(t.Dir, "watched")).FullName;
                for (int i = 0; i < 3; i++)
                    File.WriteAllText(Path.Combine(watched, i + ".txt"), "x");

                var history = new DataProviderCfg(t.Dats, DataProviderTypes.FileSystem);
                history.SetRole(DataProviderRoles.History);
                ((FileSystemDataProviderCfg)history.BaseCfg).Path = Path.Combine(t.Dir, "history");
                t.Dats.DataProvidersDat.SetItem(history, true);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.FileCount);
                FileCountTemplateCfg cfg = (FileCountTemplateCfg)tc.BaseCfg;
                cfg.DirectoriesCfg.AddDirectory(watched);
                cfg.CriticalCountCfg.Enabled = true;
                cfg.CriticalCountCfg.Count = limit;
                cfg.CriticalActionsCfg.ActionIdsCfg.AddId(t.AddFileAction("alert.txt").Id);

                SystemStatus.Load(); // as the service does at its start
                BaseMonitor monitor = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null);
                MonitorResult result = monitor.Execute(false, true, true);

                Assert.Equal(expected, result.MonitorState);
                Assert.Equal(expected, TemplateFactory.GetState(host, tc).MonitorState);
                string alert = Path.Combine(t.Dir, "alert.txt");
                if (expected != MonitorStates.Critical)
                {
                    Assert.False(File.Exists(alert));
                    return;
                }
                Assert.Contains("Critical maximum count threshold of 2 files", File.ReadAllText(alert));

                // Job 34: the alert cleared by hand, as the service does for a client.
                TemplateFactory.GetState(host, tc).ClearMonitorState(DateTime.Now, "cleared by test", new TempDats.Messages());
                Assert.InRange(TemplateFactory.GetState(host, tc).MonitorState, MonitorStates.Clear, MonitorStates.OK);
            }
        }

        // Job 3, Directory Size: "changes by 100%" alerts on the run after the directory has doubled in size.
        [Fact]
        public void DirectorySize_Doubled_AlertsAtAChangeOf100Percent()
        {
            using (TempDats t = new TempDats())
            {
                string watched = Directory.CreateDirectory(Path.Combine(t.Dir, "watched")).FullName;
                File.WriteAllBytes(Path.Combine(watched, "a.bin"), new byte[4096]);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.DirectorySize);
                DirectorySizeTemplateCfg cfg = (DirectorySizeTemplateCfg)tc.BaseCfg;
                cfg.DirectoriesCfg.AddDirectory(watched);
                cfg.CriticalSizeCfg.DeltaEnabled = true;
                cfg.CriticalSizeCfg.DeltaThreshold = 100;
                cfg.CriticalSizeCfg.DeltaUnits = SizeThresholdUnits.Percent;
                t.Dats.TemplatesDat.SetItem(tc, true);
                SystemStatus.Load();
                Func<MonitorResult> run = () => TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal(MonitorStates.OK, run().MonitorState);
                File.WriteAllBytes(Path.Combine(watched, "b.bin"), new byte[4096]);
                MonitorResult result = run();

                Assert.Equal(MonitorStates.Critical, result.MonitorState);
                Assert.Contains("Increased in size by 100%.", result.Message);
            }
        }

        // Job 3, Directory Watcher with subdirectories: each run keeps watching the subdirectories of a watched directory.
        [Fact]
        public void DirectoryWatcher_KeepsWatchingSubdirectoriesOnTheNextRun()
        {
            using (TempDats t = new TempDats())
            {
                string watched = Directory.CreateDirectory(Path.Combine(t.Dir, "watched")).FullName;
                Directory.CreateDirectory(Path.Combine(watched, "sub"));
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.DirectoryWatcher);
                var cfg = (ServerManager.Lib.Templates.DiskMonitors.DirectoryWatcher.DirectoryWatcherTemplateCfg)tc.BaseCfg;
                cfg.DirectoriesCfg.AddDirectory(watched);
                cfg.IncludeSubDirectories = true;
                t.Dats.TemplatesDat.SetItem(tc, true);
                SystemStatus.Load();
                BaseMonitor monitor = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null);
                var watchers = (System.Collections.IDictionary)monitor.GetType().GetField("monitors", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(monitor);

                monitor.Execute(false, true, true);
                monitor.Execute(false, true, true);

                Assert.Equal(2, watchers.Count);
            }
        }

        // Job 3: a disk, a directory or a text log that is not there is the monitor's error (its
        // item carries the failure), not an OK with the failure as message.
        [Theory]
        [InlineData(TemplateTypes.DiskSpace)]
        [InlineData(TemplateTypes.DirectorySize)]
        [InlineData(TemplateTypes.TextLogMonitor)]
        public void MissingDiskDirectoryOrTextLog_IsAnError(TemplateTypes type)
        {
            using (TempDats t = new TempDats())
            {
                string missing = Path.Combine(t.Dir, "missing");
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, type);
                if (type == TemplateTypes.DiskSpace)
                {
                    ((DiskSpaceTemplateCfg)tc.BaseCfg).ClearNetNames();
                    ((DiskSpaceTemplateCfg)tc.BaseCfg).AddNetName(missing);
                }
                else if (type == TemplateTypes.DirectorySize)
                    ((DirectorySizeTemplateCfg)tc.BaseCfg).DirectoriesCfg.AddDirectory(missing);
                else
                    ((TextLogMonitorTemplateCfg)tc.BaseCfg).AddMask(missing);
                SystemStatus.Load();

                MonitorResult result = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal(MonitorStates.Error, result.MonitorState);
                Assert.Equal(MonitorStates.Error, TemplateFactory.GetState(host, tc).MonitorState);
            }
        }

        /// <summary>Counts the runs that tell their observer they are done.</summary>
        public sealed class Completions : IMonitorObserver
        {
            public int Count;
            public void Complete(BaseMonitor monitor) { Count++; }
            public bool IsShuttingDown() { return false; }
        }

        // Finds 49, 50: a run that saves no state and leaves its observer to be told (e is not a bool) tells it once,
        // when the directory is there and when it is missing (the failed scan); so do its twins.
        [Theory]
        [InlineData(TemplateTypes.FileCount, false)]
        [InlineData(TemplateTypes.FileCount, true)]
        [InlineData(TemplateTypes.DirectorySize, true)]
        [InlineData(TemplateTypes.DiskSpace, true)]
        [InlineData(TemplateTypes.DigitalSignatureExpiration, true)]
        public void RunWithoutSaving_CompletesItsObserverWhenTheScanFails(TemplateTypes type, bool missing)
        {
            using (TempDats t = new TempDats())
            {
                string dir = Path.Combine(t.Dir, "watched");
                if (!missing)
                    Directory.CreateDirectory(dir);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, type);
                if (type == TemplateTypes.FileCount)
                    ((FileCountTemplateCfg)tc.BaseCfg).DirectoriesCfg.AddDirectory(dir);
                else if (type == TemplateTypes.DirectorySize)
                    ((DirectorySizeTemplateCfg)tc.BaseCfg).DirectoriesCfg.AddDirectory(dir);
                else if (type == TemplateTypes.DigitalSignatureExpiration)
                    ((ServerManager.Lib.Templates.DigitalSignatureExpiration.DigitalSignatureExpirationTemplateCfg)tc.BaseCfg).AddMask(Path.Combine(dir, "setup.exe"));
                else
                {
                    ((DiskSpaceTemplateCfg)tc.BaseCfg).ClearNetNames();
                    ((DiskSpaceTemplateCfg)tc.BaseCfg).AddNetName(dir);
                }
                SystemStatus.Load();
                var observer = new Completions();

                MonitorResult result = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, observer).Execute(null, false, false);

                Assert.Equal(missing, result.Exception != null);
                Assert.Equal(1, observer.Count);
            }
        }
    }
}
