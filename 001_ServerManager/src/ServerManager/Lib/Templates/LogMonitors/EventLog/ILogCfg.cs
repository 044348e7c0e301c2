namespace ServerManager.Lib.Templates.LogMonitors.EventLog
{
    /// <summary>
    /// One log of an event log template: a Windows event log, or an applications and services
    /// log (IsMsAppLog) read through the event log API.
    /// </summary>
    public interface ILogCfg : IKeyCaptionPair
    {
        string Name { get; }

        bool IsMsAppLog { get; }
    }
}
