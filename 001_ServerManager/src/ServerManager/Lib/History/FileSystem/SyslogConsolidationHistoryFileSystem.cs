/*
 * Stores syslog consolidation results in the file-system history. Before the inherited Append
 * runs, any other result is converted to a SyslogConsolidationResult, so what is written matches
 * the type ReadResult builds from a BinaryReader.
 */
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.LogMonitors.Syslog.Consolidation;

using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.History.FileSystem
{
    public class SyslogConsolidationHistoryFileSystem : HistoryFileSystem, IHistory
    {
        public SyslogConsolidationHistoryFileSystem(FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {}

        public override void Append(BaseResult result)
        {
            if (result is SyslogConsolidationResult)
            {
                base.Append((SyslogConsolidationResult)result);
                return;
            }

            // Any other result, such as a plain BaseResult, is wrapped by the
            // SyslogConsolidationResult constructor rather than written directly.
            base.Append(new SyslogConsolidationResult(result));
        }

        public override BaseResult ReadResult(BinaryReader br)
        {
            return new SyslogConsolidationResult(br);
        }
    }
}
