using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9.Cpu
{
	public class CpuCfg : BaseMonitorCfg9
	{
		public const string TYPE = "CPU";

		protected int percent;
		protected bool averageCpus;
		protected int period;

		public CpuCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			percent = br.ReadInt32();
			averageCpus = br.ReadBoolean();
			period = br.ReadInt32();
		}

		public int Percent { get { return percent; } }
		public bool AverageCpus { get { return averageCpus; } }
		public int Period { get { return period; } }
		public override string Type { get { return TYPE; } }
	}
}
