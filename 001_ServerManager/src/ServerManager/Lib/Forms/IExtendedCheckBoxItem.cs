/*
 * Extends ICheckBoxItem, and so Text and CheckState, with a settable IsValid flag.
 */
namespace ServerManager.Lib.Forms
{
    public interface IExtendedCheckBoxItem : ICheckBoxItem
    {
        bool IsValid { get; set; }
    }
}
