/*
 * Base for per-host monitored items; the host name is kept upper-cased, and a null host throws.
 */
using System;
using SM.Cfg;
using System.IO;

namespace SM.DiskMonitor.Lib {
	public abstract class BaseMgmtCfg : BaseCfg {
		
		protected String host;
		
		protected BaseMgmtCfg(String host, BinaryReader br) {
			this.host = host.ToUpper();
		}
		
		public String Host {
			get {return host;}
		}
	}
}
