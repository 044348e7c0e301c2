using System.Threading.Tasks;

namespace ServerManagerLibrary
{
    /// <summary>
    /// Contract with one asynchronous Unassign operation; callers await the Task it returns.
    /// </summary>
    public interface IUnassignViewModel
    {
        Task Unassign();
    }
}
