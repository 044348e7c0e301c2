using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ServerManagerLibrary
{
    /// <summary>
    /// The base class used to store the criteria model list used with the simple application
    /// and event log filter.
    /// 
    /// This data is serialized using the BinaryWriter and BinaryReader classes. Do not change the
    /// data orders or data types in the serialized methods of thie class. Doing so will prevent
    /// the data stream from being read in older versions of the application.
    /// </summary>
    [Serializable]
    public abstract class BaseSimpleFilterModel<T> : BaseFilterModel, IBaseSimpleFilterModel where T : BaseFilterCriteriaModel
    {
        #region Version Constants
        private const byte VERSION_0 = 0x00;
        #endregion

		/// <summary>
		/// This list contains the classes of BaseFilterCriteriaModel that the filter uses to store
		/// and modify the filter settings.
		/// </summary>
		public ListModel<T> CriteriaModels = new ListModel<T>();


        /// <summary>
		/// The default constructor of the simple filter class.
		/// </summary>
		public BaseSimpleFilterModel()
        {
        }

        /// <summary>
		/// Parameter constructor to set the parent of this class.
		/// </summary>
		/// <param name="parent"></param>
		public BaseSimpleFilterModel(FilterModel parent)
            : base(parent)
        {
        }

        /// <summary>
        /// This constructor will deserialize the data for this object from a stream.
        /// </summary>
        /// <param name="parent">FilterModel that owns this model.</param>
        /// <param name="br">BinaryReader used to deserialize the data.</param>
        public BaseSimpleFilterModel(FilterModel parent, BinaryReader br)
			: base(parent, br)
        {
        }

        /// <summary>
        /// This constructor copies all properties from the source object.
        /// </summary>
        /// <param name="parent">FilterModel that owns this model.</param>
        /// <param name="model">Source to copy from.</param>
        public BaseSimpleFilterModel(FilterModel parent, BaseSimpleFilterModel<T> model)
            : base(parent)
        {
            CriteriaModels.Copy(model.CriteriaModels);
        }

        /// <summary>
        /// This property is used to get a list of the include criteria in the CriteriaModels.
        /// </summary>
        public List<T> IncludeCriteria => CriteriaModels.Items.Where(c => c.Visibility == FilterVisibiliyTypes.Include).ToList();

        /// <summary>
        /// This property is used to get a list of the exclude criteria in the CriteriaModels.
        /// </summary>
        public List<T> ExcludeCriteria => CriteriaModels.Items.Where(c => c.Visibility == FilterVisibiliyTypes.Exclude).ToList();

        /// <summary>
        /// This property is used to get or set the dirty status of the object.
        /// </summary>
		public override bool IsDirty
        {
			get
            {
				// The object is dirty when either its own flag or any criteria in the list is
				// dirty.
				if (isDirty)
					return isDirty;

				if (CriteriaModels.IsDirty)
					return CriteriaModels.IsDirty;

				return false;
			}
			set
            {
				// Clearing the flag also clears the list, but setting it to true only marks this
				// object and leaves the list unchanged.
				if (!value)
					CriteriaModels.IsDirty = false;

				base.IsDirty = value;
			}
		}

        /// <summary>
		/// This method removes an object from the list of criteria.
		/// </summary>
		/// <param name="model">Model to remove.</param>
		public void Remove(BaseFilterCriteriaModel model)
        {
			// The cast throws when the model is not of type T, so callers must pass criteria that
			// belong to this filter's type.
			CriteriaModels.Remove((T) model);
		}

        /// <summary>
		/// This method moves an object within the list of criteria.
		/// </summary>
		/// <param name="model">Model to move.</param>
		public void MoveToTop(BaseFilterCriteriaModel model)
        {
            CriteriaModels.MoveToTop((T) model);
		}

        /// <summary>
		/// This method moves an object within the list of criteria.
		/// </summary>
		/// <param name="model">Model to move.</param>
		public void MoveUp(BaseFilterCriteriaModel model)
        {
			CriteriaModels.MoveUp((T) model);
		}

        /// <summary>
		/// This method moves an object within the list of criteria.
		/// </summary>
		/// <param name="model">Model to move.</param>
		public void MoveDown(BaseFilterCriteriaModel model)
        {
			CriteriaModels.MoveDown((T) model);
		}

        /// <summary>
		/// This method moves an object within the list of criteria.
		/// </summary>
		/// <param name="model">Model to move.</param>
        public void MoveToBottom(BaseFilterCriteriaModel model)
        {
			CriteriaModels.MoveToBottom((T) model);
		}

        /// <summary>
		/// This method clears the list of critieria.
		/// </summary>
        public void Clear()
        {
			CriteriaModels.Clear();
		}

        /// <summary>
        /// This method does the deserialization of the data for this object from a data stream.
        /// </summary>
        /// <param name="br">BinaryReader used to deserialize the data.</param>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

			// This level has only ever written version 0, so any higher byte throws instead of
			// being misread.
			int version = br.ReadByte();
			if (version > VERSION_0)
				throw new VersionException(this, version);
		    
            // The criteria list follows its own version byte, and every item is read through the
            // list's own format.
            CriteriaModels.SerializeIn(br);
		}

        /// <summary>
        /// This method does the serialization of this object to a data stream.
        /// </summary>
        /// <param name="bw">BinaryWriter used to serialize the data.</param>
        public override void SerializeOut(BinaryWriter bw) 
        {
			base.SerializeOut(bw);
			
            bw.Write(VERSION_0);
            CriteriaModels.SerializeOut(bw);
		}

        /// <summary>
        /// This method is used by the binding system to check if the Text bindged value is valid.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns>String with an error if the data is not valid.</returns>
        public override string this[string columnName]
        {
            get
            {
                return null;            // No need to check for errors here.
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
            if (obj == this)
                return true;

            // Only the criteria lists are compared; the parent and the dirty state take no part in
            // equality.
            if (!(obj is BaseSimpleFilterModel<T> m))
                return false;

            if (!CriteriaModels.Equals(m.CriteriaModels))
                return false;

            return true;
        }

        /// <summary>
        /// This method is used to generate a unique hash value for this object.
        /// </summary>
        /// <returns>The generated hash value for this type.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
