/*
 * Holds one SMART attribute, filled either from a raw attribute table buffer or from a stream.
 * Threshold comes from a separate buffer through SetThreshold.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    public class SmartAttributeModel : BaseModel
    {
        public SmartAttributeTypes Type;
        public int Status = 0;
        public int Value = 0;
        public int Worst = 0;
        public int RawValue = 0;

        //Threshold is fixed per type across all drives, no need to store many times.
        public int Threshold = 0;

        #region Constructor/Destructor Methods

        public SmartAttributeModel()
        {
        }
        /// <summary>
        /// Layout from offset: two skipped bytes, type, status, one ignored flags byte, value,
        /// worst, then two raw bytes with the low byte first. Example: 0x34 then 0x12 gives 0x34 +
        /// 0x12 × 256 = 4660.
        /// </summary>
        public SmartAttributeModel(byte[] buf, int offset)
        {
            // Skip id
            offset += 2;

            Type = (SmartAttributeTypes)buf[offset++];
            Status = buf[offset++];
            offset++;	// Ignore flags
            Value = buf[offset++];
            Worst = buf[offset++];
            RawValue = buf[offset++] + (buf[offset++] * 256);
        }

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        /// <param name="br"></param>
        public SmartAttributeModel(BinaryReader br) : base(br)
        {
        }

        #endregion

        #region Overload Methods

        /// <summary>
        /// Every field is stored as an Int32, and Type passes through a byte on both sides. This
        /// pair skips the base serialization, and the read order must match SerializeOut.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            Type = (SmartAttributeTypes)(byte)br.ReadInt32();
            Status = br.ReadInt32();
            Value = br.ReadInt32();
            Worst = br.ReadInt32();
            RawValue = br.ReadInt32();
            Threshold = br.ReadInt32();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write((int)(byte)Type);
            bw.Write(Status);
            bw.Write(Value);
            bw.Write(Worst);
            bw.Write(RawValue);
            bw.Write(Threshold);
        }

        #endregion

        /// <summary>
        /// The threshold is the byte three past offset in the threshold buffer.
        /// </summary>
        public void SetThreshold(byte[] buf, int offset)
        {
            Threshold = buf[offset + 3];
        }

    }
}
