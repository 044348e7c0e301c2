using System;
using System.Diagnostics;
using System.IO;

namespace SM.ISM.Lib.Actions.EventLogEntry
{
	public class EventLogEntryCfg : BaseISMActionCfg
	{
		public const string EVENT_LOG_ENTRY = "Event Log Entry";

		protected string computer;
		protected string logName;
		protected string source;
		protected EventLogEntryType errorEntryType;
		protected string errorMessage;
		protected int errorEventId;
		protected EventLogEntryType okEntryType;
		protected string okMessage;
		protected int okEventId;

		public EventLogEntryCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			computer = br.ReadString();
			logName = br.ReadString();
			source = br.ReadString();
			errorEntryType = (EventLogEntryType)br.ReadInt32();
			errorMessage = br.ReadString();
			errorEventId = br.ReadInt32();
			okEntryType = (EventLogEntryType)br.ReadInt32();
			okMessage = br.ReadString();
			okEventId = br.ReadInt32();
		}

		public string Computer { get { return computer; } }
		public string LogName { get { return logName; } }
		public string Source { get { return source; } }
		public EventLogEntryType ErrorEntryType { get { return errorEntryType; } }
		public string ErrorMessage { get { return errorMessage; } }
		public int ErrorEventId { get { return errorEventId; } }
		public EventLogEntryType OkEntryType { get { return okEntryType; } }
		public string OkMessage { get { return okMessage; } }
		public int OkEventId { get { return okEventId; } }
		public override string Type { get { return EVENT_LOG_ENTRY; } }
	}
}
