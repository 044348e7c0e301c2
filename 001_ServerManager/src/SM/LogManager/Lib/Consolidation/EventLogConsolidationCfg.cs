/*
 * Extends the shared consolidation settings with the fields for event logs: a schedule, the number
 * of initial download days, a clear flag and a failover assignment. The base constructor reads its
 * part of the stream first. This class then reads its own fields from the same reader, using the
 * same version value to decide whether a nested block has its own version byte.
 */
#region Using directives

using System;
using System.IO;
using System.Net.Mail;

using SM.LogManager.Lib.Filters;
using SM.Cfg;
using SM.Schedule;
using SM.Dat;
using SM.IO;
using SM.LogManager.Lib.Logs;
using SM.LogManager.Lib.Dat;

#endregion

namespace SM.LogManager.Lib.Consolidation
{
	public class EventLogConsolidationCfg : ConsolidationCfg
	{
		#region Class Members
        // Changes
        //  Version 3: 5.0.0
        //      Added FAAssignment
        //  Version 2: 1.7.0
        //      Added ScheduleCfg
		private ScheduleCfg scheduleCfg;
		private ushort initDownloadDays;
		private bool clear;
		private FAAssignmentCfg faAssignmentCfg;
		#endregion

		#region Constructors
		/// <summary>
		/// With no version given, the stream is read as version 1 by both the base class and this
		/// class.
		/// </summary>
		public EventLogConsolidationCfg(BinaryReader br, BaseCfg parent) : this(ConsolidationCfg.VERSION_1, br, parent)
		{
		}

		/// <summary>
		/// One version number drives both the base layout and this class's layout, so the version
		/// checks in the base constructor (1 to 4) also apply here.
		/// </summary>
		public EventLogConsolidationCfg(byte version, BinaryReader br, BaseCfg parent) : base(version, br, parent)
		{
			// From version 2, the schedule block starts with its own version byte.
			if (version >= 2)
				scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
			else
				scheduleCfg = new ScheduleCfg(br);
            
			initDownloadDays = br.ReadUInt16();
			clear = br.ReadBoolean();
            // Before version 3, the assignment block has no leading version byte. The
            // LogTypes.EVENT_LOGS tag is passed in both cases.
            if (version >= 3)
                faAssignmentCfg = new FAAssignmentCfg(br.ReadByte(), br, parent, LogTypes.EVENT_LOGS);
            else
                faAssignmentCfg = new FAAssignmentCfg(br, parent, LogTypes.EVENT_LOGS);
		}
		#endregion

		#region Public Methods
		public ushort InitDownloadDays
		{
			get
			{
				return initDownloadDays;
			}
		}

		public bool Clear
		{
			get
			{
				return clear;
			}
		}

		public ScheduleCfg ScheduleCfg
		{
			get
			{
				return scheduleCfg;
			}
		}

        public FAAssignmentCfg FAAssignmentCfg
        {
            get
            {
                return faAssignmentCfg;
            }
        }


        #endregion

    }
}
