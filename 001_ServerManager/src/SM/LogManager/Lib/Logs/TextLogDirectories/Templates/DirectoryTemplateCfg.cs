using System;
using System.Collections.Generic;
using System.IO;
using SM.Cfg;

namespace SM.LogManager.Lib.Logs.TextLogDirectories.Templates
{
	/// <summary>
	/// A watched directory: its path, its display name and the file masks in it (a 32-bit count,
	/// then each mask).
	/// </summary>
	public class DirectoryTemplateCfg : BaseCfg
	{
		readonly string directory;
		readonly string friendlyName;
		readonly List<MaskTemplateCfg> maskCfgs = new List<MaskTemplateCfg>();

		public DirectoryTemplateCfg(byte version, BinaryReader br)
		{
			directory = br.ReadString();
			friendlyName = br.ReadString();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				maskCfgs.Add(new MaskTemplateCfg(version, br));
		}

		public string Directory { get { return directory; } }
		public string FriendlyName { get { return friendlyName; } }
		public List<MaskTemplateCfg> MaskCfgs { get { return maskCfgs; } }

		public override string ToString() { return directory; }
	}
}
