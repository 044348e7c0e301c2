/*
 * A three-way node check state; None is 0, the value an unset field holds.
 */
namespace ServerManager.Lib.Forms
{
    public enum TreeViewCheckState
    {
        None,

        UnChecked,

        Checked
    }
}
