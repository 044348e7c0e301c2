using System;
using System.IO;
using System.Linq;
using ServerManager.Lib.Cryptography;
using SM.Dat;
using SM.IO;
using Xunit;

namespace ServerManager.Tests.Legacy
{
  // The older products' configuration files as the importers read them (job 31: import from the
  // legacy products). One class, so the static stores are never read by two tests at once.
  public class LegacyDatTests : IDisposable
  {
    private readonly string dir = Path.Combine(Path.GetTempPath(), "legacy-" + Guid.NewGuid().ToString("N"));

    public LegacyDatTests()
    {
      Directory.CreateDirectory(dir);
      foreach (LegacyApplication app in new[] { LegacyApplication.ISM, LegacyApplication.DM, LegacyApplication.LM })
        BaseDat.SetDirectory(app, dir);
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
    }

    // Header: file type (32 characters), version byte; then the fields.
    private BinaryWriter Create(string fileName, string fileType, byte version)
    {
      return Create(dir, fileName, fileType, version);
    }

    internal static BinaryWriter Create(string dir, string fileName, string fileType, byte version)
    {
      var bw = new BinaryWriter(File.Create(Path.Combine(dir, fileName)));
      bw.Write(fileType.ToCharArray());
      bw.Write(version);
      return bw;
    }

    [Fact]
    public void IsmActionsAndGroupsReadAsTheImporterExpects()
    {
      using (var bw = Create("actions.dat", "AB9215424AA343C4A3A97BA0DC1067DD", 1))
      {
        bw.Write(2);
        bw.Write(7u); bw.Write("Email"); bw.Write((byte)1);
        bw.Write("Mail admins"); bw.Write(true);            // name, FireOnOk
        bw.Write((byte)1); bw.Write("ops@example.com");
        bw.Write("down"); bw.Write("%MONITOR% failed"); bw.Write("up"); bw.Write("%MONITOR% ok");
        bw.Write(9u); bw.Write("Sound"); bw.Write((byte)1);
        bw.Write("Beep"); bw.Write(false);
        bw.Write("err.wav"); bw.Write("ok.wav");
      }
      using (var bw = Create("groups.dat", "48AC4E17FB4041B28C2F2D4B7CB03646", 1))
      {
        bw.Write(1); bw.Write(3u); bw.Write("Web servers");
      }

      ActionsDat.Initialize(new SM.ISM.Lib.Actions.ISMActionFactory(), LegacyApplication.ISM);
      SM.ISM.Lib.Dat.GroupsDat.Initialize(LegacyApplication.ISM);

      Assert.False(ActionsDat.IsNew);
      var actions = ActionsDat.Items.Cast<SM.ISM.Lib.Actions.BaseISMActionCfg>().ToList();
      Assert.Equal(new[] { "Beep", "Mail admins" }, actions.Select(a => a.Name));
      var email = Assert.IsType<SM.ISM.Lib.Actions.Email.EmailCfg>(actions[1]);
      Assert.Equal(7u, email.Id);
      Assert.True(email.FireOnOk);
      Assert.Equal("ops@example.com", email.Addresses.Single());
      Assert.Equal("%MONITOR% ok", email.OkMessage);
      Assert.Equal("ok.wav", ((SM.ISM.Lib.Actions.Sound.SoundCfg)actions[0]).OkFileName);

      Assert.Equal("Web servers", SM.ISM.Lib.Dat.GroupsDat.GetItem(3).Name);
      Assert.Null(SM.ISM.Lib.Dat.GroupsDat.GetItem(4));
    }

    // Base of an ISM monitor: name, host, enabled, group id, parent id, rule, retries, schedule
    // (version 2: schedule string, exclusions), action ids.
    internal static void WriteMonitor(BinaryWriter bw, uint id, string type, string name, uint groupId, uint parentId)
    {
      bw.Write(id); bw.Write(type); bw.Write((byte)1);
      bw.Write(name); bw.Write("web1"); bw.Write(true); bw.Write(groupId); bw.Write(parentId);
      bw.Write((byte)0); bw.Write((byte)2);
      bw.Write((byte)2); bw.Write("seconds=60"); bw.Write((byte)1); bw.Write((byte)0);
      bw.Write((byte)1); bw.Write(7u);
    }

