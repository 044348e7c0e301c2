namespace ServerManager.Lib
{
    public static class FileInfoExtensions
    {
        /// <summary>
        /// The space the file takes on a disk whose clusters are blockSize bytes: its length
        /// rounded up to whole clusters (a 1-byte file takes one 4096-byte cluster). A block size
        /// of 0 gives the length.
        /// </summary>
        public static ulong GetSizeOnDisk(this System.IO.FileInfo fi, ulong blockSize)
        {
            return SizeOnDisk((ulong)fi.Length, blockSize);
        }

        public static ulong GetSizeOnDisk(this Delimon.Win32.IO.FileInfo fi, ulong blockSize)
        {
            return SizeOnDisk((ulong)fi.Length, blockSize);
        }

        private static ulong SizeOnDisk(ulong length, ulong blockSize)
        {
            if (blockSize == 0)
                return length;
            return (length + blockSize - 1) / blockSize * blockSize;
        }
    }
}
