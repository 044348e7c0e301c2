using System;
using System.IO;

using ServerManager.Lib.Cryptography;
using ServerManager.Lib.Export;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using ServerManager.Lib.LogRepository;
using ServerManager.Lib.Logging;
using ServerManager.Lib.Logs.Syslogs.Entries;
using ServerManager.Lib.Schedules;
using ServerManager.Lib.Templates;
using ServerManager.Lib.Templates.LogMonitors.Syslog.Backup;

namespace ServerManager.Lib.Monitors.LogMonitors.Syslog.Backup
{
    /// <summary>
    /// Writes the host's syslog entries of the log repository to the template's file (one line an
    /// entry), then compresses, encrypts and signs it as set, optionally clears the backed-up
    /// entries from the repository and deletes old backup files beside it.
    /// </summary>
    public class SyslogBackupMonitor : BaseFunctionMonitor
    {
        private SyslogBackupTemplateCfg typeCfg;

        public SyslogBackupMonitor(HostCfg hostCfg, TemplateCfg templateCfg, DateTime startDateTime, IMonitorObserver observer)
            : base(hostCfg, templateCfg, startDateTime, observer) { }

        protected override void Initialize(bool controlThread)
        {
            base.Initialize(controlThread);
            typeCfg = (SyslogBackupTemplateCfg)templateCfg.BaseCfg;
        }

        protected override MonitorResult Execute()
        {
            SyslogBackupResult result = new SyslogBackupResult();
            DateTime backupTime = DateTime.Now;
            string filename = BackupLogFileNameReplacementTag.ReplaceTags(Dats, hostCfg.Host, "Syslog", typeCfg.FileName);
            int count = 0;

            IRepositorySyslog repository = SyslogRepositoryFactory.Create(Dats, hostCfg.Host);
            repository.Open();
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
                using (StreamWriter sw = new StreamWriter(filename, false))
                {
                    SyslogEntry e;
                    while ((e = repository.GetNext()) != null)
                    {
                        if (signalStop)
                        {
                            throw new Exception(CANCELED_MSG);
                        }
                        sw.WriteLine(e.ToString());
                        count++;
                    }
                }
            }
            finally
            {
                repository.Close();
            }

            // Compression runs before encryption, since encrypted data does not compress.
            // Signing runs last so it covers the final file.
            if (typeCfg.Compress)
            {
                filename = CBFile.Compress(filename);
            }
            if (typeCfg.Encrypt && !string.IsNullOrEmpty(typeCfg.EncryptKey))
            {
                string efn = CryptographyHelper.Encrypt(filename, typeCfg.EncryptKey);
                CBFile.Delete(filename);
                filename = efn;
            }
            if (typeCfg.Sign && !string.IsNullOrEmpty(typeCfg.SignCertificate))
            {
                string sfn = SignFileHelper.Sign(typeCfg.SignCertificate, typeCfg.SignCertificatePassword, filename);
                CBFile.Delete(filename);
                filename = sfn;
            }

            if (typeCfg.Clear)
            {
                Status(Priority.Debug, "Clearing...");
                repository.Truncate(null, backupTime);
            }

            if (typeCfg.TargetDeleteFiles)
            {
                DateTime minimum = ScheduleHelper.GetMinimumTicks(typeCfg.TargetMaxDays);
                foreach (FileInfo fi in new FileInfo(filename).Directory.GetFiles())
                {
                    if (fi.LastWriteTime < minimum)
                    {
                        CBFile.Delete(fi.FullName);
                    }
                }
            }

            result.Message = string.Format("Backed up {0} syslog entries to: {1}", count, filename);
            Status(Priority.Info, result.Message);
            return result;
        }
    }
}
