/*
 * Receives status messages, each tagged with a Priority.
 */
namespace ServerManager.Lib.Logging
{
    public interface IStatus
    {
        void Status(Priority pri, string msg);
    }
}
