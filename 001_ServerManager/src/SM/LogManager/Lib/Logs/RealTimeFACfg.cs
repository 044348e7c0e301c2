using System;
using System.IO;
using ServerManager.Lib.Filters;

namespace SM.LogManager.Lib.Logs
{
	/// <summary>
	/// One filter and the action it fires. Version 1 holds only the two ids; version 2 adds how
	/// often the filter must match before the action fires (frequency) and how long further
	/// actions are held back (suppression).
	/// </summary>
	public class RealTimeFACfg
	{
		const byte VERSION_2 = 2;

		uint filterId;
		uint actionId;
		bool frequencyEnabled;
		string frequencyOperand = string.Empty;
		uint frequencyValue;
		uint frequencyPeriod;
		PeriodUnits frequencyPeriodUnits;
		bool suppressionEnabled;
		uint suppressionValue;
		uint suppressionPeriod;
		PeriodUnits suppressionPeriodUnits;

		public RealTimeFACfg(byte version, BinaryReader br)
		{
			filterId = br.ReadUInt32();
			actionId = br.ReadUInt32();
			if (version >= VERSION_2)
			{
				frequencyEnabled = br.ReadBoolean();
				frequencyOperand = br.ReadString();
				frequencyValue = br.ReadUInt32();
				frequencyPeriod = br.ReadUInt32();
				frequencyPeriodUnits = (PeriodUnits)br.ReadByte();
				suppressionEnabled = br.ReadBoolean();
				suppressionValue = br.ReadUInt32();
				suppressionPeriod = br.ReadUInt32();
				suppressionPeriodUnits = (PeriodUnits)br.ReadByte();
			}
		}

		public uint FilterId { get { return filterId; } }
		public uint ActionId { get { return actionId; } }
		public bool FrequencyEnabled { get { return frequencyEnabled; } }
		public string FrequencyOperand { get { return frequencyOperand; } }
		public uint FrequencyValue { get { return frequencyValue; } }
		public uint FrequencyPeriod { get { return frequencyPeriod; } }
		public PeriodUnits FrequencyPeriodUnits { get { return frequencyPeriodUnits; } }
		public bool SuppressionEnabled { get { return suppressionEnabled; } }
		public uint SuppressionValue { get { return suppressionValue; } }
		public uint SuppressionPeriod { get { return suppressionPeriod; } }
		public PeriodUnits SuppressionPeriodUnits { get { return suppressionPeriodUnits; } }
	}
}
