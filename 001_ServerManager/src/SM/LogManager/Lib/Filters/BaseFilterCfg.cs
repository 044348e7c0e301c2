using System;
using System.IO;
using SM.Cfg;

namespace SM.LogManager.Lib.Filters
{
	/// <summary>
	/// A filter of Log Manager (filters.dat). After the id, type and subtype that the store reads,
	/// each filter starts with its version byte and its name; the kind of filter reads the rest.
	/// </summary>
	public abstract class BaseFilterCfg : BaseCfg
	{
		readonly uint id;
		protected readonly byte version;
		readonly string name;

		protected BaseFilterCfg(uint id, BinaryReader br)
		{
			this.id = id;
			version = br.ReadByte();
			if (version == 0)
				throw new Exception("BaseFilterCfg: Invalid version");
			name = br.ReadString();
		}

		public uint Id { get { return id; } }
		public string Name { get { return name; } }

		public abstract FilterType Type { get; }

		public override string ToString() { return name; }
	}
}
