/*
 * Memory-specific state file that gives the base state machinery MemoryResult objects for a fresh
 * state, for results read back from a stream, and for cleared states, and reports version 1 and
 * the memory state file type. SaveState converts any other result type to a MemoryResult before
 * the base saves it, so the result handed to the base save is always a MemoryResult.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.ServerMonitors.Memory
{
    public class StateDat : ServerMonitorStateDat
    {
        private const byte VERSION_1 = 1;

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg)
            : base(hostCfg, templateCfg)
        {
        }

        public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br)
            : base(hostCfg, templateCfg, version, br)
        {
        }

        protected override void Initialize()
        {
            result = new MemoryResult();
        }

        protected override byte Version
        {
            get
            {
                return VERSION_1;
            }
        }

        public override DatFileTypes FileType
        {
            get
            {
                return DatFileTypes.MemoryStateDat;
            }
        }

        protected override MonitorResult ReadResult(BinaryReader br)
        {
            // Reads through the MemoryResult stream constructor, matching what
            // MemoryResult.SerializeOut writes.
            return new MemoryResult(br);
        }

        protected override MonitorResult CreateClearMonitorResult(DateTime now, string message)
        {
            MemoryResult monResult = new MemoryResult(now);

            // The cleared result is stamped with the given time and message.
            monResult.ClearState(message);

            return monResult;
        }

        public override void SaveState(DateTime startTime, DateTime nextTime, MonitorResult result, List<MonitorResult> failureRateResults, bool pendingActions, bool dropNextRecoveryAction)
        {
            if (!(result is MemoryResult))
            {
                // Conversion goes through the copy constructor, which keeps the base fields; Load
                // is 0 when the source is not a MemoryResult.
                result = new MemoryResult(result);
            }

            base.SaveState(startTime, nextTime, result, failureRateResults, pendingActions, dropNextRecoveryAction);
        }
    }
}
