using System.Collections.Generic;

namespace ServerManager.Lib.Templates.DiskMonitors
{
    /// <summary>
    /// A template with file masks to include and file masks to exclude.
    /// </summary>
    public interface IFileSystemMaskCfg
    {
        List<string> Masks { get; }

        void AddMask(string mask);

        void RemoveMask(string mask);

        bool ContainsMask(string mask);

        void SetMask(string oldValue, string newValue);

        void ClearMasks();

        List<string> ExclusionMasks { get; }

        void AddExclusionMask(string mask);

        void RemoveExclusionMask(string mask);

        bool ContainsExclusionMask(string mask);

        void SetExclusionMask(string oldValue, string newValue);

        void ClearExclusionMasks();
    }
}
