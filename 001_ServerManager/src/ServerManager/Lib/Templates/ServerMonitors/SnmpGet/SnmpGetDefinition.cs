/*
 * Describes the SNMP GET monitor template type with a display name, a description and the
 * TemplateTypes.SnmpGet tag. SnmpGetTemplateCfg.Definition returns a new instance of it.
 */
using System;

using ServerManager.Lib;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Templates.ServerMonitors.SnmpGet
{
  public class SnmpGetDefinition : BaseTemplateDefinition,
    ITemplateDefinition
  {
    public override string Name
    {
      get { return ("SNMP GET Monitor"); }
    }

    public string Description
    {
      get
      {
        return ("Monitor SNMP variables.  For " +
          "example, monitor the CPU, memory and disk space from " +
          "a Unix server.");
      }
    }

    public override TemplateTypes Type
    {
      get { return (TemplateTypes.SnmpGet); }
    }
  }
}
