/*
 * Represents a disk, directory or file entry by name, with optional display text, a size and three
 * optional timestamps. SerializeIn accepts layout versions 0 to 3, while SerializeOut always
 * writes the full version 3 layout. Equality and hashing use only the type, name and display text.
 */
using System;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary {
    public class FileSystemItemModel : BaseModel {
        private const Byte VERSION_0 = 0;
        private const Byte VERSION_2 = 2;
        private const Byte VERSION_3 = 3;

        public FileSystemItemTypes Type { get; private set; }
        public String Name { get; private set; }
        public UInt64 Size { get; private set; }
        public DateTime? CreatedTime { get; set; }
        public DateTime? ModifiedTime { get; set; }
        public DateTime? LastAccessTime { get; set; }

        /// <summary>
        /// Set only by the disk constructor or by SerializeIn; DisplayValue falls back to Name when
        /// it is null or empty.
        /// </summary>
        private String displayValue;

        public FileSystemItemModel() : base() { }
        public FileSystemItemModel(String name, String displayValue) : base() {
            this.Type = FileSystemItemTypes.Disk;
            this.Name = name;
            this.displayValue = displayValue;
        }
        public FileSystemItemModel(String name, FileSystemItemTypes type) : base() {
            this.Type = type;
            this.Name = name;
        }
        public FileSystemItemModel(String name, UInt64 size) : this(name, FileSystemItemTypes.File) {
            this.Size = size;
        }
        public FileSystemItemModel(String name, UInt64 size, DateTime createdTime, DateTime modifiedTime,
            DateTime lastAccessTime) : this(name, size) {

            this.CreatedTime = createdTime;
            this.ModifiedTime = modifiedTime;
            this.LastAccessTime = lastAccessTime;
        }

        public String DisplayValue {
            get {
                if (String.IsNullOrEmpty(this.displayValue)) {
                    return this.Name;
                }
                return displayValue;
            }
        }

        /// <summary>
        /// FileInfo.Extension includes the leading dot: "report.txt" gives ".txt", and a name
        /// without a dot gives an empty string.
        /// </summary>
        public String Extention {
            get {
                return new FileInfo(this.Name).Extension;
            }
        }

        public override void SerializeIn(BinaryReader br) {
            base.SerializeIn(br);

            Int32 version = br.ReadByte();
            // The version is widened from a byte, so the lower bound never fails; 4 or above is
            // rejected.
            if (version < VERSION_0 || version > VERSION_3) {
                throw new VersionException(this, version);
            }

            this.Type = (FileSystemItemTypes)br.ReadByte();
            this.Name = br.ReadString();
            this.displayValue = br.ReadString();
            // Version 0 carries no size, so Size keeps its current value; versions 1 to 3 read it,
            // and version 2 reads exactly what version 1 does.
            if (version > VERSION_0) {
                /***** VERSION_1 *****/
                this.Size = br.ReadUInt64();
            }

            // Only version 3 adds the three nullable timestamps; older data leaves them unset.
            if (version > VERSION_2) {
                /***** VERSION_3 *****/
                this.CreatedTime = br.ReadNullableDateTime();
                this.ModifiedTime = br.ReadNullableDateTime();
                this.LastAccessTime = br.ReadNullableDateTime();
            }
        }
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);
            // Always writes the newest layout, and every field below is written whatever the type,
            // so directories and disks carry a Size and timestamps too.
            bw.Write(VERSION_3);

            bw.Write((Byte)this.Type);
            bw.WriteString(this.Name);
            bw.WriteString(this.displayValue);

            /***** VERSION_1 *****/
            bw.Write(this.Size);

            /***** VERSION_3 *****/
            bw.Write(this.CreatedTime);
            bw.Write(this.ModifiedTime);
            bw.Write(this.LastAccessTime);
        }

        /// <summary>
        /// Size and the timestamps take no part in equality, so two entries for the same file with
        /// different sizes compare equal.
        /// </summary>
        public override bool Equals(Object obj) {
            if (this == obj) {
                return true;
            }

            if (!(obj is FileSystemItemModel model)) {
                return false;
            }

            if (this.Type != model.Type) {
                return false;
            }

            if (this.Name != model.Name) {
                return false;
            }

            if (this.displayValue != model.displayValue) {
                return false;
            }

            return true;
        }

        public override int GetHashCode() {
            // Combines the same three fields as Equals, so equal items hash alike; unchecked lets
            // the multiply-by-31 steps wrap on overflow, and a null string counts as 0.
            unchecked {
                int hash = this.Type.GetHashCode();
                hash = hash * 31 + (this.Name?.GetHashCode() ?? 0);
                hash = hash * 31 + (this.displayValue?.GetHashCode() ?? 0);
                return hash;
            }
        }

        public override string ToString() {
            return this.Name;
        }
    }
}
