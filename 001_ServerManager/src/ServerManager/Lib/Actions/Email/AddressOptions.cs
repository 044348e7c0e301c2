/*
 * Byte choice of recipients: the configured addresses 0, the host addresses 1, or both 2.
 */
using SM;

namespace ServerManager.Lib.Actions.Email
{
  public enum AddressOptions : byte
  {
    UseAddresses,
    UseHostAddresses,
    UseBoth
  }

}
