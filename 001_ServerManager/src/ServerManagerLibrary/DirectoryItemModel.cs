/*
 * Settings for one named directory: whether to monitor subdirectories, whether to recurse, lists
 * of excluded subdirectories and of included and excluded files, and a use-previous-day flag. The
 * flag setters mark the model dirty on change, and IsDirty also asks the three lists. Copy gives
 * the model its own lists. The binary form is the base data, a version byte, two booleans, the
 * three lists, then the last boolean.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public class DirectoryItemModel : NameItemModel
    {
        private const Byte VERSION_0 = 0;

        private Boolean monitorSubDirectories;

        private Boolean recurse;

        public StringListModel ExcludeSubDirectories { get; private set; }

        public StringListModel IncludeFiles { get; private set; }

        public StringListModel ExcludeFiles { get; private set; }

        private Boolean usePreviousDay;

        /// <summary>
        /// SetDefaultValues uses the property setters, and turning Recurse from false to true marks
        /// the model dirty, so a newly named item starts out dirty.
        /// </summary>
        public DirectoryItemModel(String name)
            :base(name)
        {
            this.SetDefaultValues();
        }

        public DirectoryItemModel(BinaryReader br)
            : base(br)
        {

        }

        /// <summary>
        /// The name goes to the base, then the virtual Copy runs the most derived override, so
        /// subclasses copy their own fields here too.
        /// </summary>
        public DirectoryItemModel(DirectoryItemModel model)
            :base(model.Name)
        {
            this.Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            DirectoryItemModel dim = baseModel as DirectoryItemModel;
            if (dim != null)
            {
                this.monitorSubDirectories = dim.monitorSubDirectories;
                this.recurse = dim.recurse;
                // New lists are built from the source's lists, so editing the copy does not touch
                // the source.
                this.ExcludeSubDirectories = new StringListModel(dim.ExcludeSubDirectories);
                this.IncludeFiles = new StringListModel(dim.IncludeFiles);
                this.ExcludeFiles = new StringListModel(dim.ExcludeFiles);
                this.usePreviousDay = dim.usePreviousDay;
            }
        }

        private void SetDefaultValues()
        {
            this.MonitorSubDirectories = false;
            this.Recurse = true;
            this.ExcludeSubDirectories = new StringListModel();
            this.IncludeFiles = new StringListModel();
            this.ExcludeFiles = new StringListModel();
            this.UsePreviousDay = false;
        }

        public Boolean Recurse 
        {
            get { return this.recurse; }
            set
            {
                if (this.recurse != value)
                {
                    this.recurse = value;
                    this.isDirty = true;
                }
            }
        }

        public Boolean MonitorSubDirectories
        {
            get { return this.monitorSubDirectories; }
            set
            {
                if (this.monitorSubDirectories != value)
                {
                    this.monitorSubDirectories = value;
                    this.isDirty = true;
                }
            }
        }

        public Boolean UsePreviousDay
        {
            get { return this.usePreviousDay; }
            set
            {
                if (this.usePreviousDay != value)
                {
                    this.usePreviousDay = value;
                    this.isDirty = true;
                }
            }
        }

        /// <summary>
        /// The model is dirty if its own flag or any of the three lists is dirty.
        /// </summary>
        public override Boolean IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                if (this.ExcludeSubDirectories.IsDirty)
                {
                    return true;
                }

                if (this.IncludeFiles.IsDirty)
                {
                    return true;
                }

                if (this.ExcludeFiles.IsDirty)
                {
                    return true;
                }

                return false;
            }

            set
            {
                // Only false does anything: it clears the base flag and all three lists. Setting
                // true is ignored.
                if (value == false)
                {
                    base.IsDirty = false;
                    this.ExcludeSubDirectories.IsDirty = false;
                    this.IncludeFiles.IsDirty = false;
                    this.ExcludeFiles.IsDirty = false;
                }
            }
        }

        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            Int32 version = br.ReadByte();
            // Only version 0 is accepted.
            if (version < VERSION_0 || version > VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // The read order must mirror SerializeOut: two booleans, the three lists, then
            // usePreviousDay last.
            this.monitorSubDirectories = br.ReadBoolean();
            this.recurse = br.ReadBoolean();

            this.ExcludeSubDirectories = new StringListModel(br);
            this.IncludeFiles = new StringListModel(br);
            this.ExcludeFiles = new StringListModel(br);

            this.usePreviousDay = br.ReadBoolean();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write(this.monitorSubDirectories);
            bw.Write(this.recurse);

            this.ExcludeSubDirectories.SerializeOut(bw);
            this.IncludeFiles.SerializeOut(bw);
            this.ExcludeFiles.SerializeOut(bw);

            bw.Write(this.usePreviousDay);
        }

        public override Boolean Equals(Object obj)
        {
            if (base.Equals(obj) == false)
            {
                return false;
            }

            // An object that passes the base check but is not a DirectoryItemModel returns false.
            DirectoryItemModel dim = obj as DirectoryItemModel;
            if (dim != null)
            {
                if (this.monitorSubDirectories != dim.monitorSubDirectories)
                {
                    return false;
                }

                if (this.recurse != dim.recurse)
                {
                    return false;
                }

                if (this.usePreviousDay != dim.usePreviousDay)
                {
                    return false;
                }

                // The lists are compared through their own Equals.
                if (this.ExcludeSubDirectories.Equals(dim.ExcludeSubDirectories) == false)
                {
                    return false;
                }

                if (this.IncludeFiles.Equals(dim.IncludeFiles) == false)
                {
                    return false;
                }

                if (this.ExcludeFiles.Equals(dim.ExcludeFiles) == false)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The hash comes from the name only, so items equal here still share a hash.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }

    }
}
