using System;
using System.Diagnostics;
using System.IO;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Actions.EventLogEntry
{
    /// <summary>
    /// Action that writes an entry to an event log of a computer: log, source, type, event id,
    /// category and a message whose tags are filled from the action data.
    /// </summary>
    [Serializable]
    public class EventLogEntryCfg : BaseActionCfg
    {
        private const byte VERSION_1 = 1;

        private string computer;
        private string logName;
        private string source;
        private EventLogEntryType entryType;
        private string message;
        private int eventId;
        private short category;

        public EventLogEntryCfg(ActionCfg actionCfg)
            : base(actionCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public EventLogEntryCfg(ActionCfg actionCfg, EventLogEntryCfg cfg, bool copy)
            : base(actionCfg, cfg)
        {
            computer = cfg.computer;
            logName = cfg.logName;
            source = cfg.source;
            entryType = cfg.entryType;
            message = cfg.message;
            eventId = cfg.eventId;
            category = cfg.category;
        }

        public EventLogEntryCfg(ActionCfg actionCfg, BinaryReader br)
            : base(actionCfg)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("EventLogEntryCfg: Invalid version");
            }
            computer = br.ReadString();
            logName = br.ReadString();
            source = br.ReadString();
            entryType = (EventLogEntryType)br.ReadInt32();
            message = br.ReadString();
            eventId = br.ReadInt32();
            category = br.ReadInt16();
        }

        public EventLogEntryCfg(ActionCfg actionCfg, SM.Actions.EventLogEntry.EventLogEntryCfg legacyCfg)
            : this(actionCfg)
        {
            computer = legacyCfg.Computer;
            logName = legacyCfg.LogName;
            source = legacyCfg.Source;
            entryType = legacyCfg.EntryType;
            message = ReplacementTag.ReplaceLegacyTags(legacyCfg.Message);
            eventId = legacyCfg.EventId;
            category = (short)legacyCfg.Category;
        }

        /// <summary>
        /// The older monitor product kept an error and an OK entry in one action; the recovery
        /// action takes the OK one.
        /// </summary>
        public EventLogEntryCfg(ActionCfg actionCfg, SM.ISM.Lib.Actions.EventLogEntry.EventLogEntryCfg legacyCfg, bool createRecoveryActionCfg)
            : this(actionCfg)
        {
            computer = legacyCfg.Computer;
            logName = legacyCfg.LogName;
            source = legacyCfg.Source;
            entryType = createRecoveryActionCfg ? legacyCfg.OkEntryType : legacyCfg.ErrorEntryType;
            message = ReplacementTag.ReplaceISMTags(createRecoveryActionCfg ? legacyCfg.OkMessage : legacyCfg.ErrorMessage);
            eventId = createRecoveryActionCfg ? legacyCfg.OkEventId : legacyCfg.ErrorEventId;
        }

        public override void SetDefaultValues()
        {
            Computer = Environment.MachineName;
            LogName = "Application";
            Source = "ServerManager";
            EntryType = EventLogEntryType.Warning;
            Message = ReplacementTag.MESSAGE;
            EventId = 1;
            Category = 0;
        }

        public override ActionTypes Type
        {
            get { return ActionTypes.EventLog; }
        }

        public override string DefaultName
        {
            get { return String.Format("Write to the {0} event log", String.IsNullOrEmpty(logName) ? "" : logName); }
        }

        public string Computer
        {
            get { return computer; }
            set { if (computer != value) { computer = value; isDirty = true; } }
        }

        public string LogName
        {
            get { return logName; }
            set { if (logName != value) { logName = value; isDirty = true; } }
        }

        public string Source
        {
            get { return source; }
            set { if (source != value) { source = value; isDirty = true; } }
        }

        public EventLogEntryType EntryType
        {
            get { return entryType; }
            set { if (entryType != value) { entryType = value; isDirty = true; } }
        }

        public string Message
        {
            get { return message; }
            set { if (message != value) { message = value; isDirty = true; } }
        }

        public int EventId
        {
            get { return eventId; }
            set { if (eventId != value) { eventId = value; isDirty = true; } }
        }

        public short Category
        {
            get { return category; }
            set { if (category != value) { category = value; isDirty = true; } }
        }

        public override void ValidateConfiguration()
        {
            if (String.IsNullOrEmpty(logName))
            {
                throw new Exception("Please specify the event log.");
            }
            if (String.IsNullOrEmpty(source))
            {
                throw new Exception("Please specify the event source.");
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(computer ?? String.Empty);
            bw.Write(logName ?? String.Empty);
            bw.Write(source ?? String.Empty);
            bw.Write((int)entryType);
            bw.Write(message ?? String.Empty);
            bw.Write(eventId);
            bw.Write(category);
            isNew = false;
            isDirty = false;
        }

        public override bool Equals(object obj)
        {
            EventLogEntryCfg cfg = obj as EventLogEntryCfg;
            return cfg != null && cfg.computer == computer && cfg.logName == logName && cfg.source == source &&
                cfg.entryType == entryType && cfg.message == message && cfg.eventId == eventId && cfg.category == category;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string Test()
        {
            ValidateConfiguration();
            Execute(null, null, null);
            return String.Format("Wrote a test entry to the {0} event log on {1}.", logName, MachineName);
        }

        private string MachineName
        {
            get { return String.IsNullOrEmpty(computer) ? Environment.MachineName : computer; }
        }

        /// <summary>
        /// The source is registered for the log first when it is not yet known on the computer.
        /// Failures go to the observer, or are thrown when there is none.
        /// </summary>
        public override void Execute(ActionData actionData, object overrideData, IStatus observer)
        {
            try
            {
                string text = actionData != null ? actionData.ReplaceTags(message) : ReplacementTag.ReplaceCommonTags(message);
                string machine = String.Compare(MachineName, Environment.MachineName, true) == 0 ? "." : MachineName;
                if (!EventLog.SourceExists(source, machine))
                {
                    EventSourceCreationData data = new EventSourceCreationData(source, logName);
                    data.MachineName = machine;
                    EventLog.CreateEventSource(data);
                }
                using (EventLog log = new EventLog(logName, machine, source))
                {
                    log.WriteEntry(text, entryType, eventId, category);
                }
                if (observer != null)
                {
                    observer.Status(Priority.Notice, String.Format("Wrote to the {0} event log on {1}.  Action: {2}", logName, MachineName, actionCfg.Name));
                }
            }
            catch (Exception e)
            {
                if (observer == null)
                {
                    throw;
                }
                observer.Status(Priority.Error, String.Format("Failed to write to the {0} event log on {1}.  Action: {2}  Error: {3}", logName, MachineName, actionCfg.Name, e.Message));
            }
        }
    }
}
