using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ListControl = BinaryComponents.SuperList.ListControl;
using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Export;
using ServerManager.Lib.IO;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.LogRepository.FileSystem;
using ServerManager.Lib.Logs.EventLogs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Views.EventLogs;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Lib.Views.TextLogs;
using Xunit;

namespace ServerManager.Tests.Logs
{
  // A log view's "Save As" (job 43): the entries shown go to the file type its extension names; the
  // .slf/.elf files the views write are opened again by the same repository classes (job 45).
  public class LogExportTests : IDisposable
  {
    private readonly string dir = Path.Combine(Path.GetTempPath(), "lx-" + Guid.NewGuid().ToString("N"));
    private readonly Dats dats;

    public LogExportTests()
    {
      Directory.CreateDirectory(dir);
      dats = LogRepositoryTests.NewDats(dir);
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
    }

    private SyslogViewerActionData SyslogView()
    {
      return new SyslogViewerActionData(dats)
      {
        Host = "10.1.1.1", Name = "10.1.1.1\\Syslog", Filter = "All",
        Entries = new[] { LogRepositoryTests.Entry("<34>su: login failed", 1),
                          LogRepositoryTests.Entry("<14>disk & fan ok", 0) }
      };
    }

    [Theory]
    [InlineData("csv", "su: login failed")]
    [InlineData("txt", "su: login failed")]
    [InlineData("html", "disk &amp; fan ok")]
    [InlineData("pdf", "su: login failed")]
    public void SyslogViewIsWrittenInTheFormatOfTheExtension(string ext, string expected)
    {
      string template = ext == "html" || ext == "pdf"
        ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HtmlTemplates", "syslog-view.html") : null;
      string file = FileExportFactory.Export(Path.Combine(dir, "view." + ext), SaveOptions.OVERWRITE, SyslogView(), template, null);

      string text = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(file));
      Assert.Contains(expected, text);
      if (ext == "csv")
        Assert.Contains("Date,Time,Computer,Log,Priority,Facility,Message", text);
      if (ext == "pdf")
        Assert.StartsWith("%PDF", text);
    }

