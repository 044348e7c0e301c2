using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Forms;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc;
using ServerManager.Lib.Ipc.Client;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.ServerMonitors.Tcp;
using ServerManager.Lib.TreeNodes;
using ServerManager.Service.Ipc;
using ServerManager.Tests.Service;
using Xunit;

namespace ServerManager.Tests.Client
{
  // Jobs 15, 25, 30, 32, 42: the object tree as the service's data changes under it (template groups, a reloaded
  // configuration), the check-box tree of the log pickers, and the server node letting go of its windows.
  public class TreeRefreshTests : IDisposable
  {
    private readonly TempDats t = new TempDats();
    private readonly CBTreeView tvw = new CBTreeView();
    private readonly MainForm main = new MainForm();

    public void Dispose()
    {
      main.Dispose();
      tvw.Dispose();
      t.Dispose();
    }

    private static BaseTreeNode Child(TreeNode parent, string text)
    {
      return (BaseTreeNode)parent.Nodes.Cast<TreeNode>().Single(n => n.Text == text);
    }

    // The client's own thread loads the service's dat again and again (as it does with each push) while refresh runs.
    private static void LoadAgainWhile(BaseDat dat, Action refresh)
    {
      var ms = new MemoryStream();
      dat.SerializeToPacket(new BinaryWriter(ms));
      bool done = false;
      Task loads = Task.Run(() =>
      {
        while (!done)
        {
          ms.Position = 0;
          var br = new BinaryReader(ms);
          byte version = br.ReadByte();
          br.ReadByte();
          dat.Load(version, br, false);
        }
      });
      refresh();
      done = true;
      loads.Wait();
    }

    [Fact]
    public void TemplateGroupShowsItsTemplatesAndDropsOneTakenOutOfIt()
    {
      // Under its server node in the main form, as the client shows it.
      var server = new IpcServerTreeNode(main, new IpcServerCfg { Host = "127.0.0.1" });
      var templates = new TemplatesTreeNode(t.Dats, main);
      tvw.Nodes.Add(server);
      server.Nodes.Add(templates);
      templates.CBExpand();
      BaseGroupTreeNode sample = (BaseGroupTreeNode)Child(templates, "Sample Templates");
      sample.CBExpand();
      Assert.Contains("CPU", sample.Nodes.Cast<TreeNode>().Select(n => n.Text));

      TemplateCfg cpu = t.Dats.TemplatesDat.Items.Single(x => x.Name == "CPU");
      cpu.GroupAssignmentsCfg.UnAssignGroup(sample.GroupId);
      sample.RefreshChildren();
      Assert.DoesNotContain("CPU", sample.Nodes.Cast<TreeNode>().Select(n => n.Text));
    }

