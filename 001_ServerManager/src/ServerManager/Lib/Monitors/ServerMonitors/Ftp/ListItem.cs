/*
 * Holds FTP listing entries. A file's disk size is its size rounded up to whole 4096-byte blocks,
 * while a directory carries a file count and sizes that callers set directly.
 */
using System;

namespace ServerManager.Lib.Monitors.ServerMonitors.Ftp {
  public abstract class ListItem 
  {
    public string Name;
    public string DateTime;
    protected long size;
    protected long diskSize;
    public ListItem[] ListItems;
    protected ListItem() {}
  }

  public class FileListItem : ListItem 
  {
    public long Size   
    {
      get { return size; }
      set 
      { 
        size = value;
        long remainder;
        // Example: a size of 5000 leaves a remainder of 904, so diskSize = 5000 - 904 + 4096 =
        // 8192; sizes of 8192 and 0 stay the same.
        Math.DivRem(size, 4096, out remainder);
        if (remainder > 0)
          diskSize = size - remainder + 4096;  // accurate with 4k resolution usually
        else
          diskSize = size;
      }
    }

    public long DiskSize
    {
      get { return diskSize; }
    }
  }

  public class DirectoryListItem : ListItem 
  {
    public int FileCount;
    public long Size
    {
      get { return size; }
      set { size = value; }
    }

    public long DiskSize
    {
      get { return diskSize; }
      set { diskSize = value; }
    }
  }
}
