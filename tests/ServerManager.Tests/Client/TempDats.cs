using System;
using System.Collections.Generic;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Licensing;
using ServerManager.Tests.Service;

namespace ServerManager.Tests.Client
{
  // The service's configuration (a local Dats) in a temp folder, with the 30-day trial installed
  // today.
  public sealed class TempDats : IDisposable
  {
    private readonly ServiceDataFolder folder = new ServiceDataFolder();
    public readonly Dats Dats;

    public string Dir { get { return folder.Path; } }

    public TempDats()
    {
      Dats = new Dats();
      Dats.Licenses = new List<License> { new License(DateTime.Now, "001A2B3C4D5E") };
    }

    public void Dispose()
    {
      folder.Dispose();
    }
  }
}
