using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Data.SqlServer;
using ServerManager.Lib.IO;
using ServerManager.Lib.Legacy;
using ServerManager.Lib.Legacy.DM;
using ServerManager.Lib.Legacy.ISM;
using ServerManager.Lib.Legacy.LM;
using ServerManager.Lib.Logs.EventLogs.Filters;
using ServerManager.Lib.Templates.DiskMonitors.DiskSpace;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using SM.IO;
using Xunit;
using static ServerManager.Tests.Legacy.LegacyDatTests;

namespace ServerManager.Tests.Legacy
{
  // Job 31: the importers of the older products (ISM, DM, LM) read their configuration files and write the
  // matching ServerManager settings into the service's data folder.
  public class LegacyImportTests : IStatus, IDisposable
  {
    private readonly string dir = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N"));
    private readonly string legacy;
    private readonly List<string> errors = new List<string>();

    public LegacyImportTests()
    {
      legacy = Path.Combine(dir, "legacy");
      Directory.CreateDirectory(legacy);
      // FileSystemHelper has no setter for its data folders: point them at the temp folder.
      foreach (string field in new[] { "commonApplicationDataPath", "userApplicationDataPath" })
        typeof(FileSystemHelper).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.Combine(dir, "sm"));
      foreach (LegacyApplication app in new[] { LegacyApplication.ISM, LegacyApplication.DM, LegacyApplication.LM })
        SM.Dat.BaseDat.SetDirectory(app, legacy);
    }

    public void Dispose()
    {
      FileSystemHelper.Initialize();
      Directory.Delete(dir, true);
    }

    // The importer keeps its results in working copies of the stores; the client sends them to the service.
    private static T Store<T>(object importer, string field)
    {
      return (T)typeof(BaseImporter).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(importer);
    }

    void IStatus.Status(Priority pri, string msg)
    {
      if (pri <= Priority.Error) errors.Add(msg);
    }

    [Fact]
    public void IsmMonitorsBecomeHostsTemplatesAndActions()
    {
      using (var bw = Create(legacy, "actions.dat", "AB9215424AA343C4A3A97BA0DC1067DD", 1))
      {
        bw.Write(1);
        bw.Write(7u); bw.Write("Email"); bw.Write((byte)1);
        bw.Write("Mail admins"); bw.Write(true);            // name, FireOnOk
        bw.Write((byte)1); bw.Write("ops@example.com");
        bw.Write("down"); bw.Write("%MONITOR% failed"); bw.Write("up"); bw.Write("%MONITOR% ok");
      }
      using (var bw = Create(legacy, "groups.dat", "48AC4E17FB4041B28C2F2D4B7CB03646", 1))
      {
        bw.Write(1); bw.Write(3u); bw.Write("Web servers");
      }
      using (var bw = Create(legacy, "monitors.dat", "9FCD8910CECD434899DC05365382956A", 1))
      {
        bw.Write(2);
        WriteMonitor(bw, 1, "Ping", "Ping web1", 3, 0);
        bw.Write(500);
        WriteMonitor(bw, 2, "CPU", "CPU web1", 0, 1);
        bw.Write(90); bw.Write(true); bw.Write(300);
      }

      using (var bw = Create(legacy, "dataproviders.dat", "8F9D6D42699C49F8B4E29CF8F5BD3349", 1))
      {
        bw.Write(1);
        bw.Write(2u); bw.Write("SQL Server"); bw.Write((byte)0);
        bw.Write("History"); bw.Write("db1"); bw.Write("ISM"); bw.Write(true);
        bw.Write(string.Empty); bw.Write(string.Empty); bw.Write(15); bw.Write(30);
      }

      var importer = new IsmImporter(new Dats(), this);
      importer.Execute();

      Assert.Empty(errors);
      var history = new Dats().DataProvidersDat.Items.Single(p => p.Name == "Internet Server Monitor History");  // saved at once
      Assert.Equal(DataProviderRoles.History, history.Role);
      Assert.Equal("db1", Assert.IsType<SqlServerDataProviderCfg>(history.BaseCfg).Host);
      var host = Store<HostsDat>(importer, "hostsDat").GetItem("web1");
      var group = Store<HostGroupsDat>(importer, "hostGroupsDat").Items.Single(g => g.Name == "Web servers");
      Assert.Contains(group.Id, host.GroupAssignmentsCfg.Ids);
      var actions = Store<ActionsDat>(importer, "actionsDat").Items;
      Assert.Equal(new[] { "Mail admins", "Mail admins (Recovery)" }, actions.Select(a => a.Name).Where(n => n.StartsWith("Mail")).OrderBy(n => n));
      var templatesDat = Store<TemplatesDat>(importer, "templatesDat");
      var templates = Store<HostTemplateLinksDat>(importer, "hostTemplateLinksDat").GetAssignedTemplateIds(host)
        .Select(id => templatesDat.GetItem(id)).ToList();
      Assert.Equal(2, templates.Count);
      var ping = (ServerManager.Lib.Templates.ServerMonitors.Ping.PingTemplateCfg)templates.Single(t => t.BaseCfg.Type == TemplateTypes.Ping).BaseCfg;
      Assert.Equal(500u, ping.Timeout);
      var cpu = (ServerManager.Lib.Templates.ServerMonitors.Cpu.CpuTemplateCfg)templates.Single(t => t.BaseCfg.Type == TemplateTypes.Cpu).BaseCfg;
      Assert.Equal(90, cpu.MaximumLoadPercentage);
      Assert.Equal(5, cpu.ErrorRateCfg.ErrorRateThresholdValue);     // 300 s at one check a minute
      Assert.Equal(actions.Single(a => a.Name == "Mail admins").Id, cpu.ErrorActionsCfg.ActionIdsCfg.Ids.Single());
      Assert.Equal(actions.Single(a => a.Name == "Mail admins (Recovery)").Id, cpu.RecoveryActionIdsCfg.Ids.Single());
      Assert.Equal(60, Store<SchedulesDat>(importer, "schedulesDat").GetItem(cpu.SchedulesCfg.ScheduleId).FixedCfg.EveryXSeconds);

      // The monitor tree: the legacy group, the parent monitor's own group, its dependents below it.
      var groups = Store<MonitorGroupsDat>(importer, "monitorGroupsDat");
      var hierarchy = Store<MonitorHierarchyLinksDat>(importer, "monitorHierarchyLinksDat");
      var pingGroup = (MonitorGroupCfg)groups.Items.Single(g => g.Name == "Ping web1");
      Assert.Equal("Web servers", groups.GetItem(pingGroup.ParentId).Name);
      var dependents = (MonitorGroupCfg)groups.GetChildren(pingGroup.Id).Single(g => g.Name == "Dependents");
      Assert.True(hierarchy.IsAssigned(pingGroup, new HostTemplateContainer(host, ping.TemplateCfg)));
      Assert.True(hierarchy.IsAssigned(dependents, new HostTemplateContainer(host, cpu.TemplateCfg)));
    }

