using System;
using System.IO;
using System.Windows.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors;
using ServerManager.Lib.Templates.LogMonitors.Syslog;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Monitor;
using ServerManager.Lib.Templates.LogMonitors.TextLog;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Monitor;
using ServerManager.Lib.Templates.LogMonitors.TextLog.Consolidation;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;
using ServerManager.Tests.Logs;
using MySql.Data.MySqlClient;
using Xunit;

namespace ServerManager.Tests.Monitors
{
    public class LogMonitorTests
    {
        /// <summary>
        /// A text log monitor on a log file in the temp folder: one mask (the file), a filter on
        /// messages holding "ERROR" that sets Critical and runs a File action.
        /// </summary>
        private static TemplateCfg TextLogTemplate(TempDats t, HostCfg host, string log, Action<BaseFilterActionAssignmentCfg> rule)
        {
            FilterCfg filter = new FilterCfg(t.Dats, FilterTypes.TextLog, 0);
            filter.Name = "errors";
            var group = ((ServerManager.Lib.Logs.TextLogs.Filters.ComplexFilterCfg)filter.BaseCfg).Group;
            Criteria c = new Criteria(group);
            c.CriteriaType = CriteriaType.Message;
            c.Operand = "Contains";
            c.Value = "ERROR";
            group.AddChild(c);
            t.Dats.FiltersDat.SetItem(filter, true);

            TemplateCfg tc = t.AddTemplate(host, TemplateTypes.TextLogMonitor);
            TextLogMonitorTemplateCfg cfg = (TextLogMonitorTemplateCfg)tc.BaseCfg;
            cfg.AddMask(log);
            TextLogFilterActionAssignmentCfg faa = new TextLogFilterActionAssignmentCfg(t.Dats);
            faa.FilterId = filter.Id;
            faa.ActionIdsCfg.AddId(t.AddFileAction("alert.txt").Id);
            faa.SetMonitorState = true;
            faa.MonitorState = MonitorStates.Critical;
            rule(faa);
            cfg.MaskCfgs[0].Set(faa);
            t.Dats.TemplatesDat.SetItem(tc, true);
            SystemStatus.Load(); // as the service does at its start
            return tc;
        }

        // Job 3, log family: a matching entry in the file turns the monitor Critical and runs the
        // rule's actions with the entry.
        [Fact]
        public void TextLog_MatchingEntry_AlertsWithTheEntry()
        {
            using (TempDats t = new TempDats())
            {
                string log = Path.Combine(t.Dir, "app.log");
                File.WriteAllLines(log, new[] { "service started", "ERROR disk full" });
                HostCfg host = t.AddHost();
                TemplateCfg tc = TextLogTemplate(t, host, log, faa => { });

                MonitorResult result = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal(MonitorStates.Critical, result.MonitorState);
                Assert.Equal(MonitorStates.Critical, TemplateFactory.GetState(host, tc).MonitorState);
                Assert.Contains("1 entries of '" + log + "' matched 'errors'", File.ReadAllText(Path.Combine(t.Dir, "alert.txt")));
            }
        }

        // Job 3 with entries ended by a delimiter: the text after the last delimiter waits for the
        // next read, so an entry written in two parts is still matched.
        [Fact]
        public void TextLog_EntryWrittenInTwoParts_Alerts()
        {
            using (TempDats t = new TempDats())
            {
                string log = Path.Combine(t.Dir, "app.log");
                File.WriteAllText(log, "service started;ERR");
                HostCfg host = t.AddHost();
                TemplateCfg tc = TextLogTemplate(t, host, log, faa => { });
                EntryPatternCfg pattern = ((TextLogMonitorTemplateCfg)tc.BaseCfg).MaskCfgs[0].EntryPatternCfg;
                pattern.DelimitLines = true;
                pattern.DelimiterType = DelimiterTypes.ENDS_WITH_NO_CRLF;
                pattern.EndDelimiter = ";";
                TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                File.AppendAllText(log, "OR disk full;");
                MonitorResult result = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal(MonitorStates.Critical, result.MonitorState);
            }
        }

