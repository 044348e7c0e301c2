/*
 * Adds to ICollectionViewModel a synchronous history view and four asynchronous monitor commands:
 * clear alert, execute, verbose execute and reset state.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public interface IMonitorCollectionViewModel : ICollectionViewModel
    {
        void ViewHistory();
        Task ClearAlert();
        Task Execute();
        Task ExecuteVerbose();
        Task ResetState();
    }
}
