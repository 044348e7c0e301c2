using System.Collections.Generic;

using Renci.SshNet;

using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// A file mask (a path, possibly with wildcards) of a log template.
    /// </summary>
    public interface IMaskCfg : IKeyCaptionPair
    {
        string Name { get; }

        string FriendlyName { get; set; }

        List<string> GetMatchingFiles(HostCfg hostCfg, bool ignoreFileNotFoundErrors);

        List<string> GetMatchingFiles(SftpClient sftpClient, bool ignoreFileNotFoundErrors);
    }
}
