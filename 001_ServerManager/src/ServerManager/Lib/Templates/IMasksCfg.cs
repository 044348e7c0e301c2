using System.Collections.Generic;

using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// A template that reads the files of a list of masks.
    /// </summary>
    public interface IMasksCfg
    {
        List<IMaskCfg> IMaskCfgs { get; }

        bool IgnoreFileNotFoundErrors { get; set; }

        bool AddMask(string name);

        bool ContainsMask(string name);

        IMaskCfg GetMask(string name);

        bool RemoveMask(string name);

        bool ClearMasks();

        IMaskCfg GetMaskFromFileName(HostCfg hostCfg, string fileName);
    }
}
