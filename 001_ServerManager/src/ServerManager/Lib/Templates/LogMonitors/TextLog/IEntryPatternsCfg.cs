using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog
{
    /// <summary>
    /// A text log template: finds the mask, with its entry pattern, that a file of a host falls under.
    /// </summary>
    public interface IEntryPatternsCfg
    {
        IEntryPatternCfg GetIEntryPatternCfg(HostCfg hostCfg, string fileName);
    }
}
