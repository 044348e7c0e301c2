/*
 * Describes one disk volume by its names, file system, serial number, drive type, capacity and
 * free space, and derives percentages, used space and a display string from them. It is written
 * and read in a fixed field order with no version byte of its own, so SerializeIn and SerializeOut
 * must change together.
 */
using System;
using System.IO;

namespace ServerManagerLibrary {
    public class DiskInfoModel : BaseModel {
        public String Name;
        public String Caption;
        public String Description;
        public String FileSystem;
        public String VolumeName;
        public String VolumeSerialNumber;
        public UInt64 Capacity;
        public UInt64 Free;
        public DriveTypes DriveType;

        public DiskInfoModel() : base() { }
        public DiskInfoModel(BinaryReader br) : base(br) { }

        /// <summary>
        /// With 25 percent free this gives "25% / " followed by Free as formatted by
        /// ToFileSystemString.
        /// </summary>
        public String FreeString {
            get {
                return String.Format("{0}% / {1}", this.PercentFree, this.Free.ToFileSystemString());
            }
        }

        /// <summary>
        /// A zero capacity yields 0 instead of dividing by zero. Otherwise Decimal.Divide keeps the
        /// fraction and Convert.ToInt32 rounds it: Free 1 of Capacity 3 gives 33.33, so 33.
        /// </summary>
        public Int32 PercentFree {
            get {
                return this.Capacity == 0 ? 0 : Convert.ToInt32(100 * Decimal.Divide(this.Free, this.Capacity));
            }
        }

        /// <summary>
        /// Derived from the rounded free percentage, so the two always sum to 100; a zero capacity
        /// reports 100 used.
        /// </summary>
        public Int32 PercentUsed {
            get {
                return 100 - this.PercentFree;
            }
        }

        public UInt64 Used {
            get {
                return this.Capacity - this.Free;
            }
        }

        public override void Copy(BaseModel baseModel) {
            base.Copy(baseModel);

            // Fields are copied only when the source is a DiskInfoModel; any other model gets just
            // the base copy.
            if (baseModel is DiskInfoModel model) {
                this.Name = model.Name;
                this.Caption = model.Caption;
                this.Description = model.Description;
                this.DriveType = model.DriveType;
                this.FileSystem = model.FileSystem;
                this.VolumeName = model.VolumeName;
                this.VolumeSerialNumber = model.VolumeSerialNumber;
                this.Capacity = model.Capacity;
                this.Free = model.Free;
            }
        }

        public override void SerializeIn(BinaryReader br) {
            base.SerializeIn(br);
            this.Name = br.ReadString();
            this.Caption = br.ReadString();
            this.Description = br.ReadString();
            // DriveType sits between Description and FileSystem as a single byte, matching
            // SerializeOut.
            this.DriveType = (DriveTypes)br.ReadByte();
            this.FileSystem = br.ReadString();
            this.VolumeName = br.ReadString();
            this.VolumeSerialNumber = br.ReadString();
            this.Capacity = br.ReadUInt64();
            this.Free = br.ReadUInt64();
        }
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);
            bw.WriteString(this.Name);
            bw.WriteString(this.Caption);
            bw.WriteString(this.Description);
            bw.Write((Byte)this.DriveType);
            bw.WriteString(this.FileSystem);
            bw.WriteString(this.VolumeName);
            bw.WriteString(this.VolumeSerialNumber);
            bw.Write(this.Capacity);
            bw.Write(this.Free);
        }

        public override String ToString() {
            return this.Name;
        }
    }
}
