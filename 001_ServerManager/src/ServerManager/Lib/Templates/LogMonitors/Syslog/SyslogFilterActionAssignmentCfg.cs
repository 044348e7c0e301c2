/*
 * Filter-to-action assignment for syslog templates that adds only a version byte after the base
 * class's binary data. The reader constructor throws on a version of 0 or above 1. SerializeOut
 * writes version 1 and then clears isNew and isDirty, marking the instance as saved.
 */
using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Filters;
using SM.LogManager.Lib.Logs;

namespace ServerManager.Lib.Templates.LogMonitors.Syslog
{
	[Serializable]
	public class SyslogFilterActionAssignmentCfg : BaseFilterActionAssignmentCfg
	{
		const byte VERSION_1 = 1;

		public SyslogFilterActionAssignmentCfg(Dats dats) : base(dats)
		{
		}

		public SyslogFilterActionAssignmentCfg(SyslogFilterActionAssignmentCfg cfg) : base(cfg)
		{
		}

		public SyslogFilterActionAssignmentCfg(Dats dats, BinaryReader br) : base(dats, br)
		{
			byte version = br.ReadByte();

			if (version > VERSION_1 || version == 0)
            {
                throw new Exception("SyslogFilterActionAssignmentCfg: Invalid version");
            }
		}

		public SyslogFilterActionAssignmentCfg(ActionCfg actionCfg, FilterCfg filterCfg, RealTimeFACfg legacyFaCfg) : 
			base(actionCfg, filterCfg, legacyFaCfg)
		{
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			base.SerializeOut(bw);

			bw.Write(VERSION_1);

			isNew = false;
			isDirty = false;
		}
	}
}
