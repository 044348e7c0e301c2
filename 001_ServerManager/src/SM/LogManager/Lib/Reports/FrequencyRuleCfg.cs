using System.IO;
using ServerManager.Lib.Filters;

namespace SM.LogManager.Lib.Reports
{
	/// <summary>
	/// How often a filter must match within a period for a frequency report to list it: the
	/// count, then the period and its unit.
	/// </summary>
	public class FrequencyRuleCfg
	{
		readonly uint value;
		readonly uint period;
		readonly PeriodUnits periodUnits;

		public FrequencyRuleCfg(BinaryReader br)
		{
			value = br.ReadUInt32();
			period = br.ReadUInt32();
			periodUnits = (PeriodUnits)br.ReadByte();
		}

		public uint Value { get { return value; } }
		public uint Period { get { return period; } }
		public PeriodUnits PeriodUnits { get { return periodUnits; } }
	}
}
