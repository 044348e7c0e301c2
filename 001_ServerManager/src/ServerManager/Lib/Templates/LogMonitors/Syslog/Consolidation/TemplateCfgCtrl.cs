namespace ServerManager.Lib.Templates.LogMonitors.Syslog.Consolidation
{
    /// <summary>
    /// Editor of syslog consolidation templates: real time or schedule, error actions and advanced settings.
    /// </summary>
    public class TemplateCfgCtrl : TypeTemplateCfgCtrl<SyslogConsolidationTemplateCfg>
    {
        public TemplateCfgCtrl()
            : base(true)
        {
        }
    }
}
