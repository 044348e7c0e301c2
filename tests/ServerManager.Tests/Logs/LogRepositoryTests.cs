using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Data.MySQL;
using ServerManager.Lib.Data.Oracle;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Filters;
using MySql.Data.MySqlClient;
using Xunit;

namespace ServerManager.Tests.Logs
{
  // Consolidated syslog entries kept in the log repository (file system, or MySQL on the MariaDB that .ci/run
  // starts), read back and truncated through a stored filter (job 12; the consolidation monitor writes, the views
  // and reports read).
  public class LogRepositoryTests : IDisposable
  {
    internal static readonly DateTime Day1 = new DateTime(2024, 3, 1, 8, 0, 0);
    private readonly string dir = Path.Combine(Path.GetTempPath(), "lr-" + Guid.NewGuid().ToString("N"));
    private readonly Dats dats;

    public LogRepositoryTests()
    {
      Directory.CreateDirectory(dir);
      dats = NewDats(dir);
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
      if (database != null)
        using (var c = new MySqlConnection(ConnectionString))
        {
          c.Open();
          new MySqlCommand("DROP DATABASE IF EXISTS " + database, c).ExecuteNonQuery();
        }
    }

    private string database;

    internal static string Env(string name, string dflt)
    {
      return Environment.GetEnvironmentVariable(name) ?? dflt;
    }

    internal static string ConnectionString
    {
      get { return string.Format("Server={0};Port={1};User Id={2};Password={3}", Env("SM_TEST_MYSQL_HOST", "127.0.0.1"),
                                 Env("SM_TEST_MYSQL_PORT", "3306"), Env("SM_TEST_MYSQL_USER", "smtest"), Env("SM_TEST_MYSQL_PASSWORD", "smtest")); }
    }

    private class Observer : IClientObserver
    {
      public void Status(Priority pri, string msg) { }
      public void ResponseReceived(ushort commandId, string response) { }
      public void RequestSent(ushort commandId, string request) { }
      public void ClientStatus(Priority pri, string msg, ushort commandId) { }
    }

    // The primary log repository becomes a new MySQL database, initialized as the client's "Initialize" does.
    private void UseMySql(string provider)
    {
      if (provider == "Oracle")
        UseOracle();
      if (provider != "MySql")
        return;
      database = "sm_logs_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      var dp = new DataProviderCfg(dats, DataProviderTypes.MySQL);
      dp.SetRole(DataProviderRoles.LogRepository);
      var cfg = (MySQLDataProviderCfg)dp.BaseCfg;
      cfg.Host = Env("SM_TEST_MYSQL_HOST", "127.0.0.1") + ":" + Env("SM_TEST_MYSQL_PORT", "3306");
      cfg.Database = database;
      cfg.User = Env("SM_TEST_MYSQL_USER", "smtest");
      cfg.Pswd = Env("SM_TEST_MYSQL_PASSWORD", "smtest");
      dats.DataProvidersDat.DeleteItem(dats.DataProvidersDat.PrimaryDataProviderCfg.Name, false);
      dats.DataProvidersDat.SetItem(dp, false);
      cfg.Initialize(DataProviderRoles.LogRepository, 1, new Observer());
    }

    // Or an Oracle database (the Oracle.DataAccess stand-in over that MariaDB server).
    private void UseOracle()
    {
      database = "sm_logs_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      using (var c = new MySqlConnection(ConnectionString))
      {
        c.Open();
        new MySqlCommand("CREATE DATABASE " + database, c).ExecuteNonQuery();
      }
      var dp = new DataProviderCfg(dats, DataProviderTypes.Oracle);
      dp.SetRole(DataProviderRoles.LogRepository);
      var cfg = (OracleDataProviderCfg)dp.BaseCfg;
      cfg.Host = Env("SM_TEST_MYSQL_HOST", "127.0.0.1") + ":" + Env("SM_TEST_MYSQL_PORT", "3306");
      cfg.Database = database;
      cfg.User = Env("SM_TEST_MYSQL_USER", "smtest");
      cfg.Pswd = Env("SM_TEST_MYSQL_PASSWORD", "smtest");
      dats.DataProvidersDat.DeleteItem(dats.DataProvidersDat.PrimaryDataProviderCfg.Name, false);
      dats.DataProvidersDat.SetItem(dp, false);
      cfg.Initialize(DataProviderRoles.LogRepository, 1, new Observer());
    }

    // Stores that read no files, with a file system repository in the given folder as the primary.
    internal static Dats NewDats(string dir)
    {
      var dats = new Dats(null);
      var dp = new DataProviderCfg(dats, DataProviderTypes.FileSystem);
      dp.SetRole(DataProviderRoles.LogRepository);
      ((FileSystemDataProviderCfg)dp.BaseCfg).Path = dir;
      dats.DataProvidersDat.SetItem(dp, false);
      return dats;
    }

    internal static SyslogEntry Entry(string line, int day)
    {
      return new SyslogEntry("10.1.1.1", line) { TimeGenerated = Day1.AddDays(day).Ticks };
    }

