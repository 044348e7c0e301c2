using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ftp
{
	/// <summary>
	/// FTP connection settings. Port 21 is the standard FTP control port, and Anonymous defaults to
	/// off.
	/// </summary>
	public class FtpClientConnection
	{
		public bool Anonymous = false;
		public string Host = string.Empty; // host/ip address
		public int Port = 21; // listening port of destination
		public string User = string.Empty; // user to log in as...
		public string Pswd = string.Empty; // ... who has the password to
		public string Dir = string.Empty; // the directory on the host
	
		public FtpClientConnection()
		{
		}
	}
}
