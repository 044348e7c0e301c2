/*
 * C# script filter type for syslog. When created for a parent filter, its script starts from the
 * syslog template; the read and copy constructors take the script from the base class.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class SyslogCSharpFilterModel : BaseCSharpFilterModel
    {
        public SyslogCSharpFilterModel() : base()
        {
        }

        public SyslogCSharpFilterModel(FilterModel parent) : base(parent)
        {
            script = CSharpScriptResources.CSHARP_SYSLOG_SCRIPT;
        }


        public SyslogCSharpFilterModel(FilterModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public SyslogCSharpFilterModel(FilterModel parent, SyslogCSharpFilterModel model) : base(parent, model)
        {
        }


        public override string GenerateNameFromValues()
        {
            return Resources.NEW_SYSLOG_CSHARP_FILTER;
        }
    }
}
