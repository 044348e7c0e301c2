/*
 * Contract exposing a settable selected tab index and a hook for when initialization is complete.
 */
namespace ServerManagerLibrary
{
    public interface ISelectedTabViewModel
    {
        void InitializationComplete();
        int SelectedTabIndex { get; set; }
    }
}
