using System;
using System.Collections.Generic;
using System.IO;
using SM.ISM.Lib.Groups;
using SM.Schedule;

namespace SM.ISM.Lib.Monitors9
{
	/// <summary>
	/// A monitor of Internet Server Monitor. After the name come the host, the enabled flag, the
	/// group id (0: no group), the parent monitor's id (0: none) and the rule that ties it to its
	/// parent, the number of retries, the schedule (its version byte first) and the action ids;
	/// each kind of monitor then reads its own settings.
	/// </summary>
	public abstract class BaseMonitorCfg9
	{
		readonly uint id;
		protected byte version;
		protected string name;
		protected string host;
		protected bool enabled;
		protected uint groupId;
		protected uint parentId;
		protected HierarchyRuleCfgType hierarchyRule;
		protected byte retryCount;
		protected ScheduleCfg scheduleCfg;
		protected List<uint> actionIds = new List<uint>();

		GroupCfg groupCfg;
		BaseMonitorCfg9 parent;
		Dictionary<uint, BaseMonitorCfg9> children = new Dictionary<uint, BaseMonitorCfg9>();

		protected BaseMonitorCfg9(uint id, byte version, BinaryReader br)
		{
			this.id = id;
			this.version = version;
			name = br.ReadString();
			host = br.ReadString();
			enabled = br.ReadBoolean();
			groupId = br.ReadUInt32();
			parentId = br.ReadUInt32();
			hierarchyRule = (HierarchyRuleCfgType)br.ReadByte();
			retryCount = br.ReadByte();
			scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
			// The action count is one byte, as in the products' other action lists.
			byte count = br.ReadByte();
			for (byte i = 0; i < count; i++)
				actionIds.Add(br.ReadUInt32());
		}

		public uint Id { get { return id; } }
		public string Name { get { return name; } }
		public string Host { get { return host; } }
		public bool Enabled { get { return enabled; } }
		public uint GroupId { get { return groupId; } }
		public uint ParentId { get { return parentId; } }
		public HierarchyRuleCfgType HierarchyRule { get { return hierarchyRule; } }
		public int RetryCount { get { return retryCount; } }
		public List<uint> ActionIds { get { return actionIds; } }

		/// <summary>
		/// Null when the monitor belongs to no group.
		/// </summary>
		public GroupCfg GroupCfg { get { return groupCfg; } }

		/// <summary>
		/// The name of the monitor's group, or an empty string when it has none.
		/// </summary>
		public string GroupName { get { return groupCfg == null ? string.Empty : groupCfg.Name; } }

		/// <summary>
		/// The monitors that depend on this one, keyed by id.
		/// </summary>
		public Dictionary<uint, BaseMonitorCfg9> Children { get { return children; } }
		public bool IsRoot { get { return parent == null; } }
		public bool IsParent { get { return children.Count > 0; } }

		/// <summary>
		/// The schedule the monitor ran on, which the conversion turns into the new schedule.
		/// </summary>
		public ScheduleCfg GetScheduleToConvert()
		{
			return scheduleCfg;
		}

		/// <summary>
		/// Joins the monitor to its group and its parent once every monitor has been read.
		/// </summary>
		internal void Link(GroupCfg groupCfg, BaseMonitorCfg9 parent)
		{
			this.groupCfg = groupCfg;
			this.parent = parent;
			if (parent != null)
				parent.children[id] = this;
		}

		public abstract string Type { get; }

		public override string ToString() { return name; }
	}
}
