/*
 * Holds one running report read from a binary stream, with its start time, stop signal and
 * schedule, and works out how long it has been running.
 */
using System;
using System.IO;

namespace ServerManager.Lib.Reports
{
    public class RunningReport : IComparable
    {
        /// <summary>
        /// Fields are read in a fixed order: start time as Int64 ticks, then the stop flag, then
        /// the schedule string. The stream must use that layout.
        /// </summary>
        public RunningReport(ReportCfg reportCfg, BinaryReader br)
        {
            ReportCfg = reportCfg;
            StartTime = new DateTime(br.ReadInt64());
            SignaledToStop = br.ReadBoolean();
            Schedule = br.ReadString();
        }

        public TimeSpan Duration
        {
            // Measured against the current local time, so the value grows on every read; a report
            // started 90 seconds ago gives 00:01:30.
            get { return new TimeSpan(DateTime.Now.Ticks - StartTime.Ticks); }
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            return 0;
        }

        #endregion

        /// <summary>
        /// Two reports match when they are the same object or share a ReportCfg.Id. Start time,
        /// schedule and stop flag are not compared.
        /// </summary>
        public bool IsEquievelent(RunningReport obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (ReportCfg.Id != obj.ReportCfg.Id)
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            return string.Format(Properties.Resources.TOSTRING_RUNNING_REPORT, ReportCfg.Name, StartTime, Duration.ToDetailString());
        }

        public ReportCfg ReportCfg;
        public DateTime StartTime;
        public string Schedule;
        public bool SignaledToStop;
    }
}
