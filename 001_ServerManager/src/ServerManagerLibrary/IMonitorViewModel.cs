/*
 * Combines IExecutable, key parameters and change notification for a monitor view model. It adds
 * flags for the monitor's kind, a MonitorKey string, and read-only monitor, host and template
 * models.
 */
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public interface IMonitorViewModel : IExecutable, IKeyParameters, INotifyPropertyChanged
    {
        bool IsTemplateMonitor { get; }
        bool IsHostMonitor { get; }
        bool IsMonitor { get; }
        bool IsMonitorWithKey { get; }
        string MonitorKey { get; }
        MonitorModel MonitorModel { get; }
        HostModel Host { get; }
        TemplateModel Template { get; }
    }
}
