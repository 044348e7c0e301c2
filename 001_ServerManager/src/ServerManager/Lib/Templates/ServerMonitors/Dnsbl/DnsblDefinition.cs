using System;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.ServerMonitors.Dnsbl
{
  /// <summary>
  /// Definition for Dnsbl monitors.
  /// </summary>
  public class DnsblDefinition : BaseTemplateDefinition, ITemplateDefinition
  {
    #region Constants

    /// <summary>
    /// The name of Dnsbl monitors.
    /// </summary>
    public const string NAME = "DNSBL (DNS Blacklist)";

    #endregion Constants

    #region ITemplateDefinition Members

    /// <summary>
    /// The name of Dnsbl monitors.
    /// </summary>
    public override string Name
    {
      // Returns the constant, so the display name always equals NAME.
      get { return NAME; }
    }

    /// <summary>
    /// The description of Dnsbl monitors.
    /// </summary>
    public string Description { get { return Properties.Resources.TEMPLATE_DESC_DNSBL; } }

    #endregion ITemplateDefinition Members

    #region Properties

    /// <summary>
    /// The enum value of Dnsbl monitors.
    /// </summary>
    public override TemplateTypes Type
    {
      // Ties this definition to the Dnsbl member of TemplateTypes.
      get { return TemplateTypes.Dnsbl; }
    }

    #endregion Properties
  }
}
