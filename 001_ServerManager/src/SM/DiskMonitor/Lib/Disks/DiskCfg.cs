/*
 * Settings for one monitored disk on a host, read from a binary stream whose layout depends on the
 * disks data version passed in. Sub-blocks read their own sections in turn, so the call order
 * follows the stream and cannot be rearranged.
 */
using System;
using System.IO;
using ServerManager.Lib.IO;
using SM.Cfg;
using SM.DiskMonitor.Lib.Dat;
using SM.Schedule;

namespace SM.DiskMonitor.Lib.Disks {
	public class DiskCfg : BaseMgmtCfg {
		
		private String        accessPath;
		private String        uniqueId;
		private String        stateFileName;
		private Boolean       sizeEnabled;
		private ScheduleCfg   sizeScheduleCfg;
		private SizeCfg       warningSizeCfg;
		private SizeCfg       criticalSizeCfg;
		private SmartCfg      smartCfg;
		private DeFragCfg     deFragCfg;
		private UInt16        maxHistoryDays;
	  
		public DiskCfg(Byte version, String host, BinaryReader br) : base(host, br) {
		  	  
		  uniqueId = br.ReadString();;
		  accessPath = br.ReadString();
		  stateFileName = br.ReadString();
		  
		  sizeEnabled = br.ReadBoolean();
		  // Version 2 and later prefix the schedule and SMART blocks with their own version bytes;
		  // version 1 streams use the legacy readers.
		  if(version >= DisksDat.VERSION_2)
			  sizeScheduleCfg = new ScheduleCfg(br.ReadByte(), br);
		  else
			  sizeScheduleCfg = new ScheduleCfg(br);
		  
		  warningSizeCfg = new SizeCfg(AlertLevelTypes.WARNING, br);
		  criticalSizeCfg = new SizeCfg(AlertLevelTypes.CRITICAL, br);
		  
		  if(version >= DisksDat.VERSION_2)
			  smartCfg =  new SmartCfg(br.ReadByte(), br);
		  else
			  smartCfg = new SmartCfg(br);
		  
		  // Defragmentation settings exist only from version 3; earlier streams get an
		  // unconfigured default without anything being read.
		  if(version >= DisksDat.VERSION_3)
			  deFragCfg =  new DeFragCfg(br);
		  else
			  deFragCfg = new DeFragCfg();

		  // The history limit is the last field in every version.
		  maxHistoryDays = br.ReadUInt16();
		}
	  
		public String UniqueId {
			get { return uniqueId; }
		}
		
		public String AccessPath {
			get { return accessPath; }
		}
	  
		public Boolean SizeEnabled {
		  get { return sizeEnabled; }
		}
		
		public ScheduleCfg SizeScheduleCfg {
		  get { return sizeScheduleCfg; }
		}
		
		public SizeCfg WarningSizeCfg {
		  get {return warningSizeCfg;}
		}
		
		public SizeCfg CriticalSizeCfg {
		  get {return criticalSizeCfg;}
		}
	  
		public SmartCfg SmartCfg {
		  get {return smartCfg;}
		}
		
		public DeFragCfg DeFragCfg {
			get {return deFragCfg;}
		}

		public UInt16 MaxHistoryDays {
		  get {return maxHistoryDays;}
		}
		
		public override String ToString() {
		 return accessPath; 
		}
	}
}
