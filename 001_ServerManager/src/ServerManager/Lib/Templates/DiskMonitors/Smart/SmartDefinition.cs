/*
 * Supplies the fixed name, user-facing description and Smart type value that identify the SMART
 * predictive-failure template; SmartTemplateCfg.Definition returns a new instance of it.
 */
using System;

using ServerManager.Lib.Monitors;

namespace ServerManager.Lib.Templates.DiskMonitors.Smart
{
  public class SmartDefinition : BaseTemplateDefinition, ITemplateDefinition
  {
    public const string NAME = "SMART Status Monitor";

    public override string Name
    {
      get { return NAME; }
    }

    public string Description
    {
      get { return "Monitor SMART Predictive Failure status.  For example, every hour check the SMART status."; }
    }

    public override TemplateTypes Type
    {
      get { return TemplateTypes.Smart; }
    }
  }
}
