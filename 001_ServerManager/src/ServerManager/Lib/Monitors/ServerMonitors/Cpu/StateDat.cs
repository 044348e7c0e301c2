/*
 * Stored monitor state for the CPU monitor, extending the server monitor state with a CpuDetail
 * that is written after the base fields and read back only from version 2 files or later. It
 * supplies CpuResult instances for new, read and clear results, and converts any other result to a
 * CpuResult before saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.ServerMonitors.Cpu
{
    public class StateDat : ServerMonitorStateDat
    {
        /// <summary>
        /// Starts empty, so IsValid is false until a detail is assigned or read.
        /// </summary>
        public CpuDetail Detail = new CpuDetail();

        #region constructors

        public StateDat( HostCfg hostCfg, TemplateCfg templateCfg )
            : base( hostCfg, templateCfg )
        {
        }

        public StateDat( HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br )
            : base( hostCfg, templateCfg, version, br )
        {
        }

        #endregion
        #region private constants

        private const byte VERSION_1 = 1;
        private const byte VERSION_2 = 2;

        #endregion
        #region Initialize

        protected override void Initialize()
        {
            result = new CpuResult();
        }

        #endregion
        #region Version & FileType

        protected override byte Version
        {
            // Version 2 is written; SerializeIn reads the detail only when the version is above 1.
            get { return VERSION_2; }
        }

        public override DatFileTypes FileType
        {
            get { return DatFileTypes.CpuStateDat; }
        }

        #endregion
        #region ReadResult

        protected override MonitorResult ReadResult( BinaryReader br )
        {
            return new CpuResult( br );
        }

        #endregion
        #region CreateClearMonitorResult

        protected override MonitorResult CreateClearMonitorResult( DateTime now, string message )
        {
            CpuResult result = new CpuResult( now );
            result.ClearState( message );
            return result;
        }

        #endregion
        #region SaveState

        public override void SaveState( DateTime startTime, DateTime nextTime, MonitorResult result, List<MonitorResult>  failureRateResults, bool pendingActions, bool dropNextRecoveryAction )
        {
            // A result of another type is wrapped through the copy constructor, which keeps its
            // base fields but has no CPU items or detail.
            if ( !(result is CpuResult) )
                result = new CpuResult( result );
            
            base.SaveState( startTime, nextTime, result, failureRateResults, pendingActions, dropNextRecoveryAction );
        }

        #endregion
        #region SerializeIn & SerializeOut

        protected override void SerializeIn( BinaryReader br )
        {
            base.SerializeIn( br );

            // Version 1 data has no detail bytes, so nothing more is read.
            if ( version > VERSION_1 )
            {
                // The detail is always read for version 2 or later so the stream advances past it,
                // even when the check below discards it.
                CpuDetail detail = new CpuDetail( br );

                // Don't save details from a network file if we're already in a good state (e.g. on recovery)...
               if ( MonitorState != MonitorStates.Initialized && !this.Detail.IsValid )
                    this.Detail = detail;
            }
        }

        protected override void SerializeOut( BinaryWriter bw )
        {
            base.SerializeOut( bw );

            // Written after the base fields, matching the order SerializeIn reads.
            Detail.SerializeOut( bw );
        }

        #endregion
    }
}
