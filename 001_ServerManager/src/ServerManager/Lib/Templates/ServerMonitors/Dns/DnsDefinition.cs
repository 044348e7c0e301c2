/*
 * Supplies the fixed display name, description and template-type tag that identify the DNS monitor
 * template; DnsTemplateCfg.Definition returns a new instance of it on each read.
 */
#region Using Directives

using System;

#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.Dns
{
  public class DnsDefinition : BaseTemplateDefinition, ITemplateDefinition
  {
    #region Constructors

    public DnsDefinition()
    {
    }

    #endregion

    #region Public Properties

    public override String Name
    {
      get { return "DNS Monitor"; }
    }

    public String Description
    {
      get { return "Check the availability of a DNS server and the accuracy of a record."; }
    }

    public override TemplateTypes Type
    {
      get { return TemplateTypes.Dns; }
    }
    #endregion
  }
}
