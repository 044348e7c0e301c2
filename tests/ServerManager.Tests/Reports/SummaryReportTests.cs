using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.EventLog.Monitor;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Reports.Summary;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;
using Xunit;

namespace ServerManager.Tests.Reports
{
  // Summary report (job 35): a saved summary report over a host lists each of the host's monitors with its
  // state, written out by the report's complete action.
  public class SummaryReportTests
  {
    [Fact]
    public void SummaryReportListsTheAssignedHostsMonitors()
    {
      using (var data = new ReportTestData())
      {
        var host = new HostCfg(data.Dats, "srv1");
        data.Dats.HostsDat.SetItem(host, true);
        var template = new TemplateCfg(data.Dats) { Name = "Ping srv" };
        template.BaseCfg = TemplateFactory.CreateBaseCfg(TemplateTypes.Ping, template);
        data.Dats.TemplatesDat.SetItem(template, true);
        data.Dats.HostTemplateLinksDat.AddItem(host, template, true);

        var report = data.NewReport(ReportTypes.Summary);
        report.AssignHost(host);
        report.CompleteActionIdsCfg.AddId(data.FileAction("summary.txt").Id);
        report.CompleteActionIdsCfg.AddId(data.FileAction("summary.html").Id);
        data.Dats.ReportsDat.SetItem(report, true);
        data.Dats.HostReportLinksDat.ReplaceHosts(new System.Collections.Generic.List<ReportCfg> { report }, true);

        var log = new StatusLog();
        report.BaseCfg.Initialize(log);
        var result = report.BaseCfg.Execute();

        Assert.True(result.Exception == null, result.Exception + "\n" + log);
        string file = Path.Combine(data.Dir, "out", "summary.txt");
        Assert.True(File.Exists(file), log.ToString());
        string text = File.ReadAllText(file);
        Assert.Contains("srv1", text);
        Assert.Contains("Ping srv", text);
        Assert.Contains("srv1", File.ReadAllText(Path.Combine(data.Dir, "out", "summary.html")));
      }
    }
  
    // The sample Summary of a new configuration covers the root host group as the service reads it back from
    // its files, so its first scheduled run lists the local host.
    [Fact]
    public void SampleSummaryListsTheHostsOfTheRootGroupAfterARestart()
    {
      using (var data = new ReportTestData())
      {
        var restarted = new ServerManager.Lib.Dat.Dats();
        var sample = restarted.ReportsDat.GetItem("Summary (Group by Host)");

        Assert.Contains(Environment.MachineName, sample.GetAssignedHostTree().Select(h => h.Host));
      }
    }

    // The error report (the dashboard's error count) lists the monitors whose last result is a problem,
    // not those that ran OK.
    [Fact]
    public void ErrorReportListsOnlyTheMonitorsInError()
    {
      using (var data = new ReportTestData())
      {
        var template = new TemplateCfg(data.Dats) { Name = "Ping" };
        template.BaseCfg = TemplateFactory.CreateBaseCfg(TemplateTypes.Ping, template);
        data.Dats.TemplatesDat.SetItem(template, true);
        foreach (var state in new[] { MonitorStates.Error, MonitorStates.OK })
        {
          var host = new HostCfg(data.Dats, "srv-" + state);
          data.Dats.HostsDat.SetItem(host, true);
          data.Dats.HostTemplateLinksDat.AddItem(host, template, true);
          TemplateFactory.GetState(host, template).SaveState(DateTime.Now, new PingResult(DateTime.Now) { MonitorState = state }, false);
        }

        var report = new ReportCfg(data.Dats);
        var errorReport = new ErrorReportCfg(report);
        report.BaseCfg = errorReport;

        Assert.Equal(new[] { "srv-Error" }, errorReport.GetCachedResults().Select(i => i.HostCfg.Host));
      }
    }

    // A CPU summary's load gauge is drawn for a result whose load is valid (OK), not for a failed one (Error).
    [Fact]
    public void CpuGaugeIsDrawnForAnOkResultOnly()
    {
      using (var data = new ReportTestData())
      {
        var template = new TemplateCfg(data.Dats) { Name = "CPU" };
        template.BaseCfg = TemplateFactory.CreateBaseCfg(TemplateTypes.Cpu, template);
        Func<MonitorStates, object> row = state =>
        {
          var result = new ServerManager.Lib.Monitors.ServerMonitors.Cpu.CpuResult(DateTime.Now) { MonitorState = state };
          return new CpuListCtrl.MyListItem(new SummaryReportItem(new HostCfg(data.Dats, "srv1"), template, result), result);
        };

        Assert.NotNull(CpuListCtrl.GetValidListItem(row(MonitorStates.OK)));
        Assert.Null(CpuListCtrl.GetValidListItem(row(MonitorStates.Error)));
      }
    }

    // An event log monitor's result in a summary or error report reply is read with its logs, and the next item
    // follows where it ends.
    [Fact]
    public void EventLogMonitorResultIsReadBackWithItsLogs()
    {
      using (var data = new ReportTestData())
      {
        var template = new TemplateCfg(data.Dats) { Name = "Events" };
        template.BaseCfg = TemplateFactory.CreateBaseCfg(TemplateTypes.EventLogMonitor, template);
        var result = new EventLogMonitorResult(DateTime.Now);
        result.Add(new EventLogMonitorResultItem("Application", MonitorStates.OK, "ok"));
        var stream = new MemoryStream();
        var writer = new BinaryWriter(stream);
        result.SerializeOutDetailVariables(writer);
        writer.Write(7);
        stream.Position = 0;
        var reader = new BinaryReader(stream);

        var read = (EventLogMonitorResult)template.BaseCfg.ReadDetailResult(reader);

        Assert.Equal("Application", ((EventLogMonitorResultItem)read.ResultItems.Single()).Key);
        Assert.Equal(7, reader.ReadInt32());
      }
    }

    // A report view opened as the main form opens it (AddDocumentView: a document window, activated) takes the
    // focus, which the main form asks of it before it hands on View > Refresh or the report's toolbar commands.
    [Fact]
    public void OpenedReportViewHasTheFocus()
    {
      using (new ServerManager.Forms.MainForm())   // which the view's Enter tells of the shortcuts it takes
      using (var form = new Form())
      using (var view = new BaseReportDocumentViewCtrl())
      {
        var dockManager = new DockManager { HostContainerControl = form };
        form.Show();

        new DocumentWindow(dockManager, "report", "Summary", null, view).Activate();

        Assert.True(view.IsFocused());
      }
    }
  }
}