    [Fact]
    public void IsmMonitorsJoinTheirGroupAndParent()
    {
      using (var bw = Create("groups.dat", "48AC4E17FB4041B28C2F2D4B7CB03646", 1))
      {
        bw.Write(1); bw.Write(3u); bw.Write("Web servers");
      }
      using (var bw = Create("monitors.dat", "9FCD8910CECD434899DC05365382956A", 1))
      {
        bw.Write(2);
        WriteMonitor(bw, 1, "Ping", "Ping web1", 3, 0);
        bw.Write(500);
        WriteMonitor(bw, 2, "CPU", "CPU web1", 0, 1);
        bw.Write(90); bw.Write(true); bw.Write(300);
      }

      SM.ISM.Lib.Dat.GroupsDat.Initialize(LegacyApplication.ISM);
      SM.ISM.Lib.Dat.MonitorsDat.Initialize(LegacyApplication.ISM);

      var monitors = SM.ISM.Lib.Dat.MonitorsDat.Items;
      var cpu = Assert.IsType<SM.ISM.Lib.Monitors9.Cpu.CpuCfg>(monitors[0]);
      var ping = Assert.IsType<SM.ISM.Lib.Monitors9.Ping.PingCfg>(monitors[1]);
      Assert.True(ping.IsRoot && ping.IsParent);
      Assert.Equal("Web servers", ping.GroupName);
      Assert.Same(cpu, ping.Children[2]);
      Assert.False(cpu.IsRoot);
      Assert.Null(cpu.GroupCfg);
      Assert.Equal(300, cpu.Period);
      Assert.Equal(2, cpu.RetryCount);
      Assert.Equal(60, cpu.GetScheduleToConvert().EveryXSeconds);
      Assert.Equal(7u, cpu.ActionIds.Single());
    }

    [Fact]
    public void UnknownActionTypeStopsTheRead()
    {
      using (var bw = Create("actions.dat", "AB9215424AA343C4A3A97BA0DC1067DD", 1))
      {
        bw.Write(1); bw.Write(1u); bw.Write("Pager"); bw.Write((byte)1); bw.Write("x");
      }
      var ex = Assert.Throws<Exception>(
        () => ActionsDat.Initialize(new SM.ISM.Lib.Actions.ISMActionFactory(), LegacyApplication.ISM));
      Assert.Contains("Pager", ex.Message);
    }

    [Fact]
    public void DmMappedComputersAndEmailServerRead()
    {
      using (var bw = Create("mappedcomputers.dat", "E46FCB3485A34F0E84C5795B59D1595F", 2))
      {
        bw.Write(1);
        bw.Write("SRV1"); bw.Write(CryptographyHelper.Encrypt("admin")); bw.Write(CryptographyHelper.Encrypt("s3cret"));
        bw.Write("CORP"); bw.Write("File server");
      }
      using (var bw = Create("email.dat", "5087D367BCDE48F0BEFE2EBF20F55F35", 2))
      {
        bw.Write((byte)1); bw.Write("smtp.example.com"); bw.Write(587); bw.Write("dm@example.com"); bw.Write("Disk Monitor");
        bw.Write(true); bw.Write(CryptographyHelper.Encrypt("mailer")); bw.Write(string.Empty);
        bw.Write(false);                                        // no backup server
      }

      MappedComputersDat.Initialize(LegacyApplication.DM);
      EMailDat.Initialize(LegacyApplication.DM);

      var computer = MappedComputersDat.Items.Single();
      Assert.Equal("SRV1", computer.Host);
      Assert.Equal("admin", computer.User);
      Assert.Equal("s3cret", computer.Pswd);
      Assert.Equal("File server", computer.Alias);
      Assert.Equal("smtp.example.com", EMailDat.Cfg.Host);
      Assert.Equal(587, EMailDat.Cfg.Port);
      Assert.Equal("mailer", EMailDat.Cfg.User);
      Assert.Equal(string.Empty, EMailDat.Cfg.Pswd);
      Assert.Null(EMailDat.BackupCfg);
    }

