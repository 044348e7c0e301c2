/*
 * Edits the host, host-group and report-group assignments of a whole list of ReportCfg objects at
 * once. Setting Values stores the list and fills the three child selectors, which call back into
 * this control through the host and group interface members with themselves as sender. Edits are
 * applied to every cfg in the list and then ValueChanged is raised. Each listed item gets a check
 * state showing whether all, none or only some of the cfgs carry it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Reports {
	public partial class ReportAssignmentCtrl : CBCtrl , IHostsCfgImpl, IGroupsCfgImpl {
		/// <summary>
		/// Resolves assigned ids into host and group cfgs; stays null until Initialize runs.
		/// </summary>
		private Dats dats;
		/// <summary>
		/// Null until Values is first set; the setter turns a null list into an empty one.
		/// </summary>
		private List<ReportCfg> cfgs;

		public event EventHandler ValueChanged;

		public ReportAssignmentCtrl() {
			InitializeComponent();
		}

        /// <summary>
        /// Passes this control to each child as its callback target, so child edits come back
        /// through the interface members below. Call before assigning Values, because building the
        /// item lists dereferences dats.
        /// </summary>
        public void Initialize(Dats dats) {
            this.dats = dats;
            selectHostsCtrl.Initialize(dats, this);
            selectHostGroupsCtrl.Initialize(dats, typeof(HostGroupCfg), this);
            selectReportGroupsCtrl.Initialize(dats, typeof(ReportGroupCfg), this);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ReportCfg> Values {
			get { return cfgs; }
			// Any assignment replaces the whole selection and rebuilds all three child lists.
			set {
				cfgs = value;
				if(cfgs == null) {
					cfgs = new List<ReportCfg>();
				}
				PopulateControls();
			}
		}

		/// <summary>
		/// Check boxes appear only when more than one cfg is edited; with a single cfg every listed
		/// host is fully assigned, so a check box would add nothing.
		/// </summary>
		public void PopulateAssignedHosts() {
			selectHostsCtrl.ShowCheckBoxes = (cfgs.Count > 1);
			selectHostsCtrl.Values = GetHostCfgItems();
		}

		private void PopulateControls() {
			selectHostGroupsCtrl.ShowCheckBoxes = (cfgs.Count > 1);
			selectHostGroupsCtrl.Value = GetGroupCfgItems(selectHostGroupsCtrl);
			selectReportGroupsCtrl.ShowCheckBoxes = (cfgs.Count > 1);
			selectReportGroupsCtrl.Value = GetGroupCfgItems(selectReportGroupsCtrl);
			PopulateAssignedHosts();
		}

		#region IGroupsCfgImpl Members

		/// <summary>
		/// Chooses the target by comparing sender with the two group children; a sender matching
		/// neither changes nothing and raises no event. Host groups go through ReportCfg's own
		/// assign method, report groups through its GroupAssignmentsCfg.
		/// </summary>
		public void AddGroup(object sender, BaseGroupCfg groupCfg) {
			if(sender == selectHostGroupsCtrl) {
				foreach(ReportCfg cfg in cfgs) {
					cfg.AssignHostGroup((HostGroupCfg)groupCfg);
				}
				if(ValueChanged != null) {
					ValueChanged(this, new EventArgs());
				}
			} else if(sender == selectReportGroupsCtrl) {
				foreach(ReportCfg cfg in cfgs) {
					cfg.GroupAssignmentsCfg.AddGroup(groupCfg.Id);
				}
				if(ValueChanged != null) {
					ValueChanged(this, new EventArgs());
				}
			}
		}

		public void RemoveGroup(object sender, BaseGroupCfg groupCfg) {
			if(sender == selectHostGroupsCtrl) {
				foreach(ReportCfg cfg in cfgs) {
					cfg.UnAssignHostGroup((HostGroupCfg)groupCfg);
				}
				if(ValueChanged != null) {
					ValueChanged(this, new EventArgs());
				}
			} else if(sender == selectReportGroupsCtrl) {
				foreach(ReportCfg cfg in cfgs) {
					cfg.GroupAssignmentsCfg.UnAssignGroup(groupCfg.Id);
				}
				if(ValueChanged != null) {
					ValueChanged(this, new EventArgs());
				}
			}
		}

		public void ClearGroups(object sender) {
			if(sender == selectHostGroupsCtrl) {
				foreach(ReportCfg cfg in cfgs) {
					cfg.ClearAssignedHostGroups();
				}
				if(ValueChanged != null) {
					ValueChanged(this, new EventArgs());
				}
			} else if(sender == selectReportGroupsCtrl) {
				foreach(ReportCfg cfg in cfgs) {
					cfg.GroupAssignmentsCfg.Clear();
				}
				if(ValueChanged != null) {
					ValueChanged(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Any sender other than the two group children gets an empty list.
		/// </summary>
		public List<GroupCfgItem> GetGroupCfgItems(object sender) {
			if(sender == selectHostGroupsCtrl) {
				return GetHostGroupCfgItems();
			} else if(sender == selectReportGroupsCtrl) {
				return GetReportGroupCfgItems();
			}
			return new List<GroupCfgItem>();
		}

		private List<GroupCfgItem> GetHostGroupCfgItems() {
			// Takes the union of ids across all cfgs with duplicates removed; ids with no entry in
			// HostGroupsDat are left out, and the result is sorted by group name.
			var cfgIds = cfgs.SelectMany(i => i.AssignedHostGroupIds).Distinct();
			var cfgList = new List<GroupCfgItem>();
			foreach(var id in cfgIds) {
				var cfg = dats.HostGroupsDat.GetItem(id);
				if(cfg != null) {
					cfgList.Add(new GroupCfgItem(cfg, GetHostGroupCheckState(cfg)));
				}
			}
			return cfgList.OrderBy(i => i.GroupCfg.Name).ToList();
		}

		/// <summary>
		/// Checked if every cfg has the group, Unchecked if none has it, Indeterminate once both
		/// have been seen. Example with three cfgs where only the first two hold the id: Checked,
		/// Checked, then the third makes it Indeterminate and the loop stops. An empty cfg list
		/// gives Unchecked.
		/// </summary>
		private CheckState GetHostGroupCheckState(BaseGroupCfg groupCfg) {
			var hasChecked = false;
			var hasUnChecked = false;
			var checkState = CheckState.Unchecked;
			foreach(var reportCfg in cfgs) {
				if(reportCfg.AssignedHostGroupIds.Contains(groupCfg.Id)) {
					hasChecked = true;
					checkState = CheckState.Checked;
				}
				else {
					hasUnChecked = true;
					checkState = CheckState.Unchecked;
				}
				if(hasChecked && hasUnChecked) {
					checkState = CheckState.Indeterminate;
					break;
				}
			}
			return checkState;
		}

		private List<GroupCfgItem> GetReportGroupCfgItems() {
			var cfgIds = cfgs.SelectMany(i => i.GroupAssignmentsCfg.Ids).Distinct();
			var cfgList = new List<GroupCfgItem>();
			foreach(var id in cfgIds) {
				var cfg = dats.ReportGroupsDat.GetItem(id);
				if(cfg != null) {
					cfgList.Add(new GroupCfgItem(cfg, GetReportGroupCheckState(cfg)));
				}
			}
			return cfgList.OrderBy(i => i.GroupCfg.Name).ToList();
		}

		/// <summary>
		/// Same tri-state rule as for host groups, tested through GroupAssignmentsCfg.ContainsId.
		/// </summary>
		private CheckState GetReportGroupCheckState(BaseGroupCfg groupCfg) {
			var hasChecked = false;
			var hasUnChecked = false;
			var checkState = CheckState.Unchecked;
			foreach(var reportCfg in cfgs) {
				if(reportCfg.GroupAssignmentsCfg.ContainsId(groupCfg.Id)) {
					hasChecked = true;
					checkState = CheckState.Checked;
				}
				else {
					hasUnChecked = true;
					checkState = CheckState.Unchecked;
				}
				if(hasChecked && hasUnChecked) {
					checkState = CheckState.Indeterminate;
					break;
				}
			}
			return checkState;
		}

		#endregion

		#region IHostsCfgImpl Members

		/// <summary>
		/// Host edits have no sender check: whichever child calls, the change goes to every cfg.
		/// </summary>
		public void AddHost(object sender, HostCfg hostCfg) {
			foreach(ReportCfg cfg in cfgs) {
				cfg.AssignHost(hostCfg);
			}
			if(ValueChanged != null) {
				ValueChanged(this, new EventArgs());
			}
		}

		public void AddHosts(object sender, List<HostCfg> hostCfgs) {
			foreach(ReportCfg cfg in cfgs) {
				cfg.AssignHosts(hostCfgs);
			}
			if(ValueChanged != null) {
				ValueChanged(this, new EventArgs());
			}
		}

		public void RemoveHost(object sender, HostCfg hostCfg) {
			foreach(ReportCfg cfg in cfgs) {
				cfg.UnAssignHost(hostCfg);
			}
			if(ValueChanged != null) {
				ValueChanged(this, new EventArgs());
			}
		}

		public void ClearHosts(object sender) {
			foreach(ReportCfg cfg in cfgs) {
				cfg.ClearAssignedHosts();
			}
			if(ValueChanged != null) {
				ValueChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// The sender is ignored; there is only one host selector.
		/// </summary>
		public List<HostCfgItem> GetHostCfgItems(object sender) {
			return GetHostCfgItems();
		}

		private List<HostCfgItem> GetHostCfgItems() {
			var cfgIds = cfgs.SelectMany(i => i.AssignedHostIds).Distinct();
			var cfgList = new List<HostCfgItem>();
			foreach(var id in cfgIds) {
				var cfg = dats.HostsDat.GetItem(id);
				if(cfg != null) {
					cfgList.Add(new HostCfgItem(cfg, GetCheckState(cfg)));
				}
			}
			// Unknown host ids are dropped, and the list is sorted by the host's ShortDisplay.
			return cfgList.OrderBy(i => i.HostCfg.ShortDisplay).ToList();
		}

		/// <summary>
		/// Same all, none or some rule as the group check states, applied to AssignedHostIds.
		/// </summary>
		private CheckState GetCheckState(HostCfg hostCfg) {
			var hasChecked = false;
			var hasUnChecked = false;
			var checkState = CheckState.Unchecked;
			foreach(var reportCfg in cfgs) {
				if(reportCfg.AssignedHostIds.Contains(hostCfg.Id)) {
					hasChecked = true;
					checkState = CheckState.Checked;
				}
				else {
					hasUnChecked = true;
					checkState = CheckState.Unchecked;
				}
				if(hasChecked && hasUnChecked) {
					checkState = CheckState.Indeterminate;
					break;
				}
			}
			return checkState;
		}

		#endregion
	}
}
