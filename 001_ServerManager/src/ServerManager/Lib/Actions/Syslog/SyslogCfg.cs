using System;
using System.IO;
using System.Net.Sockets;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Reports;

namespace ServerManager.Lib.Actions.Syslog
{
    /// <summary>
    /// Action that sends a syslog message over UDP: host, port, facility, priority and a message
    /// whose tags are filled from the action data. Also maps result states to syslog priorities.
    /// </summary>
    [Serializable]
    public class SyslogCfg : BaseActionCfg
    {
        private const byte VERSION_1 = 1;

        private string host;
        private ushort port;
        private Facility facility;
        private Priority priority;
        private string message;

        public SyslogCfg(ActionCfg actionCfg)
            : base(actionCfg)
        {
            SetDefaultValues();
            isNew = true;
            isDirty = true;
        }

        public SyslogCfg(ActionCfg actionCfg, SyslogCfg cfg, bool copy)
            : base(actionCfg, cfg)
        {
            host = cfg.host;
            port = cfg.port;
            facility = cfg.facility;
            priority = cfg.priority;
            message = cfg.message;
        }

        public SyslogCfg(ActionCfg actionCfg, BinaryReader br)
            : base(actionCfg)
        {
            byte version = br.ReadByte();
            if (version > VERSION_1 || version == 0)
            {
                throw new Exception("SyslogCfg: Invalid version");
            }
            host = br.ReadString();
            port = br.ReadUInt16();
            facility = (Facility)br.ReadByte();
            priority = (Priority)br.ReadByte();
            message = br.ReadString();
        }

        public SyslogCfg(ActionCfg actionCfg, SM.Actions.Syslog.SyslogCfg legacyCfg)
            : this(actionCfg)
        {
            host = legacyCfg.Host;
            port = legacyCfg.Port;
            facility = legacyCfg.Facility;
            priority = legacyCfg.Priority;
            message = ReplacementTag.ReplaceLegacyTags(legacyCfg.Message);
        }

        /// <summary>
        /// The older monitor product kept an error and an OK message in one action; the recovery
        /// action takes the OK one.
        /// </summary>
        public SyslogCfg(ActionCfg actionCfg, SM.ISM.Lib.Actions.Syslog.SyslogCfg legacyCfg, bool createRecoveryActionCfg)
            : this(actionCfg)
        {
            host = legacyCfg.Host;
            port = legacyCfg.Port;
            facility = legacyCfg.Facility;
            priority = createRecoveryActionCfg ? legacyCfg.OkPriority : legacyCfg.ErrorPriority;
            message = ReplacementTag.ReplaceISMTags(createRecoveryActionCfg ? legacyCfg.OkMessage : legacyCfg.ErrorMessage);
        }

        #region state to priority
        public static Priority Map(MonitorStates state)
        {
            switch (state)
            {
                case MonitorStates.Critical:
                    return Priority.Critical;
                case MonitorStates.Error:
                case MonitorStates.Unavailable:
                    return Priority.Error;
                case MonitorStates.Warning:
                case MonitorStates.Trigger:
                case MonitorStates.PrevTrigger:
                    return Priority.Warning;
                case MonitorStates.OK:
                case MonitorStates.Clear:
                case MonitorStates.Information:
                    return Priority.Info;
                default:
                    return Priority.Notice;
            }
        }

        public static Priority Map(ReportStates state)
        {
            switch (state)
            {
                case ReportStates.Error:
                case ReportStates.Trouble:
                    return Priority.Error;
                case ReportStates.Unknown:
                    return Priority.Notice;
                default:
                    return Priority.Info;
            }
        }

        public static Priority Map(AutoConfigStates state)
        {
            return state == AutoConfigStates.Error ? Priority.Error : Priority.Info;
        }
        #endregion

        public override void SetDefaultValues()
        {
            Host = "localhost";
            Port = (ushort)Logging.Syslog.DEFAULT_PORT;
            Facility = Facility.Local7;
            Priority = Priority.Alert;
            Message = ReplacementTag.SHORT_MESSAGE;
        }

        public override ActionTypes Type
        {
            get { return ActionTypes.Syslog; }
        }

        public override string DefaultName
        {
            get { return String.Format("Syslog to {0}", host); }
        }

        public string Host
        {
            get { return host; }
            set { if (host != value) { host = value; isDirty = true; } }
        }

        public ushort Port
        {
            get { return port; }
            set { if (port != value) { port = value; isDirty = true; } }
        }

        public Facility Facility
        {
            get { return facility; }
            set { if (facility != value) { facility = value; isDirty = true; } }
        }

        public Priority Priority
        {
            get { return priority; }
            set { if (priority != value) { priority = value; isDirty = true; } }
        }

        public string Message
        {
            get { return message; }
            set { if (message != value) { message = value; isDirty = true; } }
        }

        public override void ValidateConfiguration()
        {
            if (String.IsNullOrEmpty(host))
            {
                throw new Exception("Please specify the syslog server.");
            }
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_1);
            bw.Write(host ?? String.Empty);
            bw.Write(port);
            bw.Write((byte)facility);
            bw.Write((byte)priority);
            bw.Write(message ?? String.Empty);
            isNew = false;
            isDirty = false;
        }

        public override bool Equals(object obj)
        {
            SyslogCfg cfg = obj as SyslogCfg;
            return cfg != null && cfg.host == host && cfg.port == port && cfg.facility == facility &&
                cfg.priority == priority && cfg.message == message;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string Test()
        {
            ValidateConfiguration();
            ActionData actionData = new ActionData(actionCfg.Dats);
            actionData.ActionId = actionCfg.Id;
            actionData.Message = "Syslog Test";
            actionData.ShortMessage = "Syslog Test";
            Execute(actionData, null, null);
            return String.Format("Sent a test message to {0}:{1}.", host, port);
        }

        public override void Execute(ActionData actionData, object overrideData, IStatus observer)
        {
            try
            {
                string text = actionData != null ? actionData.ReplaceTags(message) : ReplacementTag.ReplaceCommonTags(message);
                using (UdpClient udpClient = Logging.Syslog.CreateUdpSocket(host, port))
                {
                    Logging.Syslog.Log(udpClient, facility, priority, text);
                }
                if (observer != null)
                {
                    observer.Status(Priority.Notice, String.Format("Sent syslog message to {0}:{1}.  Action: {2}", host, port, actionCfg.Name));
                }
            }
            catch (Exception e)
            {
                if (observer == null)
                {
                    throw;
                }
                observer.Status(Priority.Error, String.Format("Failed to send syslog message to {0}:{1}.  Action: {2}  Error: {3}", host, port, actionCfg.Name, e.Message));
            }
        }
    }
}
