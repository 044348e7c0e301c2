using System;
using System.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Reports;
using Xunit;

namespace ServerManager.Tests.Reports
{
  // The security reports (failed and successful logons, logon sessions, account lockouts) read the Security
  // events the consolidation stored in the log repository and write their tables out through the complete
  // action.
  public class SecurityReportTests
  {
    private static CBEventLogEntry Event(uint id, DateTime time, string message)
    {
      var e = new CBEventLogEntry("Security", "DC1", message.Replace("|", "\r\n"));
      e.EventIdentifier = id;
      e.TimeGenerated = time.Ticks;
      return e;
    }

    [Theory]
    [InlineData(ReportTypes.FailedLogons, "Unknown user name or bad password")]
    [InlineData(ReportTypes.SuccessLogons, "PC1")]
    [InlineData(ReportTypes.LogonSessions, "winlogon.exe")]
    [InlineData(ReportTypes.AccountLockout, "PC9")]
    [InlineData(ReportTypes.NewAccounts, "newbie")]
    [InlineData(ReportTypes.AccountManagement, "newbie")]
    // The HTML page that print and e-mail send, from the report's template.
    [InlineData(ReportTypes.FailedLogons, "Unknown user name or bad password", ".html")]
    [InlineData(ReportTypes.SuccessLogons, "PC1", ".html")]
    [InlineData(ReportTypes.LogonSessions, "winlogon.exe</td>", ".html")]
    [InlineData(ReportTypes.AccountLockout, "<td>PC9</td>", ".html")]
    [InlineData(ReportTypes.NewAccounts, "<td>newbie</td>", ".html")]
    [InlineData(ReportTypes.AccountManagement, "<td>newbie</td>", ".html")]
    public void SecurityReportListsTheStoredEvents(ReportTypes type, string expected, string format = ".csv")
    {
      using (var data = new ReportTestData())
      {
        var fs = data.Provider(ServerManager.Lib.Data.DataProviderRoles.LogRepository);
        var host = new HostCfg(data.Dats, "dc1");
        data.Dats.HostsDat.SetItem(host, true);

        DateTime t = DateTime.Now.AddHours(-2);
        var log = new FileSystemEventLogRepository(host.Key, "Security", fs);
        log.StartSession();
        log.WriteToSession(Event(4625, t, "An account failed to log on.|Subject:|\tAccount Name:\t-|Logon Type:\t3|Account For Which Logon Failed:|\tAccount Name:\tbob|\tAccount Domain:\tCORP|Failure Information:|\tFailure Reason:\tUnknown user name or bad password.|\tStatus:\t0xC000006D|\tSub Status:\t0xC000006A|Network Information:|\tWorkstation Name:\tPC1|\tSource Network Address:\t10.0.0.5"));
        log.WriteToSession(Event(4624, t.AddMinutes(1), "An account was successfully logged on.|Subject:|\tAccount Name:\tDC1$|Logon Type:\t10|New Logon:|\tAccount Name:\tbob|\tAccount Domain:\tCORP|\tLogon ID:\t0x3E7|Process Information:|\tProcess Name:\tC:\\Windows\\System32\\winlogon.exe|Network Information:|\tWorkstation Name:\tPC1|\tSource Network Address:\t10.0.0.5"));
        log.WriteToSession(Event(4634, t.AddMinutes(30), "An account was logged off.|Subject:|\tAccount Name:\tbob|\tAccount Domain:\tCORP|\tLogon ID:\t0x3E7|Logon Type:\t10"));
        log.WriteToSession(Event(4740, t.AddMinutes(40), "A user account was locked out.|Subject:|\tAccount Name:\tDC1$|Account That Was Locked Out:|\tAccount Name:\tbob|Additional Information:|\tCaller Computer Name:\tPC9"));
        log.WriteToSession(Event(4720, t.AddMinutes(50), "A user account was created.|Subject:|\tAccount Name:\tbob|\tAccount Domain:\tCORP|New Account:|\tAccount Name:\tnewbie|\tAccount Domain:\tCORP"));
        bool stop = false;
        log.CommitSession(ref stop);
        log.CloseSession();

        var report = data.NewReport(type);
        report.AssignHost(host);
        report.CompleteActionIdsCfg.AddId(data.FileAction("security" + format).Id);
        var status = new StatusLog();
        report.BaseCfg.Initialize(status);
        var result = report.BaseCfg.Execute();

        Assert.True(result.Exception == null, result.Exception + "\n" + status);
        string file = Path.Combine(data.Dir, "out", "security" + format);
        Assert.True(File.Exists(file), status.ToString());
        string csv = File.ReadAllText(file);
        Assert.True(csv.Contains("bob"), csv + status);
        Assert.Contains(expected, csv);
      }
    }

