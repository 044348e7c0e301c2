/*
 * Stores process resource results in the file-system history. Before the inherited Append runs,
 * any other result is converted to a ProcessResourcesResult, so what is written matches the type
 * ReadResult builds from a BinaryReader.
 */
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.ProcessResources;

using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.History.FileSystem
{
    public class ProcessResourcesHistoryFileSystem : HistoryFileSystem, IHistory
    {
        public ProcessResourcesHistoryFileSystem(FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {}

        public override void Append(BaseResult result)
        {
            if (result is ProcessResourcesResult)
            {
                base.Append((ProcessResourcesResult)result);
                return;
            }

            // Any other result, such as a plain BaseResult, is wrapped by the
            // ProcessResourcesResult constructor rather than written directly.
            base.Append(new ProcessResourcesResult(result));
        }

        public override BaseResult ReadResult(BinaryReader br)
        {
            return new ProcessResourcesResult(br);
        }
    }
}
