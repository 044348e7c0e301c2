/*
 * Sub-type filter model for graph audit logs that names itself after its nested TypeModel. The
 * parameterless constructor starts at Simple, while the parent constructor starts at Complex; the
 * stream and copy constructors leave the sub-type to the base class.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class GraphAuditLogFilterModel : BaseSubTypeFilterModel
    {
        public GraphAuditLogFilterModel()
            : base()
        {
            Type = FilterSubTypes.Simple;
        }

        public GraphAuditLogFilterModel(FilterModel parent)
            : base(parent)
        {
            Type = FilterSubTypes.Complex;
        }


        public GraphAuditLogFilterModel(FilterModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public GraphAuditLogFilterModel(FilterModel parent, GraphAuditLogFilterModel model) : base(parent, model)
        {
        }


        /// <summary>
        /// Only Complex and CSharp have display text. Any other sub-type, including the Simple set
        /// by the parameterless constructor, yields null.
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
                return Resources.NEW_GRAPH_AUDIT_LOG_FILTER;
            }
            return TypeModel.GenerateNameFromValues();
        }
    }
}
