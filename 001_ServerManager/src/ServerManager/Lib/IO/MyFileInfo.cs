/*
 * Records one file's name, extension, last write time and on-disk size for the given block size,
 * and formats that size with BinarySize.
 */
using ServerManager.Lib.Formatting;
using System;
using System.IO;

namespace ServerManager.Lib.IO
{
	public class MyFileInfo
	{
	    public string fileName;
		public string extension;
		public ulong length;
		public DateTime dateModified;

        public MyFileInfo(FileInfo fi, ulong blockSize)
		{
			fileName = fi.Name;
            length = fi.GetSizeOnDisk(blockSize);
			extension = fi.Extension;
			dateModified = fi.LastWriteTime;
		}

        public string SizeString
        {
            get
            {
                return BinarySize.Format(this.length);
            }
        }
	}
}
