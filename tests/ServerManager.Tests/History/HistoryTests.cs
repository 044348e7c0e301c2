using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using ServerManager.Lib;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.IO;
using System.Reflection;
using ServerManager.Lib.History;
using ServerManager.Lib.History.FileSystem;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.DiskMonitors.DiskSpace;
using ServerManager.Lib.Monitors.ServerMonitors.Ping;
using ServerManager.Lib.Templates;
using Xunit;

namespace ServerManager.Tests.History
{
  // Job 11: monitor history kept by the configured data provider, written as a monitor appends its results, read
  // back as the detail view asks for it, and cut by the service's daily truncation.
  public class HistoryTests : IDisposable
  {
    private readonly Dats dats = new Dats(null);   // in memory: nothing is read or saved
    private readonly HostCfg host;
    private readonly TemplateCfg template;
    private readonly Observer observer = new Observer();
    private string dir, database;

    public HistoryTests()
    {
      host = new HostCfg(dats, "web1") { Id = 3 };
      template = new TemplateCfg(dats) { Id = 7 };
      TemplateFactory.CreateBaseCfg(TemplateTypes.Tcp, template);
      template.BaseCfg.RetainHistoryDays = 5;
    }

    public void Dispose()
    {
      if (dir != null) Directory.Delete(dir, true);
      if (database != null) Sql("DROP DATABASE IF EXISTS " + database);
    }

    private class Observer : IClientObserver
    {
      public readonly List<string> Errors = new List<string>();
      public void Status(Priority pri, string msg) { if (pri <= Priority.Error) Errors.Add(msg); }
      public void ResponseReceived(ushort commandId, string response) { }
      public void RequestSent(ushort commandId, string request) { }
      public void ClientStatus(Priority pri, string msg, ushort commandId) { Status(pri, msg); }
    }

    private DataProviderCfg AddHistoryProvider(DataProviderTypes type)
    {
      var cfg = new DataProviderCfg(dats, type);
      cfg.SetRole(DataProviderRoles.History);
      dats.DataProvidersDat.SetItem(cfg, false);
      return cfg;
    }

    private static string Env(string name, string dflt)
    {
      return Environment.GetEnvironmentVariable(name) ?? dflt;
    }

    private static string Server
    {
      get { return Env("SM_TEST_MYSQL_HOST", "127.0.0.1") + ":" + Env("SM_TEST_MYSQL_PORT", "3306"); }
    }

    private static void Sql(string statement)
    {
      string[] hp = Server.Split(':');
      using (var c = new MySqlConnection(string.Format("Server={0};Port={1};User Id={2};Password={3}", hp[0], hp[1],
        Env("SM_TEST_MYSQL_USER", "smtest"), Env("SM_TEST_MYSQL_PASSWORD", "smtest"))))
      {
        c.Open();
        new MySqlCommand(statement, c).ExecuteNonQuery();
      }
    }

    private static MonitorResult Result(DateTime start, MonitorStates state, string message)
    {
      var r = new MonitorResult(state, message);
      r.StartTime = start;
      r.EndTime = start.AddSeconds(2);
      return r;
    }

    // What every provider must do: the monitor's results read back as written, "only show failures" leaves out
    // the OK results, and the daily truncation drops what is older than the template keeps.
    private void WriteReadAndTruncate()
    {
      DateTime now = DateTime.Now.AddSeconds(-1);
      now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));          // databases keep whole seconds
      IHistory history = HistoryFactory.Create(host, template, observer);
      history.Append(Result(now.AddDays(-9), MonitorStates.Error, "port 80 closed: it's down"));
      history.Append(Result(now.AddDays(-1), MonitorStates.OK, "port 80 open"));
      history.Append(Result(now, MonitorStates.Warning, "slow"));

      history = HistoryFactory.Create(host, template, observer);
      List<BaseResult> all = history.GetHistory();
      Assert.Empty(observer.Errors);
      Assert.Equal(new[] { "port 80 closed: it's down", "port 80 open", "slow" }, all.Select(r => r.Message));
      Assert.Equal(now.AddDays(-9), all[0].StartTime);
      Assert.Equal(now.AddDays(-9).AddSeconds(2), all[0].EndTime);
      Assert.Equal(MonitorStates.Error, all[0].MonitorState);

      Assert.Equal(new[] { "port 80 closed: it's down", "slow" },
        history.GetHistory(true, 10).Select(r => r.Message).OrderBy(m => m));
      Assert.Equal("slow", history.GetHistory(false, 1).Single().Message);

