/*
 * Adds a maximum age in days, 30 by default, to the settings DirectoryItemModel keeps for each
 * directory the cleaner handles. Its binary form appends its own version byte and the UInt16 after
 * the base data. The indexer returns the validation text for the TargetMaxDays column, and Equals
 * adds that field to the base comparison.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class DirectoryCleanerItemModel : DirectoryItemModel, IUsePreviousDayModel
    {
        private const Byte VERSION_0 = 0;
        public const UInt16 DEFAULT_TARGET_MAX_DAYS = 30;

        private UInt16 targetMaxDays;

        public DirectoryCleanerItemModel(String name)
            : base(name)
        {
            this.targetMaxDays = DEFAULT_TARGET_MAX_DAYS;
        }

        /// <summary>
        /// The base copy constructor calls the virtual Copy, so this class's override runs from
        /// there and also copies targetMaxDays.
        /// </summary>
        public DirectoryCleanerItemModel(DirectoryCleanerItemModel model)
            : base(model)
        {

        }

        public DirectoryCleanerItemModel(BinaryReader br)
            : base(br)
        {
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            DirectoryCleanerItemModel dcim = baseModel as DirectoryCleanerItemModel;
            if (dcim != null)
            {
                this.targetMaxDays = dcim.targetMaxDays;
            }
        }

        public UInt16 TargetMaxDays
        {
            get { return this.targetMaxDays; }
            set
            {
                if (this.targetMaxDays != value)
                {
                    this.targetMaxDays = value;
                    this.isDirty = true;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            Int32 version = br.ReadByte();
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            this.targetMaxDays = br.ReadUInt16();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write(this.targetMaxDays);
        }

        /// <summary>
        /// Returns an error text for "TargetMaxDays" and null, meaning no error, for any other
        /// column name.
        /// </summary>
        public override String this[String columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "TargetMaxDays": return ValidateTargetMaxDays();
                    default: return null;
                }
            }
        }

        public String ValidateTargetMaxDays()
        {
            return IsTargetMaxDaysValid() ? null : Resources.VALIDATION_ERROR_USHORT;
        }

        public Boolean IsTargetMaxDaysValid()
        {
            // An unsigned value is never negative, so only the upper bound counts: 1824 passes and
            // 1825 fails.
            return this.targetMaxDays >= 0 && this.targetMaxDays < 1825;
        }

        public override String ToString()
        {
            return this.Name;
        }

        public override Boolean Equals(Object obj)
        {
            // The base comparison runs first, so a differing name or directory setting fails
            // before the reference check.
            if(base.Equals(obj)==false)
            {
                return false;
            }

            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            DirectoryCleanerItemModel dcim = obj as DirectoryCleanerItemModel;
            if (dcim == null)
            {
                return false;
            }

            if (this.targetMaxDays != dcim.targetMaxDays)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The base hash depends on the name only, so items that are equal here still share a hash.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
