/*
 * Extends INotifyPropertyChanged with a method that raises the notification for a named property.
 */
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public interface INotifyPropertyChangedViewModel : INotifyPropertyChanged
    {
        void NotifyPropertyChanged(string propertyName);
    }
}
