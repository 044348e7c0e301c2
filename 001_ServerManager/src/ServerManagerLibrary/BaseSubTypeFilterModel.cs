/*
 * Wraps a filter whose behavior comes from a chosen subtype: it stores the subtype as a byte and
 * holds a TypeModel built for it by FilterFactory. Setting Type swaps in a new TypeModel. On
 * reading, the stored type tells the factory which model to build from the rest of the stream.
 * Dirty state and the generated name are passed on to TypeModel.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	[Serializable]
    public class BaseSubTypeFilterModel : BaseFilterModel
    {
        #region Version Constants
        private const byte VERSION_0 = 0x00;
        #endregion

        #region Data vars
        private FilterSubTypes type;

        public BaseFilterModel TypeModel { get; set; }
        #endregion

        #region Reference
        public BaseSubTypeFilterModel() { }

        public BaseSubTypeFilterModel(FilterModel parent) : base(parent) { }

        public BaseSubTypeFilterModel(FilterModel parent, BinaryReader br) : base(parent, br) { }

        public BaseSubTypeFilterModel(FilterModel parent, BaseSubTypeFilterModel model) : base(parent)
        {
            type = model.type;
            // The whole source model goes to the factory, so the factory decides how TypeModel is
            // copied from it.
            TypeModel = FilterFactory.CreateSubType(parent, model);
        }
        #endregion

		/// <summary>
		/// This method is used to get the string value of the type data field.
		/// </summary>
		public virtual string DisplayType
        {
			get
            {
                switch (Type)
                {
                    case FilterSubTypes.Simple:
						return Resources.FILTER_SUBTYPES_SIMPLE;
                    case FilterSubTypes.CSharp:
                        return Resources.FILTER_SUBTYPES_CSHARP;
                    case FilterSubTypes.Complex:
                        return Resources.FILTER_SUBTYPES_COMPLEX;
					// A value outside the three known subtypes gives null rather than a display
					// string.
					default:
						return null;
				}
			}
		}

		/// <summary>
        /// This property is used to view and edit the the type of this filter criteria.
        /// </summary>
		public FilterSubTypes Type
        {
			get => type;
			set
            {
				// A null TypeModel also forces a rebuild, so assigning the current type to a fresh
				// instance still creates a submodel. A real change discards the old TypeModel and
				// its settings.
				if (type != value || TypeModel == null)
                {
					type = value;
					TypeModel = FilterFactory.CreateSubType(Parent, type);
				}
			}
		}

        public int TypeId
        {
            get => (byte) type;
            // The value is cast through byte, so 258 becomes 2 in the default unchecked context.
            // Going through Type also triggers the rebuild.
            set => Type = (FilterSubTypes) (byte) value;
        }

        /// <summary>
        /// This property is used to view and edit the dirty status of this object.
        /// </summary>
		public override bool IsDirty
        {
			get
            {
				if (isDirty)
					return isDirty;

				if (TypeModel != null)
					return TypeModel.IsDirty;

				// With no TypeModel yet, the filter reports itself as dirty.
				return true;
			}
			set
            {
				// Assigning true is ignored; only false clears both this flag and the submodel's.
				if (!value)
                {
					isDirty = false;

					if (TypeModel != null)
						TypeModel.IsDirty = false;
				}
			}
		}

        #region Methods
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            var version = br.ReadByte();
            if (version > VERSION_0)
                throw new VersionException(this, version);

            // The type byte is read before the submodel data because the factory uses it to pick
            // which model reads the rest of the stream.
            type = (FilterSubTypes) br.ReadByte();
            TypeModel = FilterFactory.CreateSubType(Parent, type, br);
        }

        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);
            bw.Write((byte) Type);

            TypeModel?.SerializeOut(bw);
        }

        public override string GenerateNameFromValues()
        {
            if (TypeModel == null)
                return Resources.NEW_EVENT_LOG_FILTER;

            return TypeModel.GenerateNameFromValues();
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            if (!(obj is BaseSubTypeFilterModel m))
                return false;

            if (type != m.Type)
                return false;

            // object.Equals counts two null TypeModels as equal and otherwise calls TypeModel's
            // own Equals.
            return object.Equals(TypeModel, m.TypeModel);
        }

        public override int GetHashCode() => base.GetHashCode();
        #endregion
    }
}
