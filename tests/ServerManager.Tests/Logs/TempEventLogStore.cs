using System;
using System.Diagnostics;
using System.IO;

namespace ServerManager.Tests.Logs
{
  /// <summary>
  /// Mono's event log on a store in a temp folder (MONO_EVENTLOG_TYPE=local:folder) for one test, with the source
  /// "SmTest" in the Application log; the variable is set back and the folder deleted afterwards.
  /// </summary>
  internal sealed class TempEventLogStore : IDisposable
  {
    public const string Source = "SmTest";
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "evstore-" + Guid.NewGuid().ToString("N"));
    private readonly string previous = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");

    public TempEventLogStore()
    {
      Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Dir);
      EventLog.CreateEventSource(Source, "Application");
    }

    public void Write(string message, EventLogEntryType type, int eventId)
    {
      EventLog.WriteEntry(Source, message, type, eventId);
    }

    public void Dispose()
    {
      Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", previous);
      try { Directory.Delete(Dir, true); }
      catch (IOException) { }
    }
  }
}
