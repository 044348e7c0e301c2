using System.Collections.Generic;
using System.IO;
using System.Linq;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Logging;
using ServerManager.Lib.SvImporter;
using ServerManager.Lib.SvImporter.DiskImporter;
using ServerManager.Lib.SvImporter.HostImporter;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.DiskMonitors;
using Xunit;

namespace ServerManager.Tests.Client
{
  // Job 30: File > Import Host List reads a CSV or TXT file into hosts, assigned to the groups and
  // templates picked in the wizard (HostImporterCfg, run by the wizard's execute page).
  public class SvImporterTests : IStatus
  {
    private readonly List<string> messages = new List<string>();

    void IStatus.Status(Priority pri, string msg)
    {
      messages.Add(pri + ": " + msg);
    }

    private HostImporterCfg Importer(TempDats t, string fileName, string text)
    {
      var hostGroup = new HostGroupCfg(t.Dats, "Imported");
      t.Dats.HostGroupsDat.AddItem(hostGroup, true);
      var cfg = new HostImporterCfg(t.Dats) { FileName = Path.Combine(t.Dir, fileName) };
      File.WriteAllText(cfg.FileName, text);
      cfg.HostGroupsCfg.Ids.Add(hostGroup.Id);
      return cfg;
    }

    [Fact]
    public void CsvRowsBecomeHostsOfTheChosenGroupsAndTemplateGroup()
    {
      using (var t = new TempDats())
      {
        HostImporterCfg cfg = Importer(t, "hosts.csv",
          "Name;Address;Alias\r\n\"web01\";;'Web server'\r\ndb01;10.0.0.5;\r\nbad host;;\r\n;;nothing\r\n");
        cfg.Delimiter = SvDelimiters.SEMICOLON;
        cfg.StartOnLineNumber = 2;
        cfg.SetColumn(new ColumnDefinition(0, ColumnTypes.HOST));
        cfg.SetColumn(new ColumnDefinition(1, ColumnTypes.IP));
        cfg.SetColumn(new ColumnDefinition(2, ColumnTypes.ALIAS));
        cfg.TemplateGroupsCfg.Ids.Add(t.Dats.TemplateGroupsDat.GetItem("Sample Templates").Id);

        List<string[]> rows = cfg.ReadCsvList(0, ref cancel);
        Assert.Equal(new[] { "web01", "", "Web server" }, rows[0]);

        cfg.Execute(this, ref cancel);
        Assert.Contains("Info: Added 'web01'", messages);
        Assert.Contains("Info: Added '10.0.0.5'", messages);   // an address is the host's key
        Assert.Contains("Info: Assigned.  Host: 10.0.0.5  Template Group: Sample Templates", messages);
        Assert.Single(messages, m => m.StartsWith("Error: ") && m.Contains("bad host"));
        Assert.Contains("Error: 'bad host' on line 4 is not a valid computer name or IP address.", messages);   // the header is line 1
        Assert.Equal("Info: ========== Import complete: 2 added, 2 updated, 2 errored ==========", messages.Last());
      }
    }

    private bool cancel;

    [Theory]
    [InlineData(TemplateTypes.DiskSpace)]
    [InlineData(TemplateTypes.Defrag)]
    [InlineData(TemplateTypes.Smart)]
    public void TxtSharesBecomeOneTemplatePerHostOfTheChosenType(TemplateTypes type)
    {
      using (var t = new TempDats())
      {
        var hostGroup = new HostGroupCfg(t.Dats, "Imported");
        t.Dats.HostGroupsDat.AddItem(hostGroup, true);
        var cfg = new DiskImporterCfg(t.Dats) { FileName = Path.Combine(t.Dir, "disks.txt"), TemplateType = type };
        File.WriteAllText(cfg.FileName, "\\\\srv1\\d$\r\nc:\\data\r\n\\\\srv1\\e$\r\n\\\\srv2\\data\r\n");
        cfg.HostGroupsCfg.Ids.Add(hostGroup.Id);
        cfg.TemplateGroupCfg = (TemplateGroupCfg)t.Dats.TemplateGroupsDat.GetItem("Sample Templates");

        cfg.Execute(this, ref cancel);
        Assert.Single(messages, m => m.StartsWith("Error: ") && m.Contains("c:\\data"));
        Assert.Equal(2, cfg.TemplateCfgs.Count);
        var srv1 = (INetNamesCfg)cfg.TemplateCfgs[0].BaseCfg;
        Assert.Equal(new[] { "d$", "e$" }, srv1.INetNameCfgs.Select(n => n.Name));
        Assert.Equal("Info: ========== Import complete: 2 hosts added, 0 host updated, 2 templates added, 1 errored ==========", messages.Last());
      }
    }

