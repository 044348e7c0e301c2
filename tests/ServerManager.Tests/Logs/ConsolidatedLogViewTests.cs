using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Data;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Entries;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Logs.TextLogs.Entries;
using ServerManager.Lib.Views;
using ServerManager.Lib.Views.Syslogs;
using ServerManager.Service.Ipc;
using ServerManager.Service.Syslog;
using ServerManager.Tests.Service;
using Xunit;
using TextLogInputData = ServerManager.Lib.Views.TextLogs.TextLogInputData;
using TextLogOutputMaxRowData = ServerManager.Lib.Views.TextLogs.TextLogOutputMaxRowData;

namespace ServerManager.Tests.Logs
{
  // Logs > View (job 40): the client's consolidated syslog view asks the service over IPC; the service reads its
  // log repository and sends the entries the view's severity buttons let through. Logs > Merge (job 42): the merged
  // view's report request gets the entries of every picked log. Logs > Watch (job 41): a message the syslog server
  // receives reaches the subscribed client.
  public class ConsolidatedLogViewTests : IDisposable, ISyslogMaxRowReaderObserver, ISyslogReaderObserver, ITextLogMaxRowReaderObserver
  {
    private readonly ServiceDataFolder folder = new ServiceDataFolder();
    private readonly List<SyslogOutputMaxRowData> replies = new List<SyslogOutputMaxRowData>();
    private IpcServer server;
    private IpcClient client;

    public void OnLogMessageReceived(FunctionLogMessage logMessage) { }

    public void OnStatusReceived(SyslogOutputMaxRowData outputData)
    {
      lock (replies)
        replies.Add(outputData);
    }

    private readonly List<SyslogOutputData> reportReplies = new List<SyslogOutputData>();

    public void OnStatusReceived(SyslogOutputData outputData)
    {
      lock (reportReplies)
        reportReplies.Add(outputData);
    }

    // The service with the given Dats, and a client signed in to it.
    private async Task<Dats> Connect(Dats dats)
    {
      server = ServiceDataFolder.StartIpcServer(dats, false, "");
      client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
      var clientDats = new Dats(client);
      client.Dats = clientDats;
      Task open = Task.Run(() => client.Open());
      Assert.Same(open, await Task.WhenAny(open, Task.Delay(TimeSpan.FromSeconds(60))));
      await open;
      return clientDats;
    }

    private UdpSyslogServer udp;
    private TcpSyslogServer tcp;

    public void Dispose()
    {
      udp?.SignalStop();
      tcp?.SignalStop();
      client?.Stop();
      server?.Stop();
      folder.Dispose();
    }

    [Fact]
    public async Task ViewReceivesTheStoredEntriesOfItsSeverities()
    {
      var dats = new Dats();
      IRepositorySyslog rep = SyslogRepositoryFactory.Create(dats, "10.1.1.1");
      rep.Append(LogRepositoryTests.Entry("<34>su: login failed", 0));   // critical
      rep.Append(LogRepositoryTests.Entry("<14>all well", 1));           // info
      rep.Append(LogRepositoryTests.Entry("<12>disk nearly full", 2));   // warning
      Dats clientDats = await Connect(dats);

      var repLogId = new RepositorySyslogId(clientDats.DataProvidersDat.PrimaryDataProviderCfg, "10.1.1.1");
      client.QueueGetTopSyslogEntries(repLogId, new SyslogInputData(Cmds.READ, 1, 100, true, false, true, true, null, null), this);
      Assert.True(ServiceDataFolder.WaitUntil(() => { lock (replies) return replies.Any(r => r.CmdResponse == Cmds.READ_COMPLETE || r.Exception != null); }));

      lock (replies)
      {
        Assert.Null(replies.Select(r => r.Exception).FirstOrDefault(e => e != null));
        Assert.Equal(new[] { "su: login failed", "disk nearly full" },
                     replies.SelectMany(r => r.Items).Select(i => i.Entry.Message).OrderBy(m => m.Length).ToArray());
      }
    }

    private readonly List<TextLogOutputMaxRowData> textReplies = new List<TextLogOutputMaxRowData>();

    public void OnStatusReceived(TextLogOutputMaxRowData outputData)
    {
      lock (textReplies)
        textReplies.Add(outputData);
    }

