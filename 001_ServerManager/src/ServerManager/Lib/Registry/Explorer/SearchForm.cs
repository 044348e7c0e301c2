using ServerManager.Lib.Forms;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Ipc.Protocols.Smp;

namespace ServerManager.Lib.Registry.Explorer
{
    /// <summary>
    /// Runs one registry search on the service, from a key onward, and shows its progress. Closes
    /// with OK on the first match, whose key and value name it then holds.
    /// </summary>
    public class SearchForm : FunctionObserverForm2
    {
        /// <summary>
        /// Holds the command once started (the base class asks for it when shown).
        /// </summary>
        private readonly SearchRegistryCommand[] started;

        public SearchForm(HostCfg hostCfg, string searchFromKeyPath, RegistrySearchCriteria criteria)
            : this(hostCfg, searchFromKeyPath, criteria, new SearchRegistryCommand[1])
        {
        }

        private SearchForm(HostCfg hostCfg, string searchFromKeyPath, RegistrySearchCriteria criteria, SearchRegistryCommand[] started)
            : base(hostCfg.Dats, null, "Searching Registry",
                observer => started[0] = hostCfg.Dats.IpcClient.SearchRegistry(hostCfg, searchFromKeyPath, criteria, observer),
                null)
        {
            this.started = started;
        }

        public RegistryTree RegistryTree
        {
            get { return started[0] == null ? null : started[0].Tree; }
        }

        /// <summary>
        /// The full path ("root\path") of the key that matched.
        /// </summary>
        public string KeyPath
        {
            get { return started[0] == null ? null : started[0].KeyPath; }
        }

        /// <summary>
        /// The value whose name or data matched; empty when the key name itself matched.
        /// </summary>
        public string AttributeName
        {
            get { return started[0] == null ? null : started[0].AttributeName; }
        }
    }
}
