/*
 * Sub-type filter model for SNMP traps that names itself after its nested TypeModel. Both the
 * parameterless and the parent constructors start at Complex, while the stream and copy
 * constructors leave the sub-type to the base class.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class SnmpTrapFilterModel : BaseSubTypeFilterModel
    {
        public SnmpTrapFilterModel()
            : base()
        {
            Type = FilterSubTypes.Complex;
        }

        public SnmpTrapFilterModel(FilterModel parent)
            : base(parent)
        {
            Type = FilterSubTypes.Complex;
        }


        public SnmpTrapFilterModel(FilterModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public SnmpTrapFilterModel(FilterModel parent, SnmpTrapFilterModel model) : base(parent, model)
        {
        }


        /// <summary>
        /// Only Complex and CSharp have display text; any other sub-type yields null.
        /// </summary>
        public override string DisplayType
        {
            get
            {
                switch (Type)
                {
                    case FilterSubTypes.Complex:
                        {
                            return Resources.FILTER_SUBTYPES_COMPLEX;
                        }
                    case FilterSubTypes.CSharp:
                        {
                            return Resources.FILTER_SUBTYPES_CSHARP;
                        }
                }
                return null;
            }
        }

        /// <summary>
        /// Uses the fixed new-filter text only while no nested TypeModel exists.
        /// </summary>
        public override string GenerateNameFromValues()
        {
            if (TypeModel == null)
            {
                return Resources.NEW_SNMP_TRAP_FILTER;
            }
            return TypeModel.GenerateNameFromValues();
        }
    }
}
