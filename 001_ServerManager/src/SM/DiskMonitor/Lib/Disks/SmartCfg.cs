/*
 * SMART monitoring settings: an enabled flag, a schedule, action rules and actions, read in that
 * order.
 */
using System;
using System.IO;
using SM.Cfg;
using SM.Schedule;

namespace SM.DiskMonitor.Lib.Disks {
	public class SmartCfg : BaseCfg {
		
		Boolean					enabled;
		ScheduleCfg				scheduleCfg;
		ActionRulesCfg			actionRulesCfg;
		ActionsCfg				actionsCfg;
		
		public const byte VERSION_1 = 1;
		public const byte VERSION_2 = 2;
		
		/// <summary>
		/// Reader for legacy streams with no version byte, treated as version 1.
		/// </summary>
		public SmartCfg(BinaryReader br) : this(VERSION_1, br) {
		}
		
		/// <summary>
		/// The version comes from the caller, not the stream. Version 0 or anything above 2 throws,
		/// and version 2 makes the schedule carry its own version byte.
		/// </summary>
		public SmartCfg(byte version, BinaryReader br) : base() {
		  if(version > VERSION_2 || version == 0)
				throw new Exception ("SmartCfg: Invalid version");
			
		  enabled = br.ReadBoolean();
		  
		  if(version >= VERSION_2)
			  scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
		  else
			  scheduleCfg = new ScheduleCfg(br);
		  
		  actionRulesCfg = new ActionRulesCfg(br);
		  actionsCfg = new ActionsCfg(br);
		}
		
		public Boolean Enabled {
		  get { return enabled; }
		}
		
		public ScheduleCfg ScheduleCfg {
		  get { return scheduleCfg; }
		}
		
		public ActionRulesCfg ActionRulesCfg {
		  get { return actionRulesCfg; }
		}
		
		public ActionsCfg ActionsCfg {
		  get { return actionsCfg; }
		}
	}
}
