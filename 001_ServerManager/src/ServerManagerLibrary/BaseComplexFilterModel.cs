using System;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
    /// <summary>
    /// This is the base class that defines all the generic behavior and data properties of the
    /// complex filter.
    /// </summary>
    [Serializable]
    public abstract class BaseComplexFilterModel : BaseFilterModel
    {
        #region Version Constants
		private const byte VERSION_0 = 0x00;
        #endregion
        
        /// <summary>
        /// This group contains the root group for all filter criteria groups and children.
        /// </summary>
        protected BaseCriteriaGroup group;

        public GroupKeyValuePairMessageModel GroupKeyValuePairMessageModel;

        #region Events

        /// <summary>
        /// This abstract methods needs to be overridden in each descendant class with a method
        /// os all the logic to create an instance of the Complex top level group for a new
        /// filter or a filter type changed.
        /// </summary>
        /// <returns>Instance of the BaseCriteriaGroup subtype.</returns>
        public abstract BaseCriteriaGroup CreateCriteriaGroup();

        /// <summary>
        /// This abstract methods needs to be overridden in each descendant class with a method
        /// os all the logic to create an instance of the Complex top level group for an existing
        /// filter. The parameter is an instance of the BinaryReader that has the
        /// serialized data ready to be deserialized.
        /// </summary>
        /// <param name="br">An instance of the BinaryReader</param>
        /// <returns>Instance of the BaseCriteriaGroup</returns>
        public abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BinaryReader br);

        /// <summary>
        /// This abstract methods needs to be overridden in each descendant class with a method
        /// os all the logic to create an instance of the Complex top level group for a new
        /// filter. This use by copy constructors.
        /// </summary>
        /// <param name="src">Source parent group.</param>
        /// <returns>Instance of the BaseCriteriaGroup subtype.</returns>
        public abstract BaseCriteriaGroup CreateCriteriaGroup(BaseCriteriaGroup parent, BaseCriteriaGroup src);
        #endregion

        #region Reference
        /// <summary>
        /// The default constructor.
        /// </summary>
        protected BaseComplexFilterModel()
        {
        }

        /// <summary>
        /// The initialization constructor.
        /// </summary>
        /// <param name="filterModel">FilterModel parent</param>
        protected BaseComplexFilterModel(FilterModel filterModel) : base(filterModel)
        {
            // Create a new instance of the Group
            group = CreateCriteriaGroup();

            GroupKeyValuePairMessageModel = new GroupKeyValuePairMessageModel();
        }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="filterModel">FilterModel parent.</param>
        /// <param name="model">Sorce of the data for the copy</param>
        protected BaseComplexFilterModel(FilterModel filterModel, BaseComplexFilterModel model) : base(filterModel)
        {
            // No children to link.
            group = CreateCriteriaGroup(null, model.Group);

            GroupKeyValuePairMessageModel = new GroupKeyValuePairMessageModel(model.GroupKeyValuePairMessageModel); 
        }

        /// <summary>
        /// A deserialize constructor.
        /// </summary>
        /// <param name="filterModel">FilterModel parent</param>
        /// <param name="br">The data stream with the serialized data,</param>
        protected BaseComplexFilterModel(FilterModel filterModel, BinaryReader br) : base(filterModel, br)
        {
        }
        #endregion

        /// <summary>
		/// This method is used to grab the top group of the complex filter.
		/// </summary>
        public BaseCriteriaGroup Group => group;

        /// <summary>
        /// This method is used to get and set the dirty status of the Group and this object.
        /// </summary>
		public override bool IsDirty
        {
			get
            {
				if (isDirty)
					return isDirty;

                // The group is assumed non-null, which only holds after a constructor or
                // SerializeIn has created it.
                if (group.IsDirty)
                    return group.IsDirty;

				return false;
			}
			set
            {
				if (!value)
                {
					isDirty = false;
					group.IsDirty = false;
				}
			}
		}

        #region Methods
        /// <summary>
        /// This method clears the children of the top group.
        /// </summary>
        public void Clear()
        {
            if (group.Children?.Count > 0)
            {
                group.Children.Clear();
                // The filter is marked dirty only when there were children to remove, so clearing
                // an empty group leaves it clean.
                isDirty = true;
            }
        }

        /// <summary>
        /// This method does the deserialization of the data for this object from a data stream.
        /// </summary>
        /// <param name="br">BinaryReader used to deserialize the data.</param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            // De-serialized the version number of this file.
            int version = br.ReadByte();
            if (version > VERSION_0)
                throw new VersionException(this, version);


            // This is the extra byte that SerializeOut writes after the version; it is read and
            // discarded to keep the stream aligned.
            br.ReadByte();

            // Create the top of the tree in the parent and link the root with its children, which
            // results in the entire tree being rebuilt during the read process.
            group = CreateCriteriaGroup(null, br);

            // This flag records whether the message model was written, so older streams without it
            // are handled by the flag being false.
            var hasGroupKeyValuePairModel = br.ReadBoolean();
            if (hasGroupKeyValuePairModel == true)
                GroupKeyValuePairMessageModel = new GroupKeyValuePairMessageModel(br);
        }

        /// <summary>
        /// This method does the serialization of this object to a data stream.
        /// </summary>
        /// <param name="bw">BinaryWriter used to serialize the data.</param>
        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);
            
            bw.Write(VERSION_0);

            // Write the extra version number
            bw.Write((byte) 0);

            // This method calls the SerailizeOut method of the attached child objects.
            group.SerializeOut(bw);


            if (GroupKeyValuePairMessageModel == null)
            {
                bw.Write(false);
            }
            else
            {
                bw.Write(true);
                GroupKeyValuePairMessageModel.SerializeOut(bw);
            }


        }

        /// <summary>
        /// This method is used to check if the object and the model being passed in are the
        /// same type and contain the same values.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if the object are the same or false if not.</returns>
        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            if (!(obj is BaseComplexFilterModel m))
                return false;

            // The group has children in a tree structure, so the Equals call compares them
            // automatically.
            if (!group.Equals(m.Group))
                return false;

            // A null message model on only one side makes the two filters unequal; null on both
            // sides counts as a match.
            if (this.GroupKeyValuePairMessageModel == null && m.GroupKeyValuePairMessageModel != null)
                return false;

            if (this.GroupKeyValuePairMessageModel != null && m.GroupKeyValuePairMessageModel == null)
                return false;

            if (this.GroupKeyValuePairMessageModel != null && m.GroupKeyValuePairMessageModel != null && !this.GroupKeyValuePairMessageModel.Equals(m.GroupKeyValuePairMessageModel))
                return false;



            return true;
        }

        /// <summary>
        /// This method is used to generate a unique hash value for this object.
        /// </summary>
        /// <returns>The generated hash value for this type.</returns>
        public override int GetHashCode() => base.GetHashCode();
        #endregion
    }
}
