using System;
using System.Linq;
using System.Management;
using Microsoft.Win32;
using ServerManager.Lib.Registry;
using Xunit;

namespace ServerManager.Tests.Client
{
  // Job 39: the registry explorer names a key by its root and path, and asks StdRegProv for it by
  // the root's hDefKey.
  public class RegistryExplorerTests
  {
    [Theory]
    [InlineData(@"HKEY_LOCAL_MACHINE\SOFTWARE\Vendor\App", 0x80000002u, @"SOFTWARE\Vendor\App")]
    [InlineData(@"HKEY_CURRENT_USER\", 0x80000001u, "")]
    [InlineData("HKEY_USERS", 0x80000003u, "")]
    public void KeyIsSplitIntoTheRootStdRegProvTakesAndThePath(string key, uint hDefKey, string expectedPath)
    {
      RegistryRootKeys root = RegistryHelper.Parse(key, out string path);
      Assert.Equal(hDefKey, (uint)root);
      Assert.Equal(expectedPath, path);
    }

    // The tree the explorer opens on a key the user typed expands down that key whatever the case of its names
    // (Mono's registry keeps them in lower case, as Windows matches them in any case).
    [Fact]
    public void TreeExpandsAKeyTypedInAnotherCase()
    {
      string key = @"Software\SmTest" + Guid.NewGuid().ToString("N");
      Registry.CurrentUser.CreateSubKey(key + @"\MixedCase").Close();
      try
      {
        RegistryTree tree = RegistryHelper.GetRegistryTree(new ManagementScope(@"\\localhost\root\default"), @"HKEY_CURRENT_USER\" + key + @"\MixedCase");
        RegistryTree software = tree.subKeys.Single(k => k.node.Equals("software", StringComparison.OrdinalIgnoreCase));
        RegistryTree mine = software.subKeys.Single(k => k.node.Equals(key.Substring(9), StringComparison.OrdinalIgnoreCase));
        Assert.Equal("MixedCase", mine.subKeys.Single().node, ignoreCase: true);
      }
      finally
      {
        Registry.CurrentUser.DeleteSubKeyTree(key);
      }
    }
  }
}
