/*
 * Adds a settable name and an AutoGenerateNameViewModel to change-notifying view models.
 */
namespace ServerManagerLibrary
{
    public interface INameViewModel : INotifyPropertyChangedViewModel
    {
        string Name { get; set; }
        AutoGenerateNameViewModel AutoGenerateNameVM { get; }
    }
}
