/*
 * Default disk settings for a host template. The layout matches a disk entry without the id, path
 * and state file, and is preceded by its own version byte (1 to 3). Version 2 adds version bytes
 * to the schedule and SMART blocks; version 3 adds defragmentation settings.
 */
using System;
using System.IO;
using SM.Cfg;
using SM.DiskMonitor.Lib.Dat;
using SM.Schedule;
using SM.DiskMonitor.Lib.Templates;

namespace SM.DiskMonitor.Lib.Disks {
	public class DiskCfgTemplate : BaseCfg {
		
		private Boolean       sizeEnabled;
		private ScheduleCfg   sizeScheduleCfg;
		private SizeCfg       warningSizeCfg;
		private SizeCfg       criticalSizeCfg;
		private SmartCfg      smartCfg;
		private DeFragCfg		deFragCfg;
		private UInt16        maxHistoryDays;
		
		const byte VERSION_1 = 1;
		const byte VERSION_2 = 2;
		const byte VERSION_3 = 3;
	  
		public DiskCfgTemplate(BinaryReader br) : base() {
		  	  
		  Byte version = br.ReadByte();
		  // Zero and any version above 3 are rejected before anything else is read.
		  if(version > VERSION_3 || version == 0)
		    throw new Exception ("DiskCfgTemplate: Invalid version");
		  
		  sizeEnabled = br.ReadBoolean();
		  if(version >= VERSION_2)
			  sizeScheduleCfg = new ScheduleCfg(br.ReadByte(), br);
		  else
			  sizeScheduleCfg = new ScheduleCfg(br);
		  
		  warningSizeCfg = new SizeCfg(AlertLevelTypes.WARNING, br);
		  criticalSizeCfg = new SizeCfg(AlertLevelTypes.CRITICAL, br);
		  
		  if(version >= VERSION_2)
			  smartCfg =  new SmartCfg(br.ReadByte(), br);
		  else
			  smartCfg = new SmartCfg(br);
		  
		  // For example, a version 2 template reads the schedule and SMART version bytes but no
		  // defrag block, and gets a default DeFragCfg instead.
		  if(version >= VERSION_3)
			  deFragCfg =  new DeFragCfg(br);
		  else
			  deFragCfg = new DeFragCfg();
				
		  maxHistoryDays = br.ReadUInt16();
		}
	  	
		public Boolean SizeEnabled {
		  get { return sizeEnabled; }
		}
		
		public ScheduleCfg SizeScheduleCfg {
		  get { return sizeScheduleCfg; }
		}
		
		public SizeCfg WarningSizeCfg {
		  get { return warningSizeCfg; }
		}
		
		public SizeCfg CriticalSizeCfg {
		  get { return criticalSizeCfg; }
		}
	  
		public SmartCfg SmartCfg {
		  get { return smartCfg; }
		}
		
		public DeFragCfg DeFragCfg {
		 get { return deFragCfg; }	
		}

		public UInt16 MaxHistoryDays {
		  get { return maxHistoryDays; }
		}
	}
}
