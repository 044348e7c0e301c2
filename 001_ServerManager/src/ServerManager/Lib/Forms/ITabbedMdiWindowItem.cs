/*
 * Lets a tabbed MDI window item close itself, given Actipro's closing event arguments.
 */
using ActiproSoftware.UIStudio.Dock;

namespace ServerManager.Lib.Forms
{
    public interface ITabbedMdiWindowItem
    {
        void Close(TabbedMdiWindowClosingEventArgs e);
    }
}
