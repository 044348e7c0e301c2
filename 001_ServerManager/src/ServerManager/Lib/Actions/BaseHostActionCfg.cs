using System;
using System.IO;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using System.Windows.Forms;
using ServerManager.Lib.Monitors;


namespace ServerManager.Lib.Actions
{
	[Serializable()]
	public abstract class BaseHostActionCfg:BaseActionCfg
	{
		protected bool isHostValid;
		protected uint hostId = 0;
		private const byte VERSION_1 = 1;
		
		public BaseHostActionCfg(ActionCfg actionCfg)
			:base(actionCfg)
		{
			// SetDefaultValues reads actionCfg.Dats, so actionCfg must not be null here. A new
			// configuration starts out new and dirty.
			SetDefaultValues();
			isNew = true;
			isDirty = true;
		}

		public BaseHostActionCfg(ActionCfg actionCfg, BaseHostActionCfg cfg, bool copy)
			:base(actionCfg, cfg)
		{
			this.isHostValid = cfg.IsHostValid;
			this.hostId = cfg.HostId;
		}

		public BaseHostActionCfg(ActionCfg actionCfg, BinaryReader br)
			:base(actionCfg)
		{
			byte version = br.ReadByte();
			// Only version 1 is accepted. Version 0 or any newer version throws.
			if(version > VERSION_1 || version == 0){
				throw new Exception("BaseHostActionCfg: Invalid version");
			}
			
			isHostValid = br.ReadBoolean();
			// Mirrors SerializeOut, which writes hostId only when the host is valid. Otherwise
			// hostId keeps its default of 0.
			if(isHostValid)
				hostId = br.ReadUInt32();
		}

		public override void SetDefaultValues()
		{
			isHostValid = false;
			this.actionCfg.Dats.HostsDat.GetItem(Environment.MachineName);
		}
		
		public bool IsHostValid
		{
			get{ return isHostValid; }
			set
			{
				if(isHostValid != value){
					isHostValid = value;
					// Clearing the flag also resets hostId to 0, so no stale host id is
					// serialized.
					if(!isHostValid) hostId = 0;
					isDirty = true;
				}
			}
		}
		
		public uint HostId
		{
			get{ return hostId; }
			set{ 
				if(hostId != value){
					hostId = value;
					isDirty = true;
				}
			}
		}
		
		public HostCfg HostCfg
		{
			get{
				HostCfg hostCfg = actionCfg.Dats.HostsDat.GetItem(hostId);
				if(hostCfg == null)
					throw new Exception("Host not found in system.");
				return hostCfg;
			}
		}

		protected HostCfg GetTestHostCfg()
		{
			HostCfg hostCfg = actionCfg.Dats.HostsDat.GetItem(hostId);
			if(hostCfg == null)
				throw new Exception("Please select a computer to test and try again.");
			return hostCfg;
		}

		protected HostCfg GetHostCfg(ActionData actionData)
		{
			HostCfg hostCfg = null;
			
			//If the action is using the local host id, the hostid value changes depending on the
			//situation - ie: for the event log monitor, it is the host id where the event is
			//triggered
			if (!isHostValid && actionData is MonitorActionData) {
				MonitorActionData monitorActionData = (MonitorActionData)actionData;
				hostCfg = monitorActionData.Container.HostCfg;
			}

			//If any other monitor types are added, they will fall through to here					
			if (hostCfg == null)
				hostCfg = actionCfg.Dats.HostsDat.GetItem(hostId);

			//If the host id is 0, there is no host selected in the list, and could happen when
			//this program starts up, and someone creates a new email action.
			if(hostCfg == null){
				hostCfg = new HostCfg(actionCfg.Dats, Environment.MachineName);
			}
			return hostCfg;
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			// Layout is a version byte, a bool, then a uint32 hostId only when the bool is true.
			// It must stay in step with the reading constructor.
			bw.Write(VERSION_1);
			bw.Write(isHostValid);
			if(isHostValid)
				bw.Write(hostId);
		}
	}
}
