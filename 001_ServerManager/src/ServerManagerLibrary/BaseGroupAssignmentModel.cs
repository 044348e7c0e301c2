/*
 * Base for named, keyed models that also carry a GroupAssignmentsModel. It adds the assignments to
 * the dirty flag and to Copy, and appends a versioned block to the binary stream after the base
 * class's data. On both read and write, the id list is never left empty: a single 0 is inserted.
 * Subclasses override TypeId and IsTypeValid to expose and check a type.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public abstract class BaseGroupAssignmentModel : BasePkNameModel
    {
        /// <summary>
        /// Version byte written after the base data; SerializeIn rejects any other value with a
        /// VersionException.
        /// </summary>
        private const byte VERSION_0 = 0;

        #region Properties

        public GroupAssignmentsModel GroupAssignmentsModel { get; private set; }
        #endregion

        #region Construction

        protected BaseGroupAssignmentModel() : base()
        {
            GroupAssignmentsModel = new GroupAssignmentsModel();
        }

        protected BaseGroupAssignmentModel(BinaryReader br) : base(br)
        { 
        }

        protected BaseGroupAssignmentModel(BasePkNameModel model, bool copy) : base(model, copy)
        { 
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the base fields first, then gives this model a new GroupAssignmentsModel built
        /// from the source's instead of the same reference. A source that is not a
        /// BaseGroupAssignmentModel only gets the base copy.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            if (this == baseModel)
            {
                return;
            }
            base.Copy(baseModel);

            BaseGroupAssignmentModel extendedModel = baseModel as BaseGroupAssignmentModel;
            if (extendedModel != null)
            {
                GroupAssignmentsModel = new GroupAssignmentsModel(extendedModel.GroupAssignmentsModel);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The default accepts every type; subclasses narrow this.
        /// </summary>
        public virtual bool IsTypeValid()
        {
            return true;
        }

        #endregion

        #region Properties

        public virtual Int32 TypeId { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Reports dirty when either the model's own flag or its group assignments are dirty.
        /// Setting writes the same value to both, so clearing it also clears the assignments.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (isDirty)
                {
                    return true;
                }

                return GroupAssignmentsModel.IsDirty;
            }
            set
            {
                isDirty = value;
                GroupAssignmentsModel.IsDirty = value;
            }
        }
        #endregion

        #region Serialization



        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // Stream layout: base data, then this version byte, then the group assignments.
            int version = br.ReadByte();

            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            GroupAssignmentsModel = new GroupAssignmentsModel(br);
            // An empty id list read from the stream becomes a single 0, matching what SerializeOut
            // writes.
            if (GroupAssignmentsModel.Ids.Count == 0)
            {
                GroupAssignmentsModel.Ids.Add(0u);
            }
        }


        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            // The 0 is added to the live list, not just to the output, so writing also changes
            // this model's state.
            if (GroupAssignmentsModel.Ids.Count == 0)
            {
                GroupAssignmentsModel.Ids.Add(0u);
            }
            GroupAssignmentsModel.SerializeOut(bw);
        }

        #endregion

        #region Equality Methods

        /// <summary>
        /// Defers to the base and also requires obj to be a BaseGroupAssignmentModel; group
        /// assignments are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            if (!(obj is BaseGroupAssignmentModel))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        #endregion
    }
}
