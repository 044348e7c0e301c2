using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SM.LogManager.Lib.Groups
{
	/// <summary>
	/// A named group of hosts, read as the name, a 32-bit count and that many host names.
	/// </summary>
	public class GroupCfg
	{
		string name;
		List<string> hosts = new List<string>();

		public GroupCfg(BinaryReader br)
		{
			name = br.ReadString();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				hosts.Add(br.ReadString());
		}

		public string Name { get { return name; } }

		public bool ContainsItem(string host)
		{
			return hosts.Any(h => string.Compare(h, host, StringComparison.OrdinalIgnoreCase) == 0);
		}

		public List<string> Items
		{
			get { return hosts.OrderBy(h => h).ToList(); }
		}

		public override string ToString() { return name; }
	}
}
