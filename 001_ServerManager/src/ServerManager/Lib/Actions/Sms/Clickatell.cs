/*
 * Gateway base address and a query format; format index 0 takes the base address, and indexes 1 to
 * 5 take the query values in the order written.
 */
namespace ServerManager.Lib.Actions.Sms
{
  public static class Clickatell
  {
    public const string Url = @"http://api.clickatell.com/http/sendmsg";
    public const string API = "{0}?user={1}&password={2}&api_id={3}&to={4}&text={5}";
  }
}
