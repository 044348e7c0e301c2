/*
 * Declares a single parameterless NotifyPropertiesChanged method.
 */
namespace ServerManagerLibrary
{
    public interface INotifyPropertiesChanged
    {
        void NotifyPropertiesChanged();
    }
}
