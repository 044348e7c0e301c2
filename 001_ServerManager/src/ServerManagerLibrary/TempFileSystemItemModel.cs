/*
 * Extends a directory entry with the kind of temporary directory it belongs to. Its serialized
 * form is the complete FileSystemItemModel payload, written as version 3, followed by its own
 * version byte, which must be 0, and the TempType byte.
 */
using System;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary {
    public class TempFileSystemItemModel : FileSystemItemModel {
        private const Byte VERSION_0 = 0;

        public TempDirectoryTypes TempType { get; private set; }

        public TempFileSystemItemModel() : base() { }
        public TempFileSystemItemModel(TempDirectoryTypes tempType, String name)
            : base(name, FileSystemItemTypes.Directory) {
            this.TempType = tempType;
        }

        public override void SerializeIn(BinaryReader br) {
            base.SerializeIn(br);

            Int32 version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0) {
                throw new VersionException(this, version);
            }

            this.TempType = (TempDirectoryTypes)br.ReadByte();
        }
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            bw.Write((Byte)this.TempType);
        }

        public override bool Equals(Object obj) {
            if (this == obj) {
                return true;
            }

            // Base equality checks type, name and display text first, and this class then adds
            // TempType; a plain FileSystemItemModel fails the type test below.
            if (!base.Equals(obj)) {
                return false;
            }

            if (!(obj is TempFileSystemItemModel model)) {
                return false;
            }

            if (this.TempType != model.TempType) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reuses the base hash, which stays consistent because equal items already share type,
        /// name and display text.
        /// </summary>
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
