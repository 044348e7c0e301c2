namespace ServerManager.Lib.Monitors.ServerMonitors.SnmpGet
{
	/// <summary>
	/// The detail view of an SNMP Get monitor: the general and uptime tabs of a server monitor.
	/// </summary>
	public class SnmpGetDocumentViewCtrl : ServerMonitorDocumentViewCtrl
	{
	}
}
