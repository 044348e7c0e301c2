/*
 * Persisted monitor state for performance counter monitors, tying the generic
 * ServerMonitorStateDat to PerformanceCounterResult at format version 1. Results are read back
 * through the BinaryReader constructor of PerformanceCounterResult. Cleared states are built as
 * PerformanceCounterResult too. SaveState converts any other result type before handing it to the
 * base, so the state holds only PerformanceCounterResult values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Security;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter
{
    public class StateDat : ServerMonitorStateDat
    {
        /// <summary>
        /// Format version reported through Version; the reading constructor receives the version
        /// that was stored with the data.
        /// </summary>
        private const byte VERSION_1 = 1;

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) {}
        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br) {} 
 
        protected override void Initialize()
        {
            // Starting result before any state is loaded or saved.
            result = new PerformanceCounterResult();
        }

        protected override byte Version { 
            get { return VERSION_1; } 
        }

        public override DatFileTypes FileType { 
            get { return DatFileTypes.PerformanceCounterStateDat; } 
        }

        protected override MonitorResult ReadResult(BinaryReader br)
        {
            return new PerformanceCounterResult(br);
        }

        protected override MonitorResult CreateClearMonitorResult(DateTime now, string message)
        {
            // The cleared result is stamped with the given time, and ClearState applies the
            // message.
            PerformanceCounterResult result = new PerformanceCounterResult(now);
            result.ClearState(message);
            return result;
        }

        public override void SaveState(DateTime startTime, DateTime nextTime, MonitorResult result, List<MonitorResult> failureRateResults, bool pendingActions, bool dropNextRecoveryAction)
        {
            // Converting through the copy constructor keeps the base fields, but Value becomes 0
            // when the incoming result carried no reading.
            if (!(result is PerformanceCounterResult))
            {
                result = new PerformanceCounterResult(result);
            }
            base.SaveState(startTime, nextTime, result, failureRateResults, pendingActions, dropNextRecoveryAction);
        }
    }
}
