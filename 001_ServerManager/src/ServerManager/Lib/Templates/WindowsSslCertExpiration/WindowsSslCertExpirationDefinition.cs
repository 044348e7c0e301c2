/*
 * Describes the Windows SSL certificate expiration template to the template system: a fixed
 * display name, a description taken from the resource strings, and the matching TemplateTypes
 * value.
 */
using System;
using ServerManager.Lib.Properties;

namespace ServerManager.Lib.Templates.WindowsSslCertExpiration
{
  public class WindowsSslCertExpirationDefinition : BaseTemplateDefinition, ITemplateDefinition
  {
    public const string NAME = "Windows SSL Certificate Expiration"; 

    #region ITemplateDefinition Members

    public override string Name     
    {
      get { return NAME; } 
    }
    public string Description      
    {
      get { return Resources.TEMPLATE_DESC_WINDOWS_SSL_CERT_EXPIRATION; }      
    }

    public override TemplateTypes Type
    {
      get { return TemplateTypes.WindowsSslCertExpiration; }
    }

    #endregion

 }
}
