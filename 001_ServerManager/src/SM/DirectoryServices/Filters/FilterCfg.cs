using System;
using System.IO;
using ServerManager.Lib.Filters.Complex;
using ServerManager.Lib.DirectoryServices.Filters;

namespace SM.DirectoryServices.Filters
{
	/// <summary>
	/// A directory (Active Directory) filter of the older products: after the id that the store
	/// reads, its version byte, name and description, then its criteria group, stored as this
	/// product stores directory filter groups.
	/// </summary>
	public class FilterCfg
	{
		const byte VERSION_1 = 1;

		readonly uint id;
		readonly string name;
		readonly string description;
		readonly BaseCriteriaGroup group;

		public FilterCfg(uint id, BinaryReader br)
		{
			this.id = id;
			byte version = br.ReadByte();
			if ((version > VERSION_1) || (version == 0))
				throw new Exception("FilterCfg: Invalid version");
			name = br.ReadString();
			description = br.ReadString();
			group = new CriteriaGroup(null, br);
		}

		public uint Id { get { return id; } }
		public string Name { get { return name; } }
		public string Description { get { return description; } }
		public BaseCriteriaGroup Group { get { return group; } }

		public override string ToString() { return name; }
	}
}
