/*
 * C# script filter type for graph audit logs. When created for a parent filter, its script starts
 * from the graph audit log template, while the read and copy constructors leave the script to the
 * base class. Its generated name is always the fixed new-filter text.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class GraphAuditLogCSharpFilterModel : BaseCSharpFilterModel
    {
        public GraphAuditLogCSharpFilterModel() : base()
        {
        }

        public GraphAuditLogCSharpFilterModel(FilterModel parent) : base(parent)
        {
            script = CSharpScriptResources.CSHARP_GRAPH_AUDIT_LOG_SCRIPT;
        }


        public GraphAuditLogCSharpFilterModel(FilterModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public GraphAuditLogCSharpFilterModel(FilterModel parent, GraphAuditLogCSharpFilterModel model) : base(parent, model)
        {
        }


        public override string GenerateNameFromValues()
        {
            return Resources.NEW_GRAPH_AUDIT_LOG_CSHARP_FILTER;
        }
    }
}
