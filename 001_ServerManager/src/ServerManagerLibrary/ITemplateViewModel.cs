/*
 * Host-selecting contract that also exposes a separate waiting-for-result view model.
 */
namespace ServerManagerLibrary
{
    public interface ITemplateViewModel : ISelectHostsViewModel
    {
        IIsWaitingForResultViewModel IIsWaitingForResultVM { get; }
    }
}
