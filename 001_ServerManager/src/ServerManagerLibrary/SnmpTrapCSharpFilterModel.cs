/*
 * C# script filter type for SNMP traps. When created for a parent filter, its script starts from
 * the SNMP trap template; the read and copy constructors take the script from the base class.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class SnmpTrapCSharpFilterModel : BaseCSharpFilterModel
    {
        public SnmpTrapCSharpFilterModel() : base()
        {
        }

        public SnmpTrapCSharpFilterModel(FilterModel parent) : base(parent)
        {
            script = CSharpScriptResources.CSHARP_SNMP_TRAP_SCRIPT;
        }


        public SnmpTrapCSharpFilterModel(FilterModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public SnmpTrapCSharpFilterModel(FilterModel parent, SnmpTrapCSharpFilterModel model) : base(parent, model)
        {
        }


        public override string GenerateNameFromValues()
        {
            return Resources.NEW_SNMP_TRAP_CSHARP_FILTER;
        }
    }
}
