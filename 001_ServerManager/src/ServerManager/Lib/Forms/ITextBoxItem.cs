/*
 * Base of the check box item interfaces, exposing only a read-only Text.
 */
namespace ServerManager.Lib.Forms
{
    public interface ITextBoxItem
    {
        string Text { get; }
    }
}
