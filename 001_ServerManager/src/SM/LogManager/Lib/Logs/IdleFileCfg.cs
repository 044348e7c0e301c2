using System;
using System.Collections.Generic;
using System.IO;
using ClearFrequencyUnits = ServerManager.Lib.Actions.ClearFrequencyUnits;
using SM.Cfg;

namespace SM.LogManager.Lib.Logs
{
	/// <summary>
	/// The idle file check of a text log: the action rules (their version byte first), then
	/// on/off, how long the file may stay unchanged (threshold and unit) and the actions to fire.
	/// </summary>
	public class IdleFileCfg : ActionRulesCfg
	{
		const byte VERSION_1 = 1;

		readonly bool enabled;
		readonly ushort threshold;
		readonly ClearFrequencyUnits units;
		readonly ActionsCfg actionsCfg;

		public IdleFileCfg(byte version, BinaryReader br) : base(br)
		{
			if ((version > VERSION_1) || (version == 0))
				throw new Exception("IdleFileCfg: Invalid version");
			enabled = br.ReadBoolean();
			threshold = br.ReadUInt16();
			units = (ClearFrequencyUnits)br.ReadByte();
			actionsCfg = new ActionsCfg(br);
		}

		public bool Enabled { get { return enabled; } }
		public ushort Threshold { get { return threshold; } }
		public ClearFrequencyUnits Units { get { return units; } }
		public List<uint> ActionIds { get { return actionsCfg.ActionIds; } }
	}
}
