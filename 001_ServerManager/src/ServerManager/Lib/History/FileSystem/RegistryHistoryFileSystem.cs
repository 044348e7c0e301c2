/*
 * Stores registry monitor results in the file-system history. Before the inherited Append runs,
 * other results are converted to a RegistryResult, so what is written matches the type ReadResult
 * builds from a BinaryReader.
 */
using System.IO;

using ServerManager.Lib.Monitors;
using ServerManager.Lib.Monitors.ServerMonitors.Registry;

using ServerManager.Lib.Data.FileSystem;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.History.FileSystem
{
    public class RegistryHistoryFileSystem : HistoryFileSystem, IHistory
    {
        public RegistryHistoryFileSystem(FileSystemDataProviderCfg dataProviderCfg, HostTemplateContainer container, IStatus observer)
            : base(dataProviderCfg, container, observer)
        {}

        public override void Append(BaseResult result)
        {
            if (result is RegistryResult)
            {
                base.Append((RegistryResult)result);
                return;
            }

            // Any other result, such as a plain BaseResult, is wrapped by the RegistryResult
            // constructor before writing.
            base.Append(new RegistryResult(result));
        }

        public override BaseResult ReadResult(BinaryReader br)
        {
            return new RegistryResult(br);
        }
    }
}
