/*
 * Lets an object receive a forwarded WinForms mouse-up through CBOnMouseUp.
 */
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
    public interface IOnMouseUp
    {
        void CBOnMouseUp(MouseEventArgs e);
    }
}