    [Fact]
    public void MissingFileIsNewAndWrongFileTypeIsRefused()
    {
      WebProxyDat.Initialize(LegacyApplication.DM);
      Assert.True(WebProxyDat.IsNew);

      using (var bw = Create("webproxy.dat", "00000000000000000000000000000000", 1))
        bw.Write("proxy");
      Assert.Throws<Exception>(() => WebProxyDat.Initialize(LegacyApplication.DM));
    }

    [Fact]
    public void DatabaseProvidersLeaveOutTheFileSystemOnes()
    {
      using (var bw = Create("dataproviders.dat", "8F9D6D42699C49F8B4E29CF8F5BD3349", 1))
      {
        bw.Write(2);
        bw.Write(1u); bw.Write("File System"); bw.Write((byte)0);
        bw.Write("Files"); bw.Write(@"C:\Data"); bw.Write(false);
        bw.Write(2u); bw.Write("SQL Server"); bw.Write((byte)0);           // version 0: no encrypt flag
        bw.Write("History"); bw.Write("db1"); bw.Write("LM"); bw.Write(true);
        bw.Write(string.Empty); bw.Write(string.Empty); bw.Write(15); bw.Write(30);
      }

      DataProvidersDat.Initialize(LegacyApplication.LM);

      Assert.Equal(2, DataProvidersDat.Items.Count);
      var sql = Assert.IsType<SM.Data.SqlServer.SqlServerDataProviderCfg>(DataProvidersDat.DatabaseItems.Single());
      Assert.Equal("db1", sql.Host);
      Assert.Equal(30, sql.CommandTimeout);
      Assert.Equal("Files", DataProvidersDat.GetItem(1).Name);
    }

    [Fact]
    public void DmGroupsFindTheHostsGroup()
    {
      using (var bw = Create("groups.dat", "B7D03FE6F77B416D921C6E3DCEC2BA12", 1))
      {
        bw.Write(2);
        bw.Write("Servers"); bw.Write(1); bw.Write("FS1");
        bw.Write("Archive"); bw.Write(1); bw.Write("FS2");
      }

      SM.DiskMonitor.Lib.Dat.GroupsDat.Initialize(LegacyApplication.DM);

      Assert.Equal(new[] { "Archive", "Servers" }, SM.DiskMonitor.Lib.Dat.GroupsDat.Items.Select(g => g.Name));
      Assert.Equal("Servers", SM.DiskMonitor.Lib.Dat.GroupsDat.GetHostGroup("fs1").Name);
      Assert.Null(SM.DiskMonitor.Lib.Dat.GroupsDat.GetHostGroup("fs3"));
    }

    [Fact]
    public void LmGroupsFindTheHostsGroupWhateverItsCase()
    {
      using (var bw = Create("groups.dat", "E223DF50D7264287BF16D0DAE96B7D98", 1))
      {
        bw.Write(2);
        bw.Write("Domain controllers"); bw.Write(1); bw.Write("DC1");
        bw.Write("Web"); bw.Write(2); bw.Write("WEB2"); bw.Write("WEB1");
      }

      SM.LogManager.Lib.Dat.GroupsDat.Initialize(LegacyApplication.LM);

      Assert.Equal("Web", SM.LogManager.Lib.Dat.GroupsDat.GetHostGroup("web1").Name);
      Assert.Null(SM.LogManager.Lib.Dat.GroupsDat.GetHostGroup("db1"));
      var web = SM.LogManager.Lib.Dat.GroupsDat.Items.Single(g => g.Name == "Web");
      Assert.Equal(new[] { "WEB1", "WEB2" }, web.Items);
    }

