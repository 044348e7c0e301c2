/*
 * Holds the saved run state of one monitor, a host config paired with a template config: last and
 * next run times and the times actions fired and the state was cleared, all as DateTime ticks,
 * plus a flag for skipping the next recovery action and the last MonitorResult. One constructor
 * opens the monitor's own state file named by the host config; the other rebuilds the object from
 * a BinaryReader. Setters and save methods change fields between OpenForWrite (or CreateForWrite)
 * and Close, and when opening fails they change only the in-memory fields. Clearing also writes a
 * history entry and notifies monitor-complete subscribers.
 */
using System;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.History;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors
{
    public abstract class BaseMonitorStateDat :
        BaseStateDat,
        IStatus
    {
        /// <summary>
        /// Set once by either constructor and used to name the state file, write the ids and format
        /// log lines.
        /// </summary>
        protected HostCfg hostCfg;
        protected TemplateCfg templateCfg;
        protected bool dropNextRecoveryAction;
        /// <summary>
        /// These times are DateTime ticks; zero converts to DateTime.MinValue in the DT properties.
        /// </summary>
        protected long lastTimeExecuted;
        protected long nextTimeToExecute;
        protected long lastTimeActionsFired;
        protected long lastTimeStateCleared;
        protected MonitorResult result;
        public MonitorResult LastHistoryResult;

        protected BaseMonitorStateDat(HostCfg hostCfg, TemplateCfg templateCfg)
            : base()
        {
            this.hostCfg = hostCfg;
            this.templateCfg = templateCfg;
            this.dats = hostCfg.Dats;
            Open(hostCfg.GetStateFileName(templateCfg), false);
        }

        protected BaseMonitorStateDat(
            HostCfg hostCfg,
            TemplateCfg templateCfg,
            byte version,
            BinaryReader br)
            : base()
        {
            // Read failures are logged, not rethrown, so the object is still constructed with
            // whatever fields were read before the error.
            try
            {
                this.hostCfg = hostCfg;
                this.templateCfg = templateCfg;                
                this.dats = hostCfg.Dats;
                SetVersion(version);
                SerializeIn(br);
            }
            catch (Exception e)
            {
                Logger.Log(Priority.Error, string.Format("Unable to read packet.  Error: {0}", e.Message));
            }
        }

        protected override void Initialize()
        {
            result = new MonitorResult();
        }

        protected virtual MonitorResult ReadResult(BinaryReader br)
        {
            return new MonitorResult(br);
        }

        protected virtual MonitorResult ReadResult(BinaryReader br, bool readFromState)
        {
            return ReadResult(br);
        }

        protected override void SerializeIn(BinaryReader br)
        {
            // Field order must match SerializeOut exactly. The two ids written there are read here
            // only to advance the stream; hostCfg and templateCfg keep the values already set.
            uint mId = br.ReadUInt32();
            uint tId = br.ReadUInt32();
            lastTimeExecuted = br.ReadInt64();
            nextTimeToExecute = br.ReadInt64();
            lastTimeActionsFired = br.ReadInt64();
            lastTimeStateCleared = br.ReadInt64();            
            dropNextRecoveryAction = br.ReadBoolean();
            // The true flag lets subclasses tell state-file reads apart; the base overload ignores
            // it and reads a plain MonitorResult.
            result = ReadResult(br, true);            
        }        

        protected override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(hostCfg.Id);
            bw.Write(templateCfg.Id);
            bw.Write(lastTimeExecuted);
            bw.Write(nextTimeToExecute);
            bw.Write(lastTimeActionsFired);
            bw.Write(lastTimeStateCleared);         
            bw.Write(dropNextRecoveryAction);
            // Only the result's state variables are written, and ReadResult must read them back in
            // the same shape.
            result.SerializeOutStateVariables(bw);
        }

        public bool DropNextRecoveryAction
        {
            get { return dropNextRecoveryAction; }
            set 
            {
                // An unchanged value skips the file entirely; a changed value is set inside
                // OpenForWrite/Close, or only in memory if the open fails.
                if (dropNextRecoveryAction != value)
                {
                    if (OpenForWrite())
                    {
                        dropNextRecoveryAction = value;
                        Close();
                    }
                    else
                    {
                        dropNextRecoveryAction = value;
                    }
                }
            }
        }

        public long LastTimeExecuted
        {
            get { return lastTimeExecuted; }
        }

        public DateTime LastTimeExecutedDT
        {
            get { return new DateTime(lastTimeExecuted); }
        }

        public long LastTimeActionsFired
        {
            get { return lastTimeActionsFired;  }
        }

        public DateTime LastTimeActionsFiredDT
        {
            get { return new DateTime(lastTimeActionsFired); }
        }

        /// <summary>
        /// With an existing file the value goes through NextTimeExecute, which writes only on
        /// change; without one the field is set first so CreateInstance starts from that time.
        /// </summary>
        public void SetNextTime(DateTime nextTime)
        {
            if (File.Exists(fileName))
            {
                NextTimeExecute = nextTime.Ticks;
            }
            else
            {
                nextTimeToExecute = nextTime.Ticks;
                CreateInstance();
            }
        }

        /// <summary>
        /// Does nothing when the state file already exists, so an existing schedule is not
        /// overwritten here.
        /// </summary>
        public void CreateInstance(DateTime nextExecuteDT)
        {
            if (!File.Exists(fileName))
            {
                nextTimeToExecute = nextExecuteDT.Ticks;
                CreateInstance();
            }
        }

        public long NextTimeExecute
        {
            get { return nextTimeToExecute; }
            private set 
            {
                if (nextTimeToExecute != value)
                {
                    if (OpenForWrite())
                    {
                        nextTimeToExecute = value;
                        Close();
                    }
                    else
                    {
                        nextTimeToExecute = value;
                    }
                }
            }
        }

        public MonitorStates MonitorState
        {
            get { return result.MonitorState; }
        }

        public virtual string Message
        {
            get { return result.Message; }
        }

        public virtual string TriggerMessage
        {
            get { return result.TriggerMessage; }
        }

        /// <summary>
        /// Everything happens only when OpenForWrite succeeds; otherwise no field changes, no
        /// history entry is logged and no subscriber fires. History logging and the subscription
        /// fire run after Close, so the cleared result is already stored when they run.
        /// </summary>
        public virtual void ClearMonitorState(DateTime now, string message, IStatus observer)
        {
            if (OpenForWrite())
            {
                lastTimeStateCleared = now.Ticks;
                dropNextRecoveryAction = false;
                Result = CreateClearMonitorResult(now, message);
                Close();

                HistoryFactory.Create(
                    new HostTemplateContainer(hostCfg, templateCfg), observer).Log(
                    MonitorStates.Clear, message);

                MonitorCompleteSubscriptions.Fire(this);
            }
        }

        /// <summary>
        /// Builds a fresh result stamped with the clear time; subclasses can override it to return
        /// their own result type.
        /// </summary>
        protected virtual MonitorResult CreateClearMonitorResult(DateTime now, string message)
        {
            MonitorResult result = new MonitorResult(now);
            result.ClearState(message);
            return result;
        }

        public MonitorResult Result
        {
            get { return result; } 
            set { result = value; }
        }

        /// <summary>
        /// Keeps the current schedule by passing nextTimeToExecute back in unchanged.
        /// </summary>
        public void SaveState(
            DateTime startTime,            
            MonitorResult lastResult, 
            bool pendingActions)
        {
            SaveState(startTime, new DateTime(nextTimeToExecute), lastResult, pendingActions);
        }

        private void SaveState(
            DateTime startTime, 
            DateTime nextTime,
            MonitorResult lastResult, 
            bool pendingActions)
        {
            // Both branches apply the same update: pendingActions stamps lastTimeActionsFired with
            // the run's start time, and every save resets dropNextRecoveryAction.
            if (OpenForWrite())
            {                
                lastTimeExecuted = startTime.Ticks;
                nextTimeToExecute = nextTime.Ticks;                
                Result = lastResult;
                if (pendingActions)
                    lastTimeActionsFired = startTime.Ticks;
                dropNextRecoveryAction = false;
                Close();
            }
            else
            {              
                lastTimeExecuted = startTime.Ticks;
                nextTimeToExecute = nextTime.Ticks;                
                Result = lastResult;
                if (pendingActions)
                    lastTimeActionsFired = startTime.Ticks;
                dropNextRecoveryAction = false;
            }
        }

        public void SaveState(
            DateTime startTime,
            DateTime nextTime,
            MonitorResult lastResult,
            bool pendingActions,
            bool create)
        {
            // Same update as the private overload, but opened through CreateForWrite instead of
            // OpenForWrite.
            if (CreateForWrite())
            {
                lastTimeExecuted = startTime.Ticks;
                nextTimeToExecute = nextTime.Ticks;
                Result = lastResult;
                if (pendingActions)
                    lastTimeActionsFired = startTime.Ticks;
                dropNextRecoveryAction = false;
                Close();
            }
            else
            {
                lastTimeExecuted = startTime.Ticks;
                nextTimeToExecute = nextTime.Ticks;
                Result = lastResult;
                if (pendingActions)
                    lastTimeActionsFired = startTime.Ticks;
                dropNextRecoveryAction = false;
            }
        }

        public virtual void ToTxt(HostCfg hostCfg, AsciiTable tbl)
        {
            result.ToTxt(hostCfg, tbl);
        }

        public void ToTxt(TemplateCfg templateCfg, AsciiTable tbl)
        {
            result.ToTxt(templateCfg, tbl);
        }

        public HostCfg HostCfg
        {
            get { return hostCfg; }
        }

        public TemplateCfg TemplateCfg
        {
            get { return templateCfg; }
        }

        /// <summary>
        /// Only Warning, Critical and Error results can trigger, and only when they rank above the
        /// stored state by the enum's underlying value; an equal state returns false, e.g. Warning
        /// followed by Warning.
        /// </summary>
        public virtual bool ShouldTrigger(MonitorResult result)
        {
            MonitorStates state = result.MonitorState;
            switch(state)
            {
                case MonitorStates.Error:
                case MonitorStates.Critical:
                case MonitorStates.Warning:
                    if (MonitorState < result.MonitorState)
                        return true;                                                                                           
                    break;
            }

            return false;
        }

        /// <summary>
        /// Prefixes each message with host and template, giving "host (template) - msg" in the log.
        /// </summary>
        public virtual void Status(Priority pri, string msg)
        {
            Logger.Log(pri, string.Format("{0} ({1}) - {2}", hostCfg, templateCfg, msg));                
        }
    }
}
