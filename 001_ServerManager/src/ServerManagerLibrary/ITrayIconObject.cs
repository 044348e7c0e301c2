/*
 * Contract that returns a global status for a sender and raises desktop, extended desktop and
 * sound action events.
 */
namespace ServerManagerLibrary
{
    public interface ITrayIconObject
    {
        GlobalStatus GetGlobalStatus(object sender);
        event DesktopExActionEventDelegate DesktopActionExEvent;
        event DesktopActionEventDelegate DesktopActionEvent;
        event SoundActionEventDelegate SoundActionEvent;
    }
}
