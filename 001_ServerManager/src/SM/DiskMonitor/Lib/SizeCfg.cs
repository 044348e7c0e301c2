/*
 * One alert level of size checks for a disk or directory: a delta threshold and a maximum
 * threshold, each with its own enabled flag and unit, followed by action rules and actions.
 */
using System;
using ServerManager.Lib.IO;
using SM.Cfg;
using System.IO;

namespace SM.DiskMonitor.Lib {
	public class SizeCfg : BaseCfg {
	
		protected AlertLevelTypes	alertLevel;
		protected Boolean           deltaEnabled;
		protected UInt64            deltaThreshold;
		protected SizeThresholdUnits deltaUnits;
		protected Boolean           maxEnabled;
		protected UInt64            maxThreshold;
		protected SizeThresholdUnits maxUnits;
		protected SM.Cfg.ActionRulesCfg actionRulesCfg;
		protected ActionsCfg		actionsCfg;

		byte version;
		const byte VERSION_1 = 1;
	  
		public SizeCfg(AlertLevelTypes alertLevel, BinaryReader br) : base() {
	  	  
		  // The alert level comes from the caller, which reads the warning and critical blocks in
		  // that order; it is not stored in the stream.
		  this.alertLevel = alertLevel;
		  
		  version = br.ReadByte();
		  // Only version 1 is accepted.
		  if(version != VERSION_1)
		    throw new Exception ("SizeCfg: Invalid version");
		  
		  deltaEnabled = br.ReadBoolean();
		  deltaThreshold = br.ReadUInt64();
		  // Units are one byte cast straight to SizeThresholdUnits without range checks; each
		  // threshold is a raw 64-bit count in those units.
		  deltaUnits = (SizeThresholdUnits)br.ReadByte();
		  maxEnabled = br.ReadBoolean();
		  maxThreshold = br.ReadUInt64();
		  maxUnits = (SizeThresholdUnits)br.ReadByte();
		  
		  actionRulesCfg = new SM.Cfg.ActionRulesCfg(br);
		  actionsCfg = new ActionsCfg(br);
		}
	  
	  
		public AlertLevelTypes AlertLevel {
		  get {return alertLevel;}
		}
	  
		public Boolean DeltaEnabled {
		  get {return deltaEnabled;}
		}
	  
		public UInt64 DeltaThreshold {
		  get {return deltaThreshold;}
		}
		
		public SizeThresholdUnits DeltaUnits {
		  get {return deltaUnits;}
		}
		
		public Boolean MaxEnabled {
		  get {return maxEnabled;}
		}
	  
		public UInt64 MaxThreshold {
		  get {return maxThreshold;}
		}
		
		public SizeThresholdUnits MaxUnits {
		  get {return maxUnits;}
		}

		public SM.Cfg.ActionRulesCfg ActionRulesCfg {
		  get {return actionRulesCfg;}
		}
		
		public ActionsCfg ActionsCfg {
			get {return actionsCfg;}
		}
	}
}
