// Stand-in for System.Diagnostics.Eventing.Reader.EventLogWatcher (the Windows event log API, Windows 6.0 and
// later), which Mono's System.Core does not have. The service's Ipc.EventLogWatcher keeps one in a field; without
// this class Mono cannot load that class, nor the IPC SmpImpl that lists the watchers, so no client could sign in.
// It is compiled into ServerManagerService only, where it takes the place of the framework's class (warning
// CS0436). There is no event log API here: creating a watcher fails as on a Windows without that API.
namespace System.Diagnostics.Eventing.Reader
{
    internal sealed class EventLogWatcher : IDisposable
    {
        public EventLogWatcher(EventLogQuery eventQuery)
        {
            throw new PlatformNotSupportedException("The Windows event log API is not available on this system.");
        }

        public event EventHandler<EventRecordWrittenEventArgs> EventRecordWritten
        {
            add { }
            remove { }
        }

        public bool Enabled { get; set; }

        public void Dispose()
        {
        }
    }
}