    // Schedule (version 2): schedule string, exclusions (version 1, none).
    private static void WriteSchedule(BinaryWriter bw, string schedule)
    {
      bw.Write((byte)2); bw.Write(schedule); bw.Write((byte)1); bw.Write((byte)0);
    }

    // Action rules (version 1: auto clear, frequency, units), then the action ids (version 1, none).
    private static void WriteNoActions(BinaryWriter bw, bool withRules)
    {
      if (withRules) { bw.Write((byte)1); bw.Write(false); bw.Write((ushort)0); bw.Write((byte)0); }
      bw.Write((byte)1); bw.Write((byte)0);
    }

    private static void WriteSize(BinaryWriter bw, ulong max)
    {
      bw.Write((byte)1);
      bw.Write(false); bw.Write(0UL); bw.Write((byte)0);                      // no delta threshold
      bw.Write(true); bw.Write(max); bw.Write((byte)SizeThresholdUnits.Percent);
      WriteNoActions(bw, true);
    }

    [Fact]
    public void DmDiskBecomesDiskSpaceTemplateOfItsHost()
    {
      using (var bw = Create(legacy, "disks.dat", "65F5CDC9E8CA44DBAA56A3BD7C6CA8A2", 3))
      {
        bw.Write(1);
        bw.Write("FS1"); bw.Write(string.Empty);
        bw.Write(1);                                                             // one disk
        bw.Write("disk-1"); bw.Write(@"\\FS1\D$"); bw.Write("d.state");
        bw.Write(true); WriteSchedule(bw, "minutes=5");                          // size check every 5 minutes
        WriteSize(bw, 80); WriteSize(bw, 95);                                    // warning, critical
        bw.Write((byte)2); bw.Write(false); WriteSchedule(bw, "minutes=5"); WriteNoActions(bw, true);   // SMART off
        bw.Write((byte)1); bw.Write(false); bw.Write(false); WriteSchedule(bw, "minutes=5"); WriteNoActions(bw, false); // no defrag
        bw.Write((ushort)30);
        bw.Write((byte)2); bw.Write(false); WriteSchedule(bw, "minutes=5");      // temp files off
        bw.Write(true); bw.Write(true); bw.Write(false); bw.Write((ushort)0); WriteNoActions(bw, false);
        bw.Write((byte)1); bw.Write(false); WriteNoActions(bw, true);            // error actions off
      }

      using (var bw = Create(legacy, "groups.dat", "B7D03FE6F77B416D921C6E3DCEC2BA12", 1))
      {
        bw.Write(1); bw.Write("File servers"); bw.Write(1); bw.Write("FS1");
      }

      var importer = new DmImporter(new Dats(), this);
      importer.Execute();

      Assert.Empty(errors);
      var host = Store<HostsDat>(importer, "hostsDat").GetItem("FS1");
      var group = Store<HostGroupsDat>(importer, "hostGroupsDat").Items.Single(g => g.Name == "File servers");
      Assert.Equal(group.Id, host.GroupAssignmentsCfg.Ids.Single());
      var templatesDat = Store<TemplatesDat>(importer, "templatesDat");
      var template = Store<HostTemplateLinksDat>(importer, "hostTemplateLinksDat").GetAssignedTemplateIds(host)
        .Select(id => templatesDat.GetItem(id)).Single();
      var disk = Assert.IsType<DiskSpaceTemplateCfg>(template.BaseCfg);
      var share = disk.NetNameCfgs.Single();
      Assert.Equal("D$", share.Name);
      Assert.Equal(80m, share.WarningSizeCfg.MaxThreshold);
      Assert.Equal(95m, share.CriticalSizeCfg.MaxThreshold);
      Assert.Equal(SizeThresholdUnits.Percent, share.CriticalSizeCfg.MaxUnits);
      var schedule = Store<SchedulesDat>(importer, "schedulesDat").GetItem(disk.SchedulesCfg.ScheduleId);
      Assert.Equal(TimeSpan.FromMinutes(5), schedule.RangeCfg.Interval);
    }

