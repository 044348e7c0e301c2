/*
 * Carries a server status snapshot: the connected user, start time, host and trigger counts,
 * counts of executing monitors, reports and auto-configs, the number of emails fired, and a
 * version string. Its binary format has two versions, and version 1 adds the trailing Version
 * string.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class DashboardModel : BaseModel
    {
        private const byte VERSION_0 = 0;
        private const byte VERSION_1 = 1;

        public string UserName { get; set; }
        public DateTime StartedAt { get; set; }

        public int HostCount { get; set; }
        public int HostTriggerCount { get; set; }

        public int NumberOfExecutingMonitors { get; set; }
        public int NumberOfExecutingReports { get; set; }
        public int NumberOfExecutingAutoConfigs { get; set; }
        public int NumberOfEmailsFired {  get; set; }

        public string Version {  get; set; }

        public DashboardModel() : base()
        {
        }

        public DashboardModel(BinaryReader br) : base(br)
        {
        }

        /// <summary>
        /// Accepts stream versions 0 and 1. A version 0 stream has no Version string, so the
        /// property keeps whatever value it already had.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            if (version < 0 || version > VERSION_1)
                throw new VersionException(this, version);

            this.UserName = br.ReadString();
            this.StartedAt = br.ReadDateTime();

            this.HostCount = br.ReadInt32();
            this.HostTriggerCount = br.ReadInt32();

            this.NumberOfExecutingMonitors = br.ReadInt32();
            this.NumberOfExecutingReports = br.ReadInt32();
            this.NumberOfExecutingAutoConfigs = br.ReadInt32();
            this.NumberOfEmailsFired = br.ReadInt32();

            if (version > VERSION_0)
                this.Version = br.ReadString();
        }

        /// <summary>
        /// Always writes as version 1, so the Version string is always appended after the counters.
        /// </summary>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_1);

            bw.WriteString(this.UserName);
            bw.Write(this.StartedAt);

            bw.Write(this.HostCount);
            bw.Write(this.HostTriggerCount);

            bw.Write(this.NumberOfExecutingMonitors);
            bw.Write(this.NumberOfExecutingReports);
            bw.Write(this.NumberOfExecutingAutoConfigs);
            bw.Write(this.NumberOfEmailsFired);

            bw.WriteString(this.Version);
        }
    }
}
