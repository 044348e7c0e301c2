/*
 * A host group that collects the hosts of its whole subtree, with each host added once. It also
 * collects the reports linked to it and to each of its parent groups, directly or through report
 * groups. Children and parent lookups go through the shared dats. One overload takes explicit host
 * and group dats instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ServerManager.Lib.Hosts;
using ServerManager.Lib.Reports;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Groups
{
	  /// <summary>
	  /// Marks the class for .NET runtime serialization. The binary format itself is written by
	  /// SerializeOut in the base class.
	  /// </summary>
	  [Serializable]
    public class HostGroupCfg : BaseGroupCfg {

		#region	CONSTRUCTORS

		public HostGroupCfg(Dats dats, String name) : base(dats, name) {
		}

		public HostGroupCfg(Dats dats, HostGroupCfg cfg, Boolean copy) : base(dats, cfg, copy) {
		}

		public HostGroupCfg(Dats dats, String name, HostGroupCfg parent) : base(dats, name, parent) {
		}

		public HostGroupCfg(Dats dats, BinaryReader br) : base(dats, br) {
		}

      #endregion CONSTRUCTORS

      public override List<BaseGroupCfg>	Children {
			get { return dats.HostGroupsDat.GetChildren(this.id); }
		}

		public List<HostCfg> GetAssignedHostTree()
		{
			// The group's own hosts start the list and are not checked for duplicates among
			// themselves.
			List<HostCfg> results = dats.HostsDat.GetHostGroupItems(this.id);
			foreach(HostGroupCfg hostGroupCfg in this.Children) {
				RecurseHostGroups(hostGroupCfg, results);
			}
			return results;
		}

		void RecurseHostGroups(HostGroupCfg hostGroupCfg, List<HostCfg> results)
		{
			foreach(HostCfg hostCfg in dats.HostsDat.GetHostGroupItems(hostGroupCfg.Id)) {
				if(!results.Contains(hostCfg)) {
					results.Add(hostCfg);
				}
			}
			// Reads the same dat that the Children property uses.
			foreach(HostGroupCfg childHostGroup in dats.HostGroupsDat.GetChildren(hostGroupCfg.Id)) {
				RecurseHostGroups(childHostGroup, results);
			}
		}

		/// <summary>
		/// Walks the given HostsDat and HostGroupsDat instead of the shared ones, so any pair of
		/// dats can be searched.
		/// </summary>
		public List<HostCfg> GetAssignedHostTree(HostsDat hostsDat, HostGroupsDat hostGroupsDat)
		{
			List<HostCfg> results = hostsDat.GetHostGroupItems(this.id);
			foreach(HostGroupCfg hostGroupCfg in hostGroupsDat.GetChildren(this.id)) {
				RecurseHostGroups(hostGroupCfg, results, hostsDat, hostGroupsDat);
			}
			return results;
		}

		void RecurseHostGroups(HostGroupCfg hostGroupCfg, List<HostCfg> results, HostsDat hostsDat, HostGroupsDat hostGroupsDat)
		{
			foreach(HostCfg hostCfg in hostsDat.GetHostGroupItems(hostGroupCfg.Id)) {
				if(!results.Contains(hostCfg)) {
					results.Add(hostCfg);
				}
			}
			foreach(HostGroupCfg childHostGroup in hostGroupsDat.GetChildren(hostGroupCfg.Id)) {
				RecurseHostGroups(childHostGroup, results, hostsDat, hostGroupsDat);
			}
		}

		public bool ContainsMonitors()
		{
			// Builds the whole host tree first. It then stops at the first host whose template
			// tree is not empty, and an empty group returns false.
			List<HostCfg> hostTree = GetAssignedHostTree();
			foreach(HostCfg host in hostTree)
			{
				List<TemplateCfg> monitorTree = host.GetAssignedTemplateTree();
				if(monitorTree.Count > 0)
				{
					return true;
				}
			}
			return false;
		}

		public List<ReportCfg> GetAssignedReportTree()
		{
			List<ReportCfg> results = new List<ReportCfg>();

			// Reports come in this order: this group's direct reports, then its report groups'
			// trees, then each parent in turn.
			AddReportCfgRange(results, dats.HostGroupReportLinksDat.GetAssignedReports(this));

			foreach(ReportGroupCfg reportGroup in dats.HostGroupReportGroupLinksDat.GetAssignedReportGroups(this))
			{
				AddReportCfgRange(results, reportGroup.GetAssignedReportTree());
			}

			// Walk up the tree
			uint parentId = this.ParentId;
			// Stops at a group with ParentId 0, or when a parent id is not found. For example, C
			// under B under A collects C's reports, then B's, then A's.
			while(parentId > 0)
			{
				HostGroupCfg parent = dats.HostGroupsDat.GetItem(parentId) as HostGroupCfg;
				if(parent != null)
				{
					AddReportCfgRange(results, dats.HostGroupReportLinksDat.GetAssignedReports(parent));

					foreach(ReportGroupCfg reportGroup in dats.HostGroupReportGroupLinksDat.GetAssignedReportGroups(parent))
					{
						AddReportCfgRange(results, reportGroup.GetAssignedReportTree());
					}

					parentId = parent.ParentId;
				}
				else
				{
					parentId = 0;
				}
			}

			// Add root
			HostGroupCfg rootHostGroupCfg = dats.HostGroupsDat.GetItem(parentId) as HostGroupCfg;
			if(rootHostGroupCfg != null)
			{
				AddReportCfgRange(results, dats.HostGroupReportLinksDat.GetAssignedReports(rootHostGroupCfg));

				foreach(ReportGroupCfg reportGroup in dats.HostGroupReportGroupLinksDat.GetAssignedReportGroups(rootHostGroupCfg))
				{
					AddReportCfgRange(results, reportGroup.GetAssignedReportTree());
				}
			}

			return results;
		}

		/// <summary>
		/// Keeps the first place of each report and skips ones already present.
		/// </summary>
		private void AddReportCfgRange(List<ReportCfg> destList, List<ReportCfg> srcList)
		{
			foreach(ReportCfg srcCfg in srcList)
			{
				if(!destList.Contains(srcCfg))
				{
					destList.Add(srcCfg);
				}
			}
		}

	}
}
