using System;
using System.IO;
using ServerManager.Lib.LogRepository;
using Xunit;

namespace ServerManager.Tests.Logs
{
  // The file system log repository finds a text log's container file through this index (job: log
  // repository for consolidated text logs).
  public class RepositoryTextLogContainersTests : IDisposable
  {
    private readonly string dir = Path.Combine(Path.GetTempPath(), "tlc-" + Guid.NewGuid().ToString("N"));

    public RepositoryTextLogContainersTests()
    {
      Directory.CreateDirectory(dir);
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
    }

    [Fact]
    public void SameLogKeepsItsContainerAcrossOpensAndClashingNamesAreNumbered()
    {
      string first = new RepositoryTextLogContainersDat(dir).CreateFileName("web.local", @"C:\logs\app.log");
      // Another folder's log of the same name must not share the container.
      string second = new RepositoryTextLogContainersDat(dir).CreateFileName("web.local", @"D:\other\app.log");

      Assert.Equal("web_local_app.log.tlf", first);
      Assert.Equal("web_local_app.log_2.tlf", second);
      Assert.Equal(first, new RepositoryTextLogContainersDat(dir).CreateFileName("WEB.LOCAL", @"c:\LOGS\app.log"));
      Assert.Equal(2, new RepositoryTextLogContainersDat(dir).Items.Count);
    }

    [Fact]
    public void RemovedContainerIsGoneFromTheIndex()
    {
      var dat = new RepositoryTextLogContainersDat(dir);
      string name = dat.CreateFileName("h1", "/var/log/messages");
      dat.CreateFileName("h2", "/var/log/messages");

      new RepositoryTextLogContainersDat(dir).RemoveItem(name);

      var items = new RepositoryTextLogContainersDat(dir).Items;
      Assert.Single(items);
      Assert.Equal("h2", items[0].Host);
    }
  }
}
