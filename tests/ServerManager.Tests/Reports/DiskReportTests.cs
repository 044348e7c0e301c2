using System;
using System.IO;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.DiskMonitors;
using Xunit;

namespace ServerManager.Tests.Reports
{
  // Disk explorer reports (job 37) as the service runs them: the report scans a directory tree and its
  // complete action writes the rows out.
  public class DiskReportTests
  {
    [Theory]
    [InlineData(ReportTypes.LargestFiles, "big.bin")]
    [InlineData(ReportTypes.DuplicateFiles, "dup.txt")]
    [InlineData(ReportTypes.FileExtension, ".bin")]
    [InlineData(ReportTypes.RecentlyAccessedFiles, "big.bin")]
    [InlineData(ReportTypes.LeastAccessedFiles, "old.txt")]
    // The HTML page that print and e-mail send, from the report's template.
    [InlineData(ReportTypes.LargestFiles, "big.bin</td>", ".html")]
    [InlineData(ReportTypes.DuplicateFiles, "<td>dup.txt</td>", ".html")]
    [InlineData(ReportTypes.LeastAccessedFiles, "old.txt</td>", ".html")]
    [InlineData(ReportTypes.AccessPermissions, "tree</td><td>Everyone</td>", ".html")]
    [InlineData(ReportTypes.FileExtension, "<td>.bin</td>", ".html")]
    public void DiskReportListsTheTreeItScanned(ReportTypes type, string expected, string format = ".csv")
    {
      using (var data = new ReportTestData())
      {
        string tree = Path.Combine(data.Dir, "tree");
        Directory.CreateDirectory(Path.Combine(tree, "sub"));
        File.WriteAllBytes(Path.Combine(tree, "big.bin"), new byte[50000]);
        File.WriteAllText(Path.Combine(tree, "dup.txt"), "same content");
        File.WriteAllText(Path.Combine(tree, "sub", "dup.txt"), "same content");
        File.SetLastWriteTime(Path.Combine(tree, "dup.txt"), new DateTime(2024, 1, 1));
        File.SetLastWriteTime(Path.Combine(tree, "sub", "dup.txt"), new DateTime(2024, 1, 1));
        File.WriteAllText(Path.Combine(tree, "sub", "old.txt"), "x");
        File.SetLastAccessTime(Path.Combine(tree, "sub", "old.txt"), DateTime.Now.AddYears(-3));

        var report = data.NewReport(type);
        var cfg = (BaseDirectoriesReportCfg)report.BaseCfg;
        cfg.DirectoriesCfg.AddDirectory(tree);
        report.CompleteActionIdsCfg.AddId(data.FileAction("r" + format).Id);

        var log = new StatusLog();
        cfg.Initialize(log);
        var result = cfg.Execute();

        Assert.True(result.Exception == null, result.Exception + "\n" + log);
        string csv = Path.Combine(data.Dir, "out", "r" + format);
        Assert.True(File.Exists(csv), log.ToString());
        Assert.Contains(expected, File.ReadAllText(csv));
      }
    }
  }
}
