namespace ServerManagerLibrary
{
    /// <summary>
    /// Extends the waiting-for-result contract by adding one host selector view model.
    /// </summary>
    public interface ISelectHostsViewModel : IIsWaitingForResultViewModel
    {
        SelectHostsViewModel SelectHostsVM { get; }
    }
}
