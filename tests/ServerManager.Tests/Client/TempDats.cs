using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ServerManager.Lib.Dat;
using ServerManager.Lib.IO;
using ServerManager.Lib.Licensing;

namespace ServerManager.Tests.Client
{
  // The service's configuration (a local Dats) in a temp folder, with the 30-day trial installed
  // today. RenneNor has no setter for its data folders, so the test sets them.
  public sealed class TempDats : IDisposable
  {
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "sm-dats-" + Guid.NewGuid().ToString("N"));
    public readonly Dats Dats;
    private static readonly FieldInfo[] paths = new[] { "commonApplicationDataPath", "userApplicationDataPath" }
      .Select(f => typeof(RenneNor).GetField(f, BindingFlags.NonPublic | BindingFlags.Static)).ToArray();
    private readonly object[] saved = paths.Select(f => f.GetValue(null)).ToArray();

    public TempDats()
    {
      Directory.CreateDirectory(Dir);
      foreach (FieldInfo f in paths)
        f.SetValue(null, Dir);
      Dats = new Dats();
      Dats.Licenses = new List<License> { new License(DateTime.Now, "001A2B3C4D5E") };
    }

    public void Dispose()
    {
      for (int i = 0; i < paths.Length; i++)
        paths[i].SetValue(null, saved[i]);
      Directory.Delete(Dir, true);
    }
  }
}
