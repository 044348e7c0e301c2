/*
 * Gateway base address and a query format laid out like the other gateway's, plus a limit on
 * originator length.
 */
namespace ServerManager.Lib.Actions.Sms
{
  public static class ISMSNetAU
  {
    public const string Url = @"http://services.isms.net.au/sendsms.htm";
    public const string API = "{0}?user={1}&passwd={2}&Originator={3}&Dest={4}&Coding=1&msg={5}";
    /// <summary>
    /// Evaluates to 11.
    /// </summary>
    public const int MAX_ORGINATOR_LENGTH = 2 + 9;
  }
}
