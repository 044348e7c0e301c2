/*
 * Adds a read-only uint Id to the waiting-for-result flag inherited from
 * IIsWaitingForResultViewModel.
 */
namespace ServerManagerLibrary
{
    public interface IExecutablePropertiesTabViewModel : IIsWaitingForResultViewModel
    {
        uint Id { get; }
    }
}
