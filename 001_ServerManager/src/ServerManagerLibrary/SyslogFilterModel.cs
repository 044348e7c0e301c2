/*
 * Sub-type filter model for syslog. Both the parameterless and the parent constructors start at
 * Simple, and its generated name comes from the nested TypeModel, or from fixed new-filter text
 * while that is null.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class SyslogFilterModel : BaseSubTypeFilterModel
    {
        public SyslogFilterModel()
            : base()
        {
            Type = FilterSubTypes.Simple;
        }

        public SyslogFilterModel(FilterModel parent)
            : base(parent)
        {
            Type = FilterSubTypes.Simple;
        }


        public SyslogFilterModel(FilterModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public SyslogFilterModel(FilterModel parent, SyslogFilterModel model) : base(parent, model)
        {
        }


        public override string GenerateNameFromValues()
        {
            if (TypeModel == null)
            {
                return Resources.NEW_SYSLOG_FILTER;
            }
            return TypeModel.GenerateNameFromValues();
        }
    }
}
