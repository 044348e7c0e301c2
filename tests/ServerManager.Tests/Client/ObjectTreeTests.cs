using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ServerManager.Forms;
using ServerManager.Lib;
using ServerManager.Lib.Filters;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.TreeNodes;
using Xunit;

namespace ServerManager.Tests.Client
{
  // Job 32: the object tree (CBTreeView with the main form's MyTreeViewNodeSorter) of the
  // computers branch, its lazily loaded group nodes, and Find / Find All over it.
  public class ObjectTreeTests : IDisposable
  {
    private readonly TempDats t = new TempDats();
    private readonly CBTreeView tvw = new CBTreeView { TreeViewNodeSorter = new MyTreeViewNodeSorter() };
    private readonly ComputersTreeNode computers;

    public ObjectTreeTests()
    {
      // Hosts without monitors: a monitor node asks the service for its state.
      t.Dats.HostsDat.DeleteItem(t.Dats.HostsDat.Items[0], true);
      HostGroupCfg servers = Group("Servers"), desktops = Group("Desktops");
      foreach (string host in new[] { "web02", "db01", "WEB01" })
        Host(host, servers);
      Host("pc-web", desktops);
      computers = new ComputersTreeNode(t.Dats, null);
      tvw.Nodes.Add(computers);
      computers.CBExpand();
    }

    private HostGroupCfg Group(string name)
    {
      var g = new HostGroupCfg(t.Dats, name);
      t.Dats.HostGroupsDat.AddItem(g, true);
      return g;
    }

    private void Host(string name, HostGroupCfg group)
    {
      var h = new HostCfg(t.Dats, name);
      h.GroupAssignmentsCfg.ReplaceGroups(new List<BaseGroupCfg> { group });
      t.Dats.HostsDat.SetItem(h, true);
    }

    public void Dispose()
    {
      tvw.Dispose();
      t.Dispose();
    }

    private static FindObjectFilter Filter(string criteria, bool matchCase = false, bool regEx = false, bool up = false)
    {
      return new FindObjectFilter(criteria, matchCase, regEx, up, false, null, NetServerInfo.SV_101_TYPES.SV_TYPE_ALL);
    }

    [Fact]
    public void SorterPutsPlaceholderAndGroupsFirstThenHostsByName()
    {
      BaseTreeNode servers = (BaseTreeNode)computers.Nodes.Cast<TreeNode>().Single(n => n.Text == "Servers");
      servers.CBExpand();
      servers.Nodes.Add(new EmptyTreeNode());
      servers.Nodes.Add(new HostGroupTreeNode(null, new HostGroupCfg(t.Dats, "zz Sub")));
      tvw.Sort();
      Assert.Equal(new[] { "Loading...", "zz Sub", "db01", "WEB01", "web02" }, servers.Nodes.Cast<TreeNode>().Select(n => n.Text));

      // Sections numbered by their Tag (the server node's branches) keep that order whatever their text.
      var root = new TreeView { TreeViewNodeSorter = new MyTreeViewNodeSorter() };
      root.Nodes.Add(new HostGroupTreeNode(null, new HostGroupCfg(t.Dats, "a")) { Tag = 1 });
      root.Nodes.Add(new HostGroupTreeNode(null, new HostGroupCfg(t.Dats, "b")) { Tag = 0 });
      root.Sort();
      Assert.Equal("b", root.Nodes[0].Text);
    }

    [Fact]
    public void NodeHandlesTheViewCommandsAndLeavesOthersToTheMainForm()
    {
      var desktops = (BaseTreeNode)computers.Nodes.Cast<TreeNode>().Single(n => n.Text == "Desktops");
      desktops.CBExpand();   // as the main form does after a node expands
      Assert.True(desktops.CommandClick(new BarCommandLinkEventArgs(null, new BarButtonCommand("View", "ExpandAll"))));
      Assert.True(desktops.IsExpanded);
      Assert.Equal("pc-web", desktops.Nodes.Cast<TreeNode>().Single().Text);
      Assert.True(desktops.CommandClick(new BarCommandLinkEventArgs(null, new BarButtonCommand("View", "CollapseAll"))));
      Assert.False(desktops.IsExpanded);
      Assert.False(desktops.CommandClick(new BarCommandLinkEventArgs(null, new BarButtonCommand("Help", "About"))));
    }

    [Fact]
    public void FindNextLoadsGroupsAsItGoesAndWrapsAround()
    {
      tvw.Find(Filter("web0"));
      Assert.Equal("WEB01", tvw.SelectedNode.Text);
      tvw.Find(Filter("web0"));
      Assert.Equal("web02", tvw.SelectedNode.Text);
      tvw.Find(Filter("web0"));
      Assert.Equal("WEB01", tvw.SelectedNode.Text);
      tvw.Find(Filter("web", up: true));
      Assert.Equal("pc-web", tvw.SelectedNode.Text);
    }

    [Theory]
    [InlineData("web", false, false, "pc-web,WEB01,web02")]
    [InlineData("web", true, false, "pc-web,web02")]
    [InlineData("^web0[12]$", false, true, "WEB01,web02")]
    public void FindAllListsEveryMatchInTreeOrder(string criteria, bool matchCase, bool regEx, string expected)
    {
      Assert.Equal(expected, string.Join(",", tvw.FindAll(Filter(criteria, matchCase, regEx)).Select(n => n.Text)));
    }

    [Fact]
    public void NothingFoundAndNoCriteriaAreToldToTheUser()
    {
      Assert.Equal("'mail' not found.", Assert.Throws<Exception>(() => tvw.FindAll(Filter("mail"))).Message);
      Assert.Equal("Please specify the search criteria.", Assert.Throws<Exception>(() => tvw.Find(Filter(""))).Message);
    }
  }
}
