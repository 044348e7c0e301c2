/*
 * DNS class codes as 16-bit values; the query classes repeat 1 to 4 and add ANY at 255, and
 * transport is either UDP or TCP.
 */
namespace Heijden.DNS
{
  public enum Class : ushort
  {
    IN = 1,
    CS = 2,
    CH = 3,
    HS = 4
  }

  public enum QClass : ushort
  {
    IN = 1,
    CS = 2,
    CH = 3,
    HS = 4,
    ANY = 255
  }

  public enum TransportType
  {
    Udp,
    Tcp
  }
}
