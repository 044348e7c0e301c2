/*
 * Int output modes: Disabled 0, RealTime 1, Scheduled 2.
 */
namespace SM.WebServer
{
  public enum WebServerOutputScheduleTypes : int
  {
    Disabled = 0,
    RealTime = 1,
    Scheduled = 2
  }

}
