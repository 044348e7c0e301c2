/*
 * Lets an object handle an Actipro bar command link click, answering with a bool.
 */
using ActiproSoftware.UIStudio.Bar;

namespace ServerManager.Lib.Forms
{
    public interface ICommandClick
    {
        bool CommandClick(BarCommandLinkEventArgs e);
    }
}
