using System;
using System.Collections.Generic;
using System.IO;
using SM.Cfg;

namespace SM.LogManager.Lib.Logs
{
	/// <summary>
	/// The filter and action pairs of one kind of log: a 16-bit count, then the pairs, each read
	/// in the layout of the given version.
	/// </summary>
	public class FAAssignmentCfg : BaseCfg
	{
		const byte VERSION_1 = 1;

		readonly LogTypes logType;
		List<RealTimeFACfg> faCfgs = new List<RealTimeFACfg>();

		public FAAssignmentCfg(BinaryReader br, BaseCfg parentCfg, LogTypes logType) : this(VERSION_1, br, parentCfg, logType)
		{
		}

		public FAAssignmentCfg(byte version, BinaryReader br, BaseCfg parentCfg, LogTypes logType)
		{
			this.logType = logType;
			ushort count = br.ReadUInt16();
			for (int i = 0; i < count; i++)
				faCfgs.Add(new RealTimeFACfg(version, br));
		}

		public LogTypes LogType { get { return logType; } }
		public List<RealTimeFACfg> FACfgs { get { return faCfgs; } }
	}
}
