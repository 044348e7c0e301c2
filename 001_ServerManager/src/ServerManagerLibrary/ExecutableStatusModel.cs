/*
 * Reports a result for one host and object, carried as an SResultModel. It serializes after the
 * base data behind a version byte that must be exactly 0.
 */
using System;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary {
    public class ExecutableStatusModel : BaseModel {
        private const Byte VERSION_0 = 0;

        public ExecutableTypes Type;
        public UInt32 HostId;
        public UInt32 ObjectId;
        public SResultModel ResultModel;

        public ExecutableStatusModel() : base() { }
        public ExecutableStatusModel(BinaryReader br) : base(br) { }
        /// <summary>
        /// Type is not set here and keeps the enum's default value.
        /// </summary>
        public ExecutableStatusModel(UInt32 hostId, UInt32 objectId, SResultModel resultModel) {
            this.HostId = hostId;
            this.ObjectId = objectId;
            this.ResultModel = resultModel;
        }

        public override void SerializeIn(BinaryReader br) {
            base.SerializeIn(br);
            Byte version = br.ReadByte();
            if (version != VERSION_0) {
                throw new VersionException(this, version);
            }

            this.Type = (ExecutableTypes)br.ReadByte();
            this.HostId = br.ReadUInt32();
            this.ObjectId = br.ReadUInt32();
            // The nested result reads its own bytes from the same reader, in the same position
            // where SerializeOut writes it.
            this.ResultModel = new SResultModel(br);
        }
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            bw.Write((Byte)this.Type);
            bw.Write(this.HostId);
            bw.Write(this.ObjectId);
            this.ResultModel.SerializeOut(bw);
        }
    }
}
