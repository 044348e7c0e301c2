/*
 * Adds a settable WinForms CheckState to ITextBoxItem's read-only Text.
 */
using System.Windows.Forms;

namespace ServerManager.Lib.Forms
{
    public interface ICheckBoxItem : ITextBoxItem
    {
        CheckState CheckState { get; set; }
    }
}
