/*
 * Byte auto-configuration states numbered implicitly from Disabled 0 to Error 5, so reordering the
 * members would change the stored numbers.
 */
using SM;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.AutoConfigs
{
  public enum AutoConfigStates : byte
  {
    Disabled,
    Initialized,
    Idle,
    Running,
    Clear,
    Error
  } 
}