    // Run again (Back, then Next on the execute page), the import builds templates for its own
    // file's hosts only and counts this run alone.
    [Fact]
    public void ASecondDiskImportCountsAndBuildsOnlyItsOwnHosts()
    {
      using (var t = new TempDats())
      {
        var hostGroup = new HostGroupCfg(t.Dats, "Imported");
        t.Dats.HostGroupsDat.AddItem(hostGroup, true);
        var cfg = new DiskImporterCfg(t.Dats) { FileName = Path.Combine(t.Dir, "disks.txt"), TemplateType = TemplateTypes.DiskSpace };
        File.WriteAllText(cfg.FileName, "\\\\srv1\\d$\r\n\\\\srv2\\e$\r\n");
        cfg.HostGroupsCfg.Ids.Add(hostGroup.Id);
        cfg.TemplateGroupCfg = (TemplateGroupCfg)t.Dats.TemplateGroupsDat.GetItem("Sample Templates");
        cfg.Execute(this, ref cancel);

        File.WriteAllText(cfg.FileName, "\\\\srv3\\f$\r\n");
        cfg.Execute(this, ref cancel);
        Assert.Single(cfg.TemplateCfgs);
        Assert.Equal("Info: ========== Import complete: 1 hosts added, 0 host updated, 1 templates added, 0 errored ==========", messages.Last());
      }
    }

    // A bad line is named by its place in the file, counting the good lines and the lines
    // skipped before the start line.
    [Theory]
    [InlineData("disks.txt", "\\\\srv1\\d$\r\n\\\\srv2\\e$\r\nc:\\data\r\n", 1, "Error: The line 'c:\\data' (line 3) is not of the form computer,disk.")]
    [InlineData("disks.csv", "srv1,d$\r\nsrv2,e$\r\nbad host,f$\r\n", 1, "Error: 'bad host' on line 3 is not a valid computer name or IP address.")]
    [InlineData("disks.txt", "# shares\r\n\\\\srv1\\d$\r\nc:\\data\r\n", 2, "Error: The line 'c:\\data' (line 3) is not of the form computer,disk.")]
    public void DiskImportNamesTheLineOfABadRow(string fileName, string text, int startLine, string error)
    {
      using (var t = new TempDats())
      {
        var hostGroup = new HostGroupCfg(t.Dats, "Imported");
        t.Dats.HostGroupsDat.AddItem(hostGroup, true);
        var cfg = new DiskImporterCfg(t.Dats) { FileName = Path.Combine(t.Dir, fileName), TemplateType = TemplateTypes.DiskSpace };
        File.WriteAllText(cfg.FileName, text);
        cfg.StartOnLineNumber = startLine;
        if (fileName.EndsWith(".csv"))
        {
          cfg.SetColumn(new ColumnDefinition(0, ColumnTypes.HOST));
          cfg.SetColumn(new ColumnDefinition(1, ColumnTypes.SHARE));
        }
        cfg.HostGroupsCfg.Ids.Add(hostGroup.Id);
        cfg.TemplateGroupCfg = (TemplateGroupCfg)t.Dats.TemplateGroupsDat.GetItem("Sample Templates");

        cfg.Execute(this, ref cancel);
        Assert.Contains(error, messages);
      }
    }

    [Fact]
    public void TxtHostImportNamesTheLineOfABadHost()
    {
      using (var t = new TempDats())
      {
        HostImporterCfg cfg = Importer(t, "hosts.txt", "web1\r\nweb2\r\nbad host\r\n");

        cfg.Execute(this, ref cancel);
        Assert.Contains("Error: 'bad host' on line 3 is not a valid computer name or IP address.", messages);
      }
    }

    [Fact]
    public void TxtImportOverTheTrialsFiftyNodesIsRefusedAndNothingIsSaved()
    {
      using (var t = new TempDats())
      {
        string hosts = string.Join("\r\n", Enumerable.Range(1, 50).Select(i => "host" + i));
        HostImporterCfg cfg = Importer(t, "hosts.txt", hosts);
        cfg.TemplatesCfg.Ids.Add(t.Dats.TemplatesDat.GetItems(ServerManager.Lib.Templates.TemplateTypes.Ping)[0].Id);

        cfg.Execute(this, ref cancel);
        Assert.StartsWith("Error: License Violation.  Unable to save changes.", messages.Last());
        Assert.Contains("Maximum # of Hosts Licensed: 50  Requested: 51", messages.Last());
      }
    }
  }
}
