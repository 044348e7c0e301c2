/*
 * Supplies the fixed display name, description text and CPU template type by which the CPU monitor
 * template is presented through ITemplateDefinition.
 */
using System;


using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Templates.ServerMonitors.Cpu
{
    public class CpuDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "CPU Monitor"; }
        }

        public string Description
        {
            get { return "Monitor CPU load over time."; }
        }

        public override TemplateTypes Type => TemplateTypes.Cpu;
    }
}
