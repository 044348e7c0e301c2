using System;
using System.Drawing;
using ServerManager.Lib.IO;

namespace ServerManager.Lib.Monitors.DiskMonitors.Explorer.ListItems
{
    /// <summary>
    /// A file row: its name, length and last write time, drawn with its type's icon.
    /// </summary>
    public class FileListItem : BaseListItem, IDirectoryInfoListItem, IDateModifiedListItem
    {
        private readonly MyFileInfo myFileInfo;

        public FileListItem(MyFileInfo myFileInfo)
        {
            this.myFileInfo = myFileInfo;
        }

        public MyFileInfo MyFileInfo
        {
            get { return myFileInfo; }
        }

        public override string Text
        {
            get { return myFileInfo.fileName; }
        }

        /// <summary>
        /// Files are drawn with their icon, not from the image list.
        /// </summary>
        public override int ImageIndex
        {
            get { return -1; }
        }

        public Icon Icon
        {
            get { return IconHandler.IconFromExtension(myFileInfo.extension, IconSize.Small); }
        }

        public ulong Size
        {
            get { return myFileInfo.length; }
        }

        public string SizeString
        {
            get { return myFileInfo.SizeString; }
        }

        public ulong FileCount
        {
            get { return 0; }
        }

        public string FileCountString
        {
            get { return string.Empty; }
        }

        public ulong DirectoryCount
        {
            get { return 0; }
        }

        public string DirectoryCountString
        {
            get { return string.Empty; }
        }

        public DateTime DateModified
        {
            get { return myFileInfo.dateModified; }
        }
    }
}
