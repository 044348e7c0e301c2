/*
 * Finds the first registry key or value meeting a RegistrySearchCriteria, reading the host's
 * registry through WMI's StdRegProv from a given start key. Execute searches the start key and
 * everything below it depth first. It then climbs toward the root, searching at each level only
 * the siblings that sort after the branch just finished, and finally moves from HKEY_LOCAL_MACHINE
 * into HKEY_USERS. The first hit ends the search; the root, the result fields and the registry
 * class are shared between Recurse and RecurseAfter.
 */
using System;
using System.IO;
using System.Management;
using Microsoft.Win32;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Registry
{
  public class RegistrySearchImpl
  {
    private ManagementScope ms;
    private ManagementClass mo;

    private RegistryRootKeys root;
    private string searchInKeyPath;
    private RegistrySearchCriteria c;
    private IClientObserver observer;
    private ushort commandId;

    private RegistryTree registryTree;
    private string fullPath;
    private string attributeName;

    /// <summary>
    /// The stream holds the start path and then the criteria, in that order.
    /// </summary>
    public RegistrySearchImpl (HostCfg hostCfg, ManagementScope ms, BinaryReader br, IClientObserver observer, ushort commandId)
    {
      this.ms = ms;

      searchInKeyPath = br.ReadString ();

      c = new RegistrySearchCriteria (br);

      this.observer = observer;
      this.commandId = commandId;
    }

    public string SearchInKeyPath
    {
      get { return searchInKeyPath; }
    }

    public RegistryTree Execute (out string fullPath, out string attributeName)
    {
      string keyPath;
      // No key selected (the host node): the whole registry, from HKEY_LOCAL_MACHINE on.
      if (searchInKeyPath.Length == 0) searchInKeyPath = RegistryRootKeys.HKEY_LOCAL_MACHINE.ToString ();
      root = RegistryHelper.Parse (searchInKeyPath, out keyPath);

      mo = new ManagementClass (ms, new ManagementPath ("DEFAULT:StdRegProv"), new ObjectGetOptions ());

      if (Recurse (keyPath))
      {
        fullPath = this.fullPath;
        attributeName = this.attributeName;
        return registryTree;
      }

      string key;
      // Climbing example: from "HKEY_LOCAL_MACHINE\SOFTWARE\Foo" the loop searches the keys of
      // SOFTWARE after "Foo", then the root's keys after "SOFTWARE". It stops when
      // "HKEY_LOCAL_MACHINE" has no backslash left to split.
      string parentKeyPath = RemoveLastKey (searchInKeyPath, out key);

      while (parentKeyPath != null)
      {
        if (RecurseAfter (parentKeyPath, key))
        {
          fullPath = this.fullPath;
          attributeName = this.attributeName;
          return registryTree;
        }

        parentKeyPath = RemoveLastKey (parentKeyPath, out key);
      }

      // Once the ancestors are exhausted, a search in HKEY_LOCAL_MACHINE carries on through all of
      // HKEY_USERS; any other root ends here.
      if (parentKeyPath == null && root == RegistryRootKeys.HKEY_LOCAL_MACHINE)
      {
        root = RegistryRootKeys.HKEY_USERS;

        if (Recurse (String.Empty))
        {
          fullPath = this.fullPath;
          attributeName = this.attributeName;
          return registryTree;
        }
      }

      // Running out of keys is reported as an exception, not a null result, so callers must catch
      // it to learn there are no more matches.
      throw new Exception ("Finished searching through registry.");
    }

    /// <summary>
    /// Checks the key's own values before its subkeys. When data is not searched, names come from
    /// the value listing alone. Otherwise the full values are fetched and each is tested first by
    /// name, then by data.
    /// </summary>
    private bool Recurse (string path)
    {
      observer.ClientStatus (Priority.Info, string.Format ("Scanning: '{0}\\{1}'...", root, path), commandId);

      if (c.searchInValues)
      {
        if (!c.searchInData)
        {
          foreach (RegistryAttribute value in RegistryHelper.EnumerateValues (ms, mo, root, path))
          {
            if (c.IsMatch (value.Name))
            {
              registryTree = RegistryHelper.GetRegistryTree (ms, mo, root, path);
              SetFullPath (path);
              attributeName = value.Name;
              return true;
            }
          }
        }
        else
        {
          foreach (RegistryAttributeValue value in RegistryHelper.GetValues (ms, mo, root, path))
          {
            if (c.IsMatch (value.Attribute.Name))
            {
              registryTree = RegistryHelper.GetRegistryTree (ms, mo, root, path);
              SetFullPath (path);
              attributeName = value.Attribute.Name;
              return true;
            }

            if (c.IsMatch (value))
            {
              registryTree = RegistryHelper.GetRegistryTree (ms, mo, root, path);
              SetFullPath (path);
              attributeName = value.Attribute.Name;
              return true;
            }
          }
        }
      }
      else if (c.searchInData)
      {
        foreach (RegistryAttributeValue value in RegistryHelper.GetValues (ms, mo, root, path))
        {
          if (c.IsMatch (value))
          {
            registryTree = RegistryHelper.GetRegistryTree (ms, mo, root, path);
            SetFullPath (path);
            attributeName = value.Attribute.Name;
            return true;
          }
        }
      }

      // A subkey whose name matches is returned without looking at its values or children, and no
      // attribute name is assigned for it. Otherwise the walk descends into that subkey before
      // trying the next sibling.
      foreach (string key in RegistryHelper.EnumerateKeys (ms, mo, root, path))
      {
        string subPath = !string.IsNullOrEmpty (path) ? path + "\\" + key : key;

        if (c.searchInKeys && c.IsMatch (key))
        {
          registryTree = RegistryHelper.GetRegistryTree (ms, mo, root, subPath);
          SetFullPath (subPath);
          return true;
        }

        if (Recurse (subPath)) return true;
      }

      return false;
    }

    private bool RecurseAfter (string parentKeyPath, string searchAfterKey)
    {
      string keyPath;
      root = RegistryHelper.Parse (parentKeyPath, out keyPath);

      foreach (string key in RegistryHelper.EnumerateKeys (ms, mo, root, keyPath))
      {
        // Only subkeys that sort after the finished branch by string.CompareTo are searched, so
        // the branch already covered and those before it are skipped.
        if (key.CompareTo (searchAfterKey) > 0)
        {
          string subPath = !string.IsNullOrEmpty (keyPath) ? keyPath + "\\" + key : key;

          if (Recurse (subPath)) return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Splits off the last backslash-separated segment, so "A\B\C" gives "A\B" and key "C". With no
    /// backslash both results are null, which ends the climb in Execute.
    /// </summary>
    public static string RemoveLastKey (string keyPath, out string key)
    {
      int lastSlash = keyPath.LastIndexOf ('\\');
      if (lastSlash == -1)
      {
        key = null;
        return null;
      }

      key = keyPath.Substring (lastSlash + 1);
      return keyPath.Remove (lastSlash);
    }

    private void SetFullPath (string path)
    {
      // An empty path is the root key itself.
      if (string.IsNullOrEmpty (path))
      {
        fullPath = root.ToString ();
      }
      else
      {
        fullPath = root + "\\" + path;
      }
    }
  }
}
