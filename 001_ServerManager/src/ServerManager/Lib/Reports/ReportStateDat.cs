/*
 * Keeps the saved run state of one report: when it last ran, when it runs next, when its actions
 * last fired, when its state was last cleared, and the last ReportResult. Times are stored as
 * DateTime ticks. Each writer follows one pattern: OpenForWrite, change the fields, then Close; if
 * opening fails, the change is kept in memory only. A second constructor rebuilds the state from a
 * packet reader instead of the file.
 */
using System;
using System.IO;
using ServerManager.Lib.Dat;
using SM.LogManager.Lib.Reports;
using ServerManager.Lib.Logging;
using ServerManager.Lib.History;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.Reports
{
    public class ReportStateDat : BaseStateDat
    {
        ReportCfg reportCfg;
        long lastTimeExecuted;
        long nextTimeToExecute;
        long lastTimeActionsFired;
        long lastTimeStateCleared;
        ReportResult result;

        const byte VERSION_1 = 1;
        const string FILE_TYPE = "FB2D12F62FED4041A9E92055ECDB9850";

        /// <summary>
        /// The file path comes from reportCfg.StateFileName, which is built from the report id, so
        /// a report whose id is still 0 maps to report-0.state.
        /// </summary>
        public ReportStateDat(ReportCfg reportCfg)
        {
            this.reportCfg = reportCfg;
            Open(reportCfg.StateFileName, false);
        }

        /// <summary>
        /// Reads from a packet rather than the file. Any exception is logged, not thrown, so a bad
        /// packet can leave fields at their defaults.
        /// </summary>
        public ReportStateDat(ReportCfg reportCfg, byte version, BinaryReader br)
        {
            try
            {
                this.reportCfg = reportCfg;
                this.SetVersion(version);
                this.SerializeIn(br);
            }
            catch (Exception ex)
            {
                Logger.Log(Priority.Error, string.Format("Unable to read packet.  Error: {0}", ex.Message));
            }
        }

        protected override void Initialize()
        {
            result = new ReportResult();
        }




        /// <summary>
        /// For a Fixed schedule the next run is computed from the current time; for any other type,
        /// or when no schedule matches ScheduleId, nextTimeToExecute keeps its current value (0 on
        /// a new object) before CreateInstance is called.
        /// </summary>
        protected override void InitializeAndSave()
        {
            Initialize();

            ScheduleCfg scheduleCfg = reportCfg.Dats.SchedulesDat.GetItem(reportCfg.ScheduleId);

            if (scheduleCfg != null)
            {
                if (scheduleCfg.Type == ScheduleTypes.Fixed)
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
            get { return DatFileTypes.ReportStateDat; }
        }

        #region methods used by client

        /// <summary>
        /// Field order must match SerializeOut: report id as a uint, four tick values as longs,
        /// then the result.
        /// </summary>
        protected override void SerializeIn(BinaryReader br)
        {
            // The stored id is read only to step past it; the owner's id comes from reportCfg.
            uint id = br.ReadUInt32();
            lastTimeExecuted = br.ReadInt64();
            nextTimeToExecute = br.ReadInt64();
            lastTimeActionsFired = br.ReadInt64();
            lastTimeStateCleared = br.ReadInt64();
            result = new ReportResult(br);
        }
        protected override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(reportCfg.Id);
            bw.Write(lastTimeExecuted);
            bw.Write(nextTimeToExecute);
            bw.Write(lastTimeActionsFired);
            bw.Write(lastTimeStateCleared);
            result.SerializeOut(bw);
        }

        public long LastTimeExecuted
        {
            get { return lastTimeExecuted; }
        }
        /// <summary>
        /// A report that never ran holds 0 ticks, which converts to DateTime.MinValue.
        /// </summary>
        public System.DateTime LastTimeExecutedDT
        {
            get { return new DateTime(lastTimeExecuted); }
        }

        public long LastTimeActionsFired
        {
            get { return lastTimeActionsFired; }
        }
        public System.DateTime LastTimeActionsFiredDT
        {
            get { return new DateTime(lastTimeActionsFired); }
        }

        /// <summary>
        /// When the state file exists, the value goes through NextTimeExecute so it is set under
        /// OpenForWrite; otherwise the field is set first so CreateInstance sees the new time.
        /// </summary>
        public void SetNextTime(DateTime value)
        {
            if (File.Exists(fileName) == true)
            {
                this.NextTimeExecute = value.Ticks;
            }
            else
            {
                nextTimeToExecute = value.Ticks;
                CreateInstance();
            }
        }

        public long NextTimeExecute
        {
            get { return nextTimeToExecute; }
            // If the file can't be opened for writing, the value is still kept in memory.
            set 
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

        #endregion
        
        public ReportStates ReportState
        {
            get { return result.ReportState; }
        }

        public string Message
        {
            get { return result.Message; }
        }

        /// <summary>
        /// Replaces the result with a Clear result that starts and ends at now. Nothing changes and
        /// no history is logged when OpenForWrite fails.
        /// </summary>
        public void ClearState(DateTime now, string message, IStatus observer)
        {
            if (this.OpenForWrite())
            {
                lastTimeStateCleared = now.Ticks;
                result = new ReportResult(now);
                result.EndTime = now;
                result.ReportState = ReportStates.Clear;
                result.Message = message;

                this.Close();
                // History is logged only after Close, once the cleared state is in place.
                IHistory historyCfg = HistoryFactory.Create(reportCfg, observer);
                historyCfg.Log(ReportStates.Clear, message);
            }
        }

        public ReportResult Result
        {
            get { return this.result; }
        }

        public void SaveState(DateTime startTime, DateTime nextTime, 
            ReportResult lastResult, bool pendingActions)
        {
            if (this.OpenForWrite())
            {
                lastTimeExecuted = startTime.Ticks;
                nextTimeToExecute = nextTime.Ticks;
                result = lastResult;
                // The action fire time moves only when actions were pending, so it can lag behind
                // lastTimeExecuted.
                if (pendingActions)
                    lastTimeActionsFired = startTime.Ticks;
                this.Close();
            }
            else
            {
                // Same update as above, kept in memory only because the file could not be opened.
                lastTimeExecuted = startTime.Ticks;
                nextTimeToExecute = nextTime.Ticks;
                result = lastResult;
                if (pendingActions)
                    lastTimeActionsFired = startTime.Ticks;
            }
        }

        public ReportCfg ReportCfg
        {
            get { return reportCfg; }
        }
    }
}
