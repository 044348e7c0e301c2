/*
 * Supplies the fixed display name, description and template-type tag for the domain-expiration
 * monitor template; DomainExpirationTemplateCfg.Definition creates a fresh instance on each read
 * and uses Name when naming converted legacy templates.
 */
#region Using Directives

using System;

#endregion

namespace ServerManager.Lib.Templates.ServerMonitors.DomainExpiration
{
  public class DomainExpirationDefinition : BaseTemplateDefinition, ITemplateDefinition
  {
    #region Constructors

    public DomainExpirationDefinition()
    {
    }

    #endregion

    #region Public Properties

    public override String Name
    {
      get { return "Domain Expiration"; }
    }

    public String Description
    {
      get { return "Check a domain's expiration date.  Please note not all whois servers " +
        "offer a domain's expiration date."; }
    }

    public override TemplateTypes Type
    {
      get { return TemplateTypes.DomainExpiration; }
    }
    #endregion
  }
}
