/*
 * Exposes a uint id and an asynchronous RefreshAsync that returns a Task.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public interface IReportContentViewModel
    {
        uint Id { get; }
        Task RefreshAsync();
    }
}
