/*
 * Declares three asynchronous flag operations, set, complete and clear, each returning a Task.
 */
using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    public interface IFlagViewModel
    {
        Task Flag();
        Task FlagComplete();
        Task FlagClear();
    }
}
