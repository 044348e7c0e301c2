/*
 * Pairs a monitor state with a message in a plain holder with public fields.
 */
namespace ServerManager.Lib.Monitors
{
    public class MonitorStatus
    {
        public MonitorStates MonitorState;
        public string Message;

        public MonitorStatus()
        {
        }
        public MonitorStatus(MonitorStates monitorState, string message)
        {
            this.Message = message;
            this.MonitorState = monitorState;
        }
    }
}
