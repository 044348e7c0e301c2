/*
 * Base for report definitions, giving each a name and a report type; ToString returns the name.
 */
using System;

namespace ServerManager.Lib.Reports
{
    public abstract class BaseReportDefinition
    {
        public abstract string Name { get; }

        public abstract ReportTypes Type
        {
            get;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