    [Fact]
    public void LmSyslogServerVersion1KeepsTcpDefaultsAndLooksUpNames()
    {
      using (var bw = Create("syslogserver.dat", "B58655344116408D99B09CF18AA8B4DA", 1))
      {
        bw.Write(true); bw.Write(65536); bw.Write((ushort)514);  // UDP on, receive buffer, port
      }

      SM.LogManager.Lib.Dat.SyslogServerDat.Initialize(LegacyApplication.LM);

      Assert.True(SM.LogManager.Lib.Dat.SyslogServerDat.UdpEnabled);
      Assert.Equal((ushort)514, SM.LogManager.Lib.Dat.SyslogServerDat.UdpPort);
      Assert.False(SM.LogManager.Lib.Dat.SyslogServerDat.SaveAll);
      Assert.Equal((ushort)2000, SM.LogManager.Lib.Dat.SyslogServerDat.TcpPort);
      Assert.True(SM.LogManager.Lib.Dat.SyslogServerDat.DnsLookup);
    }

    // filters.dat, version 2: id, type, subtype, then the filter: version, name, its settings.
    private BinaryWriter CreateFilters(int count)
    {
      var bw = Create("filters.dat", "92C97271B77943269ACC05AC62BDB81E", 2);
      bw.Write(count);
      return bw;
    }

    [Fact]
    public void LmFiltersAreReadByTheirType()
    {
      using (var bw = CreateFilters(2))
      {
        bw.Write(4u); bw.Write((byte)0); bw.Write((byte)0);          // EVENT_LOG_SIMPLE
        bw.Write((byte)1); bw.Write("Errors");
        bw.Write(1);
        bw.Write("WEB*"); bw.Write("System"); bw.Write((byte)1); bw.Write((byte)1); bw.Write("disk");
        bw.Write(false); bw.Write(false); bw.Write("*"); bw.Write("*"); bw.Write("*"); bw.Write("7"); bw.Write((byte)0);
        bw.Write(9u); bw.Write((byte)6); bw.Write((byte)0);          // EVENT_LOG_SUCCESS_LOGON
        bw.Write((byte)1); bw.Write("Admins");
        bw.Write(5u); bw.Write("admin*"); bw.Write("PC*"); bw.Write(true); bw.Write((byte)10); bw.Write("User");
      }

      SM.LogManager.Lib.Dat.FiltersDat.Initialize(LegacyApplication.LM);

      Assert.Equal(new[] { "Admins", "Errors" }, SM.LogManager.Lib.Dat.FiltersDat.Items.Select(f => f.Name));
      var simple = Assert.IsType<SM.LogManager.Lib.Filters.EventLog.SimpleFilterCfg>(SM.LogManager.Lib.Dat.FiltersDat.GetItem(4));
      var criterion = simple.Criteria.Single();
      Assert.Equal("System", criterion.Log);
      Assert.Equal(ServerManager.Lib.Logs.Filters.CriteriaVisibility.Exclude, criterion.Visibility);
      Assert.Equal("7", criterion.Event);
      var logon = Assert.IsType<SM.LogManager.Lib.Filters.EventLog.SuccessLogonFilterCfg>(SM.LogManager.Lib.Dat.FiltersDat.GetItem(9));
      Assert.Equal(9u, logon.Id);
      Assert.Equal("PC*", logon.ClientWorkstation);
      Assert.True(logon.LogonTypeIsValid);
      Assert.Equal((byte)10, logon.LogonType);
      Assert.Equal("User", logon.GroupBy);
    }

    [Fact]
    public void LmFilterOfAKindThatCannotBeReadStopsTheRead()
    {
      using (var bw = CreateFilters(1))
      {
        bw.Write(2u); bw.Write((byte)2); bw.Write((byte)0);          // EVENT_LOG_FAILED_LOGON
        bw.Write((byte)1); bw.Write("Failed");
      }

      Assert.Throws<NotSupportedException>(() => SM.LogManager.Lib.Dat.FiltersDat.Initialize(LegacyApplication.LM));
    }
  }
}
