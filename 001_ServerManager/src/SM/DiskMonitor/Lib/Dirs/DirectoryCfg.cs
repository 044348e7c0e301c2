/*
 * Settings for one monitored directory, read from a binary stream in a fixed order. The version
 * passed in is that of the enclosing directories data and decides which optional or versioned
 * sub-blocks are present. Each nested settings object reads its own section, so the order of
 * constructor calls mirrors the stream layout and must not change.
 */
using System;
using System.Collections.Generic;
using SM.Cfg;
using System.IO;
using SM.DiskMonitor.Lib.Dat;
using SM.Schedule;

namespace SM.DiskMonitor.Lib.Dirs {
	public class DirectoryCfg : BaseMgmtCfg {
	
		private String            accessPath;
		private String            uniqueId;
		private String            stateFileName;
		private Boolean           sizeEnabled;
		private ScheduleCfg       sizeScheduleCfg;
		private DirectorySizeCfg  warningSizeCfg;
		private DirectorySizeCfg  criticalSizeCfg;
		private UInt16            maxHistoryDays;
		private DirectoryWatcherCfg	directoryWatcherCfg;
		private DirectoryCleanerCfg	directoryCleanerCfg;
		private List<String>      exclusions = new List<String>();
		private ErrorCfg			errorCfg;
	  
		/// <summary>
		/// The base call only stores the host; reading from the stream starts here with the unique
		/// id.
		/// </summary>
		public DirectoryCfg(Byte version, String host, BinaryReader br) : base(host, br) {
		  uniqueId = br.ReadString();
		  accessPath = br.ReadString();
		  stateFileName = br.ReadString();
		  
		  // Exclusions use a 16-bit count, allowing up to 65535 entries.
		  UInt16 count = br.ReadUInt16();
		  for(UInt16 i = 0; i < count; i++) {
		  	exclusions.Add(br.ReadString());
		  }
		  
		  sizeEnabled = br.ReadBoolean();
		  // From version 2 the schedule block carries its own version byte; older streams use the
		  // legacy schedule reader.
		  if(version >= DirectoriesDat.VERSION_2)
			  sizeScheduleCfg = new ScheduleCfg(br.ReadByte(), br);
		  else
			  sizeScheduleCfg = new ScheduleCfg(br);
			  
		  warningSizeCfg = new DirectorySizeCfg(AlertLevelTypes.WARNING, br);
		  criticalSizeCfg = new DirectorySizeCfg(AlertLevelTypes.CRITICAL, br);
		  maxHistoryDays = br.ReadUInt16();
		  directoryWatcherCfg = new DirectoryWatcherCfg(br);
		  
		  // Before version 3 there is no cleaner section, so a default cleaner is built without
		  // reading anything.
		  if(version >= DirectoriesDat.VERSION_3)
		  	directoryCleanerCfg =  new DirectoryCleanerCfg(br);
		  else
			  directoryCleanerCfg =  new DirectoryCleanerCfg();
		  
		  // Error settings come last in every version.
		  errorCfg = new ErrorCfg(br);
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
		
		public DirectorySizeCfg WarningSizeCfg {
			get { return warningSizeCfg; }
		}
		
		public DirectorySizeCfg CriticalSizeCfg {
			get { return criticalSizeCfg; }
		}
		
		public UInt16 MaxHistoryDays {
		  get { return maxHistoryDays; }
		}
		
		public DirectoryWatcherCfg DirectoryWatcherCfg {
		  get { return directoryWatcherCfg; }
		}

		public DirectoryCleanerCfg DirectoryCleanerCfg {
			get {return directoryCleanerCfg;}
		}
		
		public ErrorCfg  ErrorCfg {
			get {return errorCfg;}
		}
		
		public List<String> Exclusions{
		  	get {return exclusions;}
		}
	}
}
