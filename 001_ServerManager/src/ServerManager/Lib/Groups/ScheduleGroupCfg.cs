/*
 * A schedule group whose child groups come from ScheduleGroupsDat by this group's id. Its
 * schedules are collected depth-first over all descendants, and schedules already present are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Reports;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Groups {
	public class ScheduleGroupCfg : BaseGroupCfg {
		#region	CONSTRUCTORS

		public ScheduleGroupCfg(Dats dats, String name) : base(dats, name) { }
		public ScheduleGroupCfg(Dats dats, String name, ScheduleGroupCfg parent) : base(dats, name, parent) { }
		/// <summary>
		/// Reads a version byte, which must be 1 or 2, and then the name and parent id written by
		/// the base class's SerializeOut.
		/// </summary>
		public ScheduleGroupCfg(Dats dats, BinaryReader br) : base(dats, br) { }
      public ScheduleGroupCfg(Dats dats, ScheduleGroupCfg cfg) : base(dats, cfg, false) { }
		#endregion CONSTRUCTORS

		public override List<BaseGroupCfg> Children { get { return dats.ScheduleGroupsDat.GetChildren(this.id); } }

      /// <summary>
      /// Collects schedules in this group and in all of its child groups, at any depth, each once.
      /// </summary>
      public List<ScheduleCfg> GetAssignedScheduleTree()
      {
         // The group's own schedules start the list. Only schedules added from child groups are
         // checked for duplicates.
         List<ScheduleCfg> results = dats.SchedulesDat.GetItems(this);
         foreach (ScheduleGroupCfg scheduleGroupCfg in this.Children) { RecurseScheduleGroups(scheduleGroupCfg, results); }
         return results;
      }

      private void RecurseScheduleGroups(ScheduleGroupCfg scheduleGroupCfg, List<ScheduleCfg> results)
      {
         foreach (ScheduleCfg scheduleCfg in dats.SchedulesDat.GetItems(scheduleGroupCfg))
         {
            // Contains is a linear scan, so the cost grows with the square of the schedule count.
            if (!results.Contains(scheduleCfg)) { results.Add(scheduleCfg); }
         }
         // Goes depth-first: each child's full subtree is handled before its next sibling.
         foreach (ScheduleGroupCfg childGroupCfg in scheduleGroupCfg.Children) { RecurseScheduleGroups(childGroupCfg, results); }
      }
	}
}