    // Text Logs > a file > View Top 10000: the rows carry the repository log's host and file name, which the view's
    // Host and Log columns show and group by (they grouped under "(none)").
    [Fact]
    public async Task TextLogViewRowsCarryTheHostAndLogOfTheirRepositoryLog()
    {
      var dats = new Dats();
      TextLogRepositoryFactory.Create(dats, "vm", "/var/log/app.log").Append(new TextLogEntry("vm", "started"));
      Dats clientDats = await Connect(dats);

      var repLogId = new RepositoryTextLogId(clientDats.DataProvidersDat.PrimaryDataProviderCfg, "vm", "/var/log/app.log");
      client.QueueGetTopTextLogEntries(repLogId, new TextLogInputData(Cmds.READ, 1, 100, true, null, null), this);
      Assert.True(ServiceDataFolder.WaitUntil(() => { lock (textReplies) return textReplies.Any(r => r.CmdResponse == Cmds.READ_COMPLETE || r.Exception != null); }));

      lock (textReplies)
      {
        Assert.Null(textReplies.Select(r => r.Exception).FirstOrDefault(e => e != null));
        ServerManager.Lib.Views.TextLogs.MyListItem item = textReplies.SelectMany(r => r.Items).Single();
        Assert.Equal(new[] { "vm", "app.log", "started" }, new[] { item.DisplayHost, item.Log, item.Entry.Message });
      }
    }

    [Fact]
    public async Task MergedViewGetsTheEntriesOfEveryPickedLog()
    {
      var dats = new Dats();
      SyslogRepositoryFactory.Create(dats, "10.1.1.1").Append(new SyslogEntry("10.1.1.1", "<34>from one"));
      SyslogRepositoryFactory.Create(dats, "10.1.1.2").Append(new SyslogEntry("10.1.1.2", "<34>from two"));
      Dats clientDats = await Connect(dats);

      DataProviderCfg primary = clientDats.DataProvidersDat.PrimaryDataProviderCfg;
      client.QueueGetSyslogEntries(new List<RepositorySyslogId> { new RepositorySyslogId(primary, "10.1.1.1"), new RepositorySyslogId(primary, "10.1.1.2") },
        new SyslogReportInputData(Cmds.READ, 1, 1, true, true, true, true, new List<ReportFilterItemCfg>(), null, FilterOptionTypes.All), this);
      Assert.True(ServiceDataFolder.WaitUntil(() => { lock (reportReplies) return reportReplies.Any(r => r.CmdResponse == Cmds.READ_COMPLETE || r.Exception != null); }));

      lock (reportReplies)
      {
        Assert.Null(reportReplies.Select(r => r.Exception).FirstOrDefault(e => e != null));
        Assert.Equal(new[] { "from one", "from two" },
                     reportReplies.Where(r => r.Items != null).SelectMany(r => r.Items).Select(i => i.Entry.Message).OrderBy(m => m).ToArray());
      }
    }

    [Fact]
    public async Task WatchedSyslogReceivesNewMessages()
    {
      var dats = SyslogServerTests.ServiceDats();
      dats.HostsDat.SetItem(new HostCfg(dats, "127.0.0.1"), true);
      dats.SyslogServerDat.DnsLookup = false;
      dats.SyslogServerDat.UdpBindAddress = dats.SyslogServerDat.TcpBindAddress = "127.0.0.1";
      dats.SyslogServerDat.UdpPort = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
      dats.SyslogServerDat.TcpPort = ServiceDataFolder.FreePort(SocketType.Stream, ProtocolType.Tcp);
      udp = new UdpSyslogServer(dats);   // the service starts both servers
      tcp = new TcpSyslogServer(dats);
      await Connect(dats);
      var received = new List<string>();
      client.OnHostLogEntryReceived += (sender, e) => { lock (received) received.Add(e.HostCfg.Host + " " + e.BaseEntry.Message); };
      client.SubscribeToSyslog(null);

      byte[] message = Encoding.ASCII.GetBytes("<34>su: watched");
      using (var sender = new UdpClient())
        Assert.True(ServiceDataFolder.WaitUntil(() =>
        {
          sender.Send(message, message.Length, "127.0.0.1", dats.SyslogServerDat.UdpPort);
          lock (received) return received.Contains("127.0.0.1 su: watched");
        }));
    }

