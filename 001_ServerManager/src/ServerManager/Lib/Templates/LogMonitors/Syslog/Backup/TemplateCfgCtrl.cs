namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Backup
{
    /// <summary>
    /// Editor of syslog backup templates: schedule, error actions and advanced settings.
    /// </summary>
    public class TemplateCfgCtrl : TypeTemplateCfgCtrl<SyslogBackupTemplateCfg>
    {
        public TemplateCfgCtrl()
            : base(false)
        {
        }
    }
}
