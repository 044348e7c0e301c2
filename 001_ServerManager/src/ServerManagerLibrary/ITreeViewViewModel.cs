/*
 * Contract exposing a selected tree node view model that callers can set.
 */
namespace ServerManagerLibrary
{
    public interface ITreeViewViewModel
    {
        TreeNodeViewModel SelectedItem { get; set; }
    }
}
