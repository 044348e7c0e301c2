/*
 * Abstract base for a data provider's settings, owned by a parent DataProviderModel. It keeps the
 * provider's role and unicode flag, builds a default display name from the role, and reads and
 * writes those two values in a versioned binary layout. Subclasses supply the connection string,
 * provider type, attributes and default values. The constructor and the Role setter both call
 * SetDefaultValues, so a subclass must handle that call before its own constructor body has run.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable]
    public abstract class BaseDataProviderModel : BaseModel
    {
        /// <summary>
        /// Excluded from [Serializable] serialization; each constructor assigns it instead.
        /// </summary>
        [NonSerialized]
        public DataProviderModel Parent;

        private DataProviderRoleTypes role;
        protected bool unicode;
        protected bool unicodeIsDirty;

        private const byte VERSION_0 = 0;

        public abstract string ConnectionString { get; }
        public abstract DataProviderTypes Type { get; }
        public abstract Dictionary<string, string> GetAttributes();
        public abstract void SetDefaultValues();

        /// <summary>
        /// Takes the role and unicode flag from the parent's TypeModel. When that is null the role
        /// is Primary and unicode stays false. Defaults are applied only for a new parent, and this
        /// virtual call happens before any derived constructor body runs.
        /// </summary>
        protected BaseDataProviderModel(DataProviderModel parent) : base()
        {
            this.Parent = parent;
            if (parent.TypeModel == null)
            {
                this.role = DataProviderRoleTypes.Primary;
            }
            else
            {
                this.role = parent.TypeModel.Role;
                this.unicode = parent.TypeModel.Unicode;
            }
            if (parent.IsNew)
                this.SetDefaultValues();
        }

        /// <summary>
        /// Parent is assigned only after base(br) returns, so anything that runs during that base
        /// call cannot use Parent.
        /// </summary>
        protected BaseDataProviderModel(DataProviderModel parent, BinaryReader br) : base(br)
        {
            this.Parent = parent;
        }

        /// <summary>
        /// Copy runs after Parent is set, so it takes the other model's role and unicode flag but
        /// keeps this instance's parent.
        /// </summary>
        protected BaseDataProviderModel(DataProviderModel parent, BaseDataProviderModel model) : base()
        {
            this.Parent = parent;
            Copy(model);
        }

        public override void Copy(BaseModel baseModel)
        {
            base.Copy(baseModel);

            BaseDataProviderModel model = baseModel as BaseDataProviderModel;
            if (model != null)
            {
                this.role = model.role;
                this.unicode = model.unicode;
            }
        }

        public DataProviderRoleTypes Role
        {
            get { return role; }
            // Each assignment marks the model dirty and reapplies the subclass defaults, even when
            // the value is unchanged.
            set
            {
                role = value;
                base.isDirty = true;
                SetDefaultValues();
            }
        }

        public int RoleId
        {
            get { return (byte)this.role; }
            // The int is narrowed to a byte before the enum cast, so in the default unchecked
            // context 257 becomes 1.
            set { this.Role = (DataProviderRoleTypes)(byte)value; }
        }

        public bool Unicode
        {
            get { return this.unicode; }
            set
            {
                // Only a real change sets both dirty flags, so assigning the current value leaves
                // them as they are.
                if (value != this.unicode)
                {
                    this.unicode = value;
                    this.unicodeIsDirty = true;
                    this.isDirty = true;
                }
            }
        }

        public bool UnicodeIsDirty
        {
            get { return this.unicodeIsDirty; }
        }

        /// <summary>
        /// Only version 0 is accepted, and anything higher throws. The fields must be read in the
        /// same order SerializeOut writes them: version byte, role byte, then the unicode bool.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            byte version = br.ReadByte();
            if (version > VERSION_0)
                throw new VersionException(this, version);

            this.role = (DataProviderRoleTypes)br.ReadByte();
            this.unicode = br.ReadBoolean();
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            bw.Write(VERSION_0);

            bw.Write((byte)this.role);
            bw.Write(this.unicode);
        }

        public string DefaultName
        {
            get
            {
                switch (this.Role)
                {
                    case DataProviderRoleTypes.Primary:
                        return Resources.DATA_PROVIDER_DEFAULT_PRIMARY_DB;
                    case DataProviderRoleTypes.Archive:
                        return Resources.DATA_PROVIDER_DEFAULT_ARCHIVE_DB;
                    case DataProviderRoleTypes.Auxilary:
                        return Resources.DATA_PROVIDER_DEFAULT_AUXILARY_DB;
                    case DataProviderRoleTypes.History:
                        return Resources.DATA_PROVIDER_DEFAULT_HISTORY_DB;
                    case DataProviderRoleTypes.Audit:
                        return Resources.DATA_PROVIDER_DEFAULT_AUDIT_DB;

                    default:
                        return Resources.UNDEFINED;
                }
            }
        }

        public override string GenerateNameFromValues()
        {
            // Gives "{DefaultName} ({Type})", using the role-based resource name and the
            // subclass's provider type.
            return string.Format("{0} ({1})", this.DefaultName, this.Type);
        }

        public override bool Equals(object obj)
        {
            BaseDataProviderModel model = obj as BaseDataProviderModel;
            // Equality looks only at role and unicode, so two providers with different connection
            // settings but the same role and flag compare equal.
            return model != null && this.role == model.role && this.unicode == model.unicode ;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
