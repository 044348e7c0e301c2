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
  }
}
