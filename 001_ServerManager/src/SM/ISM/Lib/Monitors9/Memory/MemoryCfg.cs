using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9.Memory
{
	public class MemoryCfg : BaseMonitorCfg9
	{
		public const string TYPE = "Memory";

		protected int percent;

		public MemoryCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			percent = br.ReadInt32();
		}

		public int Percent { get { return percent; } }
		public override string Type { get { return TYPE; } }
	}
}
