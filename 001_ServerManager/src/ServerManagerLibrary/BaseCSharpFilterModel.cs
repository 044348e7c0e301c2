/*
 * Base for filters that carry a script string, adding it to the serialized form of BaseFilterModel
 * behind a one-byte version. Reads and writes must keep the same order: base data, then the
 * version byte, then the script.
 */
using System;
using System.IO;
using XPlatformShared;

namespace ServerManagerLibrary {
    [Serializable]
    public abstract class BaseCSharpFilterModel : BaseFilterModel {
        protected String script;

        private const Byte VERSION_0 = 0;

        public BaseCSharpFilterModel() : base() {}
        public BaseCSharpFilterModel(FilterModel parent) : base(parent) { }
        public BaseCSharpFilterModel(FilterModel parent, BinaryReader br) : base(parent, br) { }
        /// <summary>
        /// Copies only the script, straight into the field, so the copy does not mark the new
        /// object dirty.
        /// </summary>
        public BaseCSharpFilterModel(FilterModel parent, BaseCSharpFilterModel model) : base(parent) {
            this.script = model.Script;
        }

        public String Script {
            get {
                return this.script;
            }
            set {
                // Marks dirty only on a real change; assigning the current value again leaves the
                // flag as it was.
                if (value != this.script) {
                    this.script = value;
                    this.isDirty = true;
                }
            }
        }

        public override void SerializeIn(BinaryReader br) {
            base.SerializeIn(br);

            Int32 version = br.ReadByte();
            // The byte is widened to Int32, so only version 0 passes; any newer version stops the
            // read with a VersionException.
            if (version > VERSION_0) {
                throw new VersionException(this, version);
            }

            this.script = br.ReadString();
        }
        public override void SerializeOut(BinaryWriter bw) {
            base.SerializeOut(bw);
            bw.Write(VERSION_0);

            bw.WriteString(script);
        }

        /// <summary>
        /// Returns null for every column name.
        /// </summary>
        public override String this[string columnName] {
            get {
                return null;
            }
        }

        public override bool Equals(Object obj) {
            if (this == obj) {
                return true;
            }

            // Equality looks only at the script; base-class state is not compared.
            if (!(obj is BaseCSharpFilterModel model)) {
                return false;
            }

            if (this.script != model.Script) {
                return false;
            }

            return true;
        }

        public override Int32 GetHashCode() {
            return base.GetHashCode();
        }
    }
}
