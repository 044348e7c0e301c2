/*
 * Sub-type filter model for text logs. Both the parameterless and the parent constructors start at
 * Simple, and its generated name comes from the nested TypeModel, or from fixed new-filter text
 * while that is null.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class TextLogFilterModel : BaseSubTypeFilterModel
    {
        public TextLogFilterModel()
            : base()
        {
            Type = FilterSubTypes.Simple;
        }

        public TextLogFilterModel(FilterModel parent)
            : base(parent)
        {
            Type = FilterSubTypes.Simple;
        }


        public TextLogFilterModel(FilterModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public TextLogFilterModel(FilterModel parent, TextLogFilterModel model) : base(parent, model)
        {
        }


        public override string GenerateNameFromValues()
        {
            if (TypeModel == null)
            {
                return Resources.NEW_TEXT_LOG_FILTER;
            }
            return TypeModel.GenerateNameFromValues();
        }
    }
}
