using System;
using System.IO;

namespace SM.ISM.Lib.Groups
{
	/// <summary>
	/// A named group that monitors of Internet Server Monitor belong to, read as its id and name.
	/// </summary>
	public class GroupCfg
	{
		readonly uint id;
		readonly string name;

		public GroupCfg(BinaryReader br)
		{
			id = br.ReadUInt32();
			name = br.ReadString();
		}

		public uint Id { get { return id; } }
		public string Name { get { return name; } }

		public override string ToString() { return name; }
	}
}
