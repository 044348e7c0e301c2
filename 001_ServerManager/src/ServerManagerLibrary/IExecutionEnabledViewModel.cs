/*
 * Declares change-notifying state for enabling an item. Every value is nullable, so null is
 * distinct from true, false or zero. Disabled is read-only, while Enabled is settable.
 */
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public interface IExecutionEnabledViewModel : INotifyPropertyChanged
    {
        bool IsDirty { get; }
        bool? Enabled { get; set; }
        bool? Disabled { get; }
        bool? AutoReEnable { get; set; }
        ushort? AutoReEnableValue { get; set; }
        int? AutoReEnableUnitId { get; set; }
        bool? Restart { get; set; }

        void InitializationComplete();
    }
}
