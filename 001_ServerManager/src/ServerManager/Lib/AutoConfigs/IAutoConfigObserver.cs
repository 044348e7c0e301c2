/*
 * Callback contract that receives the auto-configuration once it has completed.
 */
using SM;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.AutoConfigs
{
  public interface IAutoConfigObserver
  {
    void Complete(AutoConfigCfg cfg);
  }
}
