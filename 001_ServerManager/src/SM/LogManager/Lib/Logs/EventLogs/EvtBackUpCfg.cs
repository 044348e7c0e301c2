using System;
using System.IO;
using SM.Cfg;

namespace SM.LogManager.Lib.Logs.EventLogs
{
	/// <summary>
	/// Whether an event log was backed up, and whether it was cleared after the backup.
	/// </summary>
	public class EvtBackUpCfg : BaseCfg
	{
		const byte VERSION_1 = 1;

		readonly bool backup;
		readonly bool clear;

		public EvtBackUpCfg(byte version, BinaryReader br)
		{
			if ((version > VERSION_1) || (version == 0))
				throw new Exception("EvtBackUpCfg: Invalid version");
			backup = br.ReadBoolean();
			clear = br.ReadBoolean();
		}

		public bool Backup { get { return backup; } }
		public bool Clear { get { return clear; } }
	}
}
