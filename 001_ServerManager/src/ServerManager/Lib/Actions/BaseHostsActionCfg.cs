/*
 * Holds the list of host ids that a host-based action targets and keeps isDirty in step with
 * changes to it. The three constructors start empty with defaults, copy another instance's list,
 * or read the list from a binary stream. SerializeOut writes the same layout the reading
 * constructor expects: a version byte, a 16-bit count, then one 32-bit id per host.
 * ValidateConfiguration rejects a configuration with no hosts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Groups;

namespace ServerManager.Lib.Actions
{
	[Serializable]
	public abstract class BaseHostsActionCfg : BaseActionCfg
	{
		/// <summary>
		/// SerializeOut writes this format version, and the reading constructor accepts only this
		/// value, rejecting 0 or anything larger.
		/// </summary>
		private const byte VERSION_1 = 1;

		protected List<uint> hostIds = new List<uint>();

		public BaseHostsActionCfg(ActionCfg actionCfg)
			: base(actionCfg)
		{
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		public BaseHostsActionCfg(ActionCfg actionCfg, BaseHostsActionCfg cfg, bool copy)
			: base(actionCfg, cfg)
		{
			// ToList builds a separate list, so later adds or removes on this instance leave cfg's
			// list unchanged.
			hostIds = cfg.HostIds.ToList();
		}

		public BaseHostsActionCfg(ActionCfg actionCfg, BinaryReader br)
			: base(actionCfg)
		{
			byte version = br.ReadByte();
			if ((version > VERSION_1) || (version == 0))
				throw new Exception("BaseHostsActionCfg: Invalid version");

			ushort numOfHosts = br.ReadUInt16();
			for (ushort i = 0; i < numOfHosts; i++)
				hostIds.Add(br.ReadUInt32());
		}

		public override void SetDefaultValues()
		{
			// The instance is marked dirty only when there was something to clear.
			if (hostIds.Count > 0)
			{
				hostIds.Clear();
				isDirty = true;
			}
		}

		protected void AddLocalHost(HostsDat hostsDat, HostGroupCfg hostGroupCfg)
		{
			Dats dats = actionCfg.Dats;

			HostCfg hostCfg = hostsDat.GetItem(Environment.MachineName);
			// The current machine name is the lookup key; when it has no entry, a new host is
			// moved into hostGroupCfg and stored before it is added.
			if (hostCfg == null)
			{
				hostCfg = new HostCfg(dats, Environment.MachineName);
				hostCfg.GroupAssignmentsCfg.MoveGroup(hostGroupCfg.Id);
				hostsDat.SetItem(hostCfg, false);
			}

			AddHost(hostCfg);
		}

		public List<uint> HostIds
		{
			get { return hostIds; }
			// The setter keeps the given list itself, not a copy, and marks the instance dirty
			// even if the list is unchanged.
			set { hostIds = value; isDirty = true; }
		}

		public void AddHost(HostCfg hostCfg)
		{
			// Duplicate ids are ignored, and isDirty changes only when the list actually changes.
			if (!hostIds.Contains(hostCfg.Id))
			{
				hostIds.Add(hostCfg.Id);
				isDirty = true;
			}
		}

		public void RemoveHost(HostCfg hostCfg)
		{
			if (hostIds.Contains(hostCfg.Id))
			{
				hostIds.Remove(hostCfg.Id);
				isDirty = true;
			}
		}

		public void ClearHosts()
		{
			if (hostIds.Count > 0)
			{
				hostIds.Clear();
				isDirty = true;
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			bw.Write((ushort)hostIds.Count);
			foreach (UInt32 uInt32 in hostIds)
				bw.Write(uInt32);
		}

		#region Validation
		public override void ValidateConfiguration()
		{
			base.ValidateConfiguration();

			if (HostIds.Count <= 0)
				throw new Exception(Properties.Resources.STR_ACTION_VALIDATION_HOSTS_ERROR);
		}
		#endregion Validation
	}
}
