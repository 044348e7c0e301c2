/*
 * Reads the list of action ids attached to a monitor: one version byte that must be 1, a one-byte
 * count, then that many 32-bit ids.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SM.DiskMonitor.Lib {
	public class ActionsCfg : SM.Cfg.BaseCfg {
		byte version;
		const byte VERSION_1 = 1;
		
		List<UInt32> actionIds = new List<UInt32>();
		
		public ActionsCfg(BinaryReader br) : base() {
			version = br.ReadByte();
			if(version != VERSION_1)
				throw new Exception ("ActionsCfg: Invalid version");
			
			byte count = br.ReadByte();
			
			for(byte i = 0; i < count; ++i)
				actionIds.Add(br.ReadUInt32());
		}
		
		public List<UInt32> ActionIds {
			get { return actionIds; }
		}
	}
}
