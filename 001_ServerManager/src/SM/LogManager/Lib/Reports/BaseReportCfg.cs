using System;
using System.Collections.Generic;
using System.IO;
using SM.Cfg;
using SM.Schedule;

namespace SM.LogManager.Lib.Reports
{
	/// <summary>
	/// A report of Log Manager (reports.dat). After the id and type that the store reads come the
	/// name, description, on/off, whether empty reports are dropped, the schedule (its version
	/// byte first) and the error actions; the kind of report reads the rest. The record's format
	/// version is given by the store.
	/// </summary>
	public abstract class BaseReportCfg : BaseCfg
	{
		readonly uint id;
		protected readonly byte version;
		readonly string name;
		readonly string description;
		readonly bool enabled;
		readonly bool dropEmptyReports;
		readonly ScheduleCfg scheduleCfg;
		readonly ErrorCfg errorCfg;

		protected BaseReportCfg(byte version, uint id, BinaryReader br)
		{
			if (version == 0)
				throw new Exception("BaseReportCfg: Invalid version");
			this.version = version;
			this.id = id;
			name = br.ReadString();
			description = br.ReadString();
			enabled = br.ReadBoolean();
			dropEmptyReports = br.ReadBoolean();
			scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
			errorCfg = new ErrorCfg(br);
		}

		public uint Id { get { return id; } }
		public string Name { get { return name; } }
		public string Description { get { return description; } }
		public bool Enabled { get { return enabled; } }
		public bool DropEmptyReports { get { return dropEmptyReports; } }
		public ScheduleCfg ScheduleCfg { get { return scheduleCfg; } }
		public ErrorCfg ErrorCfg { get { return errorCfg; } }

		public abstract ReportType Type { get; }

		public override string ToString() { return name; }

		/// <summary>
		/// A list of strings: a 32-bit count, then each string.
		/// </summary>
		protected static List<string> ReadStrings(BinaryReader br)
		{
			List<string> list = new List<string>();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				list.Add(br.ReadString());
			return list;
		}

		/// <summary>
		/// A list of ids: a 32-bit count, then each id.
		/// </summary>
		protected static List<uint> ReadIds(BinaryReader br)
		{
			List<uint> list = new List<uint>();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				list.Add(br.ReadUInt32());
			return list;
		}

		/// <summary>
		/// Filter ids with their frequency rules: a 32-bit count, then each id and its rule.
		/// </summary>
		protected static Dictionary<uint, FrequencyRuleCfg> ReadFrequencyRules(BinaryReader br)
		{
			Dictionary<uint, FrequencyRuleCfg> rules = new Dictionary<uint, FrequencyRuleCfg>();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				uint filterId = br.ReadUInt32();
				rules[filterId] = new FrequencyRuleCfg(br);
			}
			return rules;
		}
	}
}
