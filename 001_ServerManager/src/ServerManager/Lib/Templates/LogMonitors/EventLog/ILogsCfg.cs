using System.Collections.Generic;

namespace ServerManager.Lib.Templates.LogMonitors.EventLog
{
    /// <summary>
    /// An event log template with a list of logs by name; names match case-insensitively.
    /// </summary>
    public interface ILogsCfg
    {
        List<ILogCfg> ILogCfgs { get; }

        bool IgnoreLogNotFoundErrors { get; set; }

        bool AddLog(string name);

        bool AddMsAppLog(string name);

        bool ContainsLog(string name);

        ILogCfg GetLog(string name);

        bool RemoveLog(string name);
    }
}
