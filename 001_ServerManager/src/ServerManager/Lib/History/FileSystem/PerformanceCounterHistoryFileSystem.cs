/*
 * Stores performance counter results in the file-system history. Before the inherited Append runs,
 * any other result is turned into a PerformanceCounterResult, so what is written matches the type
 * ReadResult builds from a BinaryReader.
 */
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.PerformanceCounter;

using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.History.FileSystem
{
    public class PerformanceCounterHistoryFileSystem : HistoryFileSystem, IHistory
    {
        public PerformanceCounterHistoryFileSystem(FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {}

        public override void Append(BaseResult result)
        {
            if (result is PerformanceCounterResult)
            {
                base.Append((PerformanceCounterResult)result);
                return;
            }

            // Any other result, such as a plain BaseResult, is wrapped by the
            // PerformanceCounterResult constructor rather than written as it is.
            base.Append(new PerformanceCounterResult(result));
        }

        public override BaseResult ReadResult(BinaryReader br)
        {
            return new PerformanceCounterResult(br);
        }
    }
}