      Assert.Equal(1, history.Truncate(template.BaseCfg.OldestHistoryTime));
      Assert.Equal(new[] { "port 80 open", "slow" }, history.GetHistory().Select(r => r.Message));
      Assert.Equal(0, history.Truncate(template.BaseCfg.OldestHistoryTime));
      Assert.Equal(2, history.Truncate(now.AddDays(1)));
      Assert.Empty(history.GetHistory());
    }

    // A record cut short (the service stopped mid-write) costs only itself: the history before it and the records
    // appended after it read back.
    private void CutRecordKeepsHistory()
    {
      var tcp = new TemplateCfg(dats) { Id = 10 };
      TemplateFactory.CreateBaseCfg(TemplateTypes.Tcp, tcp);
      var history = (HistoryFileSystem)HistoryFactory.Create(host, tcp, observer);
      history.Append(Result(DateTime.Now, MonitorStates.Error, "port 80 closed"));
      using (var fs = new FileStream(history.Location, FileMode.Append)) fs.Write(new byte[] { 1, 2, 3 }, 0, 3);
      Assert.Equal("port 80 closed", history.GetHistory().Single().Message);
      Assert.Equal("port 80 closed", history.GetHistory().Single().Message);
      history.Append(Result(DateTime.Now, MonitorStates.OK, "port 80 open"));
      Assert.Equal(new[] { "port 80 closed", "port 80 open" }, history.GetHistory().Select(r => r.Message));
    }

    // A collection monitor (disk space) keeps one row per share: each share's history is read back by its key.
    private void WriteReadCollection()
    {
      var disks = new TemplateCfg(dats) { Id = 8 };
      TemplateFactory.CreateBaseCfg(TemplateTypes.DiskSpace, disks);
      var result = new DiskSpaceResult();
      result.Add(new DiskSpaceResultItem("C$", MonitorStates.Warning, "C$ 91% used") { Size = 100, UsedSpace = 91, FreeSpace = 9 });
      result.Add(new DiskSpaceResultItem("D$", MonitorStates.OK, "D$ 10% used") { Size = 200, UsedSpace = 20, FreeSpace = 180 });
      HistoryFactory.Create(host, disks, observer).Append(result);

      ICollectionMonitorHistory history = HistoryFactory.CreateCollectionHistory(host, disks, observer);
      var c = (DiskSpaceResultItem)history.GetHistory("c$").Single();
      Assert.Equal(new ulong[] { 100, 91, 9 }, new[] { c.Size, c.UsedSpace, c.FreeSpace });
      Assert.Equal(MonitorStates.Warning, c.MonitorState);
      Assert.Equal("D$", history.GetHistory("D$", false, 10).Single().Key);
      Assert.Empty(history.GetHistory("D$", true, 10));

      // A ping keeps its round trip time beside the common columns.
      var pings = new TemplateCfg(dats) { Id = 9 };
      TemplateFactory.CreateBaseCfg(TemplateTypes.Ping, pings);
      HistoryFactory.Create(host, pings, observer).Append(new PingResult { RoundTripTime = 42, Message = "42 ms" });
      var ping = (PingResult)HistoryFactory.Create(host, pings, observer).GetHistory().Single();
      Assert.Equal(42u, ping.RoundTripTime);
      Assert.Equal("42 ms", ping.Message);
      Assert.Empty(observer.Errors);
    }

    // Job 29: an auto configurator's "Only show failures" leaves out its successful runs (Idle), as its live view does.
    private void AutoConfigFailuresOnly()
    {
      IHistory history = HistoryFactory.Create(new AutoConfigCfg(dats) { Id = 4 }, observer);
      history.Log(AutoConfigStates.Idle, "Hosts Added: 1");
      history.Log(AutoConfigStates.Error, "LDAP server unavailable");
      Assert.Equal("LDAP server unavailable", history.GetHistory(true, 10).Single().Message);
    }

    // A chart's "Last year" range reads the previous calendar year, not the last twelve months.
    private void LastYearIsThePreviousCalendarYear()
    {
      int year = DateTime.Now.Year;
      IHistory history = HistoryFactory.Create(host, template, observer);
      history.Append(Result(new DateTime(year - 1, 6, 1), MonitorStates.Error, "last June"));
      history.Append(Result(new DateTime(year, 1, 1, 0, 0, 1), MonitorStates.OK, "this New Year"));
      var lastYear = new DateCriteriaCfg { Value = ServerManager.Lib.DateTimeRange.DateTimeRanges.LAST_YEAR };
      Assert.Equal(new[] { "last June" }, history.GetHistory(lastYear).Select(r => r.Message));
    }

    [Fact]
    public void FileSystemHistory()
    {
      dir = Path.Combine(Path.GetTempPath(), "history-" + Guid.NewGuid().ToString("N"));
      ((FileSystemDataProviderCfg)AddHistoryProvider(DataProviderTypes.FileSystem).BaseCfg).Path = dir;
      WriteReadAndTruncate();
      CutRecordKeepsHistory();
      WriteReadCollection();
      AutoConfigFailuresOnly();
      LastYearIsThePreviousCalendarYear();
    }

    [Fact]
    public void MySqlHistory()
    {
      database = "sm_history_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      var cfg = (MySQLDataProviderCfg)AddHistoryProvider(DataProviderTypes.MySQL).BaseCfg;
      cfg.Host = Server;
      cfg.Database = database;
      cfg.User = Env("SM_TEST_MYSQL_USER", "smtest");
      cfg.Pswd = Env("SM_TEST_MYSQL_PASSWORD", "smtest");
      cfg.Initialize(DataProviderRoles.History, 1, observer);                  // as "Initialize" in the client does
      WriteReadAndTruncate();
      WriteReadCollection();
      AutoConfigFailuresOnly();
    }
  
    [Fact]
    public void OracleHistory()
    {
      database = "sm_history_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      Sql("CREATE DATABASE " + database);
      var cfg = (ServerManager.Lib.Data.Oracle.OracleDataProviderCfg)AddHistoryProvider(DataProviderTypes.Oracle).BaseCfg;
      cfg.Host = Server;
      cfg.Database = database;
      cfg.User = Env("SM_TEST_MYSQL_USER", "smtest");
      cfg.Pswd = Env("SM_TEST_MYSQL_PASSWORD", "smtest");
      cfg.Initialize(DataProviderRoles.History, 1, observer);
      WriteReadAndTruncate();
      WriteReadCollection();
      AutoConfigFailuresOnly();
    }

    // The service keeps the providers in dataproviders.dat: each kind reads back what it wrote.
    [Fact]
    public void ProvidersSavedAndReadBack()
    {
      dir = Path.Combine(Path.GetTempPath(), "history-" + Guid.NewGuid().ToString("N"));
      foreach (string field in new[] { "commonApplicationDataPath", "userApplicationDataPath" })
        typeof(FileSystemHelper).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dir);
      try
      {
        var local = new Dats();
        var saved = local.DataProvidersDat;
        var fs = (FileSystemDataProviderCfg)Add(local, DataProviderTypes.FileSystem, DataProviderRoles.History).BaseCfg;
        fs.Path = dir; fs.Unicode = true;
        var my = (MySQLDataProviderCfg)Add(local, DataProviderTypes.MySQL, DataProviderRoles.LogRepository).BaseCfg;
        my.Host = "db1:3307"; my.User = "sm"; my.Pswd = "s3cret"; my.CommandTimeout = 60;
        var sql = (SqlServerDataProviderCfg)Add(local, DataProviderTypes.SqlServer, DataProviderRoles.ArchiveLogRepository).BaseCfg;
        sql.Host = @"db2\SQLEXPRESS"; sql.User = "sa"; sql.Pswd = "pw";
        var ora = (OracleDataProviderCfg)Add(local, DataProviderTypes.Oracle, DataProviderRoles.AuxilaryLogRepository).BaseCfg;
        ora.Host = "db3"; ora.Database = "XE"; ora.User = "hr"; ora.Pswd = "pw2";
        saved.EvtExportEnabled = true;
        saved.Save();

        var read = new Dats().DataProvidersDat;
        Assert.True(read.EvtExportEnabled);
        Assert.Equal(saved.Items.Select(c => c.Name + "/" + c.Role), read.Items.Select(c => c.Name + "/" + c.Role));
        Assert.All(saved.Items, c => Assert.Equal(c.BaseCfg, read.GetItem(c.Id).BaseCfg));
        Assert.Equal(DataProviderTypes.FileSystem, read.HistoryCfg.Type);
      }
      finally
      {
        FileSystemHelper.Initialize();
      }
    }

    private static DataProviderCfg Add(Dats dats, DataProviderTypes type, DataProviderRoles role)
    {
      var cfg = new DataProviderCfg(dats, type);
      cfg.SetRole(role);
      dats.DataProvidersDat.SetItem(cfg, false);
      return cfg;
    }
  }
}
