/*
 * A filter definition that pairs a FilterTypes value with a type-specific TypeModel built by
 * FilterFactory, on top of the group assignment, name and key data of its base. Changing Type,
 * copying from another filter, and reading from a stream each rebuild TypeModel through the
 * factory. Dirty state, equality, naming and serialization all delegate to TypeModel when it
 * exists. For generic complex filters, it can also walk the criteria tree to list or find property
 * criteria by name.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class FilterModel : BaseGroupAssignmentModel
    {
        #region Fields

        /// <summary>
        /// Backing field for Type. SerializeIn and Copy assign it directly, so the Type setter's
        /// factory call is skipped in favour of their own factory calls.
        /// </summary>
        private FilterTypes type;

        private const byte VERSION_0 = 0;

        #endregion


        #region Properties

        /// <summary>
        /// Holds the settings for the current type. It stays null until a differing type is set,
        /// copied or read.
        /// </summary>
        public BaseFilterModel TypeModel { get; set; }

        #endregion


        #region Construction

        public FilterModel() : base()
        {
        }

        /// <summary>
        /// Assigning through Type rather than the field triggers FilterFactory.Create. If type
        /// equals the field's current default value, the setter sees no change and TypeModel stays
        /// null.
        /// </summary>
        public FilterModel(FilterTypes type) : base()
        {
            Type = type;
        }

        public FilterModel(BinaryReader br) : base(br)
        { 
        }

        public FilterModel(FilterModel model) : base(model, false) { }

        public FilterModel(FilterModel model, bool copy = false) : base(model, copy) { }

        #endregion


        #region Methods

        /// <summary>
        /// After the base copy, takes the source's type and asks FilterFactory to build this
        /// filter's TypeModel from the source filter.
        /// </summary>
        public override void Copy(BaseModel baseModel)
        {
            if (this == baseModel)
            {
                return;
            }
            base.Copy(baseModel);

            FilterModel filterModel = baseModel as FilterModel;
            if (filterModel != null)
            {
                type = filterModel.type;
                TypeModel = FilterFactory.Create(this, filterModel);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Setting a different value replaces TypeModel with a fresh one from the factory,
        /// discarding the old type's settings. Setting the same value does nothing, and neither
        /// case marks the model dirty.
        /// </summary>
        public FilterTypes Type
        {
            get
            {
                return type;
            }
            set
            {
                if (type != value)
                {
                    type = value;
                    TypeModel = FilterFactory.Create(this);
                }
            }
        }

        /// <summary>
        /// Integer view of Type. A differing value goes through Type, so TypeModel is recreated,
        /// and it also sets the own dirty flag, which Type alone does not.
        /// </summary>
        public override int TypeId
        {
            get
            {
                return (int)type;
            }
            set
            {
                if (Type != (FilterTypes)value)
                {
                    Type = (FilterTypes)value;
                    isDirty = true;
                }
            }
        }

        /// <summary>
        /// Dirty when the base reports dirty or TypeModel does; with no TypeModel, the filter
        /// always counts as dirty.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                if (base.IsDirty)
                {
                    return true;
                }

                return TypeModel?.IsDirty ?? true;
            }
            set
            {
                // Clearing resets the base, the group assignments and TypeModel. Setting true
                // marks only the base and the assignments, leaving TypeModel's own flag unchanged.
                base.IsDirty = value;

                if (!value && TypeModel != null)
                {
                    TypeModel.IsDirty = value;
                }
            }
        }

        #endregion


        #region Serialization

        /// <summary>
        /// Layout after the base data: version byte, one-byte type, then TypeModel's own data.
        /// </summary>
        public override void SerializeIn(BinaryReader br)
        {
            base.SerializeIn(br);

            int version = br.ReadByte();

            if (version != VERSION_0)
            {
                throw new VersionException(this, version);
            }

            // The type byte goes straight into the field, and the factory then reads TypeModel
            // from the same stream for that type.
            type = (FilterTypes)br.ReadByte();

            TypeModel = FilterFactory.Create(this, br);
        }


        public override void SerializeOut(BinaryWriter bw)
        {
            base.SerializeOut(bw);

            bw.Write(VERSION_0);

            bw.Write((byte)Type);

            // With no TypeModel, nothing follows the type byte.
            if (TypeModel != null)
            {
                TypeModel.SerializeOut(bw);
            }
        }

        #endregion


        #region Validation Methods

        /// <summary>
        /// Validates the filter's name.
        /// </summary>
        public string ValidateName()
        {
            // Returns the name error message when the name is invalid and null when it is valid.
            if (!IsNameValid())
            {
                return Resources.VALIDATION_ERROR_NAME;
            }
            return null;
        }

        /// <summary>
        /// Validates the filter's type.
        /// </summary>
        public string ValidateType()
        {
            if (!IsTypeValid())
            {
                return Resources.VALIDATION_ERROR_TYPE;
            }
            return null;
        }

        /// <summary>
        /// Indicates whether the type is valid.
        /// </summary>
        public override bool IsTypeValid()
        {
            // None is the only type rejected here.
            if (type == FilterTypes.None)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets an informational message that explains the validation error when the Name property is not valid.
        /// </summary>
        public override string this[string columnName]
        {
            // For "Name" and "TypeId", returns the matching validation message; any other column,
            // or a valid value, yields null.
            get
            {
                switch (columnName)
                {
                    case "Name":
                        return ValidateName();
                    case "TypeId":
                        return ValidateType();
                }

                return null;
            }
        }
        #endregion


        #region GenerateNameFromValues

        /// <summary>
        /// Falls back to the generic new-filter text when there is no TypeModel; otherwise it uses
        /// the type-specific name.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            if (TypeModel == null)
            {
                return Resources.NEW_FILTER;
            }
            return TypeModel.GenerateNameFromValues();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the properties that are used by this filter type.
        /// </summary>
        public List<string> GetProperties()
        {
            // Properties exist only when TypeModel is a GenericFilterModel whose TypeModel is a
            // GenericComplexFilterModel with a GenericCriteriaGroup root. Any other shape returns
            // an empty list.
            List<string> properties = new List<string>();
            GenericFilterModel genericFilterModel = TypeModel as GenericFilterModel;
            if (genericFilterModel != null)
            {
                GenericComplexFilterModel complexModel = genericFilterModel.TypeModel as GenericComplexFilterModel;
                if (complexModel != null)
                {
                    GenericCriteriaGroup group = complexModel.Group as GenericCriteriaGroup;
                    if (group != null)
                    {
                        GetProperties(group, properties);
                    }
                }
            }

            return properties;
        }
        /// <summary>
        /// Depth-first walk where nested groups are expanded in place, so children [A, group[B, C],
        /// D] give A, B, C, D. Names are appended as found, duplicates included, and children of
        /// other types are ignored.
        /// </summary>
        private void GetProperties(GenericCriteriaGroup group, List<string> results)
        {
            var children = group.Children;

            if (children == null || children.Count == 0)
            {
                return;
            }

            for (int i = 0; i < children.Count; ++i)
            {
                var child = children[i];


                GenericCriteriaGroup genericGroup = child as GenericCriteriaGroup;
                if (genericGroup != null)
                {
                    GetProperties(genericGroup, results);
                    continue;
                }

                GenericComplexCriteria genericCriteria = child as GenericComplexCriteria;
                if (genericCriteria != null)
                {
                    results.Add(genericCriteria.Name);
                }
            }
        }

        /// <summary>
        /// Gets the first instance of a property.
        /// </summary>
        /// <param name="property">Property to find</param>
        public GenericComplexCriteria GetFirstProperty(String property)
        {
            // Follows the same path to the root criteria group as GetProperties and returns null
            // if any step does not match.
            GenericFilterModel genericFilterModel = TypeModel as GenericFilterModel;
            if (genericFilterModel != null)
            {
                GenericComplexFilterModel complexModel = genericFilterModel.TypeModel as GenericComplexFilterModel;
                if (complexModel != null)
                {
                    GenericCriteriaGroup group = complexModel.Group as GenericCriteriaGroup;
                    if (group != null)
                    {
                        return GetFirstProperty(property, group);
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Depth-first search in child order, so a match inside a nested group wins over later
        /// siblings. Names are compared with case-sensitive ordinal equality, and null is returned
        /// when nothing matches.
        /// </summary>
        private GenericComplexCriteria GetFirstProperty(String property, GenericCriteriaGroup group)
        {
            var children = group.Children;

            if (children == null || children.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < children.Count; ++i)
            {
                var child = children[i];

                GenericCriteriaGroup genericGroup = child as GenericCriteriaGroup;
                if (genericGroup != null)
                {
                    GenericComplexCriteria found = GetFirstProperty(property, genericGroup);
                    if (found != null)
                    {
                        return found;
                    }
                    continue;
                }

                GenericComplexCriteria genericCriteria = child as GenericComplexCriteria;
                if (genericCriteria != null && genericCriteria.Name == property)
                {
                    return genericCriteria;
                }
            }

            return null;
        }

        #endregion

        #region Equality Methods

        /// <summary>
        /// Requires both base equality and IsEquivalent, so two filters are equal only if their
        /// type and TypeModel also match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj) && IsEquivalent(obj);
        }

        /// <summary>
        /// Compares the type, then TypeModel: both null counts as equal, only one null as unequal,
        /// and otherwise TypeModel.Equals decides. Base fields are not consulted here.
        /// </summary>
        public override bool IsEquivalent(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            FilterModel filterModel = obj as FilterModel;
            if (filterModel == null)
            {
                return false;
            }

            if (type != filterModel.type)
            {
                return false;
            }

            if (TypeModel == null && filterModel.TypeModel != null)
            {
                return false;
            }

            if (TypeModel != null && filterModel.TypeModel == null)
            {
                return false;
            }

            if (TypeModel == null && filterModel.TypeModel == null)
            {
                return true;
            }

            return TypeModel.Equals(filterModel.TypeModel);
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        #endregion

        #region ToString

        /// <summary>
        /// New filters show the generic new-filter text; saved ones show the name field.
        /// </summary>
        public override string ToString()
        {
            if (IsNew)
            {
                return Resources.NEW_FILTER;
            }
            return name;
        }

        #endregion
    }
}