    // Save Logs As in a syslog or event log view: each type the export writes for the view is in the dialog's type
    // list, and a type picked there with no extension typed gives the name its extension and writes that format.
    [Theory]
    [InlineData(false, "PDF files", ".pdf")]
    [InlineData(true, "HTML files", ".html")]
    public void LogViewIsSavedAsTheTypePickedInTheDialog(bool eventLog, string type, string ext)
    {
      Control view;
      if (eventLog)
      {
        var ev = new BaseEventLogViewCtrl { ListControl = new ListControl() };
        ev.ListControl.Items.Add(new ServerManager.Lib.Views.EventLogs.MyListItem(new CBEventLogEntry("System", "web1", "bad block")
          { Source = "Disk", Category = "None", User = "N/A", TimeGenerated = LogRepositoryTests.Day1.Ticks }));
        ev.Initialize(dats);
        view = ev;
      }
      else
      {
        var sv = new BaseSyslogViewCtrl { ListControl = new ListControl() };
        foreach (SyslogEntry e in SyslogView().Entries)
          sv.ListControl.Items.Add(new ServerManager.Lib.Views.Syslogs.MyListItem(e));
        sv.Initialize(dats);
        view = sv;
      }
      SaveThroughDialog(view, type);
      string text = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(Path.Combine(dir, "view" + ext)));
      if (ext == ".pdf")
        Assert.StartsWith("%PDF", text);
      if (ext == ".html")
        Assert.Contains(eventLog ? "bad block" : "su: login failed", text);
    }

    // Export in the real-time view of a .log file (File > Open, jobs 43, 45): the lines the view read from the file are
    // written to the file picked in the dialog, under the view's host and file.
    [Fact]
    public void OpenedTextLogIsExportedWithItsHostAndFile()
    {
      string log = Path.Combine(dir, "app.log");
      File.WriteAllLines(log, new[] { "boot", "disk ok", "halt" });
      using (var view = new TextLogCtrl())
      {
        WindowThread window = Open(view, log);
        var lst = (ListControl)typeof(TextLogCtrl).GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        Action next;
        while (lst.Items.Count < 3 && window.Queue.TryTake(out next, 10000))
          next();
        SaveThroughDialog(view, "CSV files");
        StopReader(view);
      }
      string[] csv = File.ReadAllLines(Path.Combine(dir, "view.csv"));
      Assert.Equal("Computer,web1", csv[0]);
      Assert.Equal("Log," + log, csv[1]);
      Assert.Equal(new[] { ",boot", ",disk ok", ",halt" }, csv.Skip(5).Select(l => l.Substring(l.LastIndexOf(","))).ToArray());
    }

    // Previous Page in the real-time view of a .log (jobs 41, 43): the page read last is placed in front of the rows
    // read before it, and Export writes the rows in the view's order, the file's, not in the order they were read.
    [Fact]
    public void TextLogPageReadAfterTheRowsBelowItIsExportedInTheViewsOrder()
    {
      string log = Path.Combine(dir, "app.log");
      File.WriteAllLines(log, Enumerable.Range(1, 2500).Select(i => "FLD-" + i.ToString("0000")));
      using (var view = new TextLogCtrl())
      {
        WindowThread window = Open(view, log);
        var lc = (ServerManager.Lib.Forms.LoadingCircle)typeof(TextLogCtrl).GetField("lc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        Action next;
        while (lc.Active && window.Queue.TryTake(out next, 10000))
          next();
        // Last Page lists 2101-2500.
        typeof(TextLogCtrl).GetMethod("ViewLastPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
        while (lc.Active && window.Queue.TryTake(out next, 10000))
          next();
        // The first press selects the first row, the second reads the page before it.
        view.ViewPreviousPage();
        view.ViewPreviousPage();
        while (lc.Active && window.Queue.TryTake(out next, 10000))
          next();
        SaveThroughDialog(view, "CSV files");
        StopReader(view);
      }
      string[] csv = File.ReadAllLines(Path.Combine(dir, "view.csv"));
      Assert.Equal(Enumerable.Range(1701, 800).Select(i => ",FLD-" + i.ToString("0000")).ToArray(), csv.Skip(5).Select(l => l.Substring(l.LastIndexOf(","))).ToArray());
    }

    // Opening a .log longer than one read batch (400 entries) lists it from its first entry, up to 2000 rows.
    [Fact]
    public void OpenedTextLogListsItsFirstEntries()
    {
      string log = Path.Combine(dir, "app.log");
      File.WriteAllLines(log, Enumerable.Range(1, 1000).Select(i => "FLD-" + i.ToString("0000")));
      using (var view = new TextLogCtrl())
      {
        WindowThread window = Open(view, log);
        var lc = (ServerManager.Lib.Forms.LoadingCircle)typeof(TextLogCtrl).GetField("lc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        var lst = (ListControl)typeof(TextLogCtrl).GetField("lst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
        Action next;
        while (lc.Active && window.Queue.TryTake(out next, 10000))
          next();
        Assert.Equal(Enumerable.Range(1, 1000).Select(i => "FLD-" + i.ToString("0000")).ToArray(), lst.Items.ToArray().Cast<ServerManager.Lib.Views.TextLogs.MyListItem>().Select(m => m.Entry.Message).ToArray());
        StopReader(view);
      }
    }

    // The view's Export through the Save dialog, as the type picked there to dir\view.
    private void SaveThroughDialog(Control view, string type)
    {
      using (var timer = new Timer { Interval = 100 })
      {
        timer.Tick += delegate
        {
          foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
          {
            // Save As: the type list, then the file name. Any other form ("Would you like to open ...?", an error) or
            // a type not listed is closed.
            ComboBox[] boxes = f.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ToArray();
            int index = boxes.Length != 2 ? -1 : boxes[0].Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith(type));
            if (index < 0)
            {
              f.Close();
              continue;
            }
            boxes[0].SelectedIndex = index;
            boxes[1].Text = Path.Combine(dir, "view");
            f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
          }
        };
        timer.Start();
        view.GetType().GetMethod("Export", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(view, null);
      }
    }

    // Opens the .log in the view as web1's. The reader reports its entries to the thread that opened the view, as to
    // the client's window: here to the returned queue.
    private WindowThread Open(TextLogCtrl view, string log)
    {
      view.Initialize(dats, null, DateTime.Now);
      var window = new WindowThread();
      var old = System.Threading.SynchronizationContext.Current;
      System.Threading.SynchronizationContext.SetSynchronizationContext(window);
      try { view.SetCfg("web1", log, null); }
      finally { System.Threading.SynchronizationContext.SetSynchronizationContext(old); }
      return window;
    }

    // Stops the reader as closing the view does.
    private static void StopReader(TextLogCtrl view)
    {
      ((System.ComponentModel.BackgroundWorker)typeof(TextLogCtrl).GetField("t", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).CancelAsync();
      ((System.Threading.AutoResetEvent)typeof(TextLogCtrl).GetField("threadEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).Set();
    }

    // The window's thread: what the view's reader posts it waits in its queue until the window takes it.
    private sealed class WindowThread : System.Threading.SynchronizationContext
    {
      public readonly System.Collections.Concurrent.BlockingCollection<Action> Queue = new System.Collections.Concurrent.BlockingCollection<Action>();
      public override void Post(System.Threading.SendOrPostCallback d, object state) { Queue.Add(() => d(state)); }
      public override System.Threading.SynchronizationContext CreateCopy() { return this; }
    }

    // File > Save Logs As and E-mail Logs (jobs 43, 44): a stored log is written whole, in the format of the extension.
    [Theory]
    [InlineData("csv")]
    [InlineData("txt")]
    [InlineData("html")]
    [InlineData("pdf")]
    [InlineData("slf")]
    public void StoredSyslogIsSavedInTheFormatOfTheExtension(string ext)
    {
      IRepositorySyslog rep = SyslogRepositoryFactory.Create(dats, "10.1.1.1");
      foreach (SyslogEntry e in SyslogView().Entries)
        rep.Append(e);
      object overrideData = ext == "csv" ? false
        : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HtmlTemplates", "syslog.html");
      string file = FileExportFactory.Export(dats, Path.Combine(dir, "saved." + ext), rep, overrideData, null);

      if (ext == "slf")
      {
        var saved = new FileSystemSyslogRepository(dats, file);
        saved.Open();
        Assert.Equal("su: login failed", saved.GetNext().Message);
        saved.Close();
        return;
      }
      string text = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(file));
      Assert.Contains("su: login failed", text);
      Assert.Contains("disk ", text);
    }

    // A stored log saved under a name made of its tags: the host\log name becomes one file name, not a folder.
    [Theory]
    [InlineData(true, "web01_Application.csv")]
    [InlineData(false, "web01_Syslog.csv")]
    public void StoredLogSavedUnderItsNameTagStaysInTheFolder(bool eventLog, string expected)
    {
      IRepositoryLog rep = eventLog ? (IRepositoryLog)EventLogRepositoryFactory.Create(dats, "web01", "Application")
        : SyslogRepositoryFactory.Create(dats, "web01");
      string file = FileExportFactory.Export(dats, Path.Combine(dir, "{NAME}.csv"), rep, false, null);

      Assert.Equal(Path.Combine(dir, expected), file);
    }

    // A backup's encrypted copy (job 47): extracted with its key into another folder, it opens as the .slf it was.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SavedSlfOpensWithItsEntries(bool encrypted)
    {
      string file = FileExportFactory.Export(Path.Combine(dir, "view.slf"), SaveOptions.OVERWRITE, SyslogView(), null, null);
      if (encrypted)
      {
        string cbx = CryptographyHelper.Encrypt(file, "s3cret key");
        Directory.CreateDirectory(Path.Combine(dir, "out"));
        file = CryptographyHelper.Decrypt(cbx, "s3cret key", Path.Combine(dir, "out"));
        Assert.Equal(Path.Combine(dir, "out", "view.slf"), file);
      }

      var rep = new FileSystemSyslogRepository(dats, file);
      rep.Open();
      var read = new List<SyslogEntry>();
      for (SyslogEntry e = rep.GetNext(); e != null; e = rep.GetNext())
        read.Add(e);
      rep.Close();

      Assert.Equal(new[] { "su: login failed", "disk & fan ok" }, read.ConvertAll(e => e.Message));
      Assert.Equal(LogRepositoryTests.Day1.AddDays(1), read[0].DateTime);
      Assert.Equal(Facility.Auth, read[0].Facility);
    }

    [Fact]
    public void SavedElfOpensWithItsEntries()
    {
      var entry = new CBEventLogEntry("System", "web1", "bad block")
      {
        Level = System.Diagnostics.EventLogEntryType.Error, Source = "Disk", Category = "None", EventIdentifier = 7,
        User = "N/A", TimeGenerated = LogRepositoryTests.Day1.Ticks
      };
      var data = new EventLogViewerActionData(dats) { Entries = new[] { entry } };
      string file = FileExportFactory.Export(Path.Combine(dir, "view.elf"), SaveOptions.OVERWRITE, data, null, null);

      var rep = new FileSystemEventLogRepository(dats, file);
      rep.Open();
      CBEventLogEntry read = rep.GetNext();
      Assert.Null(rep.GetNext());
      rep.Close();

      Assert.Equal("bad block", read.Message);
      Assert.Equal("Disk", read.Source);
      Assert.Equal(7u, read.EventIdentifier);
      Assert.Equal(System.Diagnostics.EventLogEntryType.Error, read.Level);
      Assert.Equal(LogRepositoryTests.Day1, read.DateTime);
    }
  }
}
