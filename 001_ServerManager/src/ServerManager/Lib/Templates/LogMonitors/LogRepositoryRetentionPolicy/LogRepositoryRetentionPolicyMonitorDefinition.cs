namespace ServerManager.Lib.Templates.LogMonitors.LogRepositoryRetentionPolicy
{
    /// <summary>
    /// Name and description for the log repository retention policy type; Type must match
    /// LogRepositoryRetentionPolicyTemplateCfg.Type.
    /// </summary>
    public class LogRepositoryRetentionPolicyMonitorDefinition : BaseTemplateDefinition, ITemplateDefinition
    {
        public override string Name
        {
            get { return "Log Repository Retention Policy"; }
        }

        public string Description
        {
            get { return "Remove or archive consolidated log data older than a number of days."; }
        }

        public override TemplateTypes Type => TemplateTypes.LogRepositoryRetentionPolicy;
    }
}
