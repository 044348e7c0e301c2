/*
 * Change-notifying contract pairing a nullable Template2Id with a settable
 * SelectTemplate2ViewModel instance; both are read-write.
 */
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public interface ISelectTemplate2ViewModel : INotifyPropertyChangedViewModel, INotifyPropertyChanged
    {
        uint? Template2Id { get; set; }
        SelectTemplate2ViewModel SelectTemplate2VM { get; set; }
    }
}