    // Latest sessions only: a user whose name is stored in two spellings gets one row per logon type.
    [Fact]
    public void LatestLogonSessionsListAUserOnceWhateverTheCase()
    {
      using (var data = new ReportTestData())
      {
        var fs = data.Provider(ServerManager.Lib.Data.DataProviderRoles.LogRepository);
        var host = new HostCfg(data.Dats, "dc1");
        data.Dats.HostsDat.SetItem(host, true);

        DateTime t = DateTime.Now.AddHours(-2);
        var log = new FileSystemEventLogRepository(host.Key, "Security", fs);
        log.StartSession();
        log.WriteToSession(Event(4624, t, "An account was successfully logged on.|Subject:|\tAccount Name:\tDC1$|Logon Type:\t10|New Logon:|\tAccount Name:\tbob|\tAccount Domain:\tCORP|\tLogon ID:\t0x3E7|Process Information:|\tProcess Name:\tC:\\Windows\\System32\\winlogon.exe|Network Information:|\tWorkstation Name:\tPC1|\tSource Network Address:\t10.0.0.5"));
        log.WriteToSession(Event(4624, t.AddMinutes(5), "An account was successfully logged on.|Subject:|\tAccount Name:\tDC1$|Logon Type:\t10|New Logon:|\tAccount Name:\tBOB|\tAccount Domain:\tCORP|\tLogon ID:\t0x3E8|Process Information:|\tProcess Name:\tC:\\Windows\\System32\\latest.exe|Network Information:|\tWorkstation Name:\tPC2|\tSource Network Address:\t10.0.0.6"));
        bool stop = false;
        log.CommitSession(ref stop);
        log.CloseSession();

        var report = data.NewReport(ReportTypes.LogonSessions);
        ((ServerManager.Lib.Reports.LogMonitors.LogonSessions.LogonSessionsReportCfg)report.BaseCfg).OnlyShowLatest = true;
        report.AssignHost(host);
        report.CompleteActionIdsCfg.AddId(data.FileAction("sessions.csv").Id);
        var status = new StatusLog();
        report.BaseCfg.Initialize(status);
        var result = report.BaseCfg.Execute();

        Assert.True(result.Exception == null, result.Exception + "\n" + status);
        string csv = File.ReadAllText(Path.Combine(data.Dir, "out", "sessions.csv"));
        Assert.True(csv.Split(new[] { "latest.exe" }, StringSplitOptions.None).Length == 2, csv + status);   // one row
        Assert.DoesNotContain("winlogon.exe", csv);
      }
    }

    // A repository group picked for the report reads its hosts' events from that group's repository (here an
    // auxiliary one), not from the primary repository.
    [Fact]
    public void SecurityReportReadsAGroupsHostsFromTheGroupsRepository()
    {
      using (var data = new ReportTestData())
      {
        data.Provider(ServerManager.Lib.Data.DataProviderRoles.LogRepository);
        var aux = new ServerManager.Lib.Data.DataProviderCfg(data.Dats, ServerManager.Lib.Data.DataProviderTypes.FileSystem);
        aux.SetRole(ServerManager.Lib.Data.DataProviderRoles.AuxilaryLogRepository);
        var fs = (ServerManager.Lib.Data.FileSystem.FileSystemDataProviderCfg)aux.BaseCfg;
        fs.Path = Directory.CreateDirectory(Path.Combine(data.Dir, "Auxiliary")).FullName;
        data.Dats.DataProvidersDat.SetItem(aux, true);
        var group = new ServerManager.Lib.Groups.HostGroupCfg(data.Dats, "Branch");
        data.Dats.HostGroupsDat.SetItem(group, true);
        var host = new HostCfg(data.Dats, "dc1");
        host.GroupAssignmentsCfg.MoveGroup(group.Id);
        data.Dats.HostsDat.SetItem(host, true);

        var log = new FileSystemEventLogRepository(host.Key, "Security", fs);
        log.StartSession();
        log.WriteToSession(Event(4740, DateTime.Now.AddHours(-1), "A user account was locked out.|Subject:|\tAccount Name:\tDC1$|Account That Was Locked Out:|\tAccount Name:\tbob|Additional Information:|\tCaller Computer Name:\tPC9"));
        bool stop = false;
        log.CommitSession(ref stop);
        log.CloseSession();

        var report = data.NewReport(ReportTypes.AccountLockout);
        ((ServerManager.Lib.Reports.LogMonitors.BaseEventLogReportCfg)report.BaseCfg).AddRepGroup(new ServerManager.Lib.LogRepository.RepositoryGroupId(aux, group));
        report.CompleteActionIdsCfg.AddId(data.FileAction("lockouts.csv").Id);
        var status = new StatusLog();
        report.BaseCfg.Initialize(status);
        var result = report.BaseCfg.Execute();

        Assert.True(result.Exception == null, result.Exception + "\n" + status);
        Assert.Contains("PC9", File.ReadAllText(Path.Combine(data.Dir, "out", "lockouts.csv")));
      }
    }
  }
}
