/*
 * Records which executable, of which type, runs on which host under which schedule, and since
 * when. It serializes after the base data behind a version byte that must be exactly 0.
 */
using System;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary {
    public class RunningExecutableStatusModel : BaseModel {
        private const Byte VERSION_0 = 0;

        public ExecutableTypes Type;
        public UInt32 HostId;
        public UInt32 ObjectId;
        public UInt32 ScheduleId;
        public DateTime StartTime;

        public override void SerializeIn(BinaryReader br) {
            base.SerializeIn(br);

            Byte version = br.ReadByte();
            if (version != VERSION_0) {
                throw new VersionException(this, version);
            }

            this.Type = (ExecutableTypes)br.ReadByte();
            this.HostId = br.ReadUInt32();
            this.ObjectId = br.ReadUInt32();
            this.ScheduleId = br.ReadUInt32();
            // Field order here must match SerializeOut byte for byte, since the stream carries no
            // field markers.
            this.StartTime = br.ReadDateTime();
        }
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write((Byte)this.Type);
            bw.Write(this.HostId);
            bw.Write(this.ObjectId);
            bw.Write(this.ScheduleId);
            bw.Write(this.StartTime);
        }
    }
}
