#region Imports

using System.Windows.Forms;
using ServerManager.Lib.History;
using ServerManager.Lib.Forms;
using ServerManager.Lib.Logs.Evt;

#endregion

namespace ServerManager.Lib.Logs.EventLogs
{
    /// <summary>
    /// Define constants for the default event logs.
    /// </summary>
    public static class DefaultLogs
    {
        /// <summary>
        /// The security log.
        /// </summary>
        public const string SECURITY = "Security";

        /// <summary>
        /// The application log.
        /// </summary>
        public const string APPLICATION = "Application";

        /// <summary>
        /// Windows 2000 and Windows XP operating system version identifier 
        /// for the primary event log file externally known as
        /// 'System'.
        /// </summary>
        public const string SYSTEM = "System";

        /// <summary>
        /// Windows 2000 and Windows XP operating system version identifier
        /// for the event log file externally known as 'Directory Service'.
        /// </summary>
        public const string DS = "Directory Service";

        /// <summary>
        /// Windows 2000 and Windows XP operating system version identifier
        /// for the event log file externally known as 'DNS Server'.
        /// </summary>
        public const string DNS = "DNS Server";

        /// <summary>
        /// Windows 2000 and Windows XP operating system version identifier
        /// for the event log file externally known as 'File Replication Service'.
        /// </summary>
        public const string FRS = "File Replication Service";

        /// <summary>
        /// All of the default event logs.
        /// </summary>
        public static string[] Items = new string[] {
            APPLICATION,
            SYSTEM,
            SECURITY,
            DS,
            DNS,
            FRS
        };
    }
}
