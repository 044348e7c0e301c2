/*
 * Disk monitoring settings for one host: a list of disks keyed by lower-cased access path,
 * followed by temp-file and error settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SM.Cfg;
using SM.Schedule;

namespace SM.DiskMonitor.Lib.Disks {
	public class HostCfg {
		
		String host;
		TempFilesCfg tempFilesCfg;
		ErrorCfg errorCfg;
		Dictionary<String, DiskCfg> diskCfgs = new Dictionary<String, DiskCfg>();
		
		public HostCfg(Byte version, String host, BinaryReader br) {
			
			this.host = host;
			
			// The string is still read so that the following fields stay aligned.
			br.ReadString();	// No longer used
			
			Int32 diskCount = br.ReadInt32();
			for(Int32 i = 0; i < diskCount; ++i) {
			  DiskCfg diskCfg = new DiskCfg(version, host, br);
			  String key = diskCfg.AccessPath.ToLower();
			  
			  // A duplicate path, ignoring case, is still read from the stream but dropped, so the
			  // first entry wins.
			  if(!diskCfgs.ContainsKey(key))
			    diskCfgs.Add(key, diskCfg);
			}
			
			if(version >= Dat.DisksDat.VERSION_2)
				tempFilesCfg = new TempFilesCfg(br.ReadByte(), br);
			else
				tempFilesCfg = new TempFilesCfg(br);
			
			errorCfg = new ErrorCfg(br);
		}
		
		public String Host {
			get {return host;}
		}
		
		public TempFilesCfg TempFilesCfg {
			get {return tempFilesCfg;}
		}
		
		public ErrorCfg  ErrorCfg {
			get {return errorCfg;}
		}
		
		public List<DiskCfg> DiskCfgs {
		  // Builds a new list, sorted by the lower-cased path, on every call.
		  get {return diskCfgs.OrderBy(i => i.Key).Select(i => i.Value).ToList();}
		}
	}
}
