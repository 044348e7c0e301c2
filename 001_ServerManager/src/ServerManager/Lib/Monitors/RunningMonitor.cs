/*
 * Describes one monitor currently running for a host and template: its start time, its schedule
 * text and whether it has been told to stop. The constructor takes the host and template from the
 * caller, but reads the start ticks, the stop flag and the schedule from a binary stream in that
 * order. Two instances count as the same running monitor when IsEquievelent finds matching host
 * and template Ids.
 */
using System;
using System.IO;

using ServerManager.Lib.Templates;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Net;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Monitors
{
    public class RunningMonitor : IComparable
    {
        public HostCfg HostCfg;
        public TemplateCfg TemplateCfg;
        public DateTime StartTime;
        public string Schedule;
        public bool SignaledToStop;

        public RunningMonitor(HostCfg hostCfg, TemplateCfg templateCfg, BinaryReader br)
        {
            HostCfg   = hostCfg;
            TemplateCfg  = templateCfg;
            StartTime = new DateTime(br.ReadInt64());
            SignaledToStop = br.ReadBoolean();
            Schedule = br.ReadString();
        }

        public TimeSpan Duration
        {
            get
            {
                // Measured against the current clock, so the value grows on every read; for a
                // start 90 seconds ago it is 00:01:30.
                return new TimeSpan(DateTime.Now.Ticks - StartTime.Ticks);
            }
        }

        #region Comparison
        public int CompareTo(object obj)
        {
            return 0;
        }

        /// <summary>
        /// The same reference, or the same host Id and template Id, counts as equivalent. Start
        /// time, schedule and stop flag are ignored, which lets the list control match rows across
        /// updates.
        /// </summary>
        public bool IsEquievelent(RunningMonitor obj)
        {
            if(this != obj)
            {
                if (this.HostCfg.Id != obj.HostCfg.Id)
                {
                    return false;
                }
                if (TemplateCfg.Id != obj.TemplateCfg.Id)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return String.Format(Resources.TOSTRING_RUNNING_MONITOR,
                HostCfg,
                TemplateCfg,
                StartTime,
                Duration.ToDetailString()
            );
        }
        #endregion
    }
}