    // facility = auth
    private FilterCfg AuthFilter()
    {
      var filter = new FilterCfg(dats, FilterTypes.Syslog, 0);
      var group = (CriteriaGroup)((ComplexFilterCfg)filter.BaseCfg).Group;
      group.AddChild(new Criteria(group) { CriteriaType = CriteriaType.Facility, Operand = "=", Value = string.Empty,
                                           ByteValues = new List<byte> { (byte)Facility.Auth } });
      return filter;
    }

    private void Store(params SyslogEntry[] entries)
    {
      IRepositorySyslog rep = SyslogRepositoryFactory.Create(dats, "10.1.1.1");
      rep.StartSession();
      foreach (SyslogEntry e in entries)
        rep.WriteToSession(e);
      bool cancel = false;
      rep.CommitSession(ref cancel);
    }

    private static List<SyslogEntry> ReadAll(IRepositorySyslog rep)
    {
      var list = new List<SyslogEntry>();
      rep.Open();
      for (SyslogEntry e = rep.GetNext(); e != null; e = rep.GetNext())
        list.Add(e);
      rep.Close();
      return list;
    }

    [Theory]
    [InlineData("FileSystem")]
    [InlineData("MySql")]
    [InlineData("Oracle")]
    public void StoredEntriesAreReadBackThroughAFilter(string provider)
    {
      UseMySql(provider);
      Store(Entry("<34>su: login failed", 0), Entry("<14>all well", 1));
      Store(Entry("<38>sshd: accepted", 2));   // a second session appends

      IRepositorySyslog rep = SyslogRepositoryFactory.Create(dats, "10.1.1.1");
      List<SyslogEntry> all = ReadAll(rep);
      Assert.Equal(new[] { "su: login failed", "all well", "sshd: accepted" }, all.ConvertAll(e => e.Message));
      Assert.Equal(Day1.AddDays(2), all[2].DateTime);
      Assert.Equal(Priority.Info, all[2].Priority);

      FilterCfg filter = AuthFilter();
      Assert.Equal(new[] { "su: login failed", "sshd: accepted" },
                   all.FindAll(e => filter.BaseCfg.IsMatch(e)).ConvertAll(e => e.Message));

      // The view's page ending on day 1: entries up to that day, the position counted from the newest.
      int start, total;
      rep.Open();
      List<SyslogEntry> page = rep.GetRange(Day1.AddDays(1), 10, out start, out total);
      rep.Close();
      Assert.Equal(2, page.Count);
      Assert.Equal(3, total);
      Assert.Equal(2, start);
      // A page ending after the newest entry starts at the newest.
      rep.Open();
      Assert.Equal(3, rep.GetRange(Day1.AddDays(5), 10, out start, out total).Count);
      rep.Close();
      Assert.Equal(1, start);
    }

    // A new service (or the setup wizard's "file system" choice) has no provider set: entries go to the file
    // system repository in the common data folder, and the client lists them through the service (job 40).
    [Fact]
    public void NewServiceStoresEntriesInTheDataFolder()
    {
      using (var folder = new ServerManager.Tests.Service.ServiceDataFolder())
      {
        var service = new Dats();
        SyslogRepositoryFactory.Create(service, "10.1.1.1").Append(Entry("<34>su: login failed", 0));
        Assert.True(File.Exists(Path.Combine(folder.Path, "LogRepository", "10_1_1_1.slf")));

        var server = ServerManager.Tests.Service.ServiceDataFolder.StartIpcServer(service, false, "");
        var client = new IpcClient(new ServerManager.Lib.Ipc.IpcServerCfg { Host = "127.0.0.1", Port = ServerManager.Service.Ipc.Config.Port }, false);
        try
        {
          client.Dats = new Dats(client);
          client.Open();
          Assert.Contains("10.1.1.1", client.GetSyslogList(client.Dats.DataProvidersDat.PrimaryDataProviderCfg));
        }
        finally
        {
          client.Stop();
          server.Stop();
        }
      }
    }

    [Theory]
    [InlineData("FileSystem")]
    [InlineData("MySql")]
    [InlineData("Oracle")]
    public void TruncateDeletesOnlyOlderEntriesThatMatchTheFilter(string provider)
    {
      UseMySql(provider);
      Store(Entry("<34>old auth", 0), Entry("<14>old user", 0), Entry("<34>new auth", 2));

      IRepositorySyslog rep = SyslogRepositoryFactory.Create(dats, "10.1.1.1");
      Assert.Equal(1, rep.Truncate(AuthFilter(), Day1.AddDays(1)));

      Assert.Equal(new[] { "old user", "new auth" },
                   ReadAll(SyslogRepositoryFactory.Create(dats, "10.1.1.1")).ConvertAll(e => e.Message));
      Assert.Equal(2, ReadAll(rep).Count);   // find 61: the repository that truncated reads on
    }
  }
}
