/*
 * An item for a drop-down tree view, exposing a read-only untyped Value.
 */
namespace ServerManager.Lib.Forms
{
    public interface IDropDownTreeViewCtrlItem
    {
        object Value { get; }
    }
}
