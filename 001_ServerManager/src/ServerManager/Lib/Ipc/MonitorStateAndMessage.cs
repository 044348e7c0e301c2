namespace ServerManager.Lib.Monitors
{
	/// <summary>
	/// The state and message of one monitor (the host's template) as the service reports it.
	/// </summary>
	public class MonitorStateAndMessage
	{
		public uint TemplateId;
		public MonitorStates MonitorState;
		public string Message;
	}
}
