using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Filters;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Filters;
using Xunit;

namespace ServerManager.Tests.Logs
{
  // Consolidated syslog entries kept in the file system log repository, read back and truncated through
  // a stored filter (job 12; the consolidation monitor writes, the views and reports read).
  public class FileSystemRepositoryTests : IDisposable
  {
    internal static readonly DateTime Day1 = new DateTime(2024, 3, 1, 8, 0, 0);
    private readonly string dir = Path.Combine(Path.GetTempPath(), "lr-" + Guid.NewGuid().ToString("N"));
    private readonly Dats dats;

    public FileSystemRepositoryTests()
    {
      Directory.CreateDirectory(dir);
      dats = NewDats(dir);
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
    }

    // Stores that read no files, with a file system repository in the given folder as the primary.
    internal static Dats NewDats(string dir)
    {
      var dats = new Dats((IpcClient)null);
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

    [Fact]
    public void StoredEntriesAreReadBackThroughAFilter()
    {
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
    }

    [Fact]
    public void TruncateDeletesOnlyOlderEntriesThatMatchTheFilter()
    {
      Store(Entry("<34>old auth", 0), Entry("<14>old user", 0), Entry("<34>new auth", 2));

      IRepositorySyslog rep = SyslogRepositoryFactory.Create(dats, "10.1.1.1");
      Assert.Equal(1, rep.Truncate(AuthFilter(), Day1.AddDays(1)));

      Assert.Equal(new[] { "old user", "new auth" }, ReadAll(rep).ConvertAll(e => e.Message));
    }
  }
}
