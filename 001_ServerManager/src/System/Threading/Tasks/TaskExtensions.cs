/*
 * Awaits a task inside async void so the caller continues at once, and sends any exception to
 * Commands.DisplayException and the optional handler.
 */
using ServerManagerLibrary;

namespace System.Threading.Tasks
{
    public static class TaskExtensions
    {
        public static async void FireAndForget(this Task task, IErrorHandler handler = null)
        {
            try
            {
                await task;
            }
            catch(Exception ex)
            {
                Commands.DisplayException?.Invoke(ex.Message);
                handler?.HandleError(ex);
            }
        }
    }
}
