/*
 * Reads a directory of consolidated log files (event logs "*.elf", syslogs "*.slf", text logs
 * "*.tlf") under cfg.Path and turns them into host-keyed listings, counts and merged summaries.
 * Listing methods open and at once close each file repository only to read the host and log name
 * held in its header. Summary methods first call a listing method, then build one repository per
 * host and log and add its summary into a running total. A missing directory gives an empty result
 * or zero. A file that fails is logged and skipped, so results can be partial. Text logs are
 * listed from a container index file but counted by a directory scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logs.Syslogs;
using ServerManager.Lib.Logs.TextLogs;

namespace ServerManager.Lib.LogRepository.FileSystem
{
    /// <summary>
    /// Holds no state beyond the configuration, so each call rescans the directory and any file
    /// added or removed between calls shows up at once.
    /// </summary>
    public class LMFileSystem : IRepository
    {
        #region Fields

        /// <summary>
        /// Supplies the directory path, the data-provider settings passed to every file repository,
        /// and the attribute and status calls that are forwarded as they are.
        /// </summary>
        private FileSystemDataProviderCfg cfg;

        #endregion

        public LMFileSystem(FileSystemDataProviderCfg cfg)
        {
            this.cfg = cfg;
        }

        #region Public Methods

        /// <summary>
        /// Result maps each host to the log names found in its files. For example, two files whose
        /// headers give host "SRV1" with logs "Application" and "System" yield { "SRV1":
        /// ["Application", "System"] }.
        /// </summary>
        public Dictionary<string, List<string>> GetEventLogs()
        {
            Dictionary<string, List<string>> logs = new Dictionary<string, List<string>>();

            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return logs;
            }

            foreach (FileInfo fileInfo in di.GetFiles("*.elf"))
            {
                try
                {
                    // Extract this info from the first record
                    FileSystemEventLogRepository repository =
                        new FileSystemEventLogRepository(cfg.DataProviderCfg.Dats, fileInfo.FullName);

                    // Open followed at once by Close is enough to load the header, which fills
                    // Host and Log; no entries are read here.
                    repository.Open();
                    repository.Close();

                    // A file without a host is rejected through the catch below, so it is logged
                    // and left out rather than added under an empty key.
                    if (string.IsNullOrEmpty(repository.Host))
                    {
                        throw new Exception("No host name found within the header.");
                    }

                    // Host is a key in the dictionary.
                    // Add this file if the log is not currently in the dictionary.
                    List<string> logList;
                    // Several files can share a host, so the list for a host is created once and
                    // then appended to.
                    if (!logs.ContainsKey(repository.Host))
                    {
                        logList = new List<string>();
                        logs.Add(repository.Host, logList);
                    }
                    else
                    {
                        logList = logs[repository.Host];
                    }

                    // A log name that appears in two files of the same host is added twice,
                    // because no duplicate check is made.
                    logList.Add(repository.Log);
                }
                catch (Exception x)
                {
                    // Swallowing the error here keeps one unreadable file from hiding the other
                    // hosts.
                    Logger.Log(Priority.Error, string.Format("Unable to open {0}.  {1}", fileInfo.FullName, x.Message));
                }
            }

            return logs;
        }

        /// <summary>
        /// Counts files by extension only; a file that GetEventLogs would reject for a missing host
        /// is still counted.
        /// </summary>
        public int GetEventLogCount()
        {
            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return 0;
            }

            return di.GetFiles("*.elf").Length;
        }

        /// <summary>
        /// Narrows the scan by file name before opening anything. Unlike the overload without
        /// arguments, this one does not reject a header with an empty host.
        /// </summary>
        public List<String> GetEventLogs(string host)
        {
            Dictionary<string, List<string>> logs = new Dictionary<string, List<string>>();

            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return new List<string>();
            }

            // The file name prefix is the host with dots turned into underscores. For example,
            // host "srv.local" gives the pattern "srv_local_*.elf".
            foreach (FileInfo fileInfo in di.GetFiles(host.Replace(".", "_") + "_*.elf"))
            {
                try
                {
                    // Extract this info from the first record
                    FileSystemEventLogRepository repository =
                        new FileSystemEventLogRepository(cfg.DataProviderCfg.Dats, fileInfo.FullName);

                    repository.Open();
                    repository.Close();

                    // Host is a key in the dictionary.
                    // Add this file if the log is not currently in the dictionary.
                    List<string> logList = new List<string>();
                    // The result is keyed by the host read from each header, which is
                    // upper-cased, so the host argument is upper-cased for the lookup below.
                    if (!logs.ContainsKey(repository.Host))
                    {
                        logList = new List<string>();
                        logs.Add(repository.Host, logList);
                    }
                    else
                    {
                        logList = logs[repository.Host];
                    }

                    logList.Add(repository.Log);
                }
                catch (Exception x)
                {
                    Logger.Log(Priority.Error, string.Format("Unable to open {0}.  Error: {1}", fileInfo.FullName, x.Message));
                }
            }

            // Files matched by name but whose header host differs from the upper-cased argument
            // are read yet dropped by this lookup, giving an empty list.
            return logs.ContainsKey(host.ToUpper()) ? logs[host.ToUpper()] : new List<string>();
        }

        /// <summary>
        /// Totals are merged across every host and log returned by GetEventLogs.
        /// </summary>
        public EventLogSummary GetEventLogSummary()
        {
            EventLogSummary summary = new EventLogSummary();

            Dictionary<string, List<string>> logs = GetEventLogs();

            foreach (KeyValuePair<string, List<string>> kvp in logs)
            {
                foreach (string log in kvp.Value)
                {
                    try
                    {
                        // Each summary comes from a repository built from host and log name, not
                        // from the file path used during listing.
                        EventLogSummary s = new FileSystemEventLogRepository(kvp.Key, log, cfg).GetSummary();

                        summary.Add(s);
                    }
                    catch (Exception x)
                    {
                        // A failing log is logged and left out of the total, so the summary can
                        // cover fewer logs than GetEventLogs returned.
                        Logger.Log(Priority.Error, string.Format("Unable to retrieve Event Log summary for '{0}\\{1}'.  {2}", kvp.Key, log, x.Message));
                    }
                }
            }

            return summary;
        }

        public EventLogLevelSummary GetEventLogLevelSummary()
        {
            EventLogLevelSummary summary = new EventLogLevelSummary();

            Dictionary<string, List<string>> logs = GetEventLogs();

            foreach (KeyValuePair<string, List<string>> kvp in logs)
            {
                foreach (string log in kvp.Value)
                {
                    try
                    {
                        EventLogLevelSummary s = new FileSystemEventLogRepository(kvp.Key, log, cfg).GetLevelSummary();

                        summary.Add(s);
                    }
                    catch (Exception x)
                    {
                        Logger.Log(Priority.Error, string.Format("Unable to retrieve Event Log summary for '{0}\\{1}'.  {2}", kvp.Key, log, x.Message));
                    }
                }
            }

            return summary;
        }

        /// <summary>
        /// Returns distinct syslog host names; one host may own several "*.slf" files but is listed
        /// once.
        /// </summary>
        public List<string> GetSyslogs()
        {
            List<string> logs = new List<string>();

            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return logs;
            }

            foreach (FileInfo fileInfo in di.GetFiles("*.slf"))
            {
                try
                {
                    // Extract this info from the first record
                    FileSystemSyslogRepository repository =
                        new FileSystemSyslogRepository(cfg.DataProviderCfg.Dats, fileInfo.FullName);

                    repository.Open();
                    repository.Close();

                    // List.Contains is an exact, case-sensitive match, so "srv1" and "SRV1" stay
                    // separate entries.
                    if (!logs.Contains(repository.Host))
                    {
                        logs.Add(repository.Host);
                    }
                }
                catch (Exception x)
                {
                    Logger.Log(Priority.Error, string.Format("Unable to open {0}.  {1}", fileInfo.FullName, x.Message));
                }
            }

            return logs;
        }

        public int GetSyslogCount()
        {
            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return 0;
            }

            return di.GetFiles("*.slf").Length;
        }

        public SyslogSummary GetSyslogSummary()
        {
            SyslogSummary summary = new SyslogSummary();

            List<string> logs = GetSyslogs();

            foreach (string log in logs)
            {
                try
                {
                    SyslogSummary s = new FileSystemSyslogRepository(log, cfg).GetSummary();

                    summary.Add(s);
                }
                catch (Exception x)
                {
                    Logger.Log(Priority.Error, string.Format("Unable to retrieve Syslog summary for '{0}'.  {1}", log, x.Message));
                }
            }

            return summary;
        }

        /// <summary>
        /// Gives one host/count pair per file, not per host, so a host with three files appears
        /// three times.
        /// </summary>
        public List<KeyValuePair<string, int>> GetSyslogHostSummary()
        {
            List<KeyValuePair<string, int>> summaries = new List<KeyValuePair<string, int>>();

            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return summaries;
            }

            // Each file is opened and kept open while its entries are counted, unlike the listing
            // methods above.
            foreach (FileInfo fileInfo in di.GetFiles("*.slf"))
            {
                FileSystemSyslogRepository fileRepo = null;
                try
                {
                    fileRepo = new FileSystemSyslogRepository(cfg.DataProviderCfg.Dats, fileInfo.FullName);
                    fileRepo.Open();

                    int count = fileRepo.GetEntryCount();
                    summaries.Add(new KeyValuePair<string, int>(fileRepo.Host, count));

                    fileRepo.Close();
                    // Clearing the reference after a normal Close stops the catch block from
                    // closing the same repository a second time.
                    fileRepo = null;
                }
                catch (Exception x)
                {
                    // Set only when construction succeeded and Close has not run yet, so a
                    // repository opened before a failure is still closed.
                    if (fileRepo != null)
                    {
                        fileRepo.Close();
                    }

                    Logger.Log(Priority.Error, string.Format("Unable to open {0}.  Error: {1}", fileInfo.FullName, x.Message));
                }
            }

            return summaries;
        }

        /// <summary>
        /// Merges facility counts from every syslog file into one summary, file by file, so a
        /// failing file only removes its own part.
        /// </summary>
        public SyslogFacilitySummary GetSyslogFacilitySummary()
        {
            SyslogFacilitySummary returnSummary = new SyslogFacilitySummary();

            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return returnSummary;
            }

            foreach (FileInfo fileInfo in di.GetFiles("*.slf"))
            {
                FileSystemSyslogRepository fileRepo = null;
                try
                {
                    fileRepo = new FileSystemSyslogRepository(cfg.DataProviderCfg.Dats, fileInfo.FullName);
                    fileRepo.Open();

                    // The facility summary is taken while the file is open; Close follows only
                    // after it has been merged.
                    SyslogFacilitySummary summary = fileRepo.GetFacilitySummary();

                    returnSummary.Add(summary);

                    fileRepo.Close();
                    fileRepo = null;
                }
                catch (Exception x)
                {
                    if (fileRepo != null)
                    {
                        fileRepo.Close();
                    }

                    Logger.Log(Priority.Error, string.Format("Unable to open {0}.  {1}", fileInfo.FullName, x.Message));
                }
            }

            return returnSummary;
        }

        /// <summary>
        /// Same open/merge/close pattern as the facility summary, applied to priority counts.
        /// </summary>
        public SyslogPrioritySummary GetSyslogPrioritySummary()
        {
            SyslogPrioritySummary returnSummary = new SyslogPrioritySummary();

            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return returnSummary;
            }

            foreach (FileInfo fileInfo in di.GetFiles("*.slf"))
            {
                FileSystemSyslogRepository fileRepo = null;
                try
                {
                    fileRepo = new FileSystemSyslogRepository(cfg.DataProviderCfg.Dats, fileInfo.FullName);
                    fileRepo.Open();

                    SyslogPrioritySummary summary = fileRepo.GetPrioritySummary();

                    returnSummary.Add(summary);

                    fileRepo.Close();
                    fileRepo = null;
                }
                catch (Exception x)
                {
                    if (fileRepo != null)
                    {
                        fileRepo.Close();
                    }

                    Logger.Log(Priority.Error, string.Format("Unable to open {0}.  {1}", fileInfo.FullName, x.Message));
                }
            }

            return returnSummary;
        }

        /// <summary>
        /// Lists text logs from the container index under cfg.Path rather than by scanning for
        /// "*.tlf" files, and groups their full paths by upper-cased host.
        /// </summary>
        public Dictionary<string, List<string>> GetTextLogs()
        {
            Dictionary<string, List<string>> logs = new Dictionary<string, List<string>>();

            // The index file supplies each container's file name and its full path.
            RepositoryTextLogContainersDat rtlcd = new RepositoryTextLogContainersDat(cfg.Path);

            foreach (RepositoryTextLogContainer rtlc in rtlcd.Items)
            {
                try
                {
                    // The container file is looked for directly under cfg.Path, joined with a
                    // backslash.
                    string path = String.Format("{0}\\{1}", cfg.Path, rtlc.Container);

                    // Index entries whose file is missing are skipped without being logged.
                    if (File.Exists(path))
                    {
                        FileSystemTextLogRepository repo = new FileSystemTextLogRepository(cfg.DataProviderCfg.Dats, path);
                        repo.Open();
                        repo.Close();

                        // The host is upper-cased here so that GetTextLogs(host) can match any
                        // casing of its argument.
                        string host = repo.Host.ToUpper();

                        List<string> containers;

                        // Host is a key in the dictionary.
                        // Add this file if it does not already exist within the dictionary's list.
                        if (!logs.ContainsKey(host))
                        {
                            containers = new List<string>();
                            logs.Add(host, containers);
                        }
                        else
                        {
                            containers = logs[host];
                        }

                        // The stored value is the container's FullPath from the index, not the
                        // path just opened.
                        containers.Add(rtlc.FullPath);
                    }
                }
                catch (Exception x)
                {
                    Logger.Log(Priority.Error, string.Format("Unable to open {0}.  {1}", rtlc.Container, x.Message));
                }
            }

            return logs;
        }

        /// <summary>
        /// Builds the full host map and then picks one host, so its cost is the same as listing
        /// every host. For example, "srv1" and "SRV1" both look up "SRV1".
        /// </summary>
        public List<string> GetTextLogs(string host)
        {
            Dictionary<string, List<string>> logs = GetTextLogs();

            string hostUpper = host.ToUpper();
            return logs.ContainsKey(hostUpper) ? logs[hostUpper] : new List<string>();
        }

        /// <summary>
        /// Counts "*.tlf" files in the directory, which can differ from the number of index entries
        /// GetTextLogs returns.
        /// </summary>
        public int GetTextLogCount()
        {
            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return 0;
            }

            return di.GetFiles("*.tlf").Length;
        }

        public TextLogSummary GetTextLogSummary()
        {
            TextLogSummary summary = new TextLogSummary();

            Dictionary<string, List<string>> logs = GetTextLogs();

            foreach (KeyValuePair<string, List<string>> kvp in logs)
            {
                foreach (string log in kvp.Value)
                {
                    try
                    {
                        TextLogSummary s = new FileSystemTextLogRepository(kvp.Key, log, cfg).GetSummary();

                        summary.Add(s);
                    }
                    catch (Exception x)
                    {
                        Logger.Log(Priority.Error, string.Format("Unable to retrieve Text Log summary for '{0}'.  {1}", log, x.Message));
                    }
                }
            }

            return summary;
        }

        /// <summary>
        /// Pairs each text log file's log name with its entry count, one pair per file.
        /// </summary>
        public List<KeyValuePair<string, int>> GetAllTextLogEntryCounts()
        {
            List<KeyValuePair<string, int>> summaries = new List<KeyValuePair<string, int>>();

            DirectoryInfo di = new DirectoryInfo(cfg.Path);
            if (!di.Exists)
            {
                return summaries;
            }

            foreach (FileInfo fileInfo in di.GetFiles("*.tlf"))
            {
                FileSystemTextLogRepository fileRepo = null;
                try
                {
                    fileRepo = new FileSystemTextLogRepository(cfg.DataProviderCfg.Dats, fileInfo.FullName);
                    fileRepo.Open();

                    int count = fileRepo.GetEntryCount();
                    // Keyed by log name, so two files with the same log name give two pairs with
                    // equal keys.
                    summaries.Add(new KeyValuePair<string, int>(fileRepo.Log, count));

                    fileRepo.Close();
                    fileRepo = null;
                }
                catch (Exception x)
                {
                    if (fileRepo != null)
                    {
                        fileRepo.Close();
                    }

                    Logger.Log(Priority.Error, string.Format("Unable to open {0}.  {1}", fileInfo.FullName, x.Message));
                }
            }

            return summaries;
        }

        /// <summary>
        /// Liveness and status are answered by the configuration alone, with no directory access.
        /// </summary>
        public bool IsAlive()
        {
            return cfg.IsAlive();
        }

        public bool GetStatus(out string message)
        {
            return cfg.GetStatus(out message);
        }

        /// <summary>
        /// Adds four count entries to the configuration's attributes. Dictionary.Add throws if the
        /// configuration already holds any of these keys.
        /// </summary>
        public Dictionary<string, string> GetAttributes()
        {
            Dictionary<string, string> d = cfg.GetAttributes();

            int eventLogCount = GetEventLogCount();
            int syslogCount = GetSyslogCount();
            int textLogCount = GetTextLogCount();

            // The total is the sum of the three directory counts. For example, 3 ".elf", 2 ".slf"
            // and 1 ".tlf" files give "6".
            d.Add("Total Consolidated Log Count", (eventLogCount + syslogCount + textLogCount).ToString());
            d.Add("Windows Event Log Count", eventLogCount.ToString());
            d.Add("Syslog Count", syslogCount.ToString());
            d.Add("Text Log Count", textLogCount.ToString());

            return d;
        }

        #endregion
    }
}
