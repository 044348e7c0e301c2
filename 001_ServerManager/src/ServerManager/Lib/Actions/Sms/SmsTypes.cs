/*
 * Byte SMS gateway choice, numbered implicitly 0 to 2.
 */
using SM;

namespace ServerManager.Lib.Actions.Sms
{
  public enum SmsTypes : byte
  {
    Clickatell,
    ISMSNetAU,
    CDYNE
  }

}
