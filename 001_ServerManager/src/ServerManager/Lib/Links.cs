/*
 * Contact and web address constants: EMAIL_TO is EMAIL behind a mailto scheme, WEB_HTTPS is WEB
 * behind https, and the login, store and version links all extend WEB_HTTPS.
 */
namespace ServerManager.Lib
{
  public static class Links
  {
    public const string EMAIL = @"info@vendor.example";
    public const string EMAIL_TO = @"mailto://info@vendor.example";
    public const string WEB = @"www.vendor.example";
    public const string WEB_HTTPS = @"https://www.vendor.example";
    public const string WEB_LOGIN = @"https://www.vendor.example/Account/Login";
    public const string WEB_BUY_SM = @"https://www.vendor.example/Store/Pricing?Code=SM";
    public const string VERSION_XML = @"https://www.vendor.example/downloads/versions.xml";
  }
}
