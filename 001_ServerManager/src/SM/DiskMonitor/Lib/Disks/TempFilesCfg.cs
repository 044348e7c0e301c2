/*
 * Settings for cleaning temporary files: an enabled flag, a schedule, which temp locations to
 * delete, an optional age limit and the attached actions, read from a binary stream in that order.
 */
using System;
using System.IO;
using SM.Cfg;
using SM.Schedule;

namespace SM.DiskMonitor.Lib.Disks {
	public class TempFilesCfg : BaseCfg {
		
		Boolean enabled;
		ScheduleCfg scheduleCfg;
		Boolean deleteSystemTempFiles;
		Boolean deleteUserProfileTempFiles;
		Boolean enforceMaxDays;
		UInt16 maxDays;
		ActionsCfg actionsCfg;
		
		public const byte VERSION_1 = 1;
		public const byte VERSION_2 = 2;
		
		/// <summary>
		/// Used for streams without a version byte, treated as version 1.
		/// </summary>
		public TempFilesCfg(BinaryReader br) : this(VERSION_1, br) {
		}
		
		public TempFilesCfg(Byte version, BinaryReader br) : base() {

			// The version is supplied by the caller; 0 or anything above 2 throws.
			if(version > VERSION_2 || version == 0)
				throw new Exception("TempFilesCfg: Invalid version");
		
		  enabled = br.ReadBoolean();
		  
		  if(version >= VERSION_2)
			  scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
		  else
			  scheduleCfg = new ScheduleCfg(br);

		  deleteSystemTempFiles = br.ReadBoolean();
		  deleteUserProfileTempFiles = br.ReadBoolean();
		  enforceMaxDays = br.ReadBoolean();
		  // The maximum age is read even when enforcement is off, so the layout stays fixed.
		  maxDays = br.ReadUInt16();
		  actionsCfg = new ActionsCfg(br);
		}
		
		public Boolean Enabled {
		  get {return enabled;}
		}
		
		public ScheduleCfg ScheduleCfg {
			get { return scheduleCfg; }
		}

		public Boolean DeleteSystemTempFiles {
		  get {return deleteSystemTempFiles;}
		}
		
		public Boolean DeleteUserProfileTempFiles {
		  get {return deleteUserProfileTempFiles;}
		}
		
		public Boolean EnforceMaxDays {
		  get {return enforceMaxDays;}
		}
		
		public UInt16 MaxDays {
		  get {return maxDays;}
		}
		
		public ActionsCfg ActionsCfg {
			get { return actionsCfg; }
		}
	}
}
