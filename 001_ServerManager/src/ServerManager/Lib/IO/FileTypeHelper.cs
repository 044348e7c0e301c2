using System;
using System.IO;

namespace ServerManager.Lib.IO
{
    /// <summary>
    /// Maps file types to their extensions and back.
    /// </summary>
    public static class FileTypeHelper
    {
        /// <summary>
        /// The extension of a file type, without its dot ("csv"); empty for UNKNOWN.
        /// </summary>
        public static string ToString(FileTypes fileType)
        {
            return fileType == FileTypes.UNKNOWN ? string.Empty : fileType.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// The file type a file name's extension stands for, in any case; UNKNOWN for any other.
        /// </summary>
        public static FileTypes GetFileType(string fileName)
        {
            string extension = Path.GetExtension(fileName ?? string.Empty).TrimStart('.');
            foreach (FileTypes fileType in Enum.GetValues(typeof(FileTypes)))
            {
                if (fileType != FileTypes.UNKNOWN && string.Compare(extension, fileType.ToString(), true) == 0)
                {
                    return fileType;
                }
            }
            return FileTypes.UNKNOWN;
        }
    }
}
