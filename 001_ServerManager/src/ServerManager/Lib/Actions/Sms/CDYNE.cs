 
/*
 * Fixed license key length for this SMS gateway: 36 characters.
 */
namespace ServerManager.Lib.Actions.Sms
{
  public static class CDYNE
  { 
    public const int LICENSE_KEY_LENGTH = 36;
  }
}
