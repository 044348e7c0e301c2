/*
 * Contract holding an optional selected id; because it is uint?, it can be null.
 */
namespace ServerManagerLibrary
{
    public interface ISelectObject
    {
        uint? SelectedId { get; set; }
    }
}
