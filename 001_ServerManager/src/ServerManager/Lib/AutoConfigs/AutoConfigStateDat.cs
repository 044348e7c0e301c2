using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.History;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.AutoConfigs
{
    /// <summary>
    /// The run state of one auto configurator, kept in its own state file: last and next run,
    /// when actions last fired and the state was last cleared, and the last result. The same
    /// record goes to the client.
    /// </summary>
    public class AutoConfigStateDat : BaseStateDat
    {
        private const byte VERSION_1 = 1;

        private AutoConfigCfg autoConfigCfg;
        private long lastTimeExecuted;
        private long nextTimeToExecute;
        private long lastTimeActionsFired;
        private long lastTimeStateCleared;
        private AutoConfigResult result;

        public AutoConfigStateDat(AutoConfigCfg autoConfigCfg)
        {
            this.autoConfigCfg = autoConfigCfg;
            Open(autoConfigCfg.StateFileName, false);
        }

        public AutoConfigStateDat(AutoConfigCfg autoConfigCfg, byte version, BinaryReader br)
        {
            try
            {
                this.autoConfigCfg = autoConfigCfg;
                SetVersion(version);
                SerializeIn(br);
            }
            catch (Exception ex)
            {
                Logger.Log(Priority.Error, string.Format("Unable to read packet.  Error: {0}", ex.Message));
            }
        }

        protected override void Initialize()
        {
            result = new AutoConfigResult();
        }

        /// <summary>
        /// A new state file gets the first run time of a fixed schedule.
        /// </summary>
        protected override void InitializeAndSave()
        {
            Initialize();
            ScheduleCfg scheduleCfg = autoConfigCfg.Dats.SchedulesDat.GetItem(autoConfigCfg.ScheduleId);
            if (scheduleCfg != null && scheduleCfg.Type == ScheduleTypes.Fixed)
            {
                nextTimeToExecute = scheduleCfg.FixedCfg.CalculateNextTime(DateTime.Now).Ticks;
            }
            CreateInstance();
        }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.AutoConfigsStateDat; }
        }

        protected override void SerializeIn(BinaryReader br)
        {
            br.ReadUInt32();
            lastTimeExecuted = br.ReadInt64();
            nextTimeToExecute = br.ReadInt64();
            lastTimeActionsFired = br.ReadInt64();
            lastTimeStateCleared = br.ReadInt64();
            result = new AutoConfigResult(br);
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(autoConfigCfg.Id);
            bw.Write(lastTimeExecuted);
            bw.Write(nextTimeToExecute);
            bw.Write(lastTimeActionsFired);
            bw.Write(lastTimeStateCleared);
            result.SerializeOut(bw);
        }

        public AutoConfigCfg AutoConfigCfg
        {
            get { return autoConfigCfg; }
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
            get { return lastTimeActionsFired; }
        }

        public DateTime LastTimeActionsFiredDT
        {
            get { return new DateTime(lastTimeActionsFired); }
        }

        public void SetNextTime(DateTime value)
        {
            if (File.Exists(fileName))
            {
                NextTimeExecute = value.Ticks;
            }
            else
            {
                nextTimeToExecute = value.Ticks;
                CreateInstance();
            }
        }

        /// <summary>
        /// If the file cannot be opened for writing, the value is kept in memory only.
        /// </summary>
        public long NextTimeExecute
        {
            get { return nextTimeToExecute; }
            set
            {
                bool opened = OpenForWrite();
                nextTimeToExecute = value;
                if (opened)
                {
                    Close();
                }
            }
        }

        public AutoConfigStates AutoConfigState
        {
            get { return result.AutoConfigState; }
        }

        public string Message
        {
            get { return result.Message; }
        }

        public AutoConfigResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Clears the state and logs the clear to the configurator's history.
        /// </summary>
        public void ClearState(DateTime now, string message, IStatus observer)
        {
            if (OpenForWrite())
            {
                lastTimeStateCleared = now.Ticks;
                result = new AutoConfigResult(AutoConfigStates.Clear, message);
                Close();
                HistoryFactory.Create(autoConfigCfg, observer).Log(AutoConfigStates.Clear, message);
            }
        }

        public void SaveState(DateTime startTime, DateTime nextTime, AutoConfigResult lastResult, bool pendingActions)
        {
            bool opened = OpenForWrite();
            lastTimeExecuted = startTime.Ticks;
            nextTimeToExecute = nextTime.Ticks;
            result = lastResult;
            if (pendingActions)
            {
                lastTimeActionsFired = startTime.Ticks;
            }
            if (opened)
            {
                Close();
            }
        }
    }
}
