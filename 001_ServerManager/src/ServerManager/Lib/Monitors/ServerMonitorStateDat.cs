using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// State of a server monitor. Besides the base state it keeps the results of the runs inside
    /// the template's failure-rate period, which the failure-rate rule and the averaging monitors
    /// (CPU) read.
    /// </summary>
    public class ServerMonitorStateDat : BaseMonitorStateDat
    {
        private const byte VERSION_1 = 1;

        protected List<MonitorResult> failureRateResults = new List<MonitorResult>();

        public ServerMonitorStateDat(HostCfg hostCfg, TemplateCfg templateCfg)
            : base(hostCfg, templateCfg)
        {
        }

        public ServerMonitorStateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
            : base(hostCfg, templateCfg, version, br)
        {
        }

        protected override byte Version
        {
            get { return VERSION_1; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.ServerMonitorStateDat; }
        }

        /// <summary>
        /// The results of the earlier runs inside the failure-rate period, oldest first; the
        /// current run is not among them.
        /// </summary>
        public List<MonitorResult> FailureRateResults
        {
            get { return failureRateResults; }
        }

        /// <summary>
        /// Records a run like the base SaveState, and also the failure-rate results and the
        /// recovery flag the monitor decided on.
        /// </summary>
        public virtual void SaveState(DateTime startTime, DateTime nextTime, MonitorResult result, List<MonitorResult> failureRateResults, bool pendingActions, bool dropNextRecoveryAction)
        {
            bool opened = CreateForWrite();
            lastTimeExecuted = startTime.Ticks;
            nextTimeToExecute = nextTime.Ticks;
            Result = result;
            this.failureRateResults = failureRateResults ?? new List<MonitorResult>();
            if (pendingActions)
                lastTimeActionsFired = startTime.Ticks;
            this.dropNextRecoveryAction = dropNextRecoveryAction;
            if (opened)
                Close();
        }

        protected override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);
            failureRateResults = new List<MonitorResult>();
            ushort count = br.ReadUInt16();
            for (ushort i = 0; i < count; i++)
                failureRateResults.Add(ReadResult(br, true));
        }

        protected override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            bw.Write((ushort)failureRateResults.Count);
            foreach (MonitorResult r in failureRateResults)
                r.SerializeOutStateVariables(bw);
        }
    }
}
