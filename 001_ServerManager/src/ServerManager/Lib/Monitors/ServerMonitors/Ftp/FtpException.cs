using System;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ftp
{
    /// <summary>
    /// A failed FTP command: the message is the server's reply line (or a short description when
    /// the connection itself failed).
    /// </summary>
    public class FtpException : Exception
    {
        public FtpException(string message) : base(message) { }
    }
}
