/*
 * Contract for a background job: RunAsync starts it with an owner status form and an observer, and
 * Cancel together with Canceled covers cancellation.
 */
using SM;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Logging;
using ServerManager.Lib.AutoConfigs;
using ServerManager.Lib.Schedules;

namespace ServerManager.Lib.AutoConfigs
{
  public interface IBackgroundStatus
  {
    bool Canceled { get;}
    void RunAsync(AutoConfigBackgroundStatusForm owner, IStatus observer);
    void Cancel();
  } 
}
