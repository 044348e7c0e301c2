/*
 * Event log action settings, read in a fixed order from a binary stream after the common action
 * fields and exposed read-only.
 */
using System;
using System.Diagnostics;
using System.IO;
using ServerManager.Lib.IO;

namespace SM.Actions.EventLogEntry {
	public class EventLogEntryCfg : BaseActionCfg {
		
		public const string EVENT_LOG_ENTRY = "Event Log Entry";
		
		protected String computer;
		protected String logName;
		protected EventLogEntryType entryType;
		protected String source;
		protected String message;
		protected Int32 eventId;
		protected UInt16 category;
		
		public EventLogEntryCfg(UInt32 id, Byte version, BinaryReader br) : base(id, version, br) {

			computer = br.ReadString();
			logName= br.ReadString();
			// The entry type is stored as a 32-bit integer and cast straight to EventLogEntryType,
			// so an unknown value is kept as is rather than rejected.
			entryType = (EventLogEntryType)br.ReadInt32();
			source = br.ReadString();
			message = br.ReadString();
			eventId = br.ReadInt32();
			// Category is an unsigned 16-bit value and is the last field read.
			category = br.ReadUInt16();
		}
		
		public String Computer {
			get {return computer;}
		}
		
		public String LogName {
		  get {return logName;}
		}
		
		public EventLogEntryType EntryType {
		  get {return entryType;}
		}
		
		public String Source {
		  get {return source;}
		}
		
		public String Message {
		  get {return message;}
		}
		
		public Int32 EventId {
		  get {return eventId;}
		}
		public UInt16 Category {
		  get {return category;}
		}
		
		public override string Type {
			get {return EVENT_LOG_ENTRY;}
		}
	}
}
