/*
 * Exposes, read-only, the Actipro bar control that an object holds.
 */
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.Forms
{
    public interface IBarControlContainer
    {
        IBarControl BarControl { get; }
    }
}
