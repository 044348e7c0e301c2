using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Reports.DiskMonitors;
using ServerManager.Lib.Reports.DiskMonitors.DuplicateFiles;
using ServerManager.Lib.Reports.DiskMonitors.LargestFiles;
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

    // Cancel clicked while the one configured directory's last subfolder is scanned: the scan ends as canceled,
    // not with the files found so far as if it had completed.
    [Theory]
    [InlineData(ReportTypes.LargestFiles)]
    [InlineData(ReportTypes.RecentlyAccessedFiles)]
    [InlineData(ReportTypes.LeastAccessedFiles)]
    [InlineData(ReportTypes.AccessPermissions)]
    public void DiskReportCanceledInASubfolderEndsAsCanceled(ReportTypes type)
    {
      using (var data = new ReportTestData())
      {
        string tree = Path.Combine(data.Dir, "tree"), sub = Path.Combine(tree, "sub");
        Directory.CreateDirectory(Path.Combine(sub, "deeper"));
        File.WriteAllText(Path.Combine(tree, "a.txt"), "x");
        File.WriteAllText(Path.Combine(sub, "b.txt"), "x");
        var cfg = (BaseDirectoriesReportCfg)data.NewReport(type).BaseCfg;
        cfg.DirectoriesCfg.AddDirectory(tree);
        var permissions = cfg as ServerManager.Lib.Reports.DiskMonitors.AccessPermissions.AccessPermissionsReportCfg;
        if (permissions != null) permissions.OptionsCfg.IncludeSubDirs = permissions.OptionsCfg.IncludeFiles = true;
        cfg.Initialize(new CancelOn(sub, cfg));

        var run = cfg.GetType().GetMethod("ExecuteFromUI");
        var e = Assert.Throws<TargetInvocationException>(() => run.Invoke(cfg, null));
        Assert.Equal("Report canceled.", e.InnerException.Message);
      }
    }

    // The user's Cancel, clicked as the scan reports the given folder.
    private sealed class CancelOn : IStatus
    {
      private readonly string dir;
      private readonly BaseReportCfg cfg;
      public CancelOn(string dir, BaseReportCfg cfg) { this.dir = dir; this.cfg = cfg; }
      public void Status(Priority pri, string msg) { if (msg == dir) cfg.SignalStop(); }
    }

    // Disks > Largest Files in the client: a file's icon is drawn inside its row, not over the row below.
    [Fact]
    public void LargestFilesListDrawsTheFileIconInsideItsRow()
    {
      string file = Path.GetTempFileName();
      using (var view = new LargestFilesReportDocumentViewCtrl())
      using (var bmp = new Bitmap(640, 200))
      {
        var lst = (BinaryComponents.SuperList.ListControl)view.GetType().GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        lst.Size = bmp.Size;
        lst.AddItems(new[] { new LargestFilesReportItem(new Delimon.Win32.IO.FileInfo(file), 1) }, true);
        lst.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
        File.Delete(file);
        int rowBottom = 1 + lst.Font.Height + 8 + lst.DefaultRowHeight;   // border, header, the one row
        var below = from x in Enumerable.Range(2, 18) from y in Enumerable.Range(rowBottom, 20) select bmp.GetPixel(x, y).ToArgb();
        Assert.All(below, c => Assert.Equal(lst.BackColor.ToArgb(), c));
      }
    }

    // Disks > Largest Files: a path wider than the File column stays in its cell (not over Size), and the
    // underscores of its last line still show.
    [Fact]
    public void LargestFilesListKeepsALongPathInsideItsColumn()
    {
      string file = Path.Combine(Path.GetTempPath(), "big_file_" + new string('w', 120) + ".bin");
      File.WriteAllText(file, "x");
      using (var view = new LargestFilesReportDocumentViewCtrl())
      using (var bmp = new Bitmap(640, 200))
      {
        var lst = (BinaryComponents.SuperList.ListControl)view.GetType().GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        lst.Size = bmp.Size;
        lst.AddItems(new[] { new LargestFilesReportItem(new Delimon.Win32.IO.FileInfo(file), 1) }, true);
        lst.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
        File.Delete(file);
        int rowBottom = 1 + lst.Font.Height + 8 + lst.DefaultRowHeight, nameRight = 1 + lst.Columns[0].Width + lst.Columns[1].Width;
        Func<int, int, bool> ink = (x, y) => bmp.GetPixel(x, y).ToArgb() != lst.BackColor.ToArgb();
        Assert.False(Enumerable.Range(nameRight - 3, 30).Any(x => Enumerable.Range(rowBottom - 18, 17).Any(y => ink(x, y))));
        Assert.True(Enumerable.Range(21, nameRight - 24).Any(x => ink(x, rowBottom - 2)));   // the underscore row
      }
    }

    // Disks > Largest Files on /usr: the scan's status list keeps the last 1,000 messages, one a folder; dropping
    // the oldest for each new one lays out only the new row, not every row again (the dialog froze for minutes).
    [Fact]
    public void ScanStatusListLaysOutOnlyTheNewRowWhenItDropsTheOldest()
    {
      using (var lst = new StatusCtrl())
      {
        var rows = typeof(BinaryComponents.SuperList.ListControl).GetField("rows", BindingFlags.NonPublic | BindingFlags.Instance);
        for (int i = 0; i <= StatusCtrl.MAX_ROW_COUNT; i++) lst.AppendStatus(Priority.Info, "/usr/share/" + i);
        var before = ((IList)rows.GetValue(lst)).Cast<object>().ToList();
        lst.AppendStatus(Priority.Info, "/usr/share/next");
        Assert.Single(((IList)rows.GetValue(lst)).Cast<object>().Except(before));
      }
    }

    // Disks > Duplicate Files on /usr: each folder's message waits for the window, so a Cancel the window handles
    // while the scan runs stops the scan, not only after every folder's message was shown (the dialog froze for minutes).
    [Fact]
    public void DuplicateFilesScanWaitsForTheWindowSoCancelStopsIt()
    {
      using (var data = new ReportTestData())
      {
        string tree = Path.Combine(data.Dir, "tree");
        for (int i = 0; i < 200; i++) Directory.CreateDirectory(Path.Combine(tree, "d" + i));
        var cfg = (DuplicateFilesReportCfg)data.NewReport(ReportTypes.DuplicateFiles).BaseCfg;
        cfg.DirectoriesCfg.AddDirectory(tree);
        var worker = new DuplicateFilesReportBackgroundWorker(cfg);
        var log = new StatusLog();
        var window = new WindowThread();
        var old = SynchronizationContext.Current;
        using (var dialog = new DiskMonitorBackgroundStatusForm(worker))
        {
          // The dialog starts the scan on the window's thread.
          SynchronizationContext.SetSynchronizationContext(window);
          try { worker.RunAsync(dialog, log); }
          finally { SynchronizationContext.SetSynchronizationContext(old); }
          Thread.Sleep(500);   // the window busy (painting) while the scan runs; then Cancel is clicked
          worker.Cancel();
          Action next;
          while (!log.ToString().Contains("Complete") && window.Queue.TryTake(out next, 10000)) next();
          Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
          Assert.True(log.ToString().Split('\n').Length < 20, log.ToString());   // 200 folders, each scanned twice
        }
      }
    }

    // The window's thread: what a worker posts or sends it waits in its queue until the window takes it.
    private sealed class WindowThread : SynchronizationContext
    {
      public readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
      public override void Post(SendOrPostCallback d, object state) { Queue.Add(() => d(state)); }
      public override void Send(SendOrPostCallback d, object state)
      {
        using (var done = new ManualResetEventSlim())
        {
          Queue.Add(() => { d(state); done.Set(); });
          done.Wait();
        }
      }
      public override SynchronizationContext CreateCopy() { return this; }
    }
  }
}
