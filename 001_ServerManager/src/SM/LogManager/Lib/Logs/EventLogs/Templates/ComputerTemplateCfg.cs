using System;
using System.Collections.Generic;
using System.IO;
using SM.Cfg;

namespace SM.LogManager.Lib.Logs.EventLogs.Templates
{
	/// <summary>
	/// A named event log template (eventlogtemplates.dat); the name is read by the caller. Then
	/// come its group and the logs (a 32-bit count, then each log).
	/// </summary>
	public class ComputerTemplateCfg : BaseCfg
	{
		readonly string name;
		readonly string group;
		readonly List<LogTemplateCfg> logCfgs = new List<LogTemplateCfg>();

		public ComputerTemplateCfg(byte version, string name, BinaryReader br)
		{
			if (version == 0)
				throw new Exception("ComputerTemplateCfg: Invalid version");
			this.name = name;
			group = br.ReadString();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				logCfgs.Add(new LogTemplateCfg(version, br));
		}

		public string Name { get { return name; } }
		public string Group { get { return group; } }
		public List<LogTemplateCfg> LogCfgs { get { return logCfgs; } }

		public override string ToString() { return name; }
	}
}
