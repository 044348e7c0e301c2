using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.DiskMonitors;
using ServerManager.Lib.Schedules;
using ServerManager.Service;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

namespace ServerManager.Tests.Reports
{
  // Scheduled reports (job 9): the service queues BaseReportCfg.Execute(object) for a due report; the run is
  // saved to the report's state and history, and a failed run fires the report's error actions.
  public class ScheduledReportTests
  {
    private sealed class Observer : IReportObserver
    {
      public ReportCfg Completed;
      public void Complete(ReportCfg reportCfg) { Completed = reportCfg; }
    }

    private static ReportCfg Run(ReportTestData data, string parentDirectory)
    {
      data.Provider(ServerManager.Lib.Data.DataProviderRoles.History);
      var report = data.NewReport(ReportTypes.LargestFiles);
      var dirs = ((BaseDirectoriesReportCfg)report.BaseCfg).DirectoriesCfg;
      dirs.MonitorSubDirectories = true;
      dirs.ParentDirectory = parentDirectory;
      report.CompleteActionIdsCfg.AddId(data.FileAction("done.csv").Id);
      report.CompleteActionIdsCfg.AddId(data.FileAction("done.html").Id);
      report.ErrorActionsCfg.ActionIdsCfg.AddId(data.FileAction("error.html").Id);
      data.Dats.ReportsDat.SetItem(report, true);

      var observer = new Observer();
      report.BaseCfg.Initialize(observer, System.DateTime.Now);
      report.BaseCfg.Execute(null);
      Assert.Same(report, observer.Completed);
      return report;
    }

    [Fact]
    public void ReportRunIsSavedToStateAndHistory()
    {
      using (var data = new ReportTestData())
      {
        string tree = Path.Combine(data.Dir, "tree");
        Directory.CreateDirectory(Path.Combine(tree, "a"));
        File.WriteAllBytes(Path.Combine(tree, "a", "big.bin"), new byte[20000]);

        var report = Run(data, tree);

        Assert.Contains("big.bin", File.ReadAllText(Path.Combine(data.Dir, "out", "done.csv")));
        // The page's {OBJECT_TYPE} - {NAME} heading.
        Assert.Contains("<h2>Largest Files - " + report.Name + "</h2>", File.ReadAllText(Path.Combine(data.Dir, "out", "done.html")));
        Assert.False(File.Exists(Path.Combine(data.Dir, "out", "error.html")));
        Assert.Equal(ReportStates.Idle, SystemStatus.GetState(report).ReportState);
        var saved = HistoryFactory.Create(report, null).GetHistory().Single();
        Assert.Equal(ReportStates.Idle, saved.ReportState);
      }
    }

    [Fact]
    public void FailedRunFiresErrorActionsAndIsSavedAsError()
    {
      using (var data = new ReportTestData())
      {
        var report = Run(data, Path.Combine(data.Dir, "missing"));

        Assert.False(File.Exists(Path.Combine(data.Dir, "out", "done.csv")));
        Assert.Contains("missing", File.ReadAllText(Path.Combine(data.Dir, "out", "error.html")));
        Assert.Equal(ReportStates.Error, SystemStatus.GetState(report).ReportState);
        var saved = HistoryFactory.Create(report, null).GetHistory().Single();
        Assert.Equal(ReportStates.Error, saved.ReportState);
      }
    }

    // A directory added to the report and removed later fails the run ("Ignore directory not found errors" unset).
    [Fact]
    public void RemovedDirectoryFiresErrorActions()
    {
      using (var data = new ReportTestData())
      {
        var report = data.NewReport(ReportTypes.LargestFiles);
        string gone = Path.Combine(data.Dir, "gone");
        Directory.CreateDirectory(gone);
        ((BaseDirectoriesReportCfg)report.BaseCfg).DirectoriesCfg.AddDirectory(gone);
        Directory.Delete(gone);
        report.ErrorActionsCfg.ActionIdsCfg.AddId(data.FileAction("error.html").Id);
        data.Dats.ReportsDat.SetItem(report, true);
        report.BaseCfg.Initialize(new Observer(), DateTime.Now);
        report.BaseCfg.Execute(null);
        Assert.Contains("gone", File.ReadAllText(Path.Combine(data.Dir, "out", "error.html")));
      }
    }

    [Fact]
    public void ReportRunOnATickIsDueOnTheNextTick()
    {
      using (var data = new ReportTestData())
      {
        data.Provider(ServerManager.Lib.Data.DataProviderRoles.History);
        var report = data.NewReport(ReportTypes.LargestFiles);
        ((BaseDirectoriesReportCfg)report.BaseCfg).DirectoriesCfg.AddDirectory(data.Dir);
        report.ScheduleId = data.Dats.SchedulesDat.Items.First(s => s.Type == ScheduleTypes.Fixed
          && s.FixedCfg.FrequencyType == FrequencyTypes.Minutes && s.FixedCfg.EveryXMinutes == 1).Id;
        data.Dats.ReportsDat.SetItem(report, true);
        data.Dats.Licenses = new List<ServerManager.Lib.Licensing.License> { new ServerManager.Lib.Licensing.License(DateTime.Now, "001A2B3C4D5E") };
        // The service's minute tick (whole minutes) finds it due.
        DateTime tick = DateTime.Now.AddTicks(-(DateTime.Now.Ticks % TimeSpan.TicksPerMinute));
        SystemStatus.GetState(report).SetNextTime(tick);

        var program = (Program)FormatterServices.GetUninitializedObject(typeof(Program));
        typeof(Program).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(program, data.Dats);
        var running = new Dictionary<uint, ReportCfg>();
        typeof(Program).GetField("executingReports", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(program, running);
        typeof(Program).GetMethod("RunReports", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(program, new object[] { tick });

        Assert.True(ServerManager.Tests.Service.ServiceDataFolder.WaitUntil(() => { lock (running) return running.Count == 0; }));
        Assert.Equal(tick.AddMinutes(1).Ticks, SystemStatus.GetState(report).NextTimeExecute);
      }
    }
  }
}
