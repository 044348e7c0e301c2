/*
 * A named group of hosts read from a stream: the name, a 32-bit count, then the host names as
 * stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SM.DiskMonitor.Lib.Groups {
	public class GroupCfg : BasePkStringCfg {
	
		private List<String> hosts = new List<String>();
	  
		public GroupCfg(BinaryReader br) : base(br) {
		  
		  int count = br.ReadInt32();
		  
		  for(int i = 0; i < count; ++i) {
		    String host = br.ReadString();
		  	hosts.Add(host);
		  }
		}
	  
		public Boolean ContainsItem(String host) {
		  // Only the query is upper-cased, so a match needs the stored name to be in upper case.
		  return hosts.Contains(host.ToUpper());
		}

		public List<String> Items {
			get { return hosts.OrderBy(h => h).ToList(); }
		}
	}
}
