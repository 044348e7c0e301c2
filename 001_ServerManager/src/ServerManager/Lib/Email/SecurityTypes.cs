/*
 * Byte mail connection security (None 0, SSL 1, TLS 2) and byte throttle units from seconds to
 * hours.
 */
namespace ServerManager.Lib.Email
{
  public enum SecurityTypes : byte
  {
    None = 0,
    SSL = 1,
    TLS = 2
  }

  public enum ThrottlePeriodUnits : byte
  {
    seconds = 0,
    minutes = 1,
    hours = 2
  }
}