    [Fact]
    public void RenamedNodeIsSortedAndEachRowHitsTheNodeDrawnThere()
    {
      // In the main form's tree, with the main form's sorter.
      var tree = (CBTreeView)typeof(MainForm).GetField("tvw", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
      var templates = new TemplatesTreeNode(t.Dats, null);
      tree.Nodes.Add(templates);
      templates.CBExpand();
      templates.Expand();
      BaseTreeNode sample = Child(templates, "Sample Templates");
      sample.CBExpand();
      sample.Expand();

      TreeNode cpu = Child(sample, "CPU");
      cpu.Text = "ZZ CPU";
      main.SortTree(cpu);

      Assert.Same(cpu, sample.LastNode);
      foreach (TreeNode n in sample.Nodes)
        Assert.Same(n, tree.GetNodeAt(1, n.Bounds.Y + 1));
    }

    [Fact]
    public void MainTreeTakesAHostOntoAHostGroupAndRefusesAPairNobodyHandles()
    {
      // Job 25: a host dragged in the main form's tree (the node as the data, as its ItemDrag gives it).
      var tree = (CBTreeView)typeof(MainForm).GetField("tvw", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
      t.Dats.HostGroupsDat.AddItem(new HostGroupCfg(t.Dats, "Servers"), true);
      var computers = new ComputersTreeNode(t.Dats, null);
      var templates = new TemplatesTreeNode(t.Dats, null);
      tree.Nodes.Add(computers);
      tree.Nodes.Add(templates);
      computers.CBExpand();
      computers.Expand();
      HostTreeNode host = computers.Nodes.OfType<HostTreeNode>().First();
      Func<TreeNode, DragDropEffects> dragOver = target => DragOver(tree, host, target);

      Assert.Equal(DragDropEffects.Move, dragOver(Child(computers, "Servers")));
      Assert.Equal(DragDropEffects.None, dragOver(templates));
    }

    // A node dragged over a target in the tree (the node as the data, as its ItemDrag gives it): the effect the tree
    // allows there.
    private static DragDropEffects DragOver(CBTreeView tree, TreeNode source, TreeNode target)
    {
      var p = tree.PointToScreen(new Point(target.Bounds.X + 1, target.Bounds.Y + 1));
      var enter = new DragEventArgs(new DataObject(source), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.None);
      var over = new DragEventArgs(enter.Data, 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.None);
      typeof(Control).GetMethod("OnDragEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { enter });
      typeof(Control).GetMethod("OnDragOver", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { over });
      // The drag leaves the tree, which stops its scroll timer (it would tick on in later tests).
      typeof(Control).GetMethod("OnDragLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { EventArgs.Empty });
      return over.Effect;
    }

    [Fact]
    public void MainTreeTakesADiskSpaceMonitorOntoAMonitorGroup()
    {
      // Job 25: the host's Disk Space monitor (a DiskMonitorTreeNode, as its template makes it) dragged onto a monitor
      // group in the main form's tree, the client connected to the service.
      var tree = (CBTreeView)typeof(MainForm).GetField("tvw", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
      IpcServer service = ServiceDataFolder.StartIpcServer(t.Dats, false, "");
      var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
      client.Dats = new Dats(client);
      try
      {
        client.Open();
        var server = new IpcServerTreeNode(main, client.Cfg);
        typeof(BaseTreeNode).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(server, client.Dats);
        var computers = new ComputersTreeNode(client.Dats, main);
        var hierarchy = new MonitorHierarchyTreeNode(client.Dats, main);
        tree.Nodes.Add(server);
        server.Nodes.Add(computers);
        server.Nodes.Add(hierarchy);
        server.Expand();
        computers.CBExpand();
        computers.Expand();
        BaseTreeNode host = computers.Nodes.OfType<HostTreeNode>().First();
        host.CBExpand();
        BaseTreeNode disk = Child(host, "Disk Space");

        Assert.IsType<DiskMonitorTreeNode>(disk);
        Assert.Equal(DragDropEffects.Move, DragOver(tree, disk, hierarchy));
      }
      finally
      {
        client.Stop();
        service.Stop();
      }
    }

    // Jobs 25, 33, 34: a monitor group holding a TCP monitor to a closed port; with the group selected in the client,
    // Edit › Clear Alert clears the monitor's error, Tools › Execute All Monitors runs it (not run yet) into its error.
    [Theory]
    [InlineData("Edit", "ClearAlert", MonitorStates.Clear)]
    [InlineData("Tools", "ExecuteAllMonitors", MonitorStates.Error)]
    public void MonitorGroupCommandReachesEachMonitorItHolds(string menu, string command, MonitorStates expected)
    {
      var host = new HostCfg(t.Dats, "127.0.0.1");
      t.Dats.HostsDat.SetItem(host, true);
      var template = new TemplateCfg(t.Dats) { Name = "tcp" };
      TemplateFactory.CreateBaseCfg(TemplateTypes.Tcp, template);
      ((TcpTemplateCfg)template.BaseCfg).Port = ServiceDataFolder.FreePort(SocketType.Stream, ProtocolType.Tcp);
      t.Dats.TemplatesDat.SetItem(template, true);
      t.Dats.HostTemplateLinksDat.AddItem(host, template, true);
      var group = new MonitorGroupCfg(t.Dats, "Web");
      t.Dats.MonitorGroupsDat.AddItem(group, true);
      t.Dats.MonitorHierarchyLinksDat.Assign(group, new HostTemplateContainer(host, template), true);
      SystemStatus.Load();
      if (expected == MonitorStates.Clear)
        TemplateFactory.CreateMonitor(host, template, DateTime.Now, null).Execute(false, true, true);
      Assert.NotEqual(expected, TemplateFactory.GetState(host, template).MonitorState);
      t.Dats.Licenses = new System.Collections.Generic.List<ServerManager.Lib.Licensing.License> { new ServerManager.Lib.Licensing.License(DateTime.Now, "001A2B3C4D5E") };
      // The service, running, with no monitor running.
      ServerManager.Service.Program previous = ServerManager.Service.Program.WindowsService;
      ServerManager.Service.Program.WindowsService = ServiceTickTests.Service(t.Dats);
      typeof(ServerManager.Service.CBServiceBase).GetField("bRun", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ServerManager.Service.Program.WindowsService, true);
      IpcServer service = ServiceDataFolder.StartIpcServer(t.Dats, false, "");
      var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
      client.Dats = new Dats(client);
      try
      {
        client.Open();
        var node = new MonitorGroupTreeNode(main, (MonitorGroupCfg)client.Dats.MonitorGroupsDat.GetItem(group.Id));

        Assert.True(node.CommandClick(new BarCommandLinkEventArgs(null, new BarButtonCommand(menu, command))));
        Assert.True(ServiceDataFolder.WaitUntil(() => TemplateFactory.GetState(host, template).MonitorState == expected));
      }
      finally
      {
        client.Stop();
        service.Stop();
        ServerManager.Service.Program.WindowsService = previous;
      }
    }

    // Jobs 25, 5: a monitor group whose child group holds a monitor, deleted in the client (Yes): the service's links
    // lose both groups, so the monitor's assigned groups hold no deleted (null) group for its alerts to trip over.
    [Fact]
    public void DeletedMonitorGroupTakesTheLinksOfItsChildGroupsAlong()
    {
      var host = new HostCfg(t.Dats, "127.0.0.1");
      t.Dats.HostsDat.SetItem(host, true);
      var template = new TemplateCfg(t.Dats) { Name = "tcp" };
      TemplateFactory.CreateBaseCfg(TemplateTypes.Tcp, template);
      t.Dats.TemplatesDat.SetItem(template, true);
      var group = new MonitorGroupCfg(t.Dats, "Web");
      t.Dats.MonitorGroupsDat.AddItem(group, true);
      var child = new MonitorGroupCfg(t.Dats, "Front", group);
      t.Dats.MonitorGroupsDat.AddItem(child, true);
      var monitor = new HostTemplateContainer(host, template);
      t.Dats.MonitorHierarchyLinksDat.Assign(child, monitor, true);
      IpcServer service = ServiceDataFolder.StartIpcServer(t.Dats, false, "");
      var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
      client.Dats = new Dats(client);
      try
      {
        client.Open();
        using (var timer = new Timer { Interval = 100 })
        {
          timer.Tick += (s, e) =>
          {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
              box.Controls.OfType<Button>().Single(b => b.Text.Contains("Yes")).PerformClick();
          };
          timer.Start();
          Assert.True(new DeleteObjectHelper(client.Dats).DeleteGroup((MonitorGroupCfg)client.Dats.MonitorGroupsDat.GetItem(group.Id)));
        }

        Assert.True(ServiceDataFolder.WaitUntil(() => t.Dats.MonitorGroupsDat.GetItem(child.Id) == null));
        Assert.Empty(t.Dats.MonitorHierarchyLinksDat.GetAssignedGroups(monitor));
      }
      finally
      {
        client.Stop();
        service.Stop();
      }
    }

    [Fact]
    public void MonitorInErrorOffersClearAlert()
    {
      // Job 34: a TCP monitor to a closed port, run into its error at the service; its node in the client connected
      // to the service offers Clear Alert in its menu.
      var host = new HostCfg(t.Dats, "127.0.0.1");
      t.Dats.HostsDat.SetItem(host, true);
      var template = new TemplateCfg(t.Dats) { Name = "tcp" };
      TemplateFactory.CreateBaseCfg(TemplateTypes.Tcp, template);
      ((TcpTemplateCfg)template.BaseCfg).Port = ServiceDataFolder.FreePort(SocketType.Stream, ProtocolType.Tcp);
      t.Dats.TemplatesDat.SetItem(template, true);
      t.Dats.HostTemplateLinksDat.AddItem(host, template, true);
      SystemStatus.Load();
      TemplateFactory.CreateMonitor(host, template, DateTime.Now, null).Execute(false, true, true);
      Assert.Equal(MonitorStates.Error, TemplateFactory.GetState(host, template).MonitorState);
      IpcServer service = ServiceDataFolder.StartIpcServer(t.Dats, false, "");
      var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
      client.Dats = new Dats(client);
      try
      {
        client.Open();
        var node = new MonitorTreeNode(main, new HostTemplateContainer(client.Dats.HostsDat.GetItem(host.Id), client.Dats.TemplatesDat.GetItem(template.Id)));
        var commands = (System.Collections.Generic.List<BarCommandLink>)typeof(MonitorTreeNode).GetMethod("GetPopupCommands", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(node, null);

        Assert.Contains("Edit.ClearAlert", commands.Select(c => c.FullName));
      }
      finally
      {
        client.Stop();
        service.Stop();
      }
    }

    [Fact]
    public void MonitorGroupContainsMonitorsOnlyOnceOneIsLinkedIn()
    {
      // Jobs 25, 33: an empty monitor group's menu offers Execute All Monitors only when the group holds a monitor.
      var host = new HostCfg(t.Dats, "127.0.0.1");
      t.Dats.HostsDat.SetItem(host, true);
      var template = new TemplateCfg(t.Dats) { Name = "tcp" };
      TemplateFactory.CreateBaseCfg(TemplateTypes.Tcp, template);
      t.Dats.TemplatesDat.SetItem(template, true);
      var group = new MonitorGroupCfg(t.Dats, "Empty");
      t.Dats.MonitorGroupsDat.AddItem(group, true);
      Assert.False(group.ContainsMonitors());

      t.Dats.MonitorHierarchyLinksDat.Assign(group, new HostTemplateContainer(host, template), true);
      Assert.True(group.ContainsMonitors());
    }

    [Fact]
    public void AHostWithStoredLogsButNoConfigurationIsFoundAgainOnRefresh()
    {
      // As the log repository's node builds such a host again from its name on every refresh.
      var repository = new ComputersTreeNode(t.Dats, null);
      repository.AddNode(new HostTreeNode(null, new HostCfg(t.Dats, "127.0.0.2"), repository));

      Assert.True(repository.ContainsRepresentative(new HostCfg(t.Dats, "127.0.0.2")));
      Assert.False(repository.ContainsRepresentative(new HostCfg(t.Dats, "127.0.0.3")));
    }

    [Fact]
    public void ASyslogSenderThatBecomesAHostLeavesTheRepositorysTopLevel()
    {
      // Jobs 12, 32: the repository holds the entries of a sender that is no host; the service then adds it to
      // Syslog Devices, and the client gets the new hosts while it shows the repository.
      SyslogRepositoryFactory.Create(t.Dats, "127.0.0.6").Append(new SyslogEntry("127.0.0.6", "<13>test: first message"));
      IpcServer service = ServiceDataFolder.StartIpcServer(t.Dats, false, "");
      var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
      client.Dats = new Dats(client);
      try
      {
        client.Open();
        var server = new IpcServerTreeNode(main, client.Cfg);
        typeof(BaseTreeNode).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(server, client.Dats);
        tvw.Nodes.Add(server);
        typeof(IpcServerTreeNode).GetMethod("ipcClient_OnConnected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(server, new object[] { client, EventArgs.Empty });
        BaseTreeNode repositories = server.Nodes.OfType<LogRepositoriesTreeNode>().Single();
        repositories.CBExpand();
        BaseTreeNode primary = Child(repositories, "Primary Log Repository");
        primary.CBExpand();
        Assert.Contains("127.0.0.6", primary.Nodes.OfType<HostTreeNode>().Select(n => n.Text));

        var group = new HostGroupCfg(client.Dats, "Syslog Devices");
        client.Dats.HostGroupsDat.AddItem(group, false);
        var host = new HostCfg(client.Dats, "127.0.0.6");
        host.GroupAssignmentsCfg.MoveGroup(group.Id);
        client.Dats.HostsDat.SetItem(host, false);
        typeof(IpcServerTreeNode).GetMethod("ipcClient_OnDatChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(server, new object[] { client, client.Dats.HostsDat });

        Assert.Empty(primary.Nodes.OfType<HostTreeNode>());
      }
      finally
      {
        client.Stop();
        service.Stop();
      }
    }

    [Fact]
    public void ReloadedConfigurationShowsEachNodeOnce()
    {
      var schedules = new SchedulesTreeNode(t.Dats, null);
      tvw.Nodes.Add(schedules);
      schedules.CBExpand();
      BaseTreeNode fixedGroup = Child(schedules, "Fixed");
      fixedGroup.CBExpand();
      string before = string.Join(",", schedules.Nodes.Cast<TreeNode>().Select(n => n.Text)) + "/" + string.Join(",", fixedGroup.Nodes.Cast<TreeNode>().Select(n => n.Text));

      // As the client receives them again after the service restarts: new objects for every group and schedule.
      foreach (BaseDat dat in new BaseDat[] { t.Dats.ScheduleGroupsDat, t.Dats.SchedulesDat })
      {
        var ms = new MemoryStream();
        dat.SerializeToPacket(new BinaryWriter(ms));
        ms.Position = 0;
        var br = new BinaryReader(ms);
        byte version = br.ReadByte();
        br.ReadByte();
        dat.Load(version, br, false);
      }
      schedules.SynchronizeAndRefreshChildren();
      fixedGroup.SynchronizeAndRefreshChildren();

      Assert.Equal(before, string.Join(",", schedules.Nodes.Cast<TreeNode>().Select(n => n.Text)) + "/" + string.Join(",", fixedGroup.Nodes.Cast<TreeNode>().Select(n => n.Text)));
    }

    [Fact]
    public void TickingANodeTicksTheChildrenThatShowACheckBox()
    {
      tvw.CheckBoxes = true;
      var repository = new TreeNode("Primary Log Repository");
      repository.Nodes.Add("web01");
      repository.Nodes.Add("Temp");
      tvw.Nodes.Add(repository);
      tvw.RemoveCheckBox(repository.Nodes[1], false);

      repository.Checked = true;

      Assert.True(repository.Nodes[0].Checked);
      Assert.False(repository.Nodes[1].Checked);
    }

    [Fact]
    public void ServerNodeClosesItsReferencesAndReturns()
    {
      var server = new IpcServerTreeNode(main, new IpcServerCfg { Host = "127.0.0.1" });
      // The dats a connect gives it; closing its references went back into itself through the main form.
      typeof(BaseTreeNode).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(server, t.Dats);
      server.CloseReferences();
    }

    [Fact]
    public void MonitorsOfAHostShowOnceWhileTheClientLoadsNewTemplates()
    {
      // Job 30: after an import the client's own thread loads the service's templates while the tree refreshes a host.
      IpcServer service = ServiceDataFolder.StartIpcServer(t.Dats, false, "");
      var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
      client.Dats = new Dats(client);
      try
      {
        client.Open();
        var server = new IpcServerTreeNode(main, client.Cfg);
        typeof(BaseTreeNode).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(server, client.Dats);
        var computers = new ComputersTreeNode(client.Dats, main);
        tvw.Nodes.Add(server);
        server.Nodes.Add(computers);
        computers.CBExpand();
        BaseTreeNode host = computers.Nodes.OfType<HostTreeNode>().First();
        host.CBExpand();
        string[] before = host.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        Assert.Contains("CPU", before);

        LoadAgainWhile(client.Dats.TemplatesDat, () =>
        {
          for (int i = 0; i < 3; i++)
            host.RefreshChildren();
        });

        Assert.Equal(before.OrderBy(x => x), host.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(x => x));
      }
      finally
      {
        client.Stop();
        service.Stop();
      }
    }

    [Fact]
    public void HostsShowOnceWhileTheClientLoadsNewHosts()
    {
      // Jobs 6, 32: a new syslog sender's group and host reach the client one after the other, and its own thread loads
      // the service's hosts while the tree refreshes Hosts.
      IpcServer service = ServiceDataFolder.StartIpcServer(t.Dats, false, "");
      var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = Config.Port }, false);
      client.Dats = new Dats(client);
      try
      {
        client.Open();
        var server = new IpcServerTreeNode(main, client.Cfg);
        typeof(BaseTreeNode).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(server, client.Dats);
        var computers = new ComputersTreeNode(client.Dats, main);
        tvw.Nodes.Add(server);
        server.Nodes.Add(computers);
        computers.CBExpand();
        string[] before = computers.Nodes.OfType<HostTreeNode>().Select(n => n.Text).ToArray();
        Assert.NotEmpty(before);

        LoadAgainWhile(client.Dats.HostsDat, () =>
        {
          for (int i = 0; i < 20; i++)
            computers.RefreshChildren();
        });

        Assert.Equal(before, computers.Nodes.OfType<HostTreeNode>().Select(n => n.Text));
      }
      finally
      {
        client.Stop();
        service.Stop();
      }
    }

    [Fact]
    public void ServerNodeStopsAClientThatIsRetrying()
    {
      // Job 15: the service went away, so its client tries again every 15 s until the connection is edited.
      var client = new IpcClient(new IpcServerCfg { Host = "127.0.0.1", Port = ServiceDataFolder.FreePort(SocketType.Stream, ProtocolType.Tcp) }, false);
      var server = new IpcServerTreeNode(main, client.Cfg);
      typeof(BaseTreeNode).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(server, new Dats(client));
      client.Start();

      server.Disconnect();

      Assert.False(client.IsRunning);
      Assert.Empty(server.Nodes);
    }

    [Fact]
    public void ConnectionRenamedInTheTreeIsStored()
    {
      // After the connect dialog the node holds the dialog's copy of the stored connection.
      IpcServersDat.CreateInstance();
      var stored = new IpcServerCfg { Name = "Office", Host = "127.0.0.1" };
      IpcServersDat.Instance.SetItems(new[] { stored }.ToList(), true);
      var server = new IpcServerTreeNode(main, new IpcServerCfg(stored));
      server.AfterLabelEdit(new NodeLabelEditEventArgs(server, "Rack B"));

      IpcServersDat.CreateInstance();
      Assert.Equal("Rack B", IpcServersDat.GetItem(stored.Id).Name);
    }

    [Fact]
    public void ConnectionRenamedInItsPropertiesShowsTheNewName()
    {
      // Job 15: Connection Properties > OK stores the dialog's renamed copy of one of two stored connections.
      IpcServersDat.CreateInstance();
      var office = new IpcServerCfg { Name = "Office", Host = "127.0.0.1" };
      var lab = new IpcServerCfg { Name = "Lab", Host = "127.0.0.2" };
      IpcServersDat.Instance.SetItems(new[] { office, lab }.ToList(), true);
      typeof(MainForm).GetMethod("PopulateTreeView", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null);
      TreeView tree = (TreeView)typeof(MainForm).GetField("tvw", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);

      IpcServersDat.Instance.SetItems(new[] { new IpcServerCfg(office) { Name = "Rack B" } }.ToList(), true);

      Assert.Equal(new[] { "Lab", "Rack B" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(x => x));
    }

    [Fact]
    public void ConnectionDeletedByAnotherClientStopsItsClient()
    {
      // Jobs 8, 15: another client deletes a stored connection this one still holds, retrying a service that went away.
      IpcServersDat.CreateInstance();
      var office = new IpcServerCfg { Name = "Office", Host = "127.0.0.1" };
      var third = new IpcServerCfg { Name = "Third10", Host = "127.0.0.1", Port = ServiceDataFolder.FreePort(SocketType.Stream, ProtocolType.Tcp) };
      IpcServersDat.Instance.SetItems(new[] { office, third }.ToList(), true);
      typeof(MainForm).GetMethod("PopulateTreeView", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null);
      TreeView tree = (TreeView)typeof(MainForm).GetField("tvw", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
      var client = new IpcClient(third, false);
      typeof(BaseTreeNode).GetField("dats", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Third10"), new Dats(client));
      client.Start();

      IpcServersDat.Instance.DeleteItem(new IpcServerCfg(third), true);

      Assert.False(client.IsRunning);
    }
  }
}
