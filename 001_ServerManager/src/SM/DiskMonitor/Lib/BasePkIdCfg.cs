/*
 * Base for settings keyed by a numeric id, which subclasses assign.
 */
using System;
using SM.Cfg;

namespace SM.DiskMonitor.Lib {
	public abstract class BasePkIdCfg : BaseCfg {
		
		protected UInt32 id;

		protected BasePkIdCfg() {
		}
		
		public UInt32 Id {
			get {return id;}
		}
	}
}
