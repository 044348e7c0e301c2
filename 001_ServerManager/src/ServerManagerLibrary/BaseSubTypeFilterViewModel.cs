/*
 * Base for a filter whose kind (None, Simple, Complex or CSharp) is chosen by TypeId. The derived
 * class builds the matching type view model through CreateTypeViewModel, at construction and again
 * whenever TypeId is set. Validation has two levels: the IDataErrorInfo indexer reports a message
 * for TypeId while the type is None. Validate returns true only when a type view model exists and
 * its own Validate passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public abstract class BaseSubTypeFilterViewModel : BaseViewModel, IDataErrorInfo
    {
        protected abstract void CreateTypeViewModel();

        public virtual PolymorphicType<FilterSubTypes>[] AvailableTypes
        {
            get
            {
                return new PolymorphicType<FilterSubTypes>[]
                {
                    new PolymorphicType<FilterSubTypes>(FilterSubTypes.None, Resources.SELECT_TYPE),
                    new PolymorphicType<FilterSubTypes>(FilterSubTypes.Simple, Resources.FILTER_SUBTYPES_SIMPLE),
                    new PolymorphicType<FilterSubTypes>(FilterSubTypes.Complex, Resources.FILTER_SUBTYPES_COMPLEX),
                    new PolymorphicType<FilterSubTypes>(FilterSubTypes.CSharp, Resources.FILTER_SUBTYPES_CSHARP)
                };
            }
        }

        public BaseSubTypeFilterModel Model { get; set; }
        public BaseViewModel TypeVM { get; set; }

        public BaseSubTypeFilterViewModel(BaseSubTypeFilterModel model)
        {
            Model = model;
            // Runs before any derived constructor body, so the override cannot rely on state that
            // body would set.
            CreateTypeViewModel();
            InitializationComplete();
        }

        public override void InitializationComplete()
        {
            base.InitializationComplete();

            TypeVM?.InitializationComplete();
        }

        public FilterSubTypes Type
        {
            get { return Model.Type; }
        }

        public int TypeId
        {
            get { return Model.TypeId; }
            set
            {
                // The model is updated first so that CreateTypeViewModel sees the new type.
                Model.TypeId = value;
                CreateTypeViewModel();
            }
        }

        public string DisplayType
        {
            // Indexes AvailableTypes by TypeId, so the array order matters: with the base list,
            // TypeId 2 gives the Complex entry, and ids outside 0 to 3 throw
            // IndexOutOfRangeException.
            get { return AvailableTypes[Model.TypeId].Name; }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "TypeId")
                    return ValidateType();

                return null;
            }
        }

        public override IEnumerable GetErrors(string propertyName)
        {
            // For any property other than TypeId, the one-element list holds null.
            return new List<string>() { this[propertyName] };
        }

        public override bool Validate()
        {
            if (TypeVM == null || !TypeVM.Validate())
                return false;

            return true;
        }

        public string ValidateType()
        {
            if (!IsTypeValid())
                return Resources.VALIDATION_ERROR_TYPE;

            return null;
        }

        public bool IsTypeValid()
        {
            if(Type == FilterSubTypes.None)
                return false;

            return true;
        }
    }
}
