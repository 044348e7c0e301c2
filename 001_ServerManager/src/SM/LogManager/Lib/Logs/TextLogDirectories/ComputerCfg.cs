using System;
using System.Collections.Generic;
using System.IO;
using SM.Cfg;

namespace SM.LogManager.Lib.Logs.TextLogDirectories
{
	/// <summary>
	/// The text log directories of one host (textlogdirectories.dat); the host is read by the caller. Then come the group it was saved under and the directories (a 32-bit count, then each directory).
	/// </summary>
	public class ComputerCfg : BaseCfg
	{
		readonly string host;
		readonly string savedGroup;
		readonly List<DirectoryCfg> directoryCfgs = new List<DirectoryCfg>();

		public ComputerCfg(byte version, string host, BinaryReader br)
		{
			if (version == 0)
				throw new Exception("ComputerCfg: Invalid version");
			this.host = host;
			savedGroup = br.ReadString();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				directoryCfgs.Add(new DirectoryCfg(version, br));
		}

		public string Host { get { return host; } }
		public string SavedGroup { get { return savedGroup; } }
		public List<DirectoryCfg> DirectoryCfgs { get { return directoryCfgs; } }

		public override string ToString() { return host; }
	}
}
