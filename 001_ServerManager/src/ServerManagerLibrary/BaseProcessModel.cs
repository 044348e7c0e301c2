/*
 * Describes a process by its numeric id and name on top of BaseModel, with copying and a versioned
 * binary round trip. Each override calls the base first, so BaseModel's part always comes before
 * these fields, both in a copy and in the stream.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public abstract class BaseProcessModel : BaseModel
    {
        private const byte VERSION_0 = 0;

        public UInt32 ProcessId { get; set; }
        public String  Name { get; set; }

        public BaseProcessModel()
        {
        }

        public BaseProcessModel(BinaryReader br)
            : base(br)
        {
        }

        public BaseProcessModel(BaseProcessModel model)
        {
            this.Copy(model);
        }

        public override void Copy(BaseModel model)
        {
            base.Copy(model);
            // When the source is not a BaseProcessModel, only the base part is copied, and Name
            // and ProcessId keep their current values.
            BaseProcessModel r = model as BaseProcessModel;

            if (r != null)
            {
                this.Name = r.Name;
                this.ProcessId = r.ProcessId;
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            byte version = br.ReadByte();
            // Only version 0 is accepted. Any other byte throws before the id or name is read.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            this.ProcessId = br.ReadUInt32();
            this.Name = br.ReadString();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write(this.ProcessId);
            bw.WriteString(this.Name);
        }

        public override string ToString()
        {
            // For example, id 1234 with name "svc" gives "1234 | svc".
            return $"{this.ProcessId} | {this.Name}";
        }
    }
}
