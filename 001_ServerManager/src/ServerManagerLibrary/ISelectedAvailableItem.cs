/*
 * Contract for a settable selected available item typed as object, so readers must cast it.
 */
namespace ServerManagerLibrary
{
    public interface ISelectedAvailableItem
    {
        object SelectedAvailableItem { get; set; }
    }
}