    [Fact]
    public void LmGroupsFiltersAndSyslogServerAreImported()
    {
      using (var bw = Create(legacy, "groups.dat", "E223DF50D7264287BF16D0DAE96B7D98", 1))
      {
        bw.Write(1); bw.Write("Web"); bw.Write(2); bw.Write("WEB1"); bw.Write("WEB2");
      }
      using (var bw = Create(legacy, "filters.dat", "92C97271B77943269ACC05AC62BDB81E", 2))
      {
        bw.Write(1);
        bw.Write(4u); bw.Write((byte)0); bw.Write((byte)0);          // EVENT_LOG_SIMPLE
        bw.Write((byte)1); bw.Write("Errors");
        bw.Write(1);
        bw.Write("WEB*"); bw.Write("System"); bw.Write((byte)1); bw.Write((byte)1); bw.Write("disk");
        bw.Write(false); bw.Write(false); bw.Write("*"); bw.Write("*"); bw.Write("*"); bw.Write("7"); bw.Write((byte)0);
      }
      using (var bw = Create(legacy, "syslogserver.dat", "B58655344116408D99B09CF18AA8B4DA", 1))
      {
        bw.Write(true); bw.Write(65536); bw.Write((ushort)1514);    // UDP on, receive buffer, port
      }

      using (var bw = Create(legacy, "syslogs.dat", "C4CC0D0BB29E44278B91870B22D7CFD0", 8))
      {
        bw.Write(1);
        bw.Write("WEB1"); bw.Write(string.Empty);                       // host, saved group
        WriteSchedule(bw, "minutes=1"); bw.Write(false);                // monitoring schedule, off
        bw.Write((byte)1); bw.Write((ushort)0);                         // no filter/action assignments
        bw.Write((byte)4); bw.Write(true); bw.Write(4u);                // consolidated through the "Errors" filter
        bw.Write((byte)2); bw.Write(true); WriteSchedule(bw, "minutes=1");   // kept 30 days
        bw.Write((byte)0); bw.Write((ushort)30); bw.Write(false); bw.Write((ushort)0);
        bw.Write((byte)1); bw.Write(false); WriteNoActions(bw, true);   // error actions off
        bw.Write((byte)1); bw.Write(false); WriteSchedule(bw, "minutes=1");  // no data backup
        bw.Write(false); bw.Write(string.Empty); bw.Write(false); bw.Write(false); bw.Write(string.Empty);
      }

      var importer = new LmImporter(new Dats(), this);
      importer.Execute();

      Assert.Empty(errors);
      var web = Store<HostGroupsDat>(importer, "hostGroupsDat").Items.Single(g => g.Name == "Web");
      var hosts = Store<HostsDat>(importer, "hostsDat");
      Assert.All(new[] { "WEB1", "WEB2" }, h => Assert.Equal(web.Id, hosts.GetItem(h).GroupAssignmentsCfg.Ids.Single()));
      var filter = Store<FiltersDat>(importer, "filtersDat").GetItem("Errors");
      var criterion = Assert.IsType<SimpleFilterCfg>(filter.BaseCfg).Criteria.Single();
      Assert.Equal("System", criterion.Log);
      Assert.Equal("7", criterion.Event);
      var templatesDat = Store<TemplatesDat>(importer, "templatesDat");
      var templates = Store<HostTemplateLinksDat>(importer, "hostTemplateLinksDat").GetAssignedTemplateIds(hosts.GetItem("WEB1"))
        .Select(id => templatesDat.GetItem(id).BaseCfg).ToList();
      var consolidation = templates.OfType<SyslogConsolidationTemplateCfg>().Single();
      Assert.Equal(filter.Id, consolidation.ConsolidationFilterId);
      var retention = templates.OfType<LogRepositoryRetentionPolicyTemplateCfg>().Single();
      Assert.Equal(retention.TemplateCfg.Id, consolidation.LogRepositoryRetentionPolicyTemplateIdsCfg.Ids.Single());
      var saved = new Dats().SyslogServerDat;                          // saved at once, not through Commit
      Assert.True(saved.UdpEnabled);
      Assert.Equal(1514, saved.UdpPort);
    }
  }
}
