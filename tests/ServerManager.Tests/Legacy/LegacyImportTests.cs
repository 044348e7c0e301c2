using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Legacy;
using ServerManager.Lib.Legacy.ISM;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Logging;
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
      // RenneNor has no setter for its data folders: point them at the temp folder.
      foreach (string field in new[] { "commonApplicationDataPath", "userApplicationDataPath" })
        typeof(RenneNor).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.Combine(dir, "sm"));
      foreach (LegacyApplication app in new[] { LegacyApplication.ISM, LegacyApplication.DM, LegacyApplication.LM })
        SM.Dat.BaseDat.SetDirectory(app, legacy);
    }

    public void Dispose()
    {
      RenneNor.Initialize();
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

      var importer = new IsmImporter(new Dats(), this);
      importer.Execute();

      Assert.Empty(errors);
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
    }
  }
}
