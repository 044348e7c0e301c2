using System;
using System.Collections.Generic;
using System.IO;
using SM.Cfg;

namespace SM.LogManager.Lib.Logs.TextLogDirectories.Templates
{
	/// <summary>
	/// A named text log directory template (textlogdirectorytemplates.dat); the name is read by the caller. Then come its group and the directories (a 32-bit count, then each directory).
	/// </summary>
	public class ComputerTemplateCfg : BaseCfg
	{
		readonly string name;
		readonly string group;
		readonly List<DirectoryTemplateCfg> directoryCfgs = new List<DirectoryTemplateCfg>();

		public ComputerTemplateCfg(byte version, string name, BinaryReader br)
		{
			if (version == 0)
				throw new Exception("ComputerTemplateCfg: Invalid version");
			this.name = name;
			group = br.ReadString();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				directoryCfgs.Add(new DirectoryTemplateCfg(version, br));
		}

		public string Name { get { return name; } }
		public string Group { get { return group; } }
		public List<DirectoryTemplateCfg> DirectoryCfgs { get { return directoryCfgs; } }

		public override string ToString() { return name; }
	}
}