    // Logs > Watch: the Syslog Viewer opened at connect sits in a background tab (never shown); it still lists what arrives.
    [Fact]
    public async Task BackgroundSyslogViewerListsNewMessages()
    {
      var dats = SyslogServerTests.ServiceDats();
      dats.HostsDat.SetItem(new HostCfg(dats, "127.0.0.1"), true);
      dats.SyslogServerDat.DnsLookup = false;
      dats.SyslogServerDat.UdpBindAddress = dats.SyslogServerDat.TcpBindAddress = "127.0.0.1";
      dats.SyslogServerDat.UdpPort = ServiceDataFolder.FreePort(SocketType.Dgram, ProtocolType.Udp);
      dats.SyslogServerDat.TcpPort = ServiceDataFolder.FreePort(SocketType.Stream, ProtocolType.Tcp);
      udp = new UdpSyslogServer(dats);
      tcp = new TcpSyslogServer(dats);
      var clientDats = await Connect(dats);
      var view = new SyslogCtrl();
      view.Initialize(clientDats, true, true, true, null, DateTime.Now);
      view.SetCfg(null);

      byte[] message = Encoding.ASCII.GetBytes("<34>su: background");
      using (var sender = new UdpClient())
        Assert.True(ServiceDataFolder.WaitUntil(() =>
        {
          sender.Send(message, message.Length, "127.0.0.1", dats.SyslogServerDat.UdpPort);
          System.Windows.Forms.Application.DoEvents();
          return view.ListControl.Items.Count > 0;
        }));
    }

    private class CountingSections : MySectionFactory
    {
      public int Rows;
      public override BinaryComponents.SuperList.Sections.RowSection CreateRowSection(BinaryComponents.SuperList.ListControl listControl, BinaryComponents.SuperList.RowIdentifier rowIdentifier, BinaryComponents.SuperList.Sections.HeaderSection headerSection, int position)
      {
        Rows++;
        return base.CreateRowSection(listControl, rowIdentifier, headerSection, position);
      }
    }

    // Logs > View > Save As View... (jobs 36, 40): the name dialog opens, the view is stored on the service as a
    // report of its log (listed under Reports, opening the same entries), and a second save under that name is refused.
    [Fact]
    public async Task SaveAsViewStoresTheViewAsAReportOfItsLog()
    {
      var dats = new Dats();
      SyslogRepositoryFactory.Create(dats, "10.1.1.1").Append(new SyslogEntry("10.1.1.1", "<34>from one"));
      Dats clientDats = await Connect(dats);
      var boxes = new List<string>();
      using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
      using (var view = new SyslogConsolidationMaxRowsCtrl())
      {
        view.Initialize(clientDats, true, true, true, null, DateTime.Now);
        view.SetCfg(new RepositorySyslogId(clientDats.DataProvidersDat.PrimaryDataProviderCfg, "10.1.1.1"));
        timer.Tick += (s, e) =>
        {
          foreach (AddViewForm form in System.Windows.Forms.Application.OpenForms.OfType<AddViewForm>().ToList())
          {
            form.Controls.OfType<ServerManager.Lib.Forms.CBTextBox>().Single().Text = "From one";
            ((System.Windows.Forms.Button)form.AcceptButton).PerformClick();
          }
          foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible && f.GetType().Name.Contains("MessageBox")).ToList())
          { boxes.Add((string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box)); box.Close(); }   // Mono's message box
        };
        timer.Start();
        var bar = (ActiproSoftware.UIStudio.Bar.BarManager)typeof(SyslogConsolidationMaxRowsCtrl).GetField("ctrlBarManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
        var click = typeof(SyslogConsolidationMaxRowsCtrl).GetMethod("ctrlBarManager_CommandClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var saveAsView = new ActiproSoftware.UIStudio.Bar.BarCommandLinkEventArgs(null, bar.Commands["File.SaveAsView"]);

        click.Invoke(view, new object[] { bar, saveAsView });
        Assert.True(ServiceDataFolder.WaitUntil(() => dats.ReportsDat.Contains("From one")), string.Join("\n", boxes));
        var report = (ServerManager.Lib.Reports.LogMonitors.Syslogs.Standard.SyslogReportCfg)dats.ReportsDat.GetItem("From one").BaseCfg;
        Assert.Equal("10.1.1.1", report.RepLogIds.Single().Host);

        click.Invoke(view, new object[] { bar, saveAsView });
        Assert.Contains(boxes, b => b.Contains("The specified name is already in use."));
        Assert.Single(dats.ReportsDat.GetItems(ServerManager.Lib.Reports.ReportTypes.Syslog).Where(r => r.Name == "From one"));
      }
    }

