using System;
using System.IO;
using System.Linq;
using System.Management;
using Microsoft.Win32;
using ServerManager.Lib.Logging;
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

    // Deleting a key in the explorer removes its whole tree, sub-keys of sub-keys included.
    [Fact]
    public void DeleteKeyRemovesSubKeysOfSubKeys()
    {
      string key = @"Software\SmTest" + Guid.NewGuid().ToString("N");
      Registry.CurrentUser.CreateSubKey(key + @"\Child\GrandChild").Close();
      try
      {
        RegistryHelper.DeleteKey(new ManagementScope(@"\\localhost\root\default"), @"HKEY_CURRENT_USER\" + key);
        Assert.Null(Registry.CurrentUser.OpenSubKey(key));
      }
      finally
      {
        Registry.CurrentUser.DeleteSubKeyTree(key, false);
      }
    }

    // Find with the host node selected (no key) searches the whole registry; the empty start path
    // used to fail to parse ("Must specify valid information for parsing in the string.").
    [Fact]
    public void FindFromTheHostNodeSearchesFromHkeyLocalMachine()
    {
      string name = "SmTest" + Guid.NewGuid().ToString("N");
      Registry.LocalMachine.CreateSubKey(@"Software\" + name).Close();
      try
      {
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        bw.Write(string.Empty);
        new RegistrySearchCriteria { criteria = name, searchInKeys = true }.SerailizeOut(bw);
        ms.Position = 0;
        RegistrySearchImpl search = new RegistrySearchImpl(null, new ManagementScope(@"\\localhost\root\default"), new BinaryReader(ms), new Observer(), 1);
        search.Execute(out string fullPath, out string attributeName);
        Assert.Equal(@"HKEY_LOCAL_MACHINE\software\" + name, fullPath, ignoreCase: true);
      }
      finally
      {
        Registry.LocalMachine.DeleteSubKeyTree(@"Software\" + name);
      }
    }

    private class Observer : IClientObserver
    {
      public void Status(Priority pri, string msg) { }
      public void ResponseReceived(ushort commandId, string response) { }
      public void RequestSent(ushort commandId, string request) { }
      public void ClientStatus(Priority pri, string msg, ushort commandId) { }
    }
  }
}
