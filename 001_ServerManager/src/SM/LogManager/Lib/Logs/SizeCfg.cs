using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.IO;
using SM.Cfg;

namespace SM.LogManager.Lib.Logs
{
	/// <summary>
	/// The size check of a text log: the action rules (their version byte first), then the
	/// growth (delta) threshold and the maximum size threshold, each with its flag and unit, and
	/// the actions to fire.
	/// </summary>
	public class SizeCfg : ActionRulesCfg
	{
		const byte VERSION_1 = 1;

		readonly bool deltaEnabled;
		readonly UInt64 deltaThreshold;
		readonly SizeThresholdUnits deltaUnits;
		readonly bool maxEnabled;
		readonly UInt64 maxThreshold;
		readonly SizeThresholdUnits maxUnits;
		readonly ActionsCfg actionsCfg;

		public SizeCfg(byte version, BinaryReader br) : base(br)
		{
			if ((version > VERSION_1) || (version == 0))
				throw new Exception("SizeCfg: Invalid version");
			deltaEnabled = br.ReadBoolean();
			deltaThreshold = br.ReadUInt64();
			deltaUnits = (SizeThresholdUnits)br.ReadByte();
			maxEnabled = br.ReadBoolean();
			maxThreshold = br.ReadUInt64();
			maxUnits = (SizeThresholdUnits)br.ReadByte();
			actionsCfg = new ActionsCfg(br);
		}

		public bool DeltaEnabled { get { return deltaEnabled; } }
		public UInt64 DeltaThreshold { get { return deltaThreshold; } }
		public SizeThresholdUnits DeltaUnits { get { return deltaUnits; } }
		public bool MaxEnabled { get { return maxEnabled; } }
		public UInt64 MaxThreshold { get { return maxThreshold; } }
		public SizeThresholdUnits MaxUnits { get { return maxUnits; } }
		public List<uint> ActionIds { get { return actionsCfg.ActionIds; } }
	}
}
