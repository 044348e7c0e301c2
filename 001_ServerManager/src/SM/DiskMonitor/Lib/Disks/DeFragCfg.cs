/*
 * Defragmentation settings: a version byte, configured and disabled flags, a versioned schedule,
 * then the attached actions.
 */
using System;
using SM.Cfg;
using System.IO;
using SM.Schedule;

namespace SM.DiskMonitor.Lib.Disks {
	public class DeFragCfg : BaseCfg {
		
		bool 				isConfigured;
		bool				isDisabled;
		ScheduleCfg			scheduleCfg;
		ActionsCfg			actionsCfg;
		
		public const byte VERSION_1 = 1;
		
		/// <summary>
		/// Used when the stream predates defragmentation settings: both flags are false, and the
		/// schedule and actions stay null.
		/// </summary>
		public DeFragCfg() : base() {}
		
		public DeFragCfg(BinaryReader br) : base() {
			
			byte version = br.ReadByte();
			// Version 0 and anything above 1 are rejected.
			if(version > VERSION_1 || version == 0)
				throw new Exception("DeFragCfg: Invalid version");
			
			isConfigured = br.ReadBoolean();
			isDisabled = br.ReadBoolean();
			scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
			actionsCfg = new ActionsCfg(br);
		}
		
		public Boolean IsConfigured {
			get { return isConfigured; }
		}
	
		public Boolean IsDisabled {
			get { return isDisabled; }
		}
		
		public ScheduleCfg ScheduleCfg {
			get { return scheduleCfg; }
		}
		
		public ActionsCfg ActionsCfg {
			get { return actionsCfg; }
		}
	}
}