    // Logs > Watch, a flood of messages: the Syslog Viewer lays out each new row once, not every listed row again
    // for each message (which held the window for minutes at 20 messages a second).
    [Fact]
    public async Task SyslogViewerLaysOutEachArrivingMessageOnce()
    {
      var clientDats = await Connect(SyslogServerTests.ServiceDats());
      var view = new SyslogCtrl();
      view.Initialize(clientDats, true, true, true, null, DateTime.Now);
      view.SetCfg(null);
      var sections = new CountingSections();
      view.ListControl.SectionFactory = sections;
      var host = new HostCfg(clientDats, "127.0.0.1");
      for (int i = 0; i < 300; i++)
        client.HostLogEntryReceived(new HostLogEntry(host, new SyslogEntry("127.0.0.1", "<34>su: flood " + i)));
      Assert.True(ServiceDataFolder.WaitUntil(() =>
      {
        System.Windows.Forms.Application.DoEvents();
        return view.ListControl.Items.Count == 300;
      }));
      Assert.InRange(sections.Rows, 300, 600);
    }

    // Logs > Watch, message preview on: a clicked row of the Syslog Viewer is drawn on the selection colour, under
    // the highlight text its row section draws (it was white on white).
    [Fact]
    public async Task SyslogViewerDrawsTheSelectedRowOnTheSelectionColour()
    {
      var clientDats = await Connect(SyslogServerTests.ServiceDats());
      var view = new SyslogCtrl();
      view.Initialize(clientDats, true, true, true, null, DateTime.Now);
      client.HostLogEntryReceived(new HostLogEntry(new HostCfg(clientDats, "127.0.0.1"), new SyslogEntry("127.0.0.1", "<34>su: selected")));
      var lst = view.ListControl;
      Assert.True(ServiceDataFolder.WaitUntil(() => { System.Windows.Forms.Application.DoEvents(); return lst.Items.Count == 1; }));
      using (var form = new System.Windows.Forms.Form { Width = 800, Height = 500 })
      using (var bmp = new System.Drawing.Bitmap(800, 500))
      {
        form.Controls.Add(lst);   // the list alone: the view's Enter needs the main form
        form.Show();
        lst.Focus();
        lst.SelectedItems.Add(lst.Items[0]);
        lst.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, lst.Width, lst.Height));
        // The first row, a pixel under the header (header: font height + 8), above its cells' text.
        Assert.Equal(System.Drawing.SystemColors.Highlight.ToArgb(), bmp.GetPixel(200, lst.Font.Height + 9).ToArgb());
      }
    }

    // Logs > Watch, SNMP traps: the SNMP Trap Viewer opened at connect in a background tab lists a trap.
    [Fact]
    public async Task BackgroundSnmpTrapViewerListsTraps()
    {
      var dats = SyslogServerTests.ServiceDats();
      new ServerManager.Service.Snmp.SnmpServer(dats);   // the service's trap server (not listening)
      var clientDats = await Connect(dats);
      var view = new ServerManager.Lib.Snmp.SnmpTrapViewCtrl();
      view.Initialize(clientDats);
      client.SnmpTrapReceived(null, new Lextm.SharpSnmpLib.ObjectIdentifier("1.3.6.1.4.1.99999.1"), new List<Lextm.SharpSnmpLib.Variable>());
      Assert.True(ServiceDataFolder.WaitUntil(() =>
      {
        System.Windows.Forms.Application.DoEvents();
        return view.Controls.OfType<System.Windows.Forms.ListView>().Single().Items.Count == 1;
      }));
    }
  }
}
