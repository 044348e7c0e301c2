/*
 * An item that carries a settable logging Priority.
 */
namespace ServerManager.Lib.Logging
{
    public interface IPriorityItem
    {
        Priority Priority { get; set; }
    }
}
