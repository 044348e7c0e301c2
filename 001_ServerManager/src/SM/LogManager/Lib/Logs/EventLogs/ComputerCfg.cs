using System;
using System.Collections.Generic;
using System.IO;
using SM.Cfg;

namespace SM.LogManager.Lib.Logs.EventLogs
{
	/// <summary>
	/// The event logs of one host (eventlogs.dat); the host is read by the caller. Then come the
	/// group it was saved under and the logs (a 32-bit count, then each log).
	/// </summary>
	public class ComputerCfg : BaseCfg
	{
		readonly string host;
		readonly string savedGroup;
		readonly List<LogCfg> logCfgs = new List<LogCfg>();

		public ComputerCfg(byte version, string host, BinaryReader br)
		{
			if (version == 0)
				throw new Exception("ComputerCfg: Invalid version");
			this.host = host;
			savedGroup = br.ReadString();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				logCfgs.Add(new LogCfg(version, br));
		}

		public string Host { get { return host; } }
		public string SavedGroup { get { return savedGroup; } }
		public List<LogCfg> LogCfgs { get { return logCfgs; } }

		public override string ToString() { return host; }
	}
}