        // Job 4: the timer rule "fewer than 1 matching entry in a minute". The service's timer
        // finds no entry after the minute: Critical and the actions run. With an entry, and before
        // the minute is over, nothing fires.
        [Theory]
        [InlineData("ERROR disk full", 30, MonitorStates.OK)]
        [InlineData("all well", 120, MonitorStates.Critical)]
        public void TextLog_FewerThanRule_AlertsWhenThePeriodEndsShort(string line, int seconds, MonitorStates expected)
        {
            using (TempDats t = new TempDats())
            {
                string log = Path.Combine(t.Dir, "app.log");
                File.WriteAllLines(log, new[] { line });
                HostCfg host = t.AddHost();
                TemplateCfg tc = TextLogTemplate(t, host, log, faa =>
                {
                    faa.FrequencyEnabled = true;
                    faa.FrequencyOperand = "<";
                    faa.FrequencyValue = 1;
                    faa.FrequencyPeriod = 1;
                    faa.FrequencyPeriodUnits = PeriodUnits.Minutes;
                });
                DateTime start = DateTime.Now;
                TemplateFactory.CreateMonitor(host, tc, start, null).Execute(false, true, true);

                SystemStatus.ExecuteTimerCallbacks(start.AddSeconds(seconds), new TempDats.Messages());

                Assert.Equal(expected, TemplateFactory.GetState(host, tc).MonitorState);
                Assert.Equal(expected == MonitorStates.Critical, File.Exists(Path.Combine(t.Dir, "alert.txt")));
                // The next scheduled read, with nothing new in the file, keeps the state the rule set.
                TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);
                Assert.Equal(expected, TemplateFactory.GetState(host, tc).MonitorState);
            }
        }
        // Job 4 on syslog: the fewer-than rule on the state the service keeps after the template is
        // switched on (a fresh result of the template's type) alerts once its period passes with
        // no entry, and the monitor's state shows it.
        [Fact]
        public void Syslog_FewerThanRule_AlertsAndSetsTheState()
        {
            using (TempDats t = new TempDats())
            {
                FilterCfg filter = new FilterCfg(t.Dats, FilterTypes.Syslog, 0);
                filter.Name = "heartbeat";
                t.Dats.FiltersDat.SetItem(filter, true);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.SyslogMonitor);
                SyslogFilterActionAssignmentCfg faa = new SyslogFilterActionAssignmentCfg(t.Dats);
                faa.FilterId = filter.Id;
                faa.SetMonitorState = true;
                faa.MonitorState = MonitorStates.Critical;
                faa.FrequencyEnabled = true;
                faa.FrequencyOperand = "<";
                faa.FrequencyValue = 1;
                faa.FrequencyPeriod = 1;
                faa.FrequencyPeriodUnits = PeriodUnits.Minutes;
                ((SyslogMonitorTemplateCfg)tc.BaseCfg).Set(faa);
                t.Dats.TemplatesDat.SetItem(tc, true);
                SystemStatus.Load();
                BaseMonitorStateDat state = TemplateFactory.GetState(host, tc);
                state.Result = tc.BaseCfg.CreateResult();
                state.Result.MonitorState = MonitorStates.OK;
                state.Save();

                DateTime start = DateTime.Now;
                SystemStatus.ExecuteTimerCallbacks(start, new TempDats.Messages());
                SystemStatus.ExecuteTimerCallbacks(start.AddMinutes(2), new TempDats.Messages());

                Assert.Equal(MonitorStates.Critical, TemplateFactory.GetState(host, tc).MonitorState);
            }
        }

        // Job 6: a new sender's consolidation state is written by the service's monitor while the client's host
        // states (GetHostStates) make another object of the same new state file: both save it at once, neither fails.
        [Fact]
        public void SyslogConsolidation_NewStateSavedByTwoObjectsAtOnce_NeitherFails()
        {
            using (TempDats t = new TempDats())
            {
                HostCfg host = t.AddHost("10.0.0.9");
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.SyslogConsolidation);
                for (int i = 0; i < 200; i++)
                {
                    File.Delete(host.GetStateFileName(tc));
                    Exception failed = null;
                    using (var both = new System.Threading.Barrier(2))
                    {
                        var threads = new System.Threading.Thread[2];
                        for (int n = 0; n < 2; n++)
                            (threads[n] = new System.Threading.Thread(() =>
                            {
                                both.SignalAndWait();
                                try { tc.BaseCfg.GetState(host); }
                                catch (Exception e) { failed = e; }
                            })).Start();
                        foreach (var thread in threads)
                            thread.Join();
                    }
                    Assert.Null(failed);
                }
            }
        }

        // The template editor stores a mask of this machine as \\HOSTNAME\<path>; off Windows the
        // rooted path is read where it is.
        [Fact]
        public void MaskFromTheTemplateEditor_FindsTheRootedFile()
        {
            using (TempDats t = new TempDats())
            {
                string log = Path.Combine(t.Dir, "app.log");
                File.WriteAllText(log, "one\n");
                Assert.Equal(new[] { log }, BaseMaskCfg.GetMatchingFiles(t.AddHost(), FileSystemHelper.GetGenericUncPath(log), false));
            }
        }

        // Job 3, File Size: a file past the maximum alerts with its size, in the monitor's message and the action's.
        [Fact]
        public void FileSize_OverItsMaximum_AlertsWithItsSize()
        {
            using (TempDats t = new TempDats())
            {
                string file = Path.Combine(t.Dir, "big.log");
                File.WriteAllBytes(file, new byte[3 * 1024]);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.FileSize);
                var cfg = (ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg)tc.BaseCfg;
                cfg.AddMask(file);
                var max = cfg.MaskCfgs[0].CriticalSizeCfg;
                max.MaxEnabled = true;
                max.MaxThreshold = 2;
                max.MaxUnits = SizeThresholdUnits.KB;
                cfg.CriticalActionsCfg.ActionIdsCfg.AddId(t.AddFileAction("alert.txt").Id);
                t.Dats.TemplatesDat.SetItem(tc, true);

                MonitorResult result = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal(MonitorStates.Critical, result.MonitorState);
                Assert.EndsWith("Consuming 3.00 KB of disk space.  Critical maximum size threshold of >2 KB triggered.", result.Message);
                Assert.Matches(@"Size: +3\.00 KB", File.ReadAllText(Path.Combine(t.Dir, "alert.txt")));
            }
        }

        // Job 3, File Size: "changes by 2 KB" alerts on the next run once the file has grown by that much.
        [Fact]
        public void FileSize_GrownByItsDelta_Alerts()
        {
            using (TempDats t = new TempDats())
            {
                string file = Path.Combine(t.Dir, "growing.log");
                File.WriteAllBytes(file, new byte[1024]);
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.FileSize);
                var cfg = (ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize.FileSizeTemplateCfg)tc.BaseCfg;
                cfg.AddMask(file);
                var delta = cfg.MaskCfgs[0].CriticalSizeCfg;
                delta.DeltaEnabled = true;
                delta.DeltaThreshold = 2;
                delta.DeltaUnits = SizeThresholdUnits.KB;
                t.Dats.TemplatesDat.SetItem(tc, true);
                Func<MonitorResult> run = () => TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal(MonitorStates.OK, run().MonitorState);
                File.WriteAllBytes(file, new byte[3 * 1024]);
                MonitorResult result = run();

                Assert.Equal(MonitorStates.Critical, result.MonitorState);
                Assert.EndsWith("Increased in size by 2.00 KB.", result.Message);
            }
        }

        // Job 3, log family: the text log consolidation stores each new line of the file in the
        // log repository (a file system repository in the temp folder) under the file's name, and
        // the next run adds only what was appended.
        [Fact]
        public void TextLogConsolidation_StoresTheNewLinesInTheRepository()
        {
            using (TempDats t = new TempDats())
            {
                var dp = new DataProviderCfg(t.Dats, DataProviderTypes.FileSystem);
                dp.SetRole(DataProviderRoles.LogRepository);
                ((FileSystemDataProviderCfg)dp.BaseCfg).Path = Directory.CreateDirectory(Path.Combine(t.Dir, "repository")).FullName;
                t.Dats.DataProvidersDat.SetItem(dp, true);
                string log = Path.Combine(t.Dir, "app.log");
                File.WriteAllLines(log, new[] { "one", "two" });
                HostCfg host = t.AddHost();
                TemplateCfg tc = t.AddTemplate(host, TemplateTypes.TextLogConsolidation);
                ((TextLogConsolidationTemplateCfg)tc.BaseCfg).AddMask(log);
                ((TextLogConsolidationTemplateCfg)tc.BaseCfg).MaskCfgs[0].ReadMethod = ReadMethods.BOF;
                t.Dats.TemplatesDat.SetItem(tc, true);
                SystemStatus.Load();

                TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);
                File.AppendAllText(log, "three\n");
                MonitorResult result = TemplateFactory.CreateMonitor(host, tc, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal(MonitorStates.OK, result.MonitorState);
                IRepositoryTextLog rep = TextLogRepositoryFactory.Create(t.Dats, host.Host, log);
                rep.Open();
                var lines = new System.Collections.Generic.List<string>();
                for (var e = rep.GetNext(); e != null; e = rep.GetNext())
                    lines.Add(e.Message);
                rep.Close();
                Assert.Equal(new[] { "one", "two", "three" }, lines);
            }
        }

        // Jobs 3, 24: the retention editor opens a policy with a filter (id 13 of the service's
        // ready-made filters) on "entries that pass the retention filter", its filter panel enabled.
        [Fact]
        public void RetentionPolicyEditor_WithAFilter_ShowsTheFilterOption()
        {
            using (TempDats t = new TempDats())
            using (Form form = new Form())
            {
                t.Dats.FiltersDat.CreateDefaultObjects();
                TemplateCfg retention = t.AddTemplate(null, TemplateTypes.LogRepositoryRetentionPolicy);
                ((LogRepositoryRetentionPolicyTemplateCfg)retention.BaseCfg).FilterId = t.Dats.FiltersDat.GetItem(13).Id;
                var editor = new ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy.TemplateCfgCtrl();
                form.Controls.Add(editor);
                editor.Initialize(t.Dats);

                editor.Value = retention;

                Assert.Equal(1, ((ComboBox)editor.Controls.Find("cbxRetentionOption", true)[0]).SelectedIndex);
                Assert.True(editor.Controls.Find("pnlFilter", true)[0].Enabled);
            }
        }

        // Job 3, log repository retention: at 0 days the file system repository's syslog, event log and text log
        // entries of the host (its name in lower case; the files' headers hold it upper-cased) are all removed.
        [Fact]
        public void RetentionPolicy_ZeroDays_EmptiesTheHostsSyslogEventLogAndTextLog()
        {
            using (TempDats t = new TempDats())
            {
                var dp = new DataProviderCfg(t.Dats, DataProviderTypes.FileSystem);
                dp.SetRole(DataProviderRoles.LogRepository);
                ((FileSystemDataProviderCfg)dp.BaseCfg).Path = Directory.CreateDirectory(Path.Combine(t.Dir, "repository")).FullName;
                t.Dats.DataProvidersDat.SetItem(dp, true);
                HostCfg host = t.AddHost("web1");
                DateTime yesterday = DateTime.Now.AddDays(-1);
                SyslogRepositoryFactory.Create(t.Dats, host.Host).Append(new SyslogEntry(host.Host, "<34>su: login failed") { TimeGenerated = yesterday.Ticks });
                IRepositoryEventLog events = EventLogRepositoryFactory.Create(t.Dats, host.Host, "System");
                events.StartSession();
                events.WriteToSession(new CBEventLogEntry("System", host.Host, yesterday));
                bool cancel = false;
                events.CommitSession(ref cancel);
                events.CloseSession();
                string log = Path.Combine(t.Dir, "app.log");
                File.WriteAllLines(log, new[] { "one" });
                TemplateCfg consolidation = t.AddTemplate(host, TemplateTypes.TextLogConsolidation);
                ((TextLogConsolidationTemplateCfg)consolidation.BaseCfg).AddMask(log);
                ((TextLogConsolidationTemplateCfg)consolidation.BaseCfg).MaskCfgs[0].ReadMethod = ReadMethods.BOF;
                t.Dats.TemplatesDat.SetItem(consolidation, true);
                TemplateCfg retention = t.AddTemplate(host, TemplateTypes.LogRepositoryRetentionPolicy);
                ((LogRepositoryRetentionPolicyTemplateCfg)retention.BaseCfg).MaxDays = 0;
                t.Dats.TemplatesDat.SetItem(retention, true);
                SystemStatus.Load();
                TemplateFactory.CreateMonitor(host, consolidation, yesterday, null).Execute(false, true, true);

                MonitorResult result = TemplateFactory.CreateMonitor(host, retention, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal("Removed 3 entries of web1 from the log repository.", result.Message);
                IRepositorySyslog syslog = SyslogRepositoryFactory.Create(t.Dats, host.Host);
                syslog.Open();
                Assert.Null(syslog.GetNext());
                syslog.Close();
                events = EventLogRepositoryFactory.Create(t.Dats, host.Host, "System");
                events.Open();
                Assert.Null(events.GetNext());
                events.Close();
            }
        }

        // Job 3 with the archive: the MySQL primary's syslog and event log entries older than MaxDays move into the
        // MySQL archive; newer ones stay.
        [Fact]
        public void RetentionPolicy_Archive_MovesOldSyslogAndEventLogEntriesToTheArchive()
        {
            string db = "arch_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (TempDats t = new TempDats())
            try
            {
                foreach (DataProviderRoles role in new[] { DataProviderRoles.LogRepository, DataProviderRoles.ArchiveLogRepository })
                {
                    var dp = new DataProviderCfg(t.Dats, DataProviderTypes.MySQL);
                    dp.SetRole(role);
                    var cfg = (MySQLDataProviderCfg)dp.BaseCfg;
                    cfg.Host = LogRepositoryTests.Env("SM_TEST_MYSQL_HOST", "127.0.0.1") + ":" + LogRepositoryTests.Env("SM_TEST_MYSQL_PORT", "3306");
                    cfg.Database = db + role;
                    cfg.User = LogRepositoryTests.Env("SM_TEST_MYSQL_USER", "smtest");
                    cfg.Pswd = LogRepositoryTests.Env("SM_TEST_MYSQL_PASSWORD", "smtest");
                    t.Dats.DataProvidersDat.SetItem(dp, true);
                    cfg.Initialize(role, 1, new TempDats.Messages());
                }
                HostCfg host = t.AddHost("web1");
                IRepositorySyslog syslog = SyslogRepositoryFactory.Create(t.Dats, host.Host);
                syslog.Append(new SyslogEntry(host.Host, "<34>old") { TimeGenerated = DateTime.Now.AddDays(-3).Ticks });
                syslog.Append(new SyslogEntry(host.Host, "<34>new") { TimeGenerated = DateTime.Now.AddHours(-1).Ticks });
                IRepositoryEventLog events = EventLogRepositoryFactory.Create(t.Dats, host.Host, "System");
                events.StartSession();
                events.WriteToSession(new CBEventLogEntry("System", host.Host, "old") { TimeGenerated = DateTime.Now.AddDays(-3).Ticks });
                bool cancel = false;
                events.CommitSession(ref cancel);
                TemplateCfg retention = t.AddTemplate(host, TemplateTypes.LogRepositoryRetentionPolicy);
                ((LogRepositoryRetentionPolicyTemplateCfg)retention.BaseCfg).MaxDays = 1;
                ((LogRepositoryRetentionPolicyTemplateCfg)retention.BaseCfg).TruncateOption = TruncateOptions.Archive;
                SystemStatus.Load();

                MonitorResult result = TemplateFactory.CreateMonitor(host, retention, DateTime.Now, null).Execute(false, true, true);

                Assert.Equal("Removed 2 entries of web1 from the log repository.", result.Message);
                IRepositorySyslog archivedSyslog = SyslogRepositoryFactory.CreateArchive(t.Dats, host.Host);
                IRepositoryEventLog archivedEvents = EventLogRepositoryFactory.CreateArchive(t.Dats, host.Host, "System");
                foreach (IRepositoryLog log in new IRepositoryLog[] { syslog, archivedSyslog, events, archivedEvents })
                    log.Open();
                Assert.Equal("new", syslog.GetNext().Message);
                Assert.Equal("old", archivedSyslog.GetNext().Message);
                Assert.Null(events.GetNext());
                Assert.Equal("old", archivedEvents.GetNext().Message);
                Assert.Null(syslog.GetNext());
                Assert.Null(archivedSyslog.GetNext());
                Assert.Null(archivedEvents.GetNext());
            }
            finally
            {
                using (var c = new MySqlConnection(LogRepositoryTests.ConnectionString))
                {
                    c.Open();
                    new MySqlCommand(string.Format("DROP DATABASE IF EXISTS {0}LogRepository; DROP DATABASE IF EXISTS {0}ArchiveLogRepository", db), c).ExecuteNonQuery();
                }
            }
        }
    }
}
