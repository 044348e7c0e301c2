/*
 * Declares a settable flag for whether the view model is waiting for a result.
 */
namespace ServerManagerLibrary
{
    public interface IIsWaitingForResultViewModel
    {
        bool IsWaitingForResult { get; set; }
    }
}
