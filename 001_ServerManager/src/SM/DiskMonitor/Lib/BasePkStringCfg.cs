/*
 * Base for settings keyed by a name, which is the first string read from the stream and is also
 * the ToString result.
 */
using System;
using SM.Cfg;
using System.IO;

namespace SM.DiskMonitor.Lib {
	public abstract class BasePkStringCfg : BaseCfg {
		
		protected String name;
		
		protected BasePkStringCfg(BinaryReader br) {
			this.name = br.ReadString();
		}
		
		public String Name {
			get {return name;}
		}
		
		public override string ToString()
		{
			return Name;
		}
	}
}
