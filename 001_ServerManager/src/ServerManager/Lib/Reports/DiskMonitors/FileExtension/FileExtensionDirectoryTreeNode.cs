/*
 * Tree node for one directory in the file extension report. It shows the directory's name with the
 * folder image and matches only that exact report item, by reference.
 */
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.TreeNodes;

namespace ServerManager.Lib.Reports.DiskMonitors.FileExtension
{
  public class FileExtensionDirectoryTreeNode : BaseTreeNode
  {
    public FileExtensionReportItem MyDirInfo;

    public FileExtensionDirectoryTreeNode(FileExtensionReportItem myDirInfo)
    {
      MyDirInfo = myDirInfo;
      ImageIndex = SelectedImageIndex = (int)ServerManager.Lib.TreeNodes.ImageIndexes.FOLDER;
      Text = myDirInfo.Name;
    }

    public override bool IsRepresentativeOf(object obj)
    {
      return obj == MyDirInfo;
    }

    /// <summary>
    /// Server part of the directory's full path, parsed through Share each time the property is
    /// read.
    /// </summary>
    public string Host
    {
      get
      {
        Share share = new Share(MyDirInfo.FullPath);

        return share.Server;
      }
    }
  }
}
