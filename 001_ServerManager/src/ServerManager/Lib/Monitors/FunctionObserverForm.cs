using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// The status window of "run monitors now": the background status form driving a
    /// MonitorBackgroundWorker, with the service's messages listed while the monitors run.
    /// </summary>
    public class FunctionObserverForm : BackgroundStatusForm
    {
        public FunctionObserverForm(MonitorBackgroundWorker worker)
            : base(worker)
        {
        }
    }
}
