using System.Collections.Generic;
using System.Text.RegularExpressions;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace ServerManager.Lib.IO
{
    public static class SftpClientExtensions
    {
        /// <summary>
        /// The regular files (no directories or links) of the remote directory whose names match
        /// the mask ('*' any run of characters, '?' one character, case ignored).
        /// </summary>
        public static SftpFile[] GetFiles(this SftpClient sftpClient, string directory, string fileMask)
        {
            Regex regex = CBFile.CreateRegEx(new List<string> { fileMask });
            List<SftpFile> files = new List<SftpFile>();
            foreach (SftpFile file in sftpClient.ListDirectory(directory))
            {
                if (file.IsRegularFile && (regex == null || regex.IsMatch(file.Name)))
                    files.Add(file);
            }
            return files.ToArray();
        }
    }
}
