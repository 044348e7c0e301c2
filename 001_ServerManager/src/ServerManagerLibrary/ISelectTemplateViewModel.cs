/*
 * Change-notifying contract pairing a nullable TemplateId with a settable SelectTemplateViewModel
 * instance; both are read-write.
 */
using System.ComponentModel;

namespace ServerManagerLibrary
{
    public interface ISelectTemplateViewModel : INotifyPropertyChangedViewModel, INotifyPropertyChanged
    {
        uint? TemplateId { get; set; }
        SelectTemplateViewModel SelectTemplateVM { get; set; }
    }
}
