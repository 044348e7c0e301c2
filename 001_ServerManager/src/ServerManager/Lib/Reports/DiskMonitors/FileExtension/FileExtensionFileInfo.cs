/*
 * Holds one file's name, extension and byte length, taken either from a FileInfo or from a binary
 * stream. It writes itself back in a matching layout and formats the length as a readable size.
 */
using System;
using System.IO;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
    public class FileExtensionFileInfo
    {
        public string fileName;
        public string extension;
        public ulong length;

        public FileExtensionFileInfo(FileInfo fi) {
            this.fileName = fi.Name;
            this.extension = fi.Extension;
            this.length = Convert.ToUInt64(fi.Length);
        }
        public FileExtensionFileInfo(BinaryReader br) {
            this.fileName = br.ReadString();
            this.extension = br.ReadString();
            this.length = br.ReadUInt64();
        }

        /// <summary>
        /// Writes fields in the same order the BinaryReader constructor reads them: name,
        /// extension, length. Changing either order alone breaks reading back stored records.
        /// </summary>
        public void SerializeOut(BinaryWriter bw) {
            bw.WriteString(this.fileName);
            bw.WriteString(this.extension);
            bw.Write(this.length);
        }

        public string SizeString
        {
            get
            {
                return Formatting.BinarySize.Format(this.length);
            }
        }
    }
}
