using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ServerManager.Lib.Forms;
using ServerManager.Lib.IO;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer;
using ServerManager.Lib.Monitors.DiskMonitors.Explorer.TreeNodes;
using Xunit;

namespace ServerManager.Tests.Reports
{
  // Temporary files report and delete (job 38): the report's tree holds the temporary directory (root) and
  // its sub-directories with their files; deleting the checked directories removes their files and the
  // sub-directories, never the temporary directory itself. (Finding the host's temporary directories asks
  // WMI, which Mono has not.)
  public class TempFilesDeleteTests
  {
    [Fact]
    public void DeletingTheTempDirectoryRemovesItsContentsButKeepsIt()
    {
      using (var data = new ReportTestData())
      {
        var temp = Directory.CreateDirectory(Path.Combine(data.Dir, "Temp"));
        var sub = temp.CreateSubdirectory("cache");
        File.WriteAllText(Path.Combine(temp.FullName, "a.tmp"), "aaaa");
        File.WriteAllText(Path.Combine(sub.FullName, "b.tmp"), "bb");

        // The tree as the temporary files scan builds it.
        var drive = new MyDriveInfo(new Share(temp.FullName));
        var root = new TempDirectoryTreeNode(data.Dats, drive, temp, false);
        root.AddFileInfo(new FileInfo(Path.Combine(temp.FullName, "a.tmp")));
        var child = new DirectoryTreeNode(data.Dats, drive, temp, sub, false, true);
        child.AddFileInfo(new FileInfo(Path.Combine(sub.FullName, "b.tmp")));
        root.Nodes.Add(child);

        // The checked root, as TempFilesCtrl hands it to the delete: children first, each with its
        // files and then the directory itself.
        var items = new List<MyPointerObject>
        {
          new MyPointerObject(child, child.MyFileInfos), new MyPointerObject(child),
          new MyPointerObject(root, root.MyFileInfos), new MyPointerObject(root),
        };
        var delete = new DeleteObjectsImpl("localhost", items);
        var form = new BackgroundStatusForm(delete);
        delete.RunAsync(form, new StatusLog());
        for (int i = 0; i < 400 && delete.RemovedItems.Count < 3; i++) { Thread.Sleep(50); System.Windows.Forms.Application.DoEvents(); }

        Assert.True(temp.Exists);
        Assert.Empty(Directory.GetFileSystemEntries(temp.FullName));
        Assert.Equal(3, delete.RemovedItems.Count); // two file lists and the sub-directory
      }
    }
  
    // The report saved or printed as HTML: one row per temporary directory with its totals.
    [Fact]
    public void TempFilesReportPageListsEachTemporaryDirectory()
    {
      using (var data = new ReportTestData())
      {
        var temp = Directory.CreateDirectory(Path.Combine(data.Dir, "Temp"));
        var info = new MyDirectoryInfo(temp, false) { FileCount = 3, SubDirectoryCount = 1 };
        string page = Path.Combine(data.Dir, "temp.html");

        new ServerManager.Lib.Export.Html(data.Dats, page, new StatusLog())
          .Export(SaveOptions.OVERWRITE, false, "Temporary Files", "srv1", new List<MyDirectoryInfo> { info });

        Assert.Contains("<td>" + temp.FullName + "</td><td>0 KB</td><td>3</td><td>1</td>", File.ReadAllText(page));
      }
    }
  }
}
