using System;
using System.Linq;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;
using ServerManager.Lib.Hosts;
using Xunit;
using ServerManager.Tests.Service;

namespace ServerManager.Tests.Core
{
    /// <summary>
    /// Host groups and assignments (job 25): names unique among siblings, rename clashes refused,
    /// a deleted group takes its subgroups along, and a host linked to two groups or moved between
    /// them is listed where it is assigned, also after the stores are read again.
    /// </summary>
    public class HostGroupsTests
    {
        [Fact]
        public void GroupNames_AreUniqueAmongSiblingsOnly()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                HostGroupCfg web = new HostGroupCfg(dats, "Web");
                HostGroupCfg branch = new HostGroupCfg(dats, "Branch");
                dats.HostGroupsDat.SetItem(web, true);
                dats.HostGroupsDat.SetItem(branch, true);

                Assert.Throws<Exception>(() => dats.HostGroupsDat.SetItem(new HostGroupCfg(dats, "WEB"), true));
                HostGroupCfg branchWeb = new HostGroupCfg(dats, "Web", branch);
                dats.HostGroupsDat.SetItem(branchWeb, true);
                branch.Name = "web";
                Assert.Throws<Exception>(() => dats.HostGroupsDat.SetItem(branch, true));
                branch.Name = "Branch";

                Dats read = new Dats();
                Assert.Equal(branch.Id, read.HostGroupsDat.GetItem(branchWeb.Id).ParentId);
                read.HostGroupsDat.DeleteItem(read.HostGroupsDat.GetItem(branch.Id), true);
                Assert.Null(new Dats().HostGroupsDat.GetItem(branchWeb.Id));
            }
        }

        [Fact]
        public void LinkedAndMovedHosts_AreListedInTheirGroups()
        {
            using (new ServiceDataFolder())
            {
                Dats dats = new Dats();
                HostGroupCfg web = new HostGroupCfg(dats, "Web");
                HostGroupCfg db = new HostGroupCfg(dats, "Databases");
                HostGroupCfg archive = new HostGroupCfg(dats, "Archive");
                foreach (HostGroupCfg g in new[] { web, db, archive })
                    dats.HostGroupsDat.SetItem(g, true);
                HostCfg host = new HostCfg(dats, "srv1");
                host.GroupAssignmentsCfg.MoveGroup(web.Id);
                Assert.True(host.GroupAssignmentsCfg.AddGroup(db.Id));       // link
                dats.HostsDat.SetItem(host, true);

                Dats read = new Dats();
                Assert.Equal(new[] { "srv1" }, read.HostsDat.GetHostGroupItems(web.Id).Select(h => h.Host));
                Assert.Equal(new[] { "srv1" }, read.HostsDat.GetHostGroupItems(db.Id).Select(h => h.Host));

                HostCfg moved = read.HostsDat.GetItem("srv1");
                Assert.True(moved.GroupAssignmentsCfg.MoveGroup(web.Id, archive.Id));
                read.HostsDat.SetItem(moved, true);
                Dats again = new Dats();
                Assert.Empty(again.HostsDat.GetHostGroupItems(web.Id));
                Assert.Equal(new[] { "Archive", "Databases" }, again.HostsDat.GetItem("srv1").AssignedGroupCfgs.Select(g => g.Name).OrderBy(n => n));
            }
        }
    }
}
