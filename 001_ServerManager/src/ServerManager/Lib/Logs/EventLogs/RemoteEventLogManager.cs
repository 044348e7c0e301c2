using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Security;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Templates.LogMonitors.EventLog;

namespace ServerManager.Lib.Logs.EventLogs
{
    /// <summary>
    /// Lists, backs up and clears the event logs of a host: through the event log API
    /// (EventLogSession) where this machine and the host are Windows 6.0 or later, else through
    /// WMI's Win32_NTEventlogFile.
    /// </summary>
    public static class RemoteEventLogManager
    {
        /// <summary>True when this machine can use the event log API (Windows 6.0 or later).</summary>
        public static bool UseEventLogReader(Dats dats)
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
        }

        /// <summary>True when the host behind the scope runs Windows 6.0 or later.</summary>
        public static bool UseEventLogReader(ManagementScope ms)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, new ObjectQuery("SELECT Version FROM Win32_OperatingSystem")))
            {
                foreach (ManagementObject os in searcher.Get())
                {
                    return new Version((string)os["Version"]).Major >= 6;
                }
            }
            return false;
        }

        public static EventLogSession GetEventLogSession(HostCfg hostCfg)
        {
            if (string.IsNullOrEmpty(hostCfg.User))
            {
                return new EventLogSession(hostCfg.Host);
            }
            SecureString pswd = new SecureString();
            foreach (char c in hostCfg.Pswd ?? string.Empty)
            {
                pswd.AppendChar(c);
            }
            return new EventLogSession(hostCfg.Host, hostCfg.Domain, hostCfg.User, pswd, SessionAuthentication.Default);
        }

        /// <summary>Names of the event logs on the host.</summary>
        public static List<string> Discover(HostCfg hostCfg, bool isDomainController)
        {
            List<string> logs = new List<string>();
            foreach (EventLog log in EventLog.GetEventLogs(hostCfg.Host))
            {
                logs.Add(log.Log);
            }
            return logs;
        }

        /// <summary>Backs the log up to fileName (a path on the host) and returns it.</summary>
        public static string BackUp(ManagementScope ms, HostCfg hostCfg, ILogCfg logCfg, string fileName)
        {
            if (UseEventLogReader(hostCfg.Dats) && UseEventLogReader(ms))
            {
                BackUpViaEventLogSession(ms, hostCfg, logCfg.Name, fileName);
            }
            else
            {
                BackUpViaWmi(ms, hostCfg, logCfg.Name, fileName);
            }
            return fileName;
        }

        /// <summary>Clears the log, first backing it up to fileName when one is given; returns fileName.</summary>
        public static string Clear(ManagementScope ms, HostCfg hostCfg, ILogCfg logCfg, string fileName)
        {
            if (UseEventLogReader(hostCfg.Dats) && UseEventLogReader(ms))
            {
                ClearViaEventLogSession(ms, hostCfg, logCfg.Name, fileName);
            }
            else
            {
                ClearViaWmi(ms, hostCfg, logCfg.Name, fileName);
            }
            return fileName;
        }

        public static void BackUpViaEventLogSession(ManagementScope ms, HostCfg hostCfg, string log, string fileName)
        {
            using (EventLogSession session = GetEventLogSession(hostCfg))
            {
                session.ExportLogAndMessages(log, PathType.LogName, "*", fileName);
            }
        }

        public static void ClearViaEventLogSession(ManagementScope ms, HostCfg hostCfg, string log, string fileName)
        {
            using (EventLogSession session = GetEventLogSession(hostCfg))
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    session.ClearLog(log);
                }
                else
                {
                    session.ClearLog(log, fileName);
                }
            }
        }

        public static void BackUpViaWmi(ManagementScope ms, HostCfg hostCfg, string log, string fileName)
        {
            InvokeOnLogFile(ms, log, "BackupEventlog", fileName);
        }

        public static void ClearViaWmi(ManagementScope ms, HostCfg hostCfg, string log, string fileName)
        {
            InvokeOnLogFile(ms, log, "ClearEventlog", string.IsNullOrEmpty(fileName) ? null : fileName);
        }

        private static void InvokeOnLogFile(ManagementScope ms, string log, string method, string archiveFileName)
        {
            if (!ms.IsConnected)
            {
                ms.Connect();
            }
            ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_NTEventlogFile WHERE LogfileName = '" + log.Replace("'", "\\'") + "'");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(ms, query))
            {
                foreach (ManagementObject logFile in searcher.Get())
                {
                    ManagementBaseObject inParams = logFile.GetMethodParameters(method);
                    inParams["ArchiveFileName"] = archiveFileName;
                    ManagementBaseObject outParams = logFile.InvokeMethod(method, inParams, null);
                    uint rc = Convert.ToUInt32(outParams["ReturnValue"]);
                    if (rc != 0)
                    {
                        throw new Exception(string.Format("{0} of the {1} log failed (WMI error {2}).", method, log, rc));
                    }
                    return;
                }
            }
            throw new Exception(string.Format("The {0} log was not found.", log));
        }
    }
}
