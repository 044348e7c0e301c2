/*
 * Holds a monitor group's configuration: the base group data plus two action-suppression flags
 * that default to true. The flags are written after the base record. Children, parent and assigned
 * monitors are looked up live by id in the shared Dats collections. IsTriggered combines the
 * states of the directly assigned monitors. Setters mark the object dirty only on a real change,
 * and SerializeOut clears the dirty and new marks.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.Pipes;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Groups
{
    [Serializable]
	public class MonitorGroupCfg : BaseGroupCfg
	{
		private bool dropTriggerActions;
		private bool dropRecoveryActions;

		// file version
		private const byte VERSION_1 = 1; // added drop disable / recovery flags

		#region Open / Close / SerializeOut

		public MonitorGroupCfg(Dats dats, string name)
			: base(dats, name)
		{
            this.dropTriggerActions = true;
			this.dropRecoveryActions = true;
		}

		public MonitorGroupCfg(Dats dats, MonitorGroupCfg cfg, bool copy)
			: base(dats, cfg, copy)
		{
            this.dropTriggerActions = cfg.dropTriggerActions;
            this.dropRecoveryActions = cfg.dropRecoveryActions;
		}

		public MonitorGroupCfg(Dats dats, string name, MonitorGroupCfg parent)
			: base(dats, name, parent)
		{
            this.dropTriggerActions = true;
            this.dropRecoveryActions = true;
		}

		/// <summary>
		/// The flag block is read only when the base record's version is above 1. For baseVersion 1
		/// nothing more is read and both flags fall back to true. For a higher base version, the
		/// next byte must be 1 and two booleans follow.
		/// </summary>
		public MonitorGroupCfg(Dats dats, BinaryReader br)
			: base(dats, br)
		{
			if (baseVersion > VERSION_1)
			{
				byte version = br.ReadByte();
				if (version > VERSION_1 || baseVersion < VERSION_1)
				{
					throw new Exception("MonitorGroupCfg: Invalid version");
				}

                this.dropTriggerActions = br.ReadBoolean();
				this.dropRecoveryActions = br.ReadBoolean();
			}
			else
			{
				this.dropTriggerActions = true;
				this.dropRecoveryActions = true;
			}
		}

		#endregion

		#region Public Properties

		public override List<BaseGroupCfg> Children 
        {
			get { return dats.MonitorGroupsDat.GetChildren(this.id); }
		}

		public List<MonitorGroupCfg> MonitorGroupCfgChildren
		{
			get
			{
				List<MonitorGroupCfg> list = new List<MonitorGroupCfg>();
				// The foreach casts every child to MonitorGroupCfg, so a child of any other type
				// throws InvalidCastException.
				foreach (MonitorGroupCfg cfg in dats.MonitorGroupsDat.GetChildren(this.id))
				{
					list.Add(cfg);
				}
				return list;
			}
		}
		#endregion

		#region Public Methods

		public bool ContainsMonitors()
		{
			return (dats.MonitorHierarchyLinksDat.GetAssignedMonitors(this).Count > 0);
		}

		public bool DropTriggerActions
		{
			get { return this.dropTriggerActions; }
			set
			{
				if (this.dropTriggerActions != value)
				{
					this.dropTriggerActions = value;
					isDirty = true;
				}
			}
		}

		public bool DropRecoveryActions
		{
			get { return this.dropRecoveryActions; }
			set
			{
				if (this.dropRecoveryActions != value)
				{
					this.dropRecoveryActions = value;
					isDirty = true;
				}
			}
		}
		#endregion

		#region Internal Methods

		public override void SerializeOut(
			BinaryWriter bw)
		{
			// serialize base first
			base.SerializeOut(bw);

			// Writes in the order the reading constructor expects: base record, version byte 1,
			// trigger flag, then recovery flag.
			bw.Write(VERSION_1);
            bw.Write(this.dropTriggerActions);
			bw.Write(this.dropRecoveryActions);

			this.isNew = false;
			this.isDirty = false;
		}

		#endregion

		public MonitorGroupCfg ParentCfg
		{
			get
			{
				return (MonitorGroupCfg)dats.MonitorGroupsDat.GetItem(this.ParentId);
			}
		}
			
		/// <summary>
		/// Returns false when no monitors are directly assigned. Otherwise it returns true only if
		/// every assigned monitor's state is at or above Trigger, so three monitors with one below
		/// Trigger give false.
		/// </summary>
		public bool IsTriggered
		{
			get
			{
				if (dats.MonitorHierarchyLinksDat.GetAssignedMonitors(this).Count == 0)
				{
					return false;
				}

				foreach (HostTemplateContainer htc in dats.MonitorHierarchyLinksDat.GetAssignedMonitors(this))
				{
					BaseMonitorStateDat imState = TemplateFactory.GetState(htc.HostCfg, htc.TemplateCfg);
					if (imState.MonitorState < MonitorStates.Trigger)
					{
						return false;
					}
				}

				return true;
			}
		}

		public List<HostTemplateContainer> GetAssignedMonitors()
		{
			return dats.MonitorHierarchyLinksDat.GetAssignedMonitors(this);
		}
	}
}
