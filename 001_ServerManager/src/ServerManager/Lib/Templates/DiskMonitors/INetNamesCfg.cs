using System.Collections.Generic;

namespace ServerManager.Lib.Templates.DiskMonitors
{
    /// <summary>
    /// A disk template with a list of net names and of excluded shares.
    /// </summary>
    public interface INetNamesCfg
    {
        List<INetNameCfg> INetNameCfgs { get; }

        INetNameCfg GetINetName(string name);

        bool AddNetName(string name);

        bool ContainsNetName(string name);

        bool RemoveNetName(string name);

        bool ClearNetNames();

        List<string> Exclusions { get; }

        bool ContainsExclusion(string exclusion);

        bool AddExclusion(string exclusion);

        void RemoveExclusion(string exclusion);

        void ClearExclusions();

        bool IgnoreNetNameNotFoundErrors { get; set; }

        bool ScanAllDiskShares { get; set; }
    }
}
